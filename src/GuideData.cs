/*
 * Holds two process-wide registries of GuideStep keyed by int, one for guides and one for tips,
 * and declares the callback signatures that guide steps use. The properties hand out the live
 * dictionaries, so every caller reads and fills the same instances.
 */
using System.Collections.Generic;

public static class GuideData
{
    public delegate void OnGuideResult(int nStep, int index, bool isDoing, bool isDone, bool bReset = true);
    public delegate void OnSpeechEnd();
    public delegate void OnTimeEnd(int nStep, int index);
    private static Dictionary<int, GuideStep> m_GuideList = new Dictionary<int, GuideStep>();
    private static Dictionary<int, GuideStep> m_TipsList = new Dictionary<int, GuideStep>();
    
    public static Dictionary<int, GuideStep> GuideList
    {
        get { return m_GuideList; }
    }

    public static Dictionary<int, GuideStep> TipsList
    {
        get { return m_TipsList; }
    }
}
