/*
 * Static handlers that advance a forced guide sequence as the player clicks through an achievement
 * flow. Each handler passes its own (group, step) pair to ForceExecute, then invokes ForceCall
 * with the next pair. The chain runs 25,0 → 25,1 → 25,2 → 25,3 → 26,0 → 26,1.
 */
using UnityEngine;
internal static class AchivementEventMgr
{
    /// <summary>
    /// 点击成就按钮引导
    /// </summary>
    public static void ClickAchiveBtn()
    {
        GuideManager.Instance.ForceExecute(25, 0);
        GuideManager.Instance.ForceCall.Invoke(25, 1, true, false, true);
    }

    /// <summary>
    /// 点击每日任务按钮引导
    /// </summary>
    public static void ClickMainPageBtn()
    {
        GuideManager.Instance.ForceExecute(25, 1);
        GuideManager.Instance.ForceCall.Invoke(25, 2, true, false, true);
    }

    /// <summary>
    /// 第一个任务领取奖励按钮
    /// </summary>
    public static void ClickGetRewardBtn()
    {
        GuideManager.Instance.ForceExecute(25, 2);
        GuideManager.Instance.ForceCall.Invoke(25, 3, true, false, true);
    }
    
    /// <summary>
    /// 点击领取奖励提示的Ok按钮
    /// </summary>
    public static void ClickOkBtn()
    {
        GuideManager.Instance.ForceExecute(25, 3);
        // The chain moves from group 25 to group 26 at step 0.
        GuideManager.Instance.ForceCall.Invoke(26, 0, true, false, true);
    }

    /// <summary>
    /// 关闭奖励弹窗
    /// </summary>
    public static void CloseRewardWnd()
    {
        GuideManager.Instance.ForceExecute(26, 0);
        GuideManager.Instance.ForceCall.Invoke(26, 1, true, false, true);
    }

    /// <summary>
    /// 关闭成就弹窗
    /// </summary>
    public static void CloseAchiveWnd()
    {
        // This is the last step, so no further pair is queued with ForceCall.
        GuideManager.Instance.ForceExecute(26, 1);
    }
}
