/*
 * Moves guide 22 through its three sub-steps around the change-name dialog. ClickReturnToTownBtn
 * requests 0, BeginChangeNameStory marks the entry done and requests 1, and ShowChangeNameStory
 * opens the dialog and executes 1. ShowChangeNameStory2 then either requests 2 or, on cancel,
 * marks 2 done and finishes at once.
 */
using UnityEngine;

internal static class ChangeNameGuideMgr
{
    private const int ChangeName = 22;

    public static void ClickReturnToTownBtn()
    {
        GuideManager.Instance.ForceCall(ChangeName, 0, true, false, true);
    }

    public static void BeginChangeNameStory()
    {
        GuideManager.Instance.SetStepDoneByIndex(ChangeName);//setover

        GuideManager.Instance.ForceCall(ChangeName, 1, true, false, true);
    }

    public static void ShowChangeNameStory()
    {
        UISystem.ShowUI<SystemSetChangeNameUI>();

        GuideManager.Instance.ForceExecute(ChangeName, 1);
    }


    /// <summary>
    /// Does nothing unless the change-name guide is on its current step, so a cancel outside the
    /// guide leaves it untouched.
    /// </summary>
    public static void ShowChangeNameStory2(bool bCancel = false)
    {
        if (!GuideManager.Instance.IsCurrentStepDoing(ChangeName))
            return;

        if (bCancel)
        {
            GuideManager.Instance.SetStepDoneByIndex(ChangeName, 2);//setover

            FinishChangeName();
        }
        else
        {
            GuideManager.Instance.ForceCall(ChangeName, 2, true, false, true);
        }

    }

    /// <summary>
    /// After executing sub-step 2, queues the level-up reward and continuous-good UIs on
    /// TownCmdMrg, each under its own priority.
    /// </summary>
    public static void FinishChangeName()
    {
        GuideManager.Instance.ForceExecute(ChangeName, 2);

        TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.LevelUpRewardUI, SingletonBehaviourGO<UpdateUI>.Instance.ShowLevelUpReward);

        TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.ContinuousGoodUI, SingletonBehaviourGO<UpdateUI>.Instance.ShowContinuousGoodUI);
    }
}
