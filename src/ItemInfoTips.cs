/*
 * Tooltip panel for one inventory item. SetItemAttrib fills in the icon, name, description, owned
 * count, level requirement and sell price from the static item table and decides which buttons are
 * enabled. SetPreviewItem then sets the use button's caption and, for items that open a random
 * library with preview on, lists the contained rewards. The GUID and count stored there drive both
 * button callbacks: sell opens the sell panel, and use either opens the detail panel, sends a
 * single use request and updates the inventory slot locally, or opens the quantity panel. Start
 * caches the child widgets, so SetItemAttrib depends on it having run.
 */
using UnityEngine;
using Table;
using System.Collections.Generic;
using Logic;
using Client;
using Protocol;

/// <summary>
/// 道具信息界面
/// </summary>
public class ItemInfoTips : MonoBehaviour {

    public UIGrid GridUI;
    private UISprite m_icon;
    private UISprite m_bkSprite;
    private UILabel  m_ItemName;
    private UILabel m_LevelRequire;
    private UILabel  m_ContainLabel;
    private  UILabel m_ItemDesc;
    private UILabel m_itemNum;
    private UILabel m_SellPrice;
    private UILabel m_UseLabel;
    private  UIButton Btn_Sell;
    private UIButton Btn_UseorIntro;
    UIPanel m_DetailInfo;
    UIPanel m_SellUI;
    UIPanel m_UseUI;

    /// <summary>
    /// Grid that holds the contained-reward slot clones.
    /// </summary>
    UIGrid m_ChildItemsGrid;
    /// <summary>
    /// Shared inventory slot UI used as the template for contained-reward clones; kept hidden
    /// except while cloning.
    /// </summary>
    GameObject m_kItemslot;


    /// <summary>
    /// GUID of the item shown, used by every button callback.
    /// </summary>
    ulong m_uID;

    /// <summary>
    /// Type of the shown item; type 1 makes the use button open the detail panel.
    /// </summary>
    ushort uTpye;

    /// <summary>
    /// Owned count passed to SetItemAttrib; it picks between direct use and the quantity panel.
    /// </summary>
    int count;

    /// <summary>
    /// Key into the inventory slot dictionary for the slot last clicked; ClickUseOrIntro edits that
    /// slot, so it must be set before use.
    /// </summary>
    public static ulong CurrentSlotID; //物品物品表格点击


    /// <summary>
    /// Contained-reward clones created by InstSprite.
    /// </summary>
    List<GameObject> ChildItems = new List<GameObject>();
    void Start()
    {
        // The panel starts hidden and is shown by whoever calls SetItemAttrib.
        gameObject.SetActive(false);
        m_icon = UISystem.FindChild<UISprite>(gameObject, "Info/Item_Icon");

        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;

        m_kItemslot.SetActive(false);

        m_bkSprite = UISystem.FindChild<UISprite>(gameObject, "Info/Item_Icon/Sprite");
        m_ItemName = UISystem.FindChild<UILabel>(gameObject, "Info/Item_Name");
        m_ItemDesc = UISystem.FindChild<UILabel>(gameObject, "Info/ItemDesc");
        m_itemNum = UISystem.FindChild<UILabel>(gameObject, "Info/NumTxt");
        m_SellPrice = UISystem.FindChild<UILabel>(gameObject, "Info/SellPrice/Sell_price");
        m_LevelRequire = UISystem.FindChild<UILabel>(gameObject, "Info/Require_Level");
        Btn_Sell = UISystem.FindChild<UIButton>(gameObject, "Info/Btn_Sell");
        Btn_UseorIntro = UISystem.FindChild<UIButton>(gameObject, "Info/Btn_UseorIntro");
        m_ContainLabel = UISystem.FindChild<UILabel>(gameObject, "Info/ContainItems");
        m_ChildItemsGrid = UISystem.FindChild<UIGrid>(gameObject, "Info/Table");
        m_UseLabel = UISystem.FindChild<UILabel>(gameObject, "Info/Btn_UseorIntro/Label");
        Btn_Sell.ButtonSound = "UISound/Close";
        m_ChildItemsGrid.gameObject.SetActive(false);

        Btn_UseorIntro.ButtonSound = "UISound/Close";
        UIEventListener.Get(Btn_Sell.gameObject).onClick = ClickSell;
        UIEventListener.Get(Btn_UseorIntro.gameObject).onClick = ClickUseOrIntro;

        m_DetailInfo = UISystem.FindChildInGameObject<UIPanel>(gameObject, "DetailInfo");

        m_SellUI = UISystem.FindChildInGameObject<UIPanel>(gameObject, "SellUI");


        m_UseUI = UISystem.FindChildInGameObject<UIPanel>(gameObject, "UseUI");

    }

    //道具数量标签
    public UILabel ItemNumLabel
    {
        get
        {
            return m_itemNum;
        }
        set
        {
            m_itemNum = value;
        }
    }

