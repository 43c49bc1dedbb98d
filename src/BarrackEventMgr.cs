/*
 * Drives the barrack guides from UI events. Each handler closes the current sub-step of one or
 * more guides with ForceExecute and requests the next one with ForceCall, so the handlers are
 * written to fire in the order the sub-step indices imply. BarrackTutorial, Tutorial9 and
 * Tutorial12 move side by side through sub-steps 0 to 5; BarrackTutorial branches at
 * ClickTuTuBingUnit and the other two at ClickDogUnit. ShowUnlockDescBg then hands over to
 * Tutorial, Tutorial10 and Tutorial13, which ReturnFeatureToUnit, HideFeatureStory,
 * ReturnBingYingToTown and CloseBingYingWnd carry on. OpenBingYingWnd and CloseBingYingWnd both
 * lead into EnterSecondLevel.
 */
using UnityEngine;
using Logic;

internal static class BarrackEventMgr
{
    /// <summary>
    /// These are guide ids handed to GuideManager. The chains Tutorial9, Tutorial10, Tutorial9_5
    /// and Tutorial12, Tutorial13, Tutorial12_5 run in parallel and are driven by the same
    /// handlers.
    /// </summary>
    private const int BarrackTutorial = 2;
    /// <summary>
    /// BarrackTutorialLevel and Tutorial both equal 3, so a call through either name addresses the
    /// same guide. For example, the sub-steps that OpenBingYingWnd marks done on
    /// BarrackTutorialLevel are the same sub-steps that ShowUnlockDescBg and the later handlers
    /// drive as Tutorial.
    /// </summary>
    private const int BarrackTutorialLevel = 3;
    private const int Tutorial = 3;
    private const int TownTutorial = 5;
    private const int Tutorial9 = 16;
    private const int Tutorial10 = 17;
    private const int Tutorial9_5 = 18;
    private const int Tutorial12 = 19;
    private const int Tutorial13 = 20;
    private const int Tutorial12_5 = 21;

    /// <summary>
    /// Sets TownUI's rotation to a z angle of -80 degrees; CompetiveGuideMgr uses 50 for its own
    /// button.
    /// </summary>
    public static void SetBingYingBtnPos()
    {
        TownUI townUI = UISystem.GetUI<TownUI>();
        townUI.SetRotation(new Vector3(0f, 0f, -80f));
    }

    /// <summary>
    /// One click requests sub-step 0 of both BarrackTutorial and TownTutorial.
    /// </summary>
    public static void ClickReturnToTownBtn()
    {
        GuideManager.Instance.ForceCall(BarrackTutorial, 0, true, false, true);

        GuideManager.Instance.ForceCall(TownTutorial, 0, true, false, true);
    }

    /// <summary>
    /// Tutorial9 and Tutorial12 enter at sub-step 0 from this button, while BarrackTutorial enters
    /// through ClickReturnToTownBtn.
    /// </summary>
    public static void ClickReturnBtn()
    {
        GuideManager.Instance.ForceCall(Tutorial9, 0, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 0, true, false, true);
    }

