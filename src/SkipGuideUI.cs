/*
 * Login-time choice between skipping and playing the tutorial. FirstInit gives the skip toggle id
 * 0 and the other toggle id 1, and OnChangeToggle turns the changed toggle's id into
 * GuideManager.BSkipGuide. The OK button then either finishes all guides and opens the town, or
 * routes to the start animation or to NotSkipGuide, depending on whether step 1 is done.
 */
using UnityEngine;

public class SkipGuideUI : UIBase
{
	#region imp_interface

	//Register UIMgr
	public static string GetUIName_Impl()
	{
		return "SkipGuideUI";
	}

	public override void FirstInit(params object[] arg)
	{
		UIToggle ui = UISystem.FindChild<UIToggle>(gameObject, "centerGrp" + "/" + "skipGuide");
		ui.CurrentId = 0;
		EventDelegate.Add(ui.onChange, OnChangeToggle);
		ui = UISystem.FindChild<UIToggle>(gameObject, "centerGrp" + "/" + "UnSkipGuide");
		ui.CurrentId = 1;
		EventDelegate.Add(ui.onChange, OnChangeToggle);
		GameObject go = UISystem.FindChild(gameObject, "OKBtn").gameObject;
		UIEventListener.Get(go).onClick = OnEnterGame;
	}

	#endregion

	/// <summary>
	/// 不跳过引导直接进入游戏
	/// </summary>
	public static void NotSkipGuide()
	{
		// If guides 1 or 2 are missing, the tutorial map is started. It also starts when guide 1
		// is not done. It reads entries 3 and 4 only when they exist.
		if (GuideData.GuideList.ContainsKey(1) && GuideData.GuideList.ContainsKey(2))
		{
			if (!GuideData.GuideList[1].IsDone)
			{
				Singleton<ClientMain>.Instance.NewPlayerLearMap();
			}
			else
			{
				if (GuideData.GuideList.ContainsKey(3) && GuideData.GuideList.ContainsKey(4)
					&& GuideData.GuideList[3].IsDone && !GuideData.GuideList[4].IsDone)
				{
					Singleton<ClientMain>.Instance.EnterSecondLearnMap();
				}
				else
				{
					// The town branch tears down the login window and this window itself; the
					// learn map branches do not destroy them here.
					UISystem.DestroyUI<LogInUI>();
					UISystem.ShowUI<TownUI>();
					UISystem.ShowUI<PlayerDateUI>();
					UIMain.Instance.EUIState = UIMain.UIState.US_TOWN;
					UISystem.DestroyUI<SkipGuideUI>();
				}
			}
		}
		else
		{
			Singleton<ClientMain>.Instance.NewPlayerLearMap();
		}
	}

	/// <summary>
	/// 跳过引导直接进入游戏
	/// </summary>
	public static void SkipGuide()
	{
		// Every guide is marked finished before the town UI opens; then the login window and this
		// window are destroyed and the UI state is set to town.
		GuideManager.Instance.FinishAllGuide();
		UISystem.GetUI<LogInUI>().DestroyUI();
		UISystem.ShowUI<TownUI>();
		UISystem.ShowUI<PlayerDateUI>();
		UIMain.Instance.EUIState = UIMain.UIState.US_TOWN;
		UISystem.GetUI<SkipGuideUI>().DestroyUI();
	}

	void OnEnterGame(GameObject go)
	{
		if (GuideManager.Instance.BSkipGuide)
		{
			SkipGuide();
		}
		else
		{
			if (GuideManager.Instance.GetStepDone(1)) //如果玩家已经经过新手引导，则播放瞽目少年向导
			{
				NotSkipGuide();
			}
			else
			{
				UISystem.ShowUI<StartAnimationUI>();
			}
		}
	}

	void OnChangeToggle()
	{
		// True only when the toggle whose change fired is the skip toggle.
		GuideManager.Instance.BSkipGuide = UIToggle.current.CurrentId == 0;
	}
}
