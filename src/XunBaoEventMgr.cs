/*
 * Zeroes the town UI rotation on a button click; the window hook is empty.
 */
using UnityEngine;

internal static class XunBaoEventMgr
{
    public static void ClickXunBaoBtn()
    {
		UISystem.GetUI<TownUI>().SetRotation(Vector3.zero);
    }

    public static void ShowXunBaoWnd()
    {

    }
}
