/*
 * Drives one message panel inside MessageBoxUI. Init finds the title, three buttons, their labels
 * and a loading effect by child name and binds the clicks, and Show fills them from a
 * MessageBoxInfo. Each click hides the panel, asks the host MessageBoxUI to hide itself, then runs
 * the matching handler from the stored info. Init must run before Show or any click, since both
 * use the fields it fills.
 */
using Client;
using UnityEngine;

public class MessageBoxItem : MonoBehaviour
{
    UILabel m_TitleLabel;
    GameObject m_LeftBtn;
    GameObject m_RightBtn;
    GameObject m_CenterBtn;
    GameObject m_EffectGo;

    UILabel m_LeftLabel;
    UILabel m_RightLabel;
    UILabel m_CenterLabel;

    /// <summary>
    /// Set by Show and read by the click handlers; when it is null, every click only closes the
    /// panel.
    /// </summary>
    MessageBoxInfo m_MessageInfo;

    public void Init()
    {
        m_TitleLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "LbTitle");
        m_RightBtn = UISystem.FindChildInGameObject(gameObject, "Btn_Right");
        m_LeftBtn = UISystem.FindChildInGameObject(gameObject, "Btn_Left");
        m_CenterBtn = UISystem.FindChildInGameObject(gameObject, "Btn_Center");
        m_LeftLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "Btn_Left_Label");
        m_RightLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "Btn_Right_Label");
        m_CenterLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "Btn_Center_Label");
        m_EffectGo = UISystem.FindChildInGameObject(gameObject, "Com_loding");

        // Assigning onClick with = replaces any earlier handler, so calling Init twice still
        // leaves one handler per button.
        UIEventListener.Get(m_LeftBtn).onClick = OnLeftBtnClick;
        UIEventListener.Get(m_RightBtn).onClick = OnRightBtnClick;
        UIEventListener.Get(m_CenterBtn).onClick = OnCenterBtnClick;

        m_RightBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_LeftBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_CenterBtn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
    }

    /// <summary>
    /// The panel and its host are hidden before the handler runs, so a handler that opens a new
    /// message reactivates them and the new message stays visible.
    /// </summary>
    void OnLeftBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
        MessageBoxInfo info = m_MessageInfo;
        UISystem.GetUI<MessageBoxUI>().HideMessageBox();

        if (info != null && info.LeftHandler != null)
        {
            info.LeftHandler.Invoke();
        }
    }

    void OnRightBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
        MessageBoxInfo info = m_MessageInfo;
        UISystem.GetUI<MessageBoxUI>().HideMessageBox();

        if (info != null && info.RightHandler != null)
        {
            info.RightHandler.Invoke();
        }
    }

    void OnCenterBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
        MessageBoxInfo info = m_MessageInfo;
        UISystem.GetUI<MessageBoxUI>().HideMessageBox();

        if (info != null && info.CenterHandler != null)
        {
            info.CenterHandler.Invoke();
        }
    }

    

    /// <summary>
    /// Show does not activate this panel; MessageBoxUI.ShowMessageBox activates the panel and the
    /// host after calling Show.
    /// </summary>
    public void Show(MessageBoxInfo info,bool bEffShow)
    {
        m_MessageInfo = info;
        // A null info only clears the stored message; the buttons, text and effect keep their
        // previous state.
        if (m_MessageInfo != null)
        {
            // BtnCount picks the layout: 2 shows left and right, 1 shows only the centre button, 0
            // shows the text alone. Any other value changes no buttons or text but still sets the
            // effect below.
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

            // The loading effect is toggled for every non-null message, whatever its button count.
            if (bEffShow)
            {
                m_EffectGo.gameObject.SetActive(true);
            }
            else
            {
                m_EffectGo.gameObject.SetActive(false);
            }
        }
    }
   
}
