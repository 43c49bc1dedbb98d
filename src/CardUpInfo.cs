/*
 * Shows one upgrade choice for a card and records it when bought. Initialization must run first:
 * it finds the icon, labels, the "HasUp" label and the upgrade button among the children, and
 * routes the button's click to UpGrade. The setters fill in the texts, and SetPrice also keeps the
 * cost that RefreshBtnState and UpGrade compare with the player's money. SetState decides whether
 * the button or the "HasUp" label is shown, and UpGrade writes the choice into this card's list in
 * the shared GameUIData grade table, using ICardDex for the list and IDex for the slot.
 */
using System;
using UnityEngine;
using Logic;
using ClientUI;

/// <summary>
/// One upgrade option in a card's upgrade panel: icon, price, name, description and buy button.
/// </summary>
public class CardUpInfo : MonoBehaviour
{
    #region Attribute
    /// <summary>
    /// UP_ENABLED shows the buy button, UP_NOLEARN swaps it for the HasUp label, and UP_HASUP
    /// changes nothing on screen.
    /// </summary>
    public enum UPState
    {
        UP_ENABLED,
        UP_HASUP,
        UP_NOLEARN
    }
    private UISprite m_Icon_SP;
    private UILabel m_Price_LB;
    private UILabel m_Name_LB;
    private UILabel m_Des_LB;

    TweenPosition twPosition;
    TweenRotation twRotation;
    Collider m_BoxCollider;
    UILabel m_HasUp;
    UIButton m_UPGrade_BTN;
    int iTypeID = 0;
    int iIndex;
    int iCardDex;
    int iNeedMoney = 0;
    /// <summary>
    /// Set by SetState; UpGrade acts only while it is UP_ENABLED.
    /// </summary>
    UPState m_UPState;
    #endregion

    public int ICardDex
    {
        get { return iCardDex; }
        set { iCardDex = value; }
    }

    public int IDex
    {
        get { return iIndex; }
        set { iIndex = value; }
    }

    public int ITypeID
    {
        get
        {
            return iTypeID;
        }
        set
        {
            iTypeID = value;
        }
    }
    public Collider BoxCollider
    {
        get { return m_BoxCollider; }
        set { m_BoxCollider = value; }
    }

    public TweenRotation TwRotation
    {
        get { return twRotation; }
        set { twRotation = value; }
    }
    public TweenPosition TwPosition
    {
        get
        {
            return twPosition;
        }
        set { twPosition = value; }
    }

    public void Initialization()
    {
        m_Icon_SP = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");
        m_Price_LB = UISystem.FindChildInGameObject<UILabel>(gameObject, "LB_Price");
        m_Name_LB = UISystem.FindChildInGameObject<UILabel>(gameObject, "LB_Name");
        m_Des_LB = UISystem.FindChildInGameObject<UILabel>(gameObject, "LB_Des");

        twRotation = gameObject.GetComponent<TweenRotation>();
        BoxCollider = gameObject.GetComponent<BoxCollider>();
        m_HasUp = UISystem.FindChildInGameObject<UILabel>(gameObject, "HasUp");

        m_UPGrade_BTN = UISystem.FindChildInGameObject<UIButton>(gameObject, "UpGradeBtn0");
        m_UPGrade_BTN.gameObject.GetComponent<UIButton>().ButtonSound = @"UISound/BigButton";
        UIEventListener.Get(m_UPGrade_BTN.gameObject).onClick = UpGrade;
    }

    //刷新按钮的状态，只需要判断钱数
    public void SetState(UPState upState)
    {
        m_UPState = upState;
        // UP_HASUP only records the state and leaves the button and label as they were.
        switch (upState)
        {
            case UPState.UP_ENABLED:
                m_HasUp.gameObject.SetActive(false);
                m_UPGrade_BTN.gameObject.SetActive(true);
                // Only the enabled case checks money. A player with 40 against a price of 50 sees
                // a disabled button, and an equal amount counts as enough.
                RefreshBtnState();
                break;
            case UPState.UP_HASUP:
                break;
            case UPState.UP_NOLEARN:
                m_HasUp.gameObject.SetActive(true);
                m_UPGrade_BTN.gameObject.SetActive(false);
                break;
        }
    }

    public void RefreshBtnState()
    {
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < iNeedMoney)
        {
            m_UPGrade_BTN.SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            m_UPGrade_BTN.SetState(UIButtonColor.State.Normal, true);
        }
    }



    /// <summary>
    /// Choosing an option marks every option of this card -1 and the chosen index 1, so only one
    /// upgrade per card is ever recorded. Money is checked but not deducted here.
    /// </summary>
    public void UpGrade(GameObject go)
    {
        if (m_UPState != UPState.UP_ENABLED)
            return;
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney < iNeedMoney)
            return;
        // ICardDex must name an existing list in LtCardGrade and IDex must fall inside that list,
        // or the indexing throws.
        for (int i = 0; i < GameUIData.Instance.LtCardGrade[iCardDex].Count; i++)
            GameUIData.Instance.LtCardGrade[iCardDex][i] = -1;
        GameUIData.Instance.LtCardGrade[iCardDex][IDex] = 1;
        // Only the button is hidden here, so m_UPState stays UP_ENABLED.
        m_UPGrade_BTN.gameObject.SetActive(false);
    }
    public void SetIcon(string sName)
    {
        m_Icon_SP.spriteName = sName;
    }
    public void SetPrice(int iPrice)
    {
        // The price is stored so RefreshBtnState and UpGrade can compare it with the player's
        // money.
        iNeedMoney = iPrice;
        m_Price_LB.text = iPrice.ToString();
    }
    public void SetName(string sName)
    {
        m_Name_LB.text = sName;
    }
    public void SetDes(string sDex)
    {
        m_Des_LB.text = sDex;
    }
}
