/*
 * Lists the relation entries for the hero held in HeroSystemUI.HeroData. Awake finds a hidden
 * template and a grid, and InitRelationInfo rebuilds the grid with one cloned RelationShipInfo for
 * each relation ID in the hero's rank 5 row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.StaticData;
using Table;
 
public class RelationShip : MonoBehaviour
{
    private uint m_iUnitTypeID;
    private GameObject m_RelationTemplate;
    private UIGrid     m_Grid;

	// Use this for initialization
	void Awake()
    {
        m_RelationTemplate = UISystem.FindChildInGameObject(gameObject, "RelationShipInfoTemp");
        m_Grid = UISystem.FindChildInGameObject<UIGrid>(gameObject, "WayGrid");
        m_RelationTemplate.gameObject.SetActive(false);
	}


    public void InitRelationInfo()
    {
        //先清除就数据
        while (m_Grid.transform.childCount > 0)
        {
            // DestroyImmediate removes the child at once, so childCount drops on each pass.
            // Object.Destroy is deferred to the end of the frame, so this loop would never end
            // with it.
            UnityEngine.Object.DestroyImmediate(m_Grid.transform.GetChild(0).gameObject);
        }

        Dictionary<int, Table.HeroRank> hr = KHeroRankTableInfo.Get((int)HeroSystemUI.HeroData.HeroID);
        //五品脚是第一品级
        if (hr == null || !hr.ContainsKey(5) || hr[5] == null)
        {
            // Without a rank 5 row, the grid stays empty after the clearing above.
            return ;
        }
        for (int i = 0; i < hr[5].auRelationPropIDs.Count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(m_RelationTemplate) as GameObject;
            item.name = i.ToString();
            item.transform.parent = m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);

            RelationShipInfo relationinfo = item.GetComponent<RelationShipInfo>();

            // RelationID must be set before Init, which reads it.
            relationinfo.RelationID = hr[5].auRelationPropIDs[i];
            relationinfo.Init();
            
        }

        // Assumes the grid's parent holds a UIScrollView. Scrolling resets before the grid lays
        // out the new items.
        m_Grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        m_Grid.repositionNow = true;
        m_Grid.Reposition();
    }


}
