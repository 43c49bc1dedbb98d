/*
 * Plays the curtain animation at game end and then opens the results screen. Breath does nothing
 * until the logic reports game over. After that, the static bCanStartCartoon flag, which Show
 * clears, triggers one open-curtain play. Once IsCurtainEnd sees that the clip has stopped, the
 * results UI is shown a single time, with extra window handling in PVP. FirstInit must run first
 * so that the Animation is found.
 */
using UnityEngine;
using ClientUI;
using Logic;
using static GameUI;

public class CurtainEffect : UIBase
{
    // UI资源名称。
    public static new string GetUIName_Impl() { return "MuBuUI"; }
    private const string s_Mubu_animation = "Mubu_normal";
    private const string s_Open = "mubu_open";
    private const string s_close = "mubu_close";
    Animation m_ClothAnimator;
    bool bOpen = false;
    bool m_bCurtainPlayed = false;
    bool m_bRewardResult = false;
    bool m_bCurtainEnd = false;
    bool m_bCartoonEnd = false;
    /// <summary>
    /// Static, so the flag is shared by every instance and can be raised from outside to request
    /// the curtain.
    /// </summary>
    private static bool m_bCanStartCartoon = false;
    public static bool bCanStartCartoon
    {
        get { return CurtainEffect.m_bCanStartCartoon; }
        set { CurtainEffect.m_bCanStartCartoon = value; }
    }

    public override void Show()
    {
        base.Show();
        bCanStartCartoon = false;
    }
    public override void Breath()
    {
        base.Breath();
        
        if (!Singleton<ClientMain>.Instance.m_mLogic.BGameOver)
            return;

        if (bCanStartCartoon)
        {
            // Clearing the flag first means each request plays the curtain only once.
            bCanStartCartoon = false;
            PlayCurtain(true);
        }
        if (m_bCartoonEnd == true)
            return;
        // IsCurtainEnd returns true once the started clip has stopped playing, so this flag is set
        // when playback stops.
        if (IsCurtainEnd() && m_bCurtainEnd == false)
        {
            m_bCurtainEnd = true;
        }
        // m_bRewardResult makes sure the results screen opens only once.
        if (m_bCurtainEnd && m_bRewardResult == false)
        {
            // In the GS_PVP state the result type is set to PVP and the loading and PVP-end wait
            // screens are closed; otherwise only the results screen opens.
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
            {
                m_bRewardResult = true;
                Client.BattleResultMgr.Instance.SetResultType(Client.Enum_ResultType.ER_PVP);

                FighterView.Instance.ShowResultUI();
                UISystem.GetUI<LoadingUI>().Hide();
                UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_PVPEND);
            }
            else
            {
                FighterView.Instance.ShowResultUI();
                m_bRewardResult = true;
            }
        }
    }
    public override void FirstInit(params object[] arg)
    {
        base.FirstInit();
        // Takes the first Animation found on this object or its children; PlayCurtain and
        // IsCurtainEnd do nothing useful without it.
        m_ClothAnimator = gameObject.GetComponentInChildren<Animation>();
    }
    public void PlayCurtain(bool open = true)
    {
        bOpen = open;
        Log.Debug("========================= m_ClothAnimator = " + m_ClothAnimator);
        if (m_ClothAnimator != null)
        {
            m_ClothAnimator.enabled = true;
            if (open)
                m_ClothAnimator.Play(s_Open);
            else
                m_ClothAnimator.Play(s_close);
            // This flag stops IsCurtainEnd from reporting an end before any clip has been started.
            m_bCurtainPlayed = true;

            this.gameObject.SetActive(true);
        }
    }
    public bool IsCurtainEnd()
    {
        if (m_ClothAnimator != null)
        {
            // Only the clip matching the last requested direction is checked, and the result is
            // false when no Animation was found.
            if (bOpen)
                return m_bCurtainPlayed && !m_ClothAnimator.IsPlaying(s_Open);
            return m_bCurtainPlayed && !m_ClothAnimator.IsPlaying(s_close);
        }
        return false;
    }
}
