/*
 * Shows where an item can be obtained: its name and description from the item table, an item slot
 * for it, and one cloned entry per chapter source listed for it. Init caches the child objects and
 * must run first, since both public methods use those references. ShowGetWay stores the item ID,
 * refreshes the lazily created slot, clears the grid and rebuilds its entries. ShowGetWayByGem
 * runs that same path and then turns the separate gem entry into a diamond unlock offer.
 */
using UnityEngine;
using System.Collections.Generic;
using Client;
using Logic;

public class UnitMissionGrp : CardInfoPageUI
{

    /// <summary>
    /// Template cloned once per chapter source; Init hides it so only the clones show.
    /// </summary>
    private GameObject m_MissionTmp;
    private GameObject m_WayByGem;
    private GameObject m_RootGo;
    /// <summary>
    /// InitGetWaySolt reads this field rather than a parameter, so ShowGetWay stores the ID before
    /// calling it.
    /// </summary>
    private uint m_uItemID;
    private int m_iUnitTypeID;
    private GameObject m_NoGetWayLabel;
    private Transform m_ItemInfoPraent;
    private UILabel m_NameLabel;
    private UILabel m_DescLabel;

    private GameObject m_ItemInfo;
    /// <summary>
    /// Created on the first call and reused afterwards, so the slot root gets only one copy.
    /// </summary>
    private ItemslotInfo m_GetWayInfo;

    private GameObject m_GetWayRoot;

    public UnitMissionGrp()
    {
    }

    public override void Initialization()
    {
        this.Init();
    }

    protected override void Init()
    {
        m_MissionTmp = UISystem.FindChildInGameObject(this.gameObject, "WayInfoTmp");
        m_WayByGem = UISystem.FindChildInGameObject(this.gameObject, "WayInfoGem");
        m_RootGo = UISystem.FindChildInGameObject(this.gameObject, "WayGrid");
        m_GetWayRoot = FindChild("GetWayRoot");

        m_NoGetWayLabel = FindChild("NoGetWayLabel");
        m_ItemInfoPraent = UISystem.FindChild(this.gameObject, "ItemInfo");
        m_NameLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "ItemNameLabel");
        m_DescLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "ItemInfoDesLabel");
        m_MissionTmp.SetActive(false);
    }

    /// <summary>
    /// Stores the unit type before the shared path runs, then gives the gem entry's UnitMissionItem
    /// that type and the diamond price.
    /// </summary>
    public void ShowGetWayByGem(int iUnitTypeID, uint uItemID, int m_iUnlockDiamond)
    {
        m_iUnitTypeID = iUnitTypeID;
        ShowGetWay(uItemID);
        UnitMissionItem unitMission = m_WayByGem.GetComponent<UnitMissionItem>();
        unitMission.SetMissionGem(m_iUnitTypeID, m_iUnlockDiamond);
    }

    public void ShowGetWay(uint uItemID)
    {
        m_uItemID = uItemID;
        InitGetWaySolt();
        // DestroyImmediate removes the child at once, so childCount falls on each pass; a deferred
        // Destroy would leave the count unchanged and the loop would not end.
        while (m_RootGo.transform.childCount > 0)
        {
            UnityEngine.Object.DestroyImmediate(m_RootGo.transform.GetChild(0).gameObject);
        }
        Table.Item itemCommonInfo = StaticData.KItemsInfo.Get(m_uItemID);
        // An unknown ID logs and returns after the grid has already been cleared, so the labels
        // keep showing the previous item.
        if (itemCommonInfo == null)
        {
            Log.Error("KItemsInfo 不包含ID  ：" + m_uItemID);
            return;
        }
        m_DescLabel.text = itemCommonInfo.acDesc;
        m_NameLabel.text = itemCommonInfo.acName;

        InitGetWayTempInfo(m_uItemID);
    }

    private void InitGetWayTempInfo(uint ItemID)
    {
        List<Table.Itemdetaildesc> list = ItemDataManager.GetDetailfromUid(ItemID);
        if (list == null || list.Count == 0) //未创建攻略Tip
        {
            m_MissionTmp.SetActive(false);
            if (m_NoGetWayLabel != null)
                m_NoGetWayLabel.SetActive(true);
            return;
        }
        if (m_NoGetWayLabel != null)
            m_NoGetWayLabel.SetActive(false);
        for (int i = 0; i < list.Count; i++)
        {
            Table.Itemdetaildesc itemdesc = list[i];
            // Only chapter sources get an entry; if every row has another type, the grid stays
            // empty and the no-source label stays hidden.
            if (itemdesc.uType != (uint)SourceType.SourceType_Chapter)
            {
                continue;
            }

            GameObject go = GameObject.Instantiate(m_MissionTmp) as GameObject;
            go.gameObject.SetActive(true);
            go.transform.parent = m_RootGo.transform;
            // Assigning parent keeps the world transform, so the clone's local scale is reset to
            // one.
            go.transform.localScale = Vector3.one;

            UnitMissionItem missionItem = go.GetComponent<UnitMissionItem>();
            missionItem.SetMissionItem(list[i]);
        }
   
        m_RootGo.GetComponent<UIGrid>().repositionNow = true;
    }

    private void InitGetWaySolt()
    {
        if (m_GetWayRoot == null)
            return;
        if (m_GetWayInfo == null)
        {
            // Clones the shared ItemslotInfo object and moves the clone onto the root's layer so
            // it renders with this page.
            GameObject item = GameObject.Instantiate(UISystem.GetUI<ItemslotInfo>().gameObject) as GameObject;
            item.SetActive(true);
            item.transform.parent = m_GetWayRoot.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.name = "ItenGood";
            m_GetWayInfo = item.GetComponent<ItemslotInfo>();

            NGUITools.SetLayer(item, m_GetWayRoot.gameObject.layer);
        }
        m_GetWayInfo.SetItemAttribute(m_uItemID, true);
        string name = m_GetWayInfo.ItemName;
    }
}
