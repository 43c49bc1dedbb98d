/*
 * Pause dialog for an expedition battle. Showing it pauses the game through GeMain. Cancel resumes
 * through FighterView.DoGameContinue, and give up calls DoGameSurrender(false). Buttons are looked
 * up once from FirstInit.
 */
using Logic;
using UnityEngine;

public class ExpeditionStopUI : UIBase
{
    private UIButton m_CancelBtn;
    private UIButton m_GiveUpBtn;
    public static string GetUIName_Impl()
    {
        return "ExpeditionUI/ExpeditionStopUI";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }
    public override void Show()
    {
        base.Show();
        // The pause runs after base.Show, so it happens each time the dialog is shown.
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
