/*
 * Holds static hooks for the tutorial guide. Each hook opens a guide step with
 * GuideManager.ForceCall, closes one with ForceExecute, or does both, in numbered groups 1, 4, 8,
 * 18, 23 and 24 keyed by Step_* enum values. Along the way hooks show or hide a GameUI guide
 * background and pause or resume the game through GeMain. The summon counters share
 * GuideVariable's unit count: a setup hook enables the cards and zeroes the count, and each summon
 * during the matching step adds one. When the count reaches the target of 3 or 5, the step is
 * closed, the cards are disabled and the game continues. Most UI calls are skipped when GameUI is
 * not open.
 */
using UnityEngine;
using Logic;


/// <summary>
/// 引导特殊操作
/// </summary>
static class GuideEventMgr
{
	#region 1-1 资源宝箱
	/// <summary>
	/// 弹出宝箱资源
	/// </summary>
	public static void ShowMoneyBg()
	{
		// Opens MoneyDesc in group 1; if GameUI is not loaded only the step is opened, and
		// HideGameGuideBG is the matching close.
		GuideManager.Instance.ForceCall(1, (int)Step_First.MoneyDesc, true, false, true);

		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().ShowMoneyGuide();
		}
	}

	/// <summary>
	/// 隐藏宝箱资源
	/// </summary>
	public static void HideGameGuideBG()
	{
		// The step is closed before the game resumes with Continue, then the money guide panel is
		// hidden if GameUI exists.
		GuideManager.Instance.ForceExecute(1, (int)Step_First.MoneyDesc);

		GeMain.Instance.Continue();

		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().HideMoneyGuide();
		}
	}
	#endregion

	#region 1-4 第一段故事，第一段恐龙怪物出现解释

	/// <summary>
	/// 第一个讲故事
	/// </summary>
	public static void ShowFirstStory()
	{
		// Passes false as the third flag, like the other story steps, where the background and
		// create steps here pass true.
		GuideManager.Instance.ForceCall(1, (int)Step_First.FirstStory, true, false, false);
	}
	#endregion

	#region 1-5 第二段故事，获得第一个兵
	/// <summary>
	/// 第二个讲故事
	/// </summary>
	public static void ShowSecondStory()
	{
		GuideManager.Instance.ForceCall(1, (int)Step_First.SecondStory, true, false, false);
	}
	#endregion

	#region 1-9 倒计时解释
	/// <summary>
	/// 显示倒计时故事
	/// </summary>
	public static void ShowTimeStory()
	{
		GuideManager.Instance.ForceCall(1, (int)Step_First.TimeStory, true, false, false);
	}

	/// <summary>
	/// 隐藏倒计时故事
	/// </summary>
	public static void HideTimeStory()
	{
		// Closing TimeStory and opening TimeDesc in one call hands the story dialog straight to
		// the time guide; HideTimeDesc later closes TimeDesc and resumes the game.
		GuideManager.Instance.ForceExecute(1, (int)Step_First.TimeStory);
		GuideManager.Instance.ForceCall(1, (int)Step_First.TimeDesc, true, false, false);

		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().ShowTimeGuide();
		}
	}

    /// <summary>
    /// 显示恐龙关卡故事
    /// </summary>
    public static void ShowSecondLevelStory()
    {
        // Opens a step in guide group 4, not group 1 like its neighbours.
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ShowSecondStory, true, false, false);
    }
	#endregion

	#region 1-10 倒计时结束
	public static void HideTimeDesc()
	{
		// Closes the TimeDesc step that HideTimeStory opened, before resuming the game and hiding
		// the time guide.
		GuideManager.Instance.ForceExecute(1, (int)Step_First.TimeDesc);

		GeMain.Instance.Continue();

		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().HideTimeGuide();
		}
	}
	#endregion

	#region 1-12 第二波冲锋兵+ 恐龙产卵
	/// <summary>
	/// 恐龙来袭故事
	/// </summary>
	public static void ShowDogStory()
	{
		GuideManager.Instance.ForceCall(1, (int)Step_First.DogStory, true, false, false);
	}

	public static void HideDogStory()
	{
		// Closing DogStory chains straight into ShowDogBg, so the dog background and the DogDesc
		// step follow without another trigger.
		GuideManager.Instance.ForceExecute(1, (int)Step_First.DogStory);

		ShowDogBg();
	}

	#endregion

	#region 1-14 恐龙产卵说明
	/// <summary>
	/// 恐龙产卵背景
	/// </summary>
	public static void ShowDogBg()
	{
		if (UISystem.IsUIExist<GameUI>())
		{
			// The background name is set before the step opens; HideDogBg undoes both.
			UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_Dog);
		}

		GuideManager.Instance.ForceCall(1, (int)Step_First.DogDesc, true, false, false);
	}

	public static void HideDogBg()
	{
		GuideManager.Instance.ForceExecute(1, (int)Step_First.DogDesc);

		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().GuideUI.HideBg();
		}

		// After DogDesc closes, the cards are enabled, slot 0 becomes unit "UX11" (converted by
		// BeSupport.IDStrToInt), "UnLockUnit" is broadcast with that slot index, and the unit UI
		// is refreshed.
		GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);

		// 让第一格变成冲锋兵卡
		Logic.BeMain.KLogicMain.SetLeftCardToUnit(0, BeSupport.IDStrToInt("UX11"), 1, 1);

		// 解锁单位
		Messenger.Broadcast<int>("UnLockUnit", 0);

		// 刷新界面
		Logic.BeMain.KIClientUIInteractiveEx.SetUnit();
		// Zeroing the count here lets CreateDog count its summons from scratch.
		GuideVariable.ResetUnitNum();
	}
	#endregion

	#region 2-4 第三段故事 介绍第二个兵
	/// <summary>
	/// 显示第三段故事
	/// </summary>
	public static void ShowHeroStory()
	{
		// Opens a step in guide group 8.
		GuideManager.Instance.ForceCall(8, (int)Step_Eight.ShowHeroStory, true, false, false);
	}
	#endregion

	#region  3-3 火魔法教学

	public static void HideMouseStory()
	{
		// Closing the mouse story immediately opens ClickMouseLevel in the same group 23.
		GuideManager.Instance.ForceExecute(23, (int)Step_TwentyThree.ShowMouseStory);

		GuideManager.Instance.ForceCall(23, (int)Step_TwentyThree.ClickMouseLevel, true, false, true);
	}

	/// <summary>
	/// 显示魔法故事
	/// </summary>
	public static void ShowMagicStory()
	{
        // Opens the magic story in group 24; the magic button and fire-magic steps of that group
        // follow it.
        GuideManager.Instance.ForceCall(24, (int)Step_TwentyFour.ShowMagicStory, true, false, false);
	}

	/// <summary>
	/// 使用火魔法
	/// </summary>
	public static void UseFireMagic()
	{
		// Once group 24 is reported done, further fire-magic uses return here without resuming the
		// game or touching any step.
		if (GuideManager.Instance.GetStepDone(24))
		{
			return;
		}
		
		// Undoes the Pause done in ClickMagicBtn, then closes group 24's ClickMagicBtn step.
		GeMain.Instance.Continue();

		GuideManager.Instance.ForceExecute(24, (int)Step_TwentyFour.ClickMagicBtn);
	}

	public static void UseMagic()
	{
        // Moves group 23 from ClickMagicBtn to UseMagic; FinishUseMagic closes UseMagic and
        // resumes the game.
        GuideManager.Instance.ForceExecute(23, (int)Step_TwentyThree.ClickMagicBtn);
		GuideManager.Instance.ForceCall(23, (int)Step_TwentyThree.UseMagic, true, false, false);
    }

	public static void FinishUseMagic()
	{
		// Once group 23 is done, later calls do nothing, so Continue is not issued again.
		if (GuideManager.Instance.GetStepDone(23))
		{
			return;
		}

		GeMain.Instance.Continue();

		GuideManager.Instance.ForceExecute(23, (int)Step_TwentyThree.UseMagic);
	}

	public static void ClickMagicBtn()
	{
		// Pauses the game and opens ClickMagicBtn in both group 23 and group 24; the pause is
		// lifted by Continue in UseFireMagic or FinishUseMagic.
		GeMain.Instance.Pause();

		// 需要3-4
		GuideManager.Instance.ForceCall(23, (int)Step_TwentyThree.ClickMagicBtn, true, false, false);

		GuideManager.Instance.ForceCall(24, (int)Step_TwentyFour.ClickMagicBtn, true, false, false);
	}
	#endregion

	#region 1-5 召唤冲锋兵
	/// <summary>
	/// 召唤冲锋兵
	/// </summary>
	public static void CreateDog()
	{
		// Counts summons toward 3. Example: after HideDogBg resets the count to 0, the first
		// summon makes it 1 and the hint asks for 2 more; the third summon makes it 3, closes
		// CreateDog, disables the cards and resumes the game.
		if (GuideManager.Instance.GetStepDone(1))
		{
			return;
		}

		// Summons are only counted while CreateDog is in progress; summons at any other time leave
		// the count unchanged.
		if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateDog))
		{
			GuideVariable.AddUnitNum();
		}

		if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateDog))
		{
			if (GuideVariable.GetUnitNum() >= 3)
			{
				GuideManager.Instance.ForceExecute(1, (int)Step_First.CreateDog);

				GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);

				GeMain.Instance.Continue();
			}
			else
			{
				// The remaining number is 3 minus the current count, shown in the guide text.
				SetDesc(string.Format("请点击召唤{0}个冲锋兵", 3 - GuideVariable.GetUnitNum()));
			}
		}
	}

	/// <summary>
	/// 设置文字
	/// </summary>
	/// <param name="text"></param>
	private static void SetDesc(string text)
	{
		// Does nothing when NewGuideUI is not open, so the hint text is silently dropped.
		if (UISystem.IsUIExist<NewGuideUI>())
		{
			UISystem.GetUI<NewGuideUI>().SetDesc(text);
		}
	}
	#endregion

    #region 2-8 恐龙关卡解释高盾兵
    /// <summary>
    /// 显示高盾兵故事
    /// </summary>
    public static void ShowGaoDunBingStory()
    {
        // Opens the high-shield story in group 1; HideGaoDunBingStory closes it and shows the
        // description background.
        GuideManager.Instance.ForceCall(1, (int)Step_First.GaoDunBingStory, true, false, true);
    }
    #endregion

    #region 2-9 高盾兵背景
    /// <summary>
    /// 显示高盾兵背景描述
    /// </summary>
    public static void ShowGaoDunBingBg()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_GaoDunBing);
        }

        // HideGaoDunBingBg closes this step and sets up the second card.
        GuideManager.Instance.ForceCall(1, (int)Step_First.GaoDunBingDesc, true, false, true);
    }
    /// <summary>
    /// 隐藏故事背景
    /// </summary>
    public static void HideGaoDunBingStory()
    {
        // Closing the story chains into ShowGaoDunBingBg, which sets the background and opens
        // GaoDunBingDesc.
        GuideManager.Instance.ForceExecute(1, (int)Step_First.GaoDunBingStory);

        // 显示描述
        ShowGaoDunBingBg();
    }
    /// <summary>
    /// 隐藏背景
    /// </summary>
    public static void HideGaoDunBingBg()
    {
        GuideManager.Instance.ForceExecute(1, (int)Step_First.GaoDunBingDesc);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        // After closing the description, card slot 1 becomes unit "UX10", unlocked by broadcasting
        // index 1, and the count is zeroed so CreateGaoDunBing starts at 0.
        GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);

        // 把第二个卡片变成冲锋兵
        Logic.BeMain.KLogicMain.SetLeftCardToUnit(1, BeSupport.IDStrToInt("UX10"), 1, 1);

        // 解锁单位
        Messenger.Broadcast<int>("UnLockUnit", 1);

        // 刷新界面
        Logic.BeMain.KIClientUIInteractiveEx.SetUnit();
        GuideVariable.ResetUnitNum();
    }
    #endregion

    #region 2-11 召唤高盾兵
    /// <summary>
    /// 点击卡牌，召唤兵
    /// </summary>
    public static void ShowUnitFinger()
    {
        // Opens four create steps at once: CreateDog, CreateGaoDunBing and CreateTuTuBing in group
        // 1, plus CreateTuTuBingUnit in group 4. Each counter advances only while GetStepDoing
        // reports its own step in progress.
        GuideManager.Instance.ForceCall(1, (int)Step_First.CreateDog, true, false, true);
        GuideManager.Instance.ForceCall(1, (int)Step_First.CreateGaoDunBing, true, false, true);

        // 这两个是突突兵
        GuideManager.Instance.ForceCall(1, (int)Step_First.CreateTuTuBing, true, false, true);

        GuideManager.Instance.ForceCall(4, (int)Step_Four.CreateTuTuBingUnit, true, false, true);
    }
    /// <summary>
    /// 召唤高盾兵
    /// </summary>
    public static void CreateGaoDunBing()
    {
        if (GuideManager.Instance.GetStepDone(1))
        {
            return;
        }

        // Same counting scheme as CreateDog with a target of 3, gated on the CreateGaoDunBing
        // step.
        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateGaoDunBing))
        {
            GuideVariable.AddUnitNum();
        }

        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateGaoDunBing))
        {
            if (GuideVariable.GetUnitNum() >= 3)
            {
                GuideManager.Instance.ForceExecute(1, (int)Step_First.CreateGaoDunBing);

                GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);

                GeMain.Instance.Continue();
            }
            else
            {
                // Example: with 1 unit counted the text asks for 2 more high-shield units.
                SetDesc(string.Format("请点击召唤{0}个高盾兵", 3 - GuideVariable.GetUnitNum()));
            }
        }
    }

    /// <summary>
    /// 显示点击高盾兵
    /// </summary>
    public static void ShowGaoDunBingAgain()
    {
        // Re-enables the cards and zeroes the count before opening the repeat step, whose target
        // is 5.
        GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);
        GuideVariable.ResetUnitNum();
        GuideManager.Instance.ForceCall(1, (int)Step_First.CreateGaoDunBingAgain, true, false, true);
    }

    /// <summary>
    /// 再召唤高盾兵
    /// </summary>
    public static void CreateGaoDunBingAgain()
    {
        if (GuideManager.Instance.GetStepDone(1))
        {
            return;
        }

        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateGaoDunBingAgain))
        {
            GuideVariable.AddUnitNum();
        }

        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateGaoDunBingAgain))
        {
            // Target of 5 here. Example: after two summons the text asks for 3 more; the fifth
            // closes the step and resumes the game.
            if (GuideVariable.GetUnitNum() >= 5)
            {
                GuideManager.Instance.ForceExecute(1, (int)Step_First.CreateGaoDunBingAgain);

                GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);

                GeMain.Instance.Continue();
            }
            else
            {
                SetDesc(string.Format("请点击召唤{0}个高盾兵", 5 - GuideVariable.GetUnitNum()));
            }
        }
    }
    #endregion

    #region 2-12 界面说明
    /// <summary>
    /// 显示守护手
    /// </summary>
    public static void ShowShouHuShouBg()
    {
		if (UISystem.IsUIExist<GameUI>())
		{
			UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_ShouHuShou);
		}

        // HideShouHuShouBg is the matching close for this step.
        GuideManager.Instance.ForceCall(1, (int)Step_First.ShouHuShouDesc, true, false, true);
    }

    /// <summary>
    /// 关闭守护手
    /// </summary>
    public static void HideShouHuShouBg()
    {
        // Here the game resumes before the step is closed, the reverse of most other Hide hooks.
        GeMain.Instance.Continue();

        GuideManager.Instance.ForceExecute(1, (int)Step_First.ShouHuShouDesc);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }
    }

    /// <summary>
    /// 显示突突兵故事
    /// </summary>
    public static void ShowTuTuBingDescBg()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_TuTuBing);
        }

        // Opens both TuTuBingDesc1 and TuTuBingDesc2; HideTuTuBingDescBg closes both at once.
        GuideManager.Instance.ForceCall(1, (int)Step_First.TuTuBingDesc1, true, false, true);

        // 注意，这个是为了恐龙出现的前瞻
        GuideManager.Instance.ForceCall(1, (int)Step_First.TuTuBingDesc2, true, false, true);
    }

    /// <summary>
    /// 显示单位背景
    /// </summary>
    public static void ShowUnitDescBg()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_UnitDesc);
        }

        // HideUnitDescBg closes this step and sends the player back to the high-shield card.
        GuideManager.Instance.ForceCall(1, (int)Step_First.UnitDescBg, true, false, true);
    }
    /// <summary>
    /// 隐藏单位描述
    /// </summary>
    public static void HideUnitDescBg()
    {
        // After this step closes and the background hides, ShowGaoDunBingAgain re-enables the
        // cards and starts the 5-unit count.
        GuideManager.Instance.ForceExecute(1, (int)Step_First.UnitDescBg);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        // 再回到高盾兵卡片
        ShowGaoDunBingAgain();
    }

    /// <summary>
    /// 关闭科技图
    /// </summary>
    public static void HideScienceBg()
    {
        // Closes the step opened by ShowScienceBg, hides the background and resumes the game.
        GuideManager.Instance.ForceExecute(4, (int)Step_Four.ShowScienceBg);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        GeMain.Instance.Continue();
    }
    #endregion

    #region 2-13召唤突突兵
    /// <summary>
    /// 召唤突突兵
    /// </summary>
    public static void CreateTuTuBing()
    {
        // Same counting scheme as the other summon hooks, with a target of 5 and gated on
        // CreateTuTuBing in group 1.
        if (GuideManager.Instance.GetStepDone(1))
        {
            return;
        }

        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateTuTuBing))
        {
            GuideVariable.AddUnitNum();
        }

        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.CreateTuTuBing))
        {
            if (GuideVariable.GetUnitNum() >= 5)
            {
                GuideManager.Instance.ForceExecute(1, (int)Step_First.CreateTuTuBing);

                GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);

                GeMain.Instance.Continue();
            }
            else
            {
                SetDesc(string.Format("请点击召唤{0}个突突兵", 5 - GuideVariable.GetUnitNum()));
            }
        }
    }
    /// <summary>
    /// 隐藏突突兵描述
    /// </summary>
    public static void HideTuTuBingDescBg()
    {
        // The game resumes only if Desc1 was still in progress; both description steps are then
        // closed whatever their state.
        if (GuideManager.Instance.GetStepDoing(1, (int)Step_First.TuTuBingDesc1))
        {
            GeMain.Instance.Continue();
        }

        GuideManager.Instance.ForceExecute(1, (int)Step_First.TuTuBingDesc1);
        GuideManager.Instance.ForceExecute(1, (int)Step_First.TuTuBingDesc2);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        // The third-card setup runs only if Desc2 counts as done after the ForceExecute above;
        // otherwise the hook ends after hiding the background.
        if (!GuideManager.Instance.GetOneStepDone(1, (int)Step_First.TuTuBingDesc2))
        {
            return;
        }

        GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);

        // 把第三个卡片变成冲锋兵
        Logic.BeMain.KLogicMain.SetLeftCardToUnit(2, BeSupport.IDStrToInt("UX12"), 1, 1);

        // 解锁单位
        Messenger.Broadcast<int>("UnLockUnit", 2);

        // 刷新界面
        Logic.BeMain.KIClientUIInteractiveEx.SetUnit();
        GuideVariable.ResetUnitNum();
    }

    
    /// <summary>
    /// 让第一个位置可点击
    /// </summary>
    public static void CreateTuTuBingUnit()
    {
        // The count and card state are reset before the card setup here, and slot 0 becomes unit
        // "UX07" for the group 4 summon step.
        GuideVariable.ResetUnitNum();
        GuideVariable.SetCardState(Enum_CardState.Enum_CardEnable);

        // 把第一个卡片变成冲锋兵
        Logic.BeMain.KLogicMain.SetLeftCardToUnit(0, BeSupport.IDStrToInt("UX07"), 1, 1);

        // 解锁单位
        Messenger.Broadcast<int>("UnLockUnit", 0);

        // 刷新界面
        Logic.BeMain.KIClientUIInteractiveEx.SetUnit();
    }

    /// <summary>
    /// 召唤突突兵
    /// </summary>
    public static void FinishCreateTuTuUnit()
    {
        // Counts toward 5 for group 4's CreateTuTuBingUnit, and stops counting once group 4 is
        // done rather than group 1.
        if (GuideManager.Instance.GetStepDone(4))
        {
            return;
        }

        if (GuideManager.Instance.GetStepDoing(4, (int)Step_Four.CreateTuTuBingUnit))
       {
            GuideVariable.AddUnitNum();
       }

       if (GuideManager.Instance.GetStepDoing(4, (int)Step_Four.CreateTuTuBingUnit))
       {
           if (GuideVariable.GetUnitNum() >= 5)
           {
                GuideManager.Instance.ForceExecute(4, (int)Step_Four.CreateTuTuBingUnit);

				GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);

               GeMain.Instance.Continue();
           }
           else
           {
               // The remaining number is 5 minus the current count.
               SetDesc(string.Format("请点击召唤{0}个突突兵", 5 - GuideVariable.GetUnitNum()));
           }
       }
    }

    #endregion

    #region 2-15魔井
    /// <summary>
    /// 显示魔井
    /// </summary>
    public static void ShowScienceBg()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_Science);
        }

        // Opens group 4's ShowScienceBg, which HideScienceBg closes.
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ShowScienceBg, true, false, true);
    }

    #region 4-2 魔井
    /// <summary>
    /// 显示魔井故事
    /// </summary>
    public static void ShowScienceStory()
    {
        // Opens a step in guide group 18.
        GuideManager.Instance.ForceCall(18, (int)Step_Eighteen.ShowScienceStory, true, false, true);
    }

    /// <summary>
    /// 科技界面的列表小手
    /// </summary>
    public static void ShowScienceFinger()
    {
        // Unlike the other hooks this calls GetUI<GameUI>() without an IsUIExist check, so GameUI
        // has to be open here.
        UISystem.GetUI<GameUI>().SetScienceVisible(true);

        // ClickScienceBtn is opened in groups 4 and 18 in parallel; ClickFirstScience closes both
        // and opens each group's next step.
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ClickScienceBtn, true, false, true);
        GuideManager.Instance.ForceCall(18, (int)Step_Eighteen.ClickScienceBtn, true, false, true);
    }

    /// <summary>
    /// 点击第一个科技
    /// </summary>
    public static void ClickFirstScience()
    {
        GuideManager.Instance.ForceExecute(4, (int)Step_Four.ClickScienceBtn);
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ClickFirstScience, true, false, true);

        GuideManager.Instance.ForceExecute(18, (int)Step_Eighteen.ClickScienceBtn);
        GuideManager.Instance.ForceCall(18, (int)Step_Eighteen.SelectFirstScience, true, false, true);
    }

    /// <summary>
    /// 完成科技界面的点击操作
    /// </summary>
    public static void FinishSelectFirstScience()
    {
        // Closes group 4's step, lets ShowMoJingBg either resume the game or open the MoJing step,
        // then closes group 18's SelectFirstScience.
        GuideManager.Instance.ForceExecute(4, (int)Step_Four.ClickFirstScience);

        ShowMoJingBg();

        GuideManager.Instance.ForceExecute(18, (int)Step_Eighteen.SelectFirstScience);
    }
    #endregion

    #region 4-3 科技简介

    #region 前置功能 4-4
    /// <summary>
    /// 科技升级的背景
    /// </summary>
    private static void ShowMoJingBg()
    {
        // If group 4 is already done, only the game is resumed and no background or step is
        // opened.
        if (GuideManager.Instance.GetStepDone(4))
        {
            GeMain.Instance.Continue();
            return;
        }

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_MoJing);
        }

        // 为了胜利出现的科技小手
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ShowMoJingBg, true, false, true);
    }
    #endregion

    #endregion

    /// <summary>
    /// 显示胜利提示
    /// </summary>
    public static void ShowWinBg()
    {
        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.SetBgName(Enum_GuideBG.Bg_Win);
        }

        // HideWinBg closes this step, hides the background and resumes the game.
        GuideManager.Instance.ForceCall(4, (int)Step_Four.ShowWinBg, true, false, true);
    }
    /// <summary>
    /// 隐藏胜利背景
    /// </summary>
    public static void HideWinBg()
    {
        GuideManager.Instance.ForceExecute(4, (int)Step_Four.ShowWinBg);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        GeMain.Instance.Continue();
    }

    /// <summary>
    /// 隐藏科技背景
    /// </summary>
    public static void HideMoJingBg()
    {
        GuideManager.Instance.ForceExecute(4, (int)Step_Four.ShowMoJingBg);

        if (UISystem.IsUIExist<GameUI>())
        {
            UISystem.GetUI<GameUI>().GuideUI.HideBg();
        }

        GeMain.Instance.Continue();
    }
    #endregion

    /// <summary>
    /// 突突兵创建成功
    /// </summary>
    public static void OnFinishCard()
    {
        // 点击确定回去
        if (!GuideManager.Instance.GetStepDone(1))
        {
            // While group 1 is not done, a finished card resumes the game and the cards are
            // disabled; once group 1 is done, nothing happens.
            GeMain.Instance.Continue();
        }

        // 防止用户再创建
        if (!GuideManager.Instance.GetStepDone(1))
        {
            GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);
        }
    }
    


    /// <summary>
    /// 判断是否可以选择城堡
    /// </summary>
    /// <returns></returns>
    public static bool IsTownCanDrag()
    {
        // Town dragging stays blocked until guide group 2 is reported done.
        if (!GuideManager.Instance.GetStepDone(2))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 第二次创建卡牌
    /// </summary>
    public static void OnSecondFinishCard()
    {
    }

    /// <summary>
    /// 隐藏查看人口
    /// </summary>
    public static void OnHideLookPopulation()
    {
    }

    /// <summary>
    /// 完成魔法创建
    /// </summary>
    public static void OnFinishMagic()
    {
    }

    public static bool ResetCameraPosition(out int levelIndex)
    {
        levelIndex = 0;
        return true;
    }
}
