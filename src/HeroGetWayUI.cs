/*
 * Shows where a material item can be obtained. SetItemInfo shows the panel, clears earlier rows,
 * fills name and description, places a reused item slot, and clones the template row once per
 * chapter-type source before asking the grid to reposition. Init hooks the caller's close handler
 * onto the close button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

#region
/*
  英雄材料获取渠道   
 * */
#endregion
public class HeroGetWayUI : MonoBehaviour {

    public UILabel m_NameLabel;
    public UILabel m_DescLabel;
    public GameObject m_NoSourceGo;

    public GameObject m_getWayObj;
    public GameObject m_getWayItem;
    public GameObject m_getWarRoot;

    public GameObject m_getwayCloseBtn;

    /// <summary>
    /// Loaded on the first SetItemInfo and reused afterwards.
    /// </summary>
    private GameObject m_ItemInfo;      // 物品信息

    public void Init(UIEventListener.VoidDelegate closeFunc)
    {
        if (closeFunc != null)
        {
            UIEventListener.Get(m_getwayCloseBtn.gameObject).onClick = closeFunc;
        }
    }

    public void SetItemInfo(uint itemId)
    {
        gameObject.SetActive(true);

        m_getWayItem.gameObject.SetActive(true);

        // DestroyImmediate removes each child at once, so childCount drops and the loop ends;
        // Unity's deferred Destroy would leave the count unchanged within this loop.
        while (m_getWarRoot.transform.childCount > 0)
        {
            DestroyImmediate(m_getWarRoot.transform.GetChild(0).gameObject);
        }

        Table.Item itemInfo = Logic.StaticData.KItemsInfo.Get(itemId);
        if (itemInfo == null)
        {
            Log.Debug("找不到当前的材料 " + itemId);
            return;
        }

        m_NameLabel.text = itemInfo.acName;
        m_DescLabel.text = itemInfo.acDesc;

        if (m_ItemInfo == null)
        {
            m_ItemInfo = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("TownUI/Itemslot", false);

            m_ItemInfo.name = "Itemslot";

        }

        m_ItemInfo.layer = m_getWayObj.layer;

        NGUITools.SetLayer(m_ItemInfo, m_getWayObj.layer);

        m_ItemInfo.transform.parent = m_getWayObj.transform;
        m_ItemInfo.transform.localPosition = new Vector3(146, 187, 0);
        m_ItemInfo.transform.localScale = Vector3.one;
        ItemslotInfo iteminfo = m_ItemInfo.GetComponent<ItemslotInfo>();
    	iteminfo.SetItemAttribute(itemId, true);

        // 添加获取渠道
        List<Table.Itemdetaildesc> m_getways = Client.ItemDataManager.GetDetailfromUid(itemId);
        // No sources: hide the template and show the no-source marker.
        if (m_getways == null || m_getways.Count <= 0)
        {
            m_getWayItem.SetActive(false);
            m_NoSourceGo.SetActive(true);
            return;
        }

        m_NoSourceGo.SetActive(false);
        for (int i = 0; i < m_getways.Count; i++)
        {
            Table.Itemdetaildesc desc = m_getways[i];
            // Only chapter sources get a row; every other type is skipped.
            if (desc.uType != (uint)SourceType.SourceType_Chapter)
            {
                continue;
            }

            GameObject gometitem = Instantiate(m_getWayItem) as GameObject;
            gometitem.transform.parent = m_getWarRoot.transform;
            gometitem.transform.localScale = Vector3.one;

            MaterialItemUI metItem = gometitem.GetComponent<MaterialItemUI>();

            if (metItem != null)
            {
                metItem.SetMaterialInfo(desc);
            }

        }
        // The template row is hidden after cloning, and repositionNow asks the UIGrid to lay out
        // the new rows.
        m_getWayItem.SetActive(false);
        m_getWarRoot.GetComponent<UIGrid>().repositionNow = true;
    }
}
