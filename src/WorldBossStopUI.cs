/*
 * Pauses GeMain each time it is shown. The cancel button resumes through
 * FighterView.DoGameContinue, and the give-up button surrenders through
 * FighterView.DoGameSurrender(false); both buttons play the close sound.
 */
using Logic;
using UnityEngine;

/// <summary>
/// Pause screen of the world-boss battle; both buttons hand control back to FighterView.
/// </summary>
public class WorldBossStopUI : UIBase
{
    private UIButton m_CancelBtn;
    private UIButton m_GiveUpBtn;
    public static string GetUIName_Impl()
    {
        return "WorldBossUI/WorldBossStopUI";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }
    public override void Show()
    {
        base.Show();
        // Every Show pauses the game again; WorldBossStop.DoGameContinue hides this screen and
        // calls GeMain.Continue.
        GeMain.Instance.Pause();
    }
    protected override void Init()
    {
        m_CancelBtn = FindChild<UIButton>("CancelBtn");
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = GoOnBtnClick;
        m_CancelBtn.ButtonSound = "UISound/Close";

        m_GiveUpBtn = FindChild<UIButton>("GiveUpBtn");
        UIEventListener.Get(m_GiveUpBtn.gameObject).onClick = GiveUpBtnClick;
        m_GiveUpBtn.ButtonSound = "UISound/Close";
    }
    void GiveUpBtnClick(GameObject go)
    {
        FighterView.Instance.DoGameSurrender(false);
    }
    void GoOnBtnClick(GameObject go)
    {
        FighterView.Instance.DoGameContinue();
    }
}