    /// <summary>
    /// Handles the barrack window opening for the three parallel guides. It rotates the town UI if
    /// any of them is on its current step, marks each guide's entry done with the one-argument
    /// overload, and requests sub-step 1 of each. Then, for every chain whose guide reports done,
    /// it settles the follow-up guide.
    /// </summary>
    public static void OpenBingYingWnd()
    {
        // Each guide is checked on its own, so SetBingYingBtnPos can run up to three times; each
        // run sets the same rotation.
        if (GuideManager.Instance.IsCurrentStepDoing(BarrackTutorial))
        {
            SetBingYingBtnPos();
        }

        if (GuideManager.Instance.IsCurrentStepDoing(Tutorial9))
        {
            SetBingYingBtnPos();
        }


        if (GuideManager.Instance.IsCurrentStepDoing(Tutorial12))
        {
            SetBingYingBtnPos();
        }

        // Done is marked on all three guides whether or not they were active, and sub-step 1 is
        // then requested on all three.
        GuideManager.Instance.SetStepDoneByIndex(BarrackTutorial);//setover

        GuideManager.Instance.SetStepDoneByIndex(Tutorial9);//setover

        GuideManager.Instance.SetStepDoneByIndex(Tutorial12);//setover

        
        GuideManager.Instance.ForceCall(BarrackTutorial, 1, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial9, 1, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 1, true, false, true);

        // If BarrackTutorial reports done but the level guide does not, the level guide's
        // sub-steps are marked done (the one-argument overload, then 1, 2 and 3) before
        // EnterSecondLevel runs. EnterSecondLevel returns at once if GetStepDone already reports
        // the level guide done, so these marks must leave that check false for the notice and
        // sub-step 4 to happen.
        if (GuideManager.Instance.GetStepDone(BarrackTutorial) && !GuideManager.Instance.GetStepDone(BarrackTutorialLevel))
        {
            GuideManager.Instance.SetStepDoneByIndex(BarrackTutorialLevel);

            GuideManager.Instance.SetStepDoneByIndex(BarrackTutorialLevel, 1);

            GuideManager.Instance.SetStepDoneByIndex(BarrackTutorialLevel, 2);

            GuideManager.Instance.SetStepDoneByIndex(BarrackTutorialLevel, 3);

            EnterSecondLevel();
        }

        // For the Tutorial9 and Tutorial12 chains, the follow-up guide is finished outright with
        // FinishStep instead of having its sub-steps walked.
        if (GuideManager.Instance.GetStepDone(Tutorial9) && !GuideManager.Instance.GetStepDone(Tutorial10))
        {
            GuideManager.Instance.FinishStep(Tutorial10);
        }

        if (GuideManager.Instance.GetStepDone(Tutorial12) && !GuideManager.Instance.GetStepDone(Tutorial13))
        {
            GuideManager.Instance.FinishStep(Tutorial13);
        }
    }

