/*
 * Result banner for the end of a battle. Init looks up the win, lose and draw roots plus a wait
 * icon and an effect root, and hides the three result roots. Each Play method runs any scale and
 * alpha tweens forward, then activates exactly one of the three result roots and hides the other
 * two.
 */
using UnityEngine;

public class BattleResultActionUI : UIBase
{
    GameObject m_WinRoot;
    GameObject m_LoseRoot;
    GameObject m_SpaceRoot;
    GameObject m_WaitIcon;
    GameObject m_EffectRoot;
    public static string GetUIName_Impl()
    {
        return "BsttleResult/BattleResultActionUI";
    }

    protected override void Init()
    {
        base.Init();
        m_WinRoot  = FindChild("WinRoot");
        m_WinRoot.SetActive(false);
        m_LoseRoot = FindChild("LoseRoot");
        m_LoseRoot.SetActive(false);
        m_SpaceRoot = FindChild("SpaceRoot");
        m_SpaceRoot.SetActive(false);  
        m_WaitIcon = FindChild("WaitIcon");
        m_EffectRoot = FindChild("EffectRoot");
    }
    
    public override void FirstInit(params object[] arg)
    {
        // FirstInit only runs Init, so the child lookups happen when the window is first set up.
        Init();
    }

    public void SetWaitIcon(bool bShow)
    {
        m_WaitIcon.SetActive(bShow);
    }

    public void SetEffectRootActive(bool bShow)
    {
        // Show is called only when turning the effect root on; hiding the root leaves the window
        // itself visible.
        if (bShow)
        {
            Show();
        }
        m_EffectRoot.SetActive(bShow);
    }

    public void Initialization(GameObject Root)
    {
        // NGUITools.SetLayer applies Root's layer to this object and all of its children, so they
        // are drawn by the same camera as Root.
        NGUITools.SetLayer(gameObject, Root.layer);
    }

    //胜利方的UI界面表现
    public void PlayeWinEffect()
    {
        PlayTween();
        m_WinRoot.SetActive(true);
        m_LoseRoot.SetActive(false);
        m_SpaceRoot.SetActive(false);
    }

    //失败方的UI界面表现
    public void PlayLoseEffect()
    {
        PlayTween();
        m_WinRoot.SetActive(false);
        m_LoseRoot.SetActive(true);
        m_SpaceRoot.SetActive(false);
    }

    //平局时的UI界面表现
    public void PlayPaceEffect()
    {
        PlayTween();
        m_WinRoot.SetActive(false);
        m_LoseRoot.SetActive(false);
        m_SpaceRoot.SetActive(true);
    }

    void PlayTween()
    {
        TweenScale ts = gameObject.GetComponent<TweenScale>();
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        // Either tween is optional, and a missing one is skipped.
        if (ts != null)
        {
            ts.PlayForward();
        }
        if (ta != null)
        {
            ta.PlayForward();
        }
    }
}
