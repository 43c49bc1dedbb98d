/*
 * Requests sub-step 1 of guide 25 when the daily task button is clicked and executes it when the
 * window shows.
 */
using UnityEngine;

internal static class DailyEventMgr
{
    private const int DayTargetGuide = 25;

    public static void ClickDailyTaskBtn()
    {
        GuideManager.Instance.ForceCall(DayTargetGuide, 1, true, false, true);
    }

    public static void ShowDailyTaskWnd()
    {
        GuideManager.Instance.ForceExecute(DayTargetGuide, 1);
    }
}