    public void SetItemAttrib(ulong _guid,int _count)
    {
        m_uID = _guid;
        count = _count;
        uint uItemID = ItemDataManager.GetItemFromIGUID(_guid).uItemID;

        Item m_item = StaticData.KItemsInfo.Get(uItemID);

        m_icon.spriteName = m_item.acIcon;

        int eqQuality = m_item.iItemQuality;
        m_ContainLabel.gameObject.SetActive(false);

        if (eqQuality > 0)
        {
            // Quality selects the frame sprite, e.g. quality 3 gives "icon_kong_3"; with quality 0
            // the previous frame sprite stays.
            m_bkSprite.spriteName = "icon_kong_" + eqQuality.ToString();
        }
       
        m_ItemName.text = m_item.acName;
        m_ItemDesc.text = m_item.acDesc;

        int iCoin = m_item.iSellPrice;
        // NGUI colour markup: the count is drawn in colour dd4242 and [-] ends the colour.
        m_itemNum.text = " 拥有[dd4242]" + _count.ToString() + "[-]件";
        int iLevel = StaticData.KItemsInfo.Get(uItemID).iUseLevel;
        if (iLevel > 0)
        {
            NGUITools.SetActive(m_LevelRequire.gameObject, true);
            m_LevelRequire.text = " 要求等级：[dd4242]" + iLevel.ToString() + "[-] 级";
        }
        else
        {
            NGUITools.SetActive(m_LevelRequire.gameObject, false);
        }

        m_SellPrice.text = iCoin.ToString();
        // The sell button is enabled for any non-zero price and disabled at 0.
        SetButtonState(Btn_Sell, iCoin);
        // Use is disabled for type 3 items and for items whose use level is above the character's
        // current level.
        if (m_item.uType == 3 || m_item.iUseLevel > CharacterDataMgr.Instance.GetLevel())
        {
            SetButtonState(Btn_UseorIntro, 0);
        }
        else
        {
            SetButtonState(Btn_UseorIntro, 1);
        }

        SetPreviewItem(m_item);
    }

    void SetPreviewItem(Table.Item kItem)
    {
        uTpye = kItem.uType;
        if (uTpye == 1)
        {
            m_UseLabel.text = "详细";
        }
        else
        {
            m_UseLabel.text = "使用";
        }

        // The price is an int, so this hides the price row when the price is 0 or negative.
        if (kItem.iSellPrice < 0.1f)
        {
            m_SellPrice.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_SellPrice.transform.parent.gameObject.SetActive(true);
        }
        // Clears earlier reward clones before any new ones are added.
        DelAllChildItems();
        uint random = kItem.uUseToRandlib;
        int iPreView = kItem.iIsPreview;
        // Only items that open a random library and have the preview flag get the claim caption
        // and the contained list; the list is built only if the library has entries.
        if (random > 0 && iPreView > 0)
        {
            m_UseLabel.text = "领取";
            Dictionary<int, Randlib> dicRand = StaticData.KRandlibInfo.Get(random);
            if (dicRand.Count > 0)
            {
                SetContainItems(kItem);
            }
        }

    }

    void SetButtonState(UIButton btn, int _state = 0)
    {
        if (_state == 0)
        {
            // Disabling also turns off the collider so clicks stop, and dims the label to 30%
            // alpha; enabling restores full alpha.
            btn.SetState(UIButtonColor.State.Disabled, true);
            btn.collider.enabled = false;
            Color color = btn.transform.GetComponentInChildren<UILabel>().color;
            color.a = 0.3f;
            btn.transform.GetComponentInChildren<UILabel>().color = color;
        }
        else
        {
            btn.SetState(UIButtonColor.State.Normal, true);
            btn.collider.enabled = true;
            Color color = btn.transform.GetComponentInChildren<UILabel>().color;
            color.a = 1.0f;
            btn.transform.GetComponentInChildren<UILabel>().color = color;
        }
    }

    /// <summary>
    /// True enables the use button and false disables it; the result manager uses this to block use
    /// while reward tweens play.
    /// </summary>
    public void SetUseBnforbid(bool _state)
    {
        if (_state)
        {
            SetButtonState(Btn_UseorIntro, 1);
        }
        else
        {
            SetButtonState(Btn_UseorIntro, 0);
        }
    }

    void DelAllChildItems()
    {
        for (int i = 0; i < ChildItems.Count; i++)
        {
            DestroyImmediate(ChildItems[i]);
        }
    }

