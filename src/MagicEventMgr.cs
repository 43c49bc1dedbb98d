/*
 * Guide hooks for the magic button and window; both bodies are empty.
 */
using UnityEngine;

internal static class MagicEventMgr
{
	public static void ClickMagicBtn()
	{   
	}

	public static void ShowMagicWnd()
	{
	}
}
