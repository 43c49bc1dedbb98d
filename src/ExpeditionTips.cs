/*
 * Confirmation dialog for resetting expedition progress. Buttons are bound once in Init via
 * FirstInit. Every Show rebuilds the label from the current SurplusCount. Confirming sends the
 * refresh request, which also clears and rebuilds the local expedition state, then hides the
 * dialog. Cancel only hides it.
 */
using UnityEngine;

public class ExpeditionTips : UIBase
{
    private UIButton m_SureBtn;
    private UIButton m_CancelBtn;
    private UILabel m_TipsLabel;
    public static string GetUIName_Impl()
    {
        return "ExpeditionUI/ExpeditionTips";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    public override void Show()
    {
        base.Show();
        // The label is refreshed on every Show rather than in Init, so it reflects counts updated
        // by the network since the last time it was shown.
        Initialization();
    }
    protected override void Init()
    {
        m_SureBtn = FindChild<UIButton>("SureBtn");
        UIEventListener.Get(m_SureBtn.gameObject).onClick = ClickSureBtn;
        m_SureBtn.ButtonSound = "UISound/Close";
        m_CancelBtn = FindChild<UIButton>("CancelBtn");
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = ClickCancleBtn;
        m_CancelBtn.ButtonSound = "UISound/Close";
        m_TipsLabel = FindChild<UILabel>("TipsLabel");
    }
    public override void Initialization()
    {
        SetTipsLabel();
    }
    void SetTipsLabel()
    {
        m_TipsLabel.text = "当前剩余的重置次数为：" + Singleton<ExpeditionMgr>.Instance.Data.SurplusCount + "是否重置当前的进度？";
    }
    void ClickSureBtn(GameObject go)
    {
        Protocol.ExpeditionNetwork.Instance.SendRefreshExpeditionInfo();
        Hide();
    }
    void ClickCancleBtn(GameObject go)
    {
        Hide();
    }

}
