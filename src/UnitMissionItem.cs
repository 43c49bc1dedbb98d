/*
 * Drives one entry in an item's source list, with two modes chosen by the stored diamond price.
 * With a price above zero the button unlocks a unit type for diamonds. Otherwise it closes the
 * barracks, opens the town UI and dispatches the entry's link with a barrier or link ID.
 * SetMissionItem or SetMissionGem configures the entry after Awake has hooked the button and found
 * its label.
 */
using UnityEngine;
using Client;
using Logic;

public class UnitMissionItem : MonoBehaviour
{

    public UISprite m_SpIcon;
    public UILabel m_NameLabel;
    public GameObject m_GoButton;

    private int m_iUnitTypeID;
    /// <summary>
    /// Stays 0 unless SetMissionGem sets it, so entries set up only by SetMissionItem take the link
    /// path.
    /// </summary>
    private int m_iGem;

    private UILabel m_GoButtonLabel;
    private string s_Link;
    /// <summary>
    /// Barrier ID or link ID from SetMissionItem; its sign decides what the link event carries.
    /// </summary>
    private int uID;
 


    private void Awake()
    {
        if (m_GoButton)
        {
            UIEventListener.Get(m_GoButton.gameObject).onClick = OnGoButtonClick;
            m_GoButtonLabel = m_GoButton.transform.Find("Label").GetComponent<UILabel>();
        }
    }




    private void OnGoButtonClick(GameObject go)
    {
        if (m_iGem > 0)
        {
            // A balance below the price shows a tip and sends nothing.
            if (Singleton<CharacterDataMgr>.Instance.GetDiamond() < m_iGem)
            {
                TextTip.Instance.ShowTextTips("钻石不足！");
                return;
            }
            NetSend.Instance.UnLockUnitByGem((uint)m_iUnitTypeID);
        }
        else
        {
            UISystem.DestroyUI<BarracksUI>();
            UISystem.ShowUI<TownUI>();
            // The barracks is destroyed and the town shown before this check, so a refused link
            // still leaves the player in town.
            if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(s_Link))
                return;

            GameObject targetGo = null;
            // A positive ID is sent with the link, zero sends a null target object, and a negative
            // value dispatches nothing.
            if (uID > 0)
            {
                EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), s_Link, uID);
            }
            else if (uID == 0)
            {
                EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), s_Link, targetGo);
            }
            if (UISystem.IsUIExist<PVPMatchUI>() && s_Link == "ShowExpedition")
            {
                UISystem.DestroyUI<PVPMatchUI>();
            }
        }
    }


    public void SetMissionItem(Table.Itemdetaildesc item)
    {
        m_SpIcon.spriteName = item.acUseIcon;
        m_NameLabel.text = item.acDesc;
        s_Link = item.sUseLink;
        // A barrier entry stays clickable when that barrier is already recorded, or when its
        // previous barrier is recorded with at least one star; otherwise the button is disabled.
        if (item.uBarrierID > 0)
        {
            uID = (int)item.uBarrierID;
            if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey((uint)uID))
            {
            }
            else if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(StaticData.KBarrierTableInfo.Get((uint)uID).uPrevID) &&
               Singleton<LevelDataMgr>.Instance.BarrierData[StaticData.KBarrierTableInfo.Get((uint)uID).uPrevID].iStar > 0)
            {
            }
            else
            {
                SetButtonState();
            }
        }
        else
        {
            // Other entries are disabled while the player's level is below iOpenLevel, e.g. level
            // 9 against iOpenLevel 10.
            if (Singleton<CharacterDataMgr>.Instance.GetLevel() < item.iOpenLevel)
            {
                SetButtonState();
            }
            uID = item.uLinkID;
        }
    }

    private void SetButtonState()
    {
        // Disabling the collider stops clicks; every button state color is set to black, and the
        // label and icon are greyed to 0.4.
        m_GoButton.collider.enabled = false;
        Color color = new Color(0f, 0f, 0);
        m_GoButton.GetComponent<UIButton>().defaultColor = color;
        m_GoButton.GetComponent<UIButton>().disabledColor = color;
        m_GoButton.GetComponent<UIButton>().hover = color;
        m_GoButton.GetComponent<UIButton>().pressed = color;
        m_GoButtonLabel.color = new Color(0.4f, 0.4f, 0.4f);
        m_SpIcon.color = new Color(0.4f, 0.4f, 0.4f);
    }

    public void SetMissionGem(int iUnitTypeID, int iUnlockDiamond)
    {
        m_iUnitTypeID = iUnitTypeID;
        m_iGem = iUnlockDiamond;
        m_NameLabel.text = "花费" + m_iGem + "钻石解锁";
        m_GoButtonLabel.text = "解锁";
    }
}