    void SetContainItems(Table.Item item)
    {
        Dictionary<int, Randlib> dicRand = StaticData.KRandlibInfo.Get(item.uUseToRandlib);
        m_ContainLabel.gameObject.SetActive(true);
        m_ChildItemsGrid.gameObject.SetActive(true);
        // The template is activated so the clones come out active, and it is hidden again at the
        // end.
        m_kItemslot.gameObject.SetActive(true);
        var keyList = new List<int>(dicRand.Keys);

        // At most 8 library entries are read, in the dictionary's key order; an entry whose item
        // ID is missing from the item table is skipped but still uses up one of the 8.
        int maxItem = Mathf.Clamp(dicRand.Count, 0, 8);
        for (int i = 0; i < maxItem; i++)
        {
            Randlib rand = dicRand[keyList[i]];

            Table.Item itemObj = StaticData.KItemsInfo.Get((uint)rand.uItemID);
            if (itemObj == null) continue;

            InstSprite((uint)rand.uItemID, rand.iItemCount);
        }


        // A diamond reward adds one more slot after the library entries, so up to 9 slots can
        // appear.
        if (item.iUseToGetDiamond > 0)
        {
            InstSprite(4, item.iUseToGetDiamond);
        }

        m_kItemslot.gameObject.SetActive(false);
    }

    void InstSprite(uint uID, int iItemCount)
    {
        GameObject go = Instantiate(m_kItemslot) as GameObject;
        if (null != go)
        {
            go.transform.parent = m_ChildItemsGrid.transform;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            // Clones are shown at three quarters of the template size; the count label appears
            // only for a non-zero count.
            go.transform.localScale = 0.75f * Vector3.one;
            go.name = "Item";
            ItemslotInfo kItemslot = go.GetComponent<ItemslotInfo>();
            kItemslot.SetItemAttribute(uID, true);
            if (iItemCount != 0)
            {
                kItemslot.NumLabel = iItemCount.ToString();
                kItemslot.SetnumLabelActive(true);
            }

            m_ChildItemsGrid.Reposition();
        }
        ChildItems.Add(go);
    }

    //出售按键回调
    void ClickSell(GameObject go)
    {
        m_SellUI.gameObject.SetActive(true);
        // The sell panel gets the item GUID for its sell request.
        m_SellUI.GetComponent<ItemSellSys>().InitSellInfo(m_uID);
    }

    //使用按键回调
    void ClickUseOrIntro(GameObject go)
    {

        // Type 1 items open the detail panel instead of being used.
        if (uTpye == 1)
        {
            m_DetailInfo.gameObject.SetActive(true);
            m_DetailInfo.GetComponent<ItemDetailSys>().SetItemDetailInfo(m_uID);
        }
        else if (count == 1)
        {
            // The use request is sent, then the slot is updated at once without waiting for the
            // server: its label text is parsed, reduced by one and written back.
            ItemNetWork.Instance.SendItemUse(m_uID);
            int icount = int.Parse(UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[CurrentSlotID].NumLabel);
            if ((--icount) > 0)
            {
                UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[CurrentSlotID].NumLabel = icount.ToString();
                m_itemNum.text = " 拥有[dd4242]" + icount.ToString() + "[-]件";
                UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[CurrentSlotID].ItemCount = icount;
            }
            else
            {
                // When the count reaches 0, the slot object is destroyed, a new slot is
                // instantiated, the entry is removed by GUID, surplus slots are deleted and this
                // tooltip closes.
                DestroyImmediate(UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[CurrentSlotID].gameObject);
                UISystem.GetUI<ItemsSystemUI>().InstantiateSlot(0);
                UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray.Remove(UISystem.GetUI<ItemsSystemUI>().m_ItemSlotArray[CurrentSlotID].GUID);
                UISystem.GetUI<ItemsSystemUI>().DeleteRedundantSlot();
                gameObject.SetActive(false);
            }
            // Forces the inventory grid to lay out its slots again after the change.
            GridUI.repositionNow = true;
            GridUI.Reposition();
            
        }
        else if (count > 1)
        {
            // With more than one owned, the use panel takes over to pick a quantity; a count of 0
            // does nothing here.
            m_UseUI.gameObject.SetActive(true);
            m_UseUI.GetComponent<ItemUseSys>().InitUsegInfo(m_uID);
        }
    }


    //使用道具(钻石包)成功时显示
    void ShowUseItem()
    {
        DailyTaskData information = new DailyTaskData();

        uint uItemID = ItemDataManager.GetItemFromIGUID(m_uID).uItemID;

        // Only type 2 items show the reward window, filled from the item table's exp, gold, power
        // and diamond values.
        if (StaticData.KItemsInfo.Get(uItemID).uType == 2)
        {
            information.iRewardExp = StaticData.KItemsInfo.Get(uItemID).iUseToGetExp;
            information.iRewardGold = StaticData.KItemsInfo.Get(uItemID).iUseToGetGold;
            information.iRewardPower = StaticData.KItemsInfo.Get(uItemID).iUseToGetPower;
            information.iRewardDiamond = StaticData.KItemsInfo.Get(uItemID).iUseToGetDiamond;

            UISystem.ShowUI<TaskRewardUI>();
            UISystem.GetUI<TaskRewardUI>().InitData(information);
        }
    }
}