    /// <summary>
    /// Returns early once the level guide reports done. Otherwise it shows the barrack-level social
    /// notice, whose close handler is ClientMain.EnterSecondLearnMap, and requests sub-step 4,
    /// which FinishSecondLevel later executes.
    /// </summary>
    public static void EnterSecondLevel()
    {
        if (GuideManager.Instance.GetStepDone(BarrackTutorialLevel))
            return;

        SysNoticeMgr.DoNotice((int)SocialSystemDlg.SocialTipType.SocialTip_BarrackLevel, new MessageBoxInfo.CloseHandler(Singleton<ClientMain>.Instance.EnterSecondLearnMap), false);
        GuideManager.Instance.ForceCall(BarrackTutorialLevel, 4, true, false, true);
    }
    /// <summary>
    /// Executes sub-step 1 and requests sub-step 2 on all three parallel guides. The next handler
    /// differs by guide: ClickTuTuBingUnit for BarrackTutorial and ClickDogUnit for the other two.
    /// </summary>
    public static void HideBingYingStory()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorial, 1);

        GuideManager.Instance.ForceExecute(Tutorial9, 1);

        GuideManager.Instance.ForceExecute(Tutorial12, 1);

        GuideManager.Instance.ForceCall(BarrackTutorial, 2, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial9, 2, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 2, true, false, true);
    }

    public static void ClickTuTuBingUnit()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorial, 2);

        GuideManager.Instance.ForceCall(BarrackTutorial, 3, true, false, true);
    }

    public static void ClickDogUnit()
    {
        GuideManager.Instance.ForceExecute(Tutorial9, 2);

        GuideManager.Instance.ForceExecute(Tutorial12, 2);

        GuideManager.Instance.ForceCall(Tutorial9, 3, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 3, true, false, true);
    }

    public static void FinishSecondLevel()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorialLevel, 4);
    }

    public static void CallUnitSuccess()
    {

    }

    /// <summary>
    /// BarrackTutorial is executed and advanced first, then Tutorial9 and Tutorial12 together; all
    /// three move from sub-step 3 to 4.
    /// </summary>
    public static void ClickFeatureBtn()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorial, 3);

        GuideManager.Instance.ForceCall(BarrackTutorial, 4, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial9, 3);

        GuideManager.Instance.ForceExecute(Tutorial12, 3);

        GuideManager.Instance.ForceCall(Tutorial9, 4, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 4, true, false, true);
    }

    public static void ClickUnlockFeature()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorial, 4);

        GuideManager.Instance.ForceCall(BarrackTutorial, 5, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial9, 4);

        GuideManager.Instance.ForceExecute(Tutorial12, 4);

        GuideManager.Instance.ForceCall(Tutorial9, 5, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12, 5, true, false, true);
    }

    /// <summary>
    /// Executes the last sub-step, 5, of each parallel guide and requests sub-step 0 of its
    /// follow-up guide: Tutorial, Tutorial10 and Tutorial13 in turn.
    /// </summary>
    public static void ShowUnlockDescBg()
    {
        GuideManager.Instance.ForceExecute(BarrackTutorial, 5);

        GuideManager.Instance.ForceCall(Tutorial, 0, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial9, 5);

        GuideManager.Instance.ForceCall(Tutorial10, 0, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial12, 5);

        GuideManager.Instance.ForceCall(Tutorial13, 0, true, false, true);
    }

    /// <summary>
    /// Only the Tutorial chain has this step: it goes from sub-step 1 to 2 here, between
    /// ReturnFeatureToUnit and ReturnBingYingToTown. Tutorial10 and Tutorial13 go from 1 to 2 in
    /// ReturnBingYingToTown instead.
    /// </summary>
    public static void HideFeatureStory()
    {
        GuideManager.Instance.ForceExecute(Tutorial, 1);

        GuideManager.Instance.ForceCall(Tutorial, 2, true, false, true);
    }

    public static void ReturnFeatureToUnit()
    {
        GuideManager.Instance.ForceExecute(Tutorial, 0);

        GuideManager.Instance.ForceCall(Tutorial, 1, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial10, 0);

        GuideManager.Instance.ForceCall(Tutorial10, 1, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial13, 0);

        GuideManager.Instance.ForceCall(Tutorial13, 1, true, false, true);

        // Broadcast only after all three follow-up guides have been advanced.
        Messenger.Broadcast("HideGuideBg");
    }

    public static void ReturnBingYingToTown()
    {
        GuideManager.Instance.ForceExecute(Tutorial, 2);

        GuideManager.Instance.ForceCall(Tutorial, 3, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial10, 1);

        GuideManager.Instance.ForceCall(Tutorial10, 2, true, false, true);

        GuideManager.Instance.ForceExecute(Tutorial13, 1);

        GuideManager.Instance.ForceCall(Tutorial13, 2, true, false, true);
    }

    /// <summary>
    /// Executes Tutorial's sub-step 3 and sub-step 2 of Tutorial10 and Tutorial13, then positions
    /// the ZhengJiu button through LevelEventMgr. It next requests sub-step 0 of Tutorial9_5 and
    /// Tutorial12_5 and finally calls EnterSecondLevel, which does nothing if the level guide
    /// already reports done.
    /// </summary>
    public static void CloseBingYingWnd()
    {
        GuideManager.Instance.ForceExecute(Tutorial, 3);

        GuideManager.Instance.ForceExecute(Tutorial10, 2);

        GuideManager.Instance.ForceExecute(Tutorial13, 2);

        LevelEventMgr.SetZhengJiuBtnPosition();

        GuideManager.Instance.ForceCall(Tutorial9_5, 0, true, false, true);

        GuideManager.Instance.ForceCall(Tutorial12_5, 0, true, false, true);

        EnterSecondLevel();
    }
}
