/*
 * Static handlers that drive tutorial guide steps around the level flow: the rescue button, the
 * level choose window, the troop window, entering a level and the result screen. They only call
 * GuideManager and data singletons and hold no state of their own, so their effect depends on the
 * order in which the UI calls them. The index one handler passes to ForceCall is generally the
 * index the next handler in the flow passes to ForceExecute: ShowPeiBingWnd calls (18,3) and
 * EnterGame executes (18,3), and ShowResultBtn and ClickBackBtn pair up the same way.
 */
using UnityEngine;
using Logic;

internal static class LevelEventMgr
{
	/// <summary>
	/// Acts only inside the guide level, where it sets the guide card info and resets the TownUI
	/// rotation to zero.
	/// </summary>
	public static void SetZhengJiuBtnPosition()
	{
		if (GuideManager.Instance.IsInGuideLevel())
		{
			Singleton<ArmsDataMgr>.Instance.SetGuideLevelCardInfo();
			UISystem.GetUI<TownUI>(new object[0]).SetRotation(new Vector3(0f, 0f, 0f));
		}
	}

	public static void ClickZhengJiuShiJieBtn()
	{
		// The four checks are independent, so SetZhengJiuBtnPosition runs once for each matching
		// step.
		if (GuideManager.Instance.IsCurrentStepDoing(8))  //rightGrp/zhengjiu
		{
			SetZhengJiuBtnPosition();
		}
		if (GuideManager.Instance.IsCurrentStepDoing(15)) //rightGrp/zhengjiu 事件16
		{
			SetZhengJiuBtnPosition();
		}
		if (GuideManager.Instance.IsCurrentStepDoing(18)) //进入关卡向导之后    
		{
			SetZhengJiuBtnPosition();
		}
		if (GuideManager.Instance.IsCurrentStepDoing(23)) //鼠标挑战向导
		{
			SetZhengJiuBtnPosition();
		}

		// Once step 7 is done, card and hero input are enabled, and steps 8, 15, 18 and 21 are
		// force-called at index 0 before the mouse level check runs.
		if (GuideManager.Instance.GetStepDone(7)) //抽卡向导完成
		{
			GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);
			GuideVariable.SetHeroState(Enum_HeroHitState.Enum_HeroEnable);

			GuideManager.Instance.ForceCall(8, 0, true, false, true);
			GuideManager.Instance.ForceCall(15, 0, true, false, true);
			GuideManager.Instance.ForceCall(18, 0, true, false, true);
			GuideManager.Instance.ForceCall(21, 0, true, false, true); //事件22记录

			ClickMouseLevel();
		}
	}
		
    public static void ClickMouseLevel()
    {
        // Step 23 is restarted only when the level before the mouse level is won, the mouse level
        // itself is not, and the guide is not finished; step 24 index 0 is force-called in every
        // case.
        if (Singleton<LevelDataMgr>.Instance.GetLevelSuccess(GameDefine.I_PreMOUSELEVEL_ID) && !Singleton<LevelDataMgr>.Instance.GetLevelSuccess(GameDefine.I_MouseLevel_ID))
        {
            if (!GuideManager.Instance.BFinish)
            {
                GuideManager.Instance.ResetStepUndo(23);
                GuideManager.Instance.SetStepDoneByIndex(23, 0);
                GuideManager.Instance.ForceCall(23, 1, true, false, false);
            }
        } 
        GuideManager.Instance.ForceCall(24, 0, true, false, true); //十三向导
    }

    public static void HideThreeLevelStory()
    {
        // Marks index 0 of step 18 done before force-calling index 1; HideFourLevelStory does the
        // same for step 21.
        GuideManager.Instance.SetStepDoneByIndex(18, 0);
        GuideManager.Instance.ForceCall(18, 1, true, false, true);
    }

    public static void HideFourLevelStory()
    {
        GuideManager.Instance.SetStepDoneByIndex(21, 0);
        GuideManager.Instance.ForceCall(21, 1, true, false, true); //事件22释放最后强制向导式
    }

    public static void ShowLevelChooseWnd()
    {
        // The default card is set only while step 8 has not been completed.
        if (!GuideManager.Instance.GetStepDone(8))
        {
            Singleton<ArmsDataMgr>.Instance.SetDefaultCard();
        }
        // Each branch clears the frame triggers before adding its own, so if several of steps 8,
        // 18, 21 and 24 are in progress, a later branch's ClearFrameTrigger runs after an earlier
        // branch's AddFrameTrigger.
        if (GuideManager.Instance.IsCurrentStepDoing(8))
        {
            GeFrameTrigger.Instance.ClearFrameTrigger();
            GuideManager.Instance.AddFrameTrigger(8);
        }
        if (GuideManager.Instance.IsCurrentStepDoing(18))
        {
            GeFrameTrigger.Instance.ClearFrameTrigger();
            GuideManager.Instance.AddFrameTrigger(18);
        }
        if (GuideManager.Instance.IsCurrentStepDoing(21))
        {
            GeFrameTrigger.Instance.ClearFrameTrigger();
            GuideManager.Instance.AddFrameTrigger(21);
        }
        if (GuideManager.Instance.IsCurrentStepDoing(24))
        {
            GeFrameTrigger.Instance.ClearFrameTrigger();
            GuideManager.Instance.AddFrameTrigger(24);
        }
        // State is cleared and earlier indices are marked done before the ForceCall batch below,
        // which hands out the next index of each step.
        GuideManager.Instance.ClearCurrentStepStateByIndex(8, 1);  //将rightGrp/zhengjiu清掉
        GuideManager.Instance.ClearCurrentStepStateByIndex(15, 1); //将rightGrp/zhengjiu 事件16 清掉

        GuideManager.Instance.ClearCurrentStepStateByIndex(18, 2);
        GuideManager.Instance.ClearCurrentStepStateByIndex(21, 2);
        GuideManager.Instance.ClearCurrentStepStateByIndex(24, 1);

        GuideManager.Instance.SetStepDoneByIndex(8, 0);
        GuideManager.Instance.SetStepDoneByIndex(15, 0);

        GuideManager.Instance.SetStepDoneByIndex(18, 0);
        GuideManager.Instance.SetStepDoneByIndex(18, 1);
        GuideManager.Instance.SetStepDoneByIndex(21, 0);
        GuideManager.Instance.SetStepDoneByIndex(21, 1);
        GuideManager.Instance.SetStepDoneByIndex(23, 1);

        GuideManager.Instance.SetStepDoneByIndex(24, 0);

        GuideManager.Instance.ForceCall(8, 1, true, false, true);
        GuideManager.Instance.ForceCall(15, 1, true, false, true);
        GuideManager.Instance.ForceCall(18, 2, true, false, true);
        GuideManager.Instance.ForceCall(21, 2, true, false, true);
        ChangeNameGuideMgr.ClickReturnToTownBtn();

        // This uses the same mouse level condition as ClickMouseLevel, but here step 23 advances
        // to index 2, and PlayerLevelUp is hidden first.
        if (Singleton<LevelDataMgr>.Instance.GetLevelSuccess(GameDefine.I_PreMOUSELEVEL_ID))
        {
            if (!Singleton<LevelDataMgr>.Instance.GetLevelSuccess(GameDefine.I_MouseLevel_ID))
            {
                if (!GuideManager.Instance.BFinish)
                {
                    GuideManager.Instance.ResetStepUndo(23);
                    GeFrameTrigger.Instance.ClearFrameTrigger();
                    GuideManager.Instance.AddFrameTrigger(23);
                    GuideManager.Instance.SetStepDoneByIndex(23, 0);
                    GuideManager.Instance.SetStepDoneByIndex(23, 1);
                    UISystem.HideUI<PlayerLevelUp>();
                    GuideManager.Instance.ForceCall(23, 2, true, false, true);
                }
            }

            // While step 24 is unfinished, the pre-selected magic is set to the magic at index 0.
            if (!GuideManager.Instance.GetStepDone(24))
            {
                Singleton<GameUIDataMgr>.Instance.SetPreMagicID(Singleton<CharacterMagicMgr>.Instance.GetMagicIDByIndex(0));
            }
        }
        BarrackEventMgr.ClickReturnBtn();
        HeroEquipEventMgr.ClickReturnToTownBtn();

        // Step 24 index 1 is called only when NewUnlockMagic is zero.
        if (0 == Singleton<CharacterMagicMgr>.Instance.NewUnlockMagic)
        {
            GuideManager.Instance.ForceCall(24, 1, true, false, true); //十三向导
        }
    }

    public static void ShowPeiBingWnd()
    {
        // Executes the indices that ShowLevelChooseWnd force-called, except for step 23, where
        // index 3 is executed. It then calls the next index of each step for EnterGame to execute.
        GuideManager.Instance.ForceExecute(8, 1);  //清掉rightGrp
        GuideManager.Instance.ForceExecute(15, 1); //清掉rightGrp/zhengjiu
        GuideManager.Instance.ForceExecute(18, 2);
        GuideManager.Instance.ForceExecute(21, 2);
        GuideManager.Instance.ForceExecute(23, 3);
        GuideManager.Instance.ForceExecute(24, 1); //十三向导

        GuideManager.Instance.ForceCall(8, 2, true, false, true);
        GuideManager.Instance.ForceCall(15, 2, true, false, true);
        GuideManager.Instance.ForceCall(18, 3, true, false, true); //进入关卡
        GuideManager.Instance.ForceCall(21, 3, true, false, true); //进入第四关
        GuideManager.Instance.ForceCall(23, 4, true, false, true); //进入鼠标挑战关卡
        GuideManager.Instance.ForceCall(24, 2, true, false, true); //十三向导
    }

    public static void EnterGame()
    {   
        
        // Executes exactly the six indices that ShowPeiBingWnd force-called.
        GuideManager.Instance.ForceExecute(8, 2);
        GuideManager.Instance.ForceExecute(15, 2);
        GuideManager.Instance.ForceExecute(18, 3);
        GuideManager.Instance.ForceExecute(21, 3);
        GuideManager.Instance.ForceExecute(23, 4);
        GuideManager.Instance.ForceExecute(24, 2); //十三向导
    }

    public static void ShowResultBtn()
    {
        GuideManager.Instance.ForceCall(1, 17, true, false, true);
        GuideManager.Instance.ForceCall(8, 4, true, false, true);   //Step 9-4 点击左边出战动态区的超链接(奥当的火球)
        GuideManager.Instance.ForceCall(15, 3, true, false, true);  //Step 16-3 点击超链接退出到城镇 
        GuideManager.Instance.ForceCall(18, 7, true, false, true);
        GuideManager.Instance.ForceCall(21, 4, true, false, true);
        // Step 23 index 0 is offered only when the current level is the one before the mouse
        // level; ClickBackBtn executes it regardless.
        if (Singleton<LevelDataMgr>.Instance.ICurLevelID == GameDefine.I_PreMOUSELEVEL_ID)
        {
            GuideManager.Instance.ForceCall(23, 0, true, false, true);
        }
    }

    public static void ClickBackBtn()
    {
        GuideManager.Instance.ForceExecute(1, 17);
        GuideManager.Instance.ForceExecute(8, 4);   //完成Step 9-4  点击左边出战动态区的超链接(奥当的火球)
        GuideManager.Instance.ForceExecute(15, 3);  //完成Step 16-3  点击超链接退出到城镇
        GuideManager.Instance.ForceExecute(18, 7);
        GuideManager.Instance.ForceExecute(21, 4);
        GuideManager.Instance.ForceExecute(23, 0);
    }
}
