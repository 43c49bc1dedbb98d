/*
 * Standalone top-level message box. Initialization finds the title, three buttons, their labels
 * and a loading effect by child name and binds the clicks. ShowMessageBox fills and opens the box
 * from a MessageBoxInfo, and each click runs the matching handler and then hides the box. Only one
 * MessageBoxInfo is held at a time, so a second ShowMessageBox call replaces the first.
 */
using Client;
using UnityEngine;

public class TopMessageUI : UIBase
{
    public enum ShowMessageBoxType
    {
        RECONNECTION,//重连
        BUY_WAITING,//购买等待
        GAMEOVER_WAITING,//游戏结束等待
        ACCOUNT_LOGIN_BY_OTHER,//账号在其他地方登陆
    }
    UILabel m_TitleLabel;
    GameObject m_LeftBtn;
    GameObject m_RightBtn;
    GameObject m_CenterBtn;
    GameObject m_EffectGo;

    UILabel m_LeftLabel;
    UILabel m_RightLabel;
    UILabel m_CenterLabel;

    MessageBoxInfo m_MessageInfo;
    GameObject m_BackGround;
    //获取预设名称
    public static string GetUIName_Impl()
    {
        return "TopMessageBoxUI";
    }


    public override void FirstInit(params object[] arg)
    {
        //赋值
        Initialization();
    }

    public override void Initialization()
    {
        m_TitleLabel = FindChild<UILabel>("LbTitle");
        m_RightBtn = FindChild("Btn_Right");
        m_LeftBtn = FindChild("Btn_Left");
        m_CenterBtn = FindChild("Btn_Center");
        m_LeftLabel = FindChild<UILabel>("Btn_Left_Label");
        m_RightLabel = FindChild<UILabel>("Btn_Right_Label");
        m_CenterLabel = FindChild<UILabel>("Btn_Center_Label");
        m_EffectGo = FindChild("Com_loding");
        m_BackGround = FindChild("SpBackground");

        // onClick is assigned, not added, so repeated Initialization leaves one handler per
        // button.
        UIEventListener.Get(m_LeftBtn).onClick = OnLeftBtnClick;
        UIEventListener.Get(m_RightBtn).onClick = OnRightBtnClick;
        UIEventListener.Get(m_CenterBtn).onClick = OnCenterBtnClick;

        m_RightBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_LeftBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_CenterBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";

        asAudio = gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/BigButton");
    }

    /// <summary>
    /// The handler runs before the box hides, so if a handler calls ShowMessageBox on this UI, that
    /// box is hidden as soon as the handler returns.
    /// </summary>
    void OnLeftBtnClick(GameObject go)
    {
        if (m_MessageInfo != null && m_MessageInfo.LeftHandler != null)
        {
            m_MessageInfo.LeftHandler();
        }

        gameObject.SetActive(false);

    }

    void OnRightBtnClick(GameObject go)
    {
        if (m_MessageInfo != null && m_MessageInfo.RightHandler != null)
        {
            m_MessageInfo.RightHandler();
        }
        gameObject.SetActive(false);
    }

    void OnCenterBtnClick(GameObject go)
    {
        if (m_MessageInfo != null && m_MessageInfo.CenterHandler != null)
        {
            m_MessageInfo.CenterHandler();
        }
        gameObject.SetActive(false);
    }

    public void ShowMessageBox(MessageBoxInfo info, bool bEffShow)
    {
        m_MessageInfo = info;
        // A null info leaves the box, its buttons and its text untouched and does not activate it.
        if (m_MessageInfo != null)
        {
            // BtnCount sets the button layout: 2 shows left and right, 1 shows only the centre
            // button, 0 shows none. Other counts keep the previous buttons and text but still open
            // the box.
            if (m_MessageInfo.BtnCount == 2)
            {
                m_CenterBtn.gameObject.SetActive(false);
                m_RightBtn.gameObject.SetActive(true);
                m_LeftBtn.gameObject.SetActive(true);

                m_LeftLabel.text = m_MessageInfo.szLeftBtn;
                m_RightLabel.text = m_MessageInfo.szRightBtn;
                m_TitleLabel.text = m_MessageInfo.szContent;
            }
            else if (m_MessageInfo.BtnCount == 1)
            {
                m_CenterBtn.gameObject.SetActive(true);
                m_RightBtn.gameObject.SetActive(false);
                m_LeftBtn.gameObject.SetActive(false);

                m_CenterLabel.text = m_MessageInfo.szCenterBtn;
                m_TitleLabel.text = m_MessageInfo.szContent;
            }
            else if (m_MessageInfo.BtnCount == 0)
            {
                m_CenterBtn.gameObject.SetActive(false);
                m_RightBtn.gameObject.SetActive(false);
                m_LeftBtn.gameObject.SetActive(false);
                m_TitleLabel.text = m_MessageInfo.szContent;
            }

            if (bEffShow)
            {
                m_EffectGo.gameObject.SetActive(true);
            }
            else
            {
                m_EffectGo.gameObject.SetActive(false);
            }

            // The box activates itself here, unlike MessageBoxItem.Show, which leaves activation
            // to its host.
            gameObject.SetActive(true);
        }
    }

    public void HideMessageBox()
    {
        gameObject.SetActive(false);
    }


    AudioUIPlay asAudio;
}
