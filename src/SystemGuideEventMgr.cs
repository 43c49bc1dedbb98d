/*
 * Two entry points that start the next system guide step when GuideManager allows one, and finish
 * step 26 once step 25 is done. The town variant first shows TownUI and destroys the level choose,
 * task description and reward windows if they exist.
 */
using UnityEngine;

internal static class SystemGuideEventMgr
{
	/// <summary>
	/// 抽完五连之后在战斗结算界面回到城镇调用
	/// </summary>
	public static void DoSysGuideEvent()
	{
		// Read only when IsSystemGuideCanDo returns true.
		var iStepID = 0;
		if (GuideManager.Instance.IsSystemGuideCanDo(ref iStepID))
		{
			GuideManager.Instance.ForceCall(iStepID, 0, true, false, true);
		}
		if(GuideManager.Instance.GetStepDone(25))
		{
            GuideManager.Instance.FinishStep(26); //系统向导第二步完成夺宝向导第一步
		}		
	}
	///召唤向导向导完成后在城镇回到城镇调用
	public static void DoSysTownGuide()
	{
		var iStepID = 0;
		if(GuideManager.Instance.IsSystemGuideCanDo(ref iStepID))
		{
			UISystem.ShowUI<TownUI>();
			if (UISystem.IsUIExist<LevelChooseUI>())
			{
				UISystem.DestroyUI<LevelChooseUI>();
			}
			if (UISystem.IsUIExist<TaskDescriptionUI>())
			{
				UISystem.DestroyUI<TaskDescriptionUI>();
			}
			if (UISystem.IsUIExist<RewardUI>())
			{
				UISystem.DestroyUI<RewardUI>();
			}
			GuideManager.Instance.ForceCall(iStepID, 0, true, false, true);
		}
        if (GuideManager.Instance.GetStepDone(25))
        {
            GuideManager.Instance.FinishStep(26); //系统向导第二步完成夺宝向导第一步
        }		
	}
	
}
