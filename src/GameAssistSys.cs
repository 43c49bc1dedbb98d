/*
 * Runs the in-battle hint overlay: a set of child panels for arm, hero, science, center and guide
 * hints, plus a short "building was hit" flash. Breath is the per-tick driver: it asks the
 * GameAssistMgr singleton to judge gold, hero and science conditions and advance its own timers.
 * Other code then shows or hides the matching panel through SetGameAssist, SetAssistCenterLabel or
 * SetAssistGuideLabel. Init must run first, because every other method uses the panels it looks
 * up. Init also resets the manager and hides every panel.
 */
using UnityEngine;
using Logic;

using System.Collections;

// 辅导系统比较恶心，里面逻辑判断与显示判断都放在同一个类中

public class GameAssistSys : MonoBehaviour
{
    /// <summary>
    /// Child panels found by name in Init; every other method here dereferences them directly.
    /// </summary>
    private GameObject m_AssistArm;
    private GameObject m_AssistHero;
    private GameObject m_AssistScience;
    private GameObject m_AssistCenter;
    private GameObject m_AssistGuide;
    private GameObject m_BuildBeHitShow;

    /// <summary>
    /// Each label is searched under its own panel, not under the root object.
    /// </summary>
    private UILabel m_AssistCenterLb;
    private UILabel m_AssistScienceLb;
    private UILabel m_AssistHeroLb;
    private UILabel m_AssistArmLb;
    private UILabel m_AssistGuideLb;

    /// <summary>
    /// Fade tween of the center panel, cached by SetAssistCenterLabel; it stays null until that
    /// first call, so SetAssistGuideFalse null-checks it.
    /// </summary>
    private TweenAlpha kTweenAlpha;
    /// <summary>
    /// Latched true when the final turn is reached, after which Breath does nothing until Init
    /// clears it again.
    /// </summary>
    private bool bEnterFinal = false;
    /// <summary>
    /// Mirrors panel visibility so that Breath stops judging while the overlay is hidden.
    /// </summary>
    private bool bUpdate = true;

    public void Init()
    {
        m_AssistArm = UISystem.FindChild(gameObject, "AssistArm").gameObject;
        m_AssistHero = UISystem.FindChild(gameObject, "AssistHero").gameObject;
        m_AssistScience = UISystem.FindChild(gameObject, "AssistScience").gameObject;
        m_AssistCenter = UISystem.FindChild(gameObject, "AssistCenter").gameObject;
        m_AssistGuide = UISystem.FindChild(gameObject, "AssistGuide").gameObject;
        m_BuildBeHitShow = UISystem.FindChild(gameObject, "BuildBeHitShow").gameObject;

        m_AssistCenterLb = UISystem.FindChild<UILabel>(m_AssistCenter, "AssistCenterLabel");
        m_AssistScienceLb = UISystem.FindChild<UILabel>(m_AssistScience, "AssistScienceLabel");
        m_AssistHeroLb = UISystem.FindChild<UILabel>(m_AssistHero, "AssistHeroLabel");
        m_AssistArmLb = UISystem.FindChild<UILabel>(m_AssistArm, "AssistArmLabel");
        m_AssistGuideLb = UISystem.FindChild<UILabel>(m_AssistGuide, "AssistGuideLabel");

        // The manager is reset before the panels are hidden, so a new round starts with no hint
        // state left over from the previous one.
        Singleton<GameAssistMgr>.Instance.Reset();
        bEnterFinal = false;
        bUpdate = true;
        SetBuildBeHitShowFalse();
        SetAssistArm();
        SetAssistHero();
        SetAssistScience();
        SetAssistCenter();
        SetAssistGuide();
    }

    // 设置Panel可见与否
    public void SeGameAssistVisible(bool bVisible)
    {
        // Gates Breath as well as the object, so hiding the overlay also pauses hint evaluation.
        bUpdate = bVisible;
        gameObject.SetActive(bVisible);
    }

    /// <summary>
    /// Only arm, hero and science hints are routed here; with the default arguments the panel is
    /// hidden and its text is cleared.
    /// </summary>
    public void SetGameAssist(GameAssistShowType eGameAssistShowType 
                            , bool bShow = false, string szDes = "")
    {
        switch (eGameAssistShowType)
        {
            case GameAssistShowType.Click_Arm: SetAssistArm(bShow, szDes); break;
            case GameAssistShowType.Click_Hero: SetAssistHero(bShow, szDes); break;
            case GameAssistShowType.Click_Science: SetAssistScience(bShow, szDes); break;

            // These kinds are accepted but change nothing; any kind not listed falls to the
            // default branch and is only logged.
            case GameAssistShowType.Click_None:
            case GameAssistShowType.Click_Center:
            case GameAssistShowType.Click_HeroShow: break;

            default: Log.Debug("SetGameAssist出错！"); break;
        }
    }

    /// <summary>
    /// Unity cannot start a coroutine on an inactive object, hence the hierarchy check; while the
    /// flash is still active a second hit is ignored, so flashes never overlap.
    /// </summary>
    public void BuildBeHitShow()
    {
        // 不要重复执行
        if(gameObject.activeInHierarchy && !m_BuildBeHitShow.activeSelf)
            StartCoroutine(SetBuildBeHitShow());
    }

