/*
 * Base behaviour for a clickable NGUI card. On Awake it finds its sign and background sprites,
 * sets the button click sound, and then calls the virtual Init hook that subclasses override. The
 * icon, background, lock tint, toggle and visibility setters act on the referenced sprites.
 * Button-related setters act on a UIButton that sits either on the card itself or on a child named
 * "Card". The other virtual methods are empty hooks for derived card types.
 */
using UnityEngine;

public class UICardBase : MonoBehaviour
{

    public UISprite spIcon;
    public UISprite spLock;
    public UISprite m_SpBK;
    UISprite spSign;
    protected int iID;
    string AudioName;
	
    public int CurrentID
    {
        get { return iID; }
        set { iID = value; }
    }

    public virtual void Init() { }

    void Awake()
    {
        spSign = UISystem.FindChildInGameObject<UISprite>(gameObject, "SpSign");
        // This replaces any background assigned in the inspector. If there is no "Background"
        // child, the sprite on the "Card" child is used instead.
        m_SpBK = UISystem.FindChildInGameObject<UISprite>(gameObject, "Background");
        if (m_SpBK == null)
        {
            m_SpBK = gameObject.transform.Find("Card").GetComponent<UISprite>();
        }

        // The button may be on the root or on the "Card" child. SetEnbale repeats the same
        // root-then-child lookup, so both places must agree on where the button lives.
        if (gameObject.GetComponent<UIButton>() != null)
        {
            gameObject.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }
        else
        {
            gameObject.transform.Find("Card").GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }


        // Init runs after the lookups above, so overrides can already use spSign and m_SpBK.
        Init();
    }
    public virtual void SetClickAudio(string audioName)
    {
        AudioName = audioName;
    }

    public virtual void SetIcon(string icon)
    {
        spIcon.spriteName = icon;
        spIcon.MakePixelPerfect();
        // An empty icon name also disables the button, so a blank card cannot be clicked. A
        // non-empty name does not turn the button back on.
        if (icon == string.Empty)
        {
            SetEnbale(false);
        } 
    }
    public void SetEnbale(bool enbale)
    {
        if (gameObject.GetComponent<UIButton>() != null)
        {
            gameObject.GetComponent<UIButton>().enabled = enbale;
        }
        else
        {
            gameObject.transform.Find("Card").GetComponent<UIButton>().enabled = enbale;
        }		
    }
    //Toggle 单选模式	
    public void SetToggleState(bool bCheck)
    {
        UIToggle toggle = GetComponent<UIToggle>();
        if (toggle != null)
        {
            toggle.value = bCheck;
        }
    }
    public virtual void SetIconName(string name) { }
    public void SetBKIconName(string name)
    {
        if (m_SpBK != null)
        {
            m_SpBK.spriteName = name;
            m_SpBK.color = Color.white;
        }
    }
    void SetBkColor(Color color)
    {
        if (m_SpBK != null)
        {
            m_SpBK.color = color;
        } 
    }

    public virtual void LockCard()
    {
        spLock.gameObject.SetActive(false);
        spLock.depth = 10;
        // Half grey on both the icon and the background gives the locked look. UnlockCard sets
        // both back to white.
        spIcon.color = new Color(0.5f, 0.5f, 0.5f);
        SetBkColor(new Color(0.5f, 0.5f, 0.5f));
    }
    public virtual void UnlockCard()
    {
        spLock.gameObject.SetActive(false);
        spIcon.color = Color.white;
        SetBkColor(Color.white);
    }
	
    public void SetCardSign(string name)
    {
        spSign.spriteName = name;
    }

    public virtual void UpdateSuiPianInfo() { }
    public virtual void ShowLVLabel() { }
    public virtual void SetNameMoneyLabel() { }
    public virtual void ShowHint() { }
    public virtual void HideLVlabel() { }

    public virtual void SetBgSpName() { }
    public virtual void SetCardInfoByID(int nID) { }

    public void SetVisible(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public virtual void SetSelectBgVisible(bool bShow) { }
}
