/*
 * Static handlers for the draw guide, advancing steps 5, 6 and 7 as the draw button, the draw
 * window, the result confirm buttons and the exit buttons are used. Most handlers execute the
 * index that the previous handler force-called and then force-call the next one; for example,
 * ClickMoneyChouQuBtn calls (6,2) and ClickLuckMoneyExitBtn executes it. ClickLuckBackTownBtn
 * hands off to LevelEventMgr.ClickZhengJiuShiJieBtn.
 */
using UnityEngine;

internal static class LuckDrawEventMgr
{
	public static void ClickLuckDrawBtn()
	{
		if(!GuideManager.Instance.GetStepDone(4)) //rightGrp/chouka Step 5-1
		{
			return;
		}

		// With step 6 done, a click only finishes step 7 if it is still open, then leaves.
		// Otherwise index 0 of step 5 is marked done and index 1 is offered.
		if (GuideManager.Instance.GetStepDone(6)) //金币抽卡完成,旋转鼠标指向Exit
        {
			if (!GuideManager.Instance.GetStepDone(7)) //此时Step 7-0还未完成
			{
				GuideManager.Instance.FinishStep(7);
			}
            return;
        }

        GuideManager.Instance.SetStepDoneByIndex(5, 0);
		UISystem.GetUI<TownUI>(new object[0]).SetRotation(new Vector3(0f, 0f, 18f)); //指向召唤
		GuideManager.Instance.ForceCall(5, 1, true, false, true); //Step 5-1
		if (GuideManager.Instance.GetStepDone(5))
		{
			GuideManager.Instance.ForceCall(6, 0, true, false, true); //Step 6-0            
		}
	}

	public static void HideLuckDrawStory()
	{
		GuideManager.Instance.ForceExecute(5, 1);
		GuideManager.Instance.ForceCall(5, 2, true, false, true); //Step 5-2
		GuideManager.Instance.ForceExecute(6, 0);
		GuideManager.Instance.ForceCall(6, 1, true, false, true); //Step 6-1
	}

	public static void ShowLuckDrawWnd()
	{
		GuideManager.Instance.ForceExecute(5, 2);
		GuideManager.Instance.ForceCall(5, 3, true, false, true); //Step 5-3
		// The step 6 branch runs only while step 5 is done and step 6 is not; it marks index 2
		// done so that index 3 is offered.
		if (GuideManager.Instance.GetStepDone(5) && !GuideManager.Instance.GetStepDone(6))
		{
			GuideManager.Instance.ForceExecute(6, 1);
			GuideManager.Instance.SetStepDoneByIndex(6, 2);
			GuideManager.Instance.ForceCall(6, 3, true, false, true); //Step 6-3
		}
	}

	public static void ClickLuckMoneyExitBtn()
	{
		GuideManager.Instance.ForceExecute(6, 2);
		GuideManager.Instance.ForceCall(6, 3, true, false, true);
	}

	public static void ClickLuckGoldExitBtn()
	{
		GuideManager.Instance.ForceExecute(7, 0);
		GuideManager.Instance.ForceCall(7, 1, true, false, true);
	}

	//经济抽取成功确定按钮
	public static void ClickMoneyChouQuBtn()
	{
		GuideManager.Instance.ForceExecute(5, 3);
		GuideManager.Instance.SetStepDoneByIndex(6, 0);
		GuideManager.Instance.SetStepDoneByIndex(6, 1);
		GuideManager.Instance.ForceCall(6, 2, true, false, true);
	}

	//贵金属抽取成功确定按钮
	public static void ClickGoldChouQuBtn()
	{
		GuideManager.Instance.ForceExecute(6, 3);
	}

    public static void ShowGoldExitBtn()
    {
        GuideManager.Instance.ForceCall(7, 0, true, false, true);
    }

    public static void ClickLuckBackTownBtn()
    {
        GuideManager.Instance.ForceExecute(7, 1);
		LevelEventMgr.ClickZhengJiuShiJieBtn();
	}
}
