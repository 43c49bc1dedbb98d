/*
 * Fills an NGUI grid with copies of an item-slot template. The items come either from a random
 * drop table, giving up to five distinct items with no counts, or from a dictionary of actual
 * drops with counts. Initialization caches the grid and the transform. Each SetDropGoodList
 * overload stores the template and sends every item through InstDropGood, which parents, scales,
 * labels and repositions one slot.
 */
using UnityEngine;
using Logic;
using Table;
using System.Collections.Generic;

public class DropOutGrid : MonoBehaviour
{
    UIGrid m_DropGoodGrid;
    GameObject m_kItemslot;
    Transform m_Tran;

    void Init()
    {
        m_DropGoodGrid = gameObject.GetComponent<UIGrid>();
        m_Tran = transform;
    }

    public void Initialization()
    {        
        Init();
    }

    /// <summary>
    /// Walks the table entries in dictionary order and stops once five distinct item IDs are
    /// collected. A repeated ID is skipped by a linear scan of the IDs already shown.
    /// </summary>
    public void SetDropGoodList(uint uRandlibID,GameObject kTemp)
    {
        m_kItemslot = kTemp;
        Dictionary<int, Randlib> kList = StaticData.KRandlibInfo.Get(uRandlibID);

        if (kList == null)
        {
            Log.Debug("没有这种随机表" + uRandlibID);
            return;
        }

        List<uint> kIDList = new List<uint>();

        foreach (var item in kList)
        {
            bool bTag = true;

            if (kIDList.Count >= 5)
                break;

            foreach (var o in kIDList)
            {
                if (o == item.Value.uItemID)
                {
                    bTag = false;
                    break;
                }
            }

            if (bTag)
            {
                Item kItem = StaticData.KItemsInfo.Get((uint)item.Value.uItemID);
                InstDropGood(kItem);
                kIDList.Add((uint)item.Value.uItemID);
            }
        }
    }


    /// <summary>
    /// Does nothing if the grid already has children, so calling it again on a filled grid adds no
    /// duplicates.
    /// </summary>
    public void SetDropGoodList(Dictionary<uint, int> m_DropGoodDic, GameObject kTemp)
    {
        m_kItemslot = kTemp;

        if (m_Tran.childCount != 0)
            return;

        foreach (var item in m_DropGoodDic)
        {
            Item kItem = StaticData.KItemsInfo.Get(item.Key);
            InstDropGood(kItem, item.Value);
        }
    }
    /// <summary>
    /// With iCount 0 the number label is left untouched and the tip reads "name * 0".
    /// </summary>
    void InstDropGood(Item kItem, int iCount = 0)
    {
        GameObject kTemp = Instantiate(m_kItemslot) as GameObject;		
		kTemp.SetActive(true);

        if (kTemp != null)
        {
            kTemp.transform.parent = m_DropGoodGrid.transform;

            kTemp.transform.localPosition = Vector3.zero;

            kTemp.transform.localScale = Vector3.one;

            kTemp.layer = m_DropGoodGrid.gameObject.layer;

            kTemp.name = "Good";
			
			kTemp.SetActive(true);
			
            m_DropGoodGrid.GetComponent<UIGrid>().Reposition();
            ItemslotInfo info = kTemp.GetComponent<ItemslotInfo>();
            info.SetItemAttribute(kItem.uID, true);
            string sTipDes = info.ItemName + " * " + iCount;
            info.SetItemTipDes(sTipDes, false);
            if (iCount != 0)
            {
                info.NumLabel = iCount.ToString();
                info.SetnumLabelActive(true);
            }
            NGUITools.SetLayer(kTemp, m_DropGoodGrid.gameObject.layer);
        }
    }
}
