/*
 * A two-button confirm dialog, plus stock texts for lacking gold or diamonds. After Init has found
 * the controls, SetLabel sets the message, button texts and callbacks. The left button and the
 * mask run the left callback, the right button runs the right one, and each then destroys the
 * dialog. The title stays hidden until SetTitleLabel; GoToShopUI and GoToSavePotUI only show a
 * text tip.
 */
using UnityEngine;
public class TopUpTipsDes
{
    public static string szLackGold = "您的金币不足，不如先去充值吧！";
    public static string szLackDia = "您的钻石不足，不如先去充值吧！";
}

public class TopUpTips : UIBase
{

    private UIButton m_CancelBtn;
    private UIButton m_SkipToBtn;
    private GameObject m_MaskBg;
    public delegate void TopUpTipBtn();
    private TopUpTipBtn m_TipLeftBtnEvent;
    private TopUpTipBtn m_TipRightBtnEvent;
    private object m_SkipToObject;
    private UILabel m_TipsLabel;
    private UILabel m_LeftLb;
    private UILabel m_RightLb;
    private UILabel m_TitleLabel;
    public static string GetUIName_Impl()
    {
        return "TipsUI/TopUpTips";
    }
    public override void FirstInit(params object[] arg)
    {
        Init();
    }
    public override void Show()
    {
        ShowBlur();
        base.Show();
    }

    protected override void Init()
    {
        m_MaskBg = FindChild("MaskingBG");
        // A mask click counts as the left choice and runs the left callback too.
        UIEventListener.Get(m_MaskBg).onClick = LeftBtnClick;

        m_CancelBtn = FindChild<UIButton>("CancelBtn");
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = LeftBtnClick;
        m_CancelBtn.ButtonSound = "UISound/SmallButton";

        m_SkipToBtn = FindChild<UIButton>("SkipToBtn");
        m_SkipToBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_SkipToBtn.gameObject).onClick = RightBtnClick;

        m_TipsLabel = FindChild<UILabel>("TipsLabel");
        m_LeftLb = FindChild<UILabel>("CancelLabel");
        m_RightLb = FindChild<UILabel>("LackLabel");
        m_TitleLabel = FindChild<UILabel>("TitleLabel");
        m_TitleLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置提示内容，及左右按钮回调(默认按钮显示文字分别为 不了 和 好的)
    /// </summary>
    /// <param name="szMiddleDes">提示内容</param>
    /// <param name="kRightBtn">右按钮回调</param>
    /// <param name="kLeftBtn">左按钮回调</param>
    /// <param name="szRightBtnDes">右按钮显示文字</param>
    /// <param name="szLeftBtnDes">左按钮显示文字</param>
    public void SetLabel(string szMiddleDes,TopUpTipBtn kRightBtn=null,TopUpTipBtn kLeftBtn=null, 
		string szRightBtnDes="好的", string szLeftBtnDes="不了")
    {
        // Needs Init to have run, since it writes to the labels found there. A null callback makes
        // that button just close the dialog.
        m_TipsLabel.text = szMiddleDes;
        m_LeftLb.text = szLeftBtnDes;
        m_RightLb.text = szRightBtnDes;

        m_TipLeftBtnEvent = kLeftBtn;
        m_TipRightBtnEvent = kRightBtn;
    }
    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="sTitle">标题内容</param>
    public void SetTitleLabel(string sTitle)
    {
        m_TitleLabel.text = sTitle;
        m_TitleLabel.gameObject.SetActive(true);
    }

    public void LeftBtnClick(GameObject go)
    {

        // The callback runs before the dialog is destroyed, so it can still read this dialog's
        // state.
        if (m_TipLeftBtnEvent != null)
        {
            m_TipLeftBtnEvent();
        }
        UISystem.DestroyUI<TopUpTips>();    
    }

    public void RightBtnClick(GameObject go)
    {
        if (m_TipRightBtnEvent != null)
        {
            m_TipRightBtnEvent();
        }
        UISystem.DestroyUI<TopUpTips>();
    }

    public void GoToShopUI()
    {
		TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    public void GoToSavePotUI()
    {
		TextTip.Instance.ShowTextTips("功能暂未开放");
    }
}
