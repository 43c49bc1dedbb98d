/*
 * Shows one source row for a material in the hero screen and, when clicked, closes HeroSystemUI
 * and dispatches the row's link event to TownUI. SetMaterialInfo fills the row and disables it
 * when the player's level is below the row's open level.
 */
using UnityEngine;
using Table;
using Logic;

public class MaterialItemUI : MonoBehaviour
{
    public UISprite m_spIcon;
    public UILabel m_nameLabel;
    public UIButton m_GoButton;

    int m_LinkID;
    string m_strLink = string.Empty;

    void Awake()
    {
        // The click is bound in Awake, so m_GoButton must be assigned before the object awakes.
        UIEventListener.Get(m_GoButton.gameObject).onClick = OnClickGoBtn;
    }

    void OnClickGoBtn(GameObject go)
    {
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(m_strLink))
            return;

        UISystem.DestroyUI<HeroSystemUI>();
        
        GameObject uiTarget = null;
        if (m_LinkID > 0)
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), m_strLink, m_LinkID);
        }
        else if (m_LinkID == 0)
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), m_strLink, uiTarget);
        }
    }
    public void SetMaterialInfo(Itemdetaildesc item)
    {
        m_spIcon.spriteName = item.acUseIcon;
        m_nameLabel.text = item.acDesc;
        m_strLink = item.sUseLink;
        // The link ID is uLinkID when positive, otherwise the barrier ID; it decides below whether
        // an ID or a null target is dispatched.
        m_LinkID = item.uLinkID > 0 ? item.uLinkID : (int)item.uBarrierID;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < item.iOpenLevel)
        {
            SetButtonState();
        }
    }
    void SetButtonState()
    {
        // Disabling the collider blocks clicks; the black button colors and grey text and icon
        // show the row as locked.
        m_GoButton.collider.enabled = false;
        Color colorOff = new Color(0f,0f,0f);
        m_GoButton.GetComponent<UIButton>().defaultColor = colorOff;
        m_GoButton.GetComponent<UIButton>().disabledColor = colorOff;
        m_GoButton.GetComponent<UIButton>().hover = colorOff;
        m_GoButton.GetComponent<UIButton>().pressed = colorOff;
        m_nameLabel.color = new Color(0.4f, 0.4f, 0.4f);
        m_spIcon.color = new Color(0.4f, 0.4f, 0.4f);
    }
}