    /// <summary>
    /// Shows the flash for one second of scaled time, then hides it; if the object has no
    /// TweenAlpha, nothing is shown at all.
    /// </summary>
    public IEnumerator SetBuildBeHitShow()
    {
        TweenAlpha kTA = m_BuildBeHitShow.gameObject.GetComponent<TweenAlpha>();
        if (kTA != null)
        {
            m_BuildBeHitShow.SetActive(true);
            yield return new WaitForSeconds(1f);

            SetBuildBeHitShowFalse();
        }

        yield break;
    }

    private void SetBuildBeHitShowFalse()
    {
        m_BuildBeHitShow.SetActive(false);
    }

    /// <summary>
    /// The sound plays only when the panel is being shown; hiding it is silent.
    /// </summary>
    private void SetAssistGuide(bool bShow = false, string szSoundName = "")
    {
        m_AssistGuide.SetActive(bShow);
        if (bShow)
            GameAssistSound.PlayAssistSound(szSoundName, false);
    }

    private void SetAssistCenter(bool bShow = false, string szDes = "")
    {
        m_AssistCenter.SetActive(bShow);
        m_AssistCenter.SetActive(false);
    }

    
    /// <summary>
    /// The arm, hero and science setters share one pattern: toggle the panel, then overwrite its
    /// label, so calling with no arguments hides the panel and empties its text.
    /// </summary>
    private void SetAssistArm(bool bShow = false, string szDes = "")
    {
        m_AssistArm.SetActive(bShow);
        m_AssistArmLb.text = szDes;
    }

    private void SetAssistHero(bool bShow = false, string szDes = "")
    {
        m_AssistHero.SetActive(bShow);
        m_AssistHeroLb.text = szDes;
    }

    private void SetAssistScience(bool bShow = false, string szDes = "")
    {
        m_AssistScience.SetActive(bShow);
        m_AssistScienceLb.text = szDes;
    }

    /// <summary>
    /// Expected once per logic tick, with iDeltaTime passed through to the manager's hero judging
    /// and its timers.
    /// </summary>
    public void Breath(int iDeltaTime)
    {
        //防止最后一回合战斗暂停有BUG
        if (bEnterFinal || !bUpdate) return;

        // The final turn is one past the maximum; for example, with a maximum of 10 the cleanup
        // runs when ICurTurn is 11, then bEnterFinal stops every later call.
        if (ClientMain.Instance.m_mLogic.ICurTurn == ClientMain.Instance.m_mLogic.ActGetMaxTurn + 1)
        {
            bEnterFinal = true;
            SetAssistArm();
            SetAssistHero();
            SetAssistScience();
            SetAssistCenter();
            SetBuildBeHitShowFalse();
            Singleton<GameAssistMgr>.Instance.GameAssistDicClear();

            return;
        }

        // The pause check comes after the final-turn check, so cleanup still happens if the last
        // turn begins while the game is paused.
        if (Logic.GeMain.Instance.IsPause())
            return;

        Singleton<GameAssistMgr>.Instance.JudgeGoldNum();
        Singleton<GameAssistMgr>.Instance.JudgeHero(iDeltaTime);

		if(GuideManager.Instance.IsInGuideLevel())
		{
			AssistForGuideLevel.Breath();
		}

        // Science hints are not judged during the third and fourth level guides.
        if (!GuideManager.Instance.IsInThreeOrFourLevelGuide())
            Singleton<GameAssistMgr>.Instance.JudgeScience();

        // The manager updates last, after all judgments for this tick have been made.
        Singleton<GameAssistMgr>.Instance.Update(iDeltaTime);

    }

    /// <summary>
    /// A new message is dropped while the center panel is still visible, so only one center hint
    /// fades at a time.
    /// </summary>
    public void SetAssistCenterLabel(string szDes)
    {
        if (m_AssistCenter.gameObject.activeSelf)
            return;

        SetAssistCenter(true);
        m_AssistCenterLb.text = szDes;

        // 淡出
        kTweenAlpha = m_AssistCenter.GetComponent<TweenAlpha>();
        if (kTweenAlpha == null)
            kTweenAlpha = m_AssistCenter.AddComponent<TweenAlpha>();
        // Fades from opaque to transparent over three seconds, then SetAssistCenterFalse hides the
        // panel.
        kTweenAlpha.from = 1.0f;
        kTweenAlpha.to = 0.0f;
        kTweenAlpha.duration = 3.0f;
        kTweenAlpha.PlayForward();
        kTweenAlpha.AddOnFinished(SetAssistCenterFalse);
    }

    public void SetAssistCenterFalse()
    {
        // Rewinding the tween restores full alpha, so the next message starts opaque.
        kTweenAlpha.ResetToBeginning();
        SetAssistCenter();
    }

    /// <summary>
    /// Only an exactly empty description plays the sound without showing the panel; any other text
    /// shows the panel.
    /// </summary>
    public void SetAssistGuideLabel(string szDes, string szSoundName)
    {
        // 如果辅导文本为空
        if (szDes == string.Empty)
        {
            // 声音要放
            GameAssistSound.PlayAssistSound(szSoundName, false);
            
            return;
        }

        // The sound plays inside SetAssistGuide before the label text is set.
        SetAssistGuide(true, szSoundName);
        m_AssistGuideLb.text = szDes;
    }

    /// <summary>
    /// Rewinds the center tween if one has been created, then hides and silences the guide panel.
    /// </summary>
    public void SetAssistGuideFalse()
    {
        if (kTweenAlpha != null)
            kTweenAlpha.ResetToBeginning();
        SetAssistGuide();
    }
}
