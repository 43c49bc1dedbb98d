/*
 * Profiler sample hooks whose bodies are empty, so calling them does nothing.
 */
using UnityEngine;

public class ProfilerHelp
{
	public ProfilerHelp ()
	{
	}
	
	public static void BeginSample(string name)
	{
	}

    public static void EndSample()
    {
    }
}
