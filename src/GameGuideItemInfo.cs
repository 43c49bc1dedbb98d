/*
 * Fills a titled grid of item cards from a list of IDs, reusing card instances cloned from a
 * hidden template. Each public Initialization overload first runs Init, which looks up the child
 * objects and hides every pooled card. InitItemInfo then re-enables one card per entry, reading
 * the list in reverse, and repositions the grid. The unit-list overload also shows a placeholder
 * label when its list is empty; the feature overload passes a hero ID and one feature value to
 * each card and never touches that label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
public class GameGuideItemInfo : UIBase
{
    UILabel m_TitleLabel;
    UIGrid m_Grid;
    GameObject m_ItemInfoTemp;
    UILabel m_NoneLabel;
    /// <summary>
    /// Pool of cloned cards kept across calls. It only grows, and cards past the current data count
    /// stay hidden.
    /// </summary>
    List<GameObject> ltItemInfoTemp = new List<GameObject>();
    
    protected override void Init()
    {
        m_TitleLabel = FindChild<UILabel>("TitleLabel");
        m_Grid = FindChild<UIGrid>("Grid");
        m_ItemInfoTemp = FindChild("ItemInfoTemp");
        m_ItemInfoTemp.SetActive(false);
        // Hides every pooled card so that a shorter list shown after a longer one leaves no stale
        // cards visible.
        for (int i = 0; i < ltItemInfoTemp.Count; ++i)
        {
            ltItemInfoTemp[i].SetActive(false);
        }
    }


    /**
     * 解锁武将兵种信息
     * */
    public void Initialization(List<int> dataList,string sTitleName,GameGuideSystemMgr.GameGuideSystemType itype)
    {
        Init();
        // m_NoneLabel is looked up only in this overload, so SetNoneLabel depends on this overload
        // having run.
        m_NoneLabel = FindChild<UILabel>("NoneLabel");
        m_NoneLabel.gameObject.SetActive(false);
        InitItemInfo(dataList, sTitleName, itype);
        if (dataList.Count == 0)
        {
            SetNoneLabel(true); 
        }
        else
        {
            SetNoneLabel(false);
        }
    }

    /**
     * 解锁武将兵种特性
     * */
    public void Initialization(int HeroID,List<uint> dataList, string sTitleName, GameGuideSystemMgr.GameGuideSystemType itype)
    {
        Init();
        InitItemInfo(HeroID,dataList, sTitleName, itype);
    }

    /**
     *没有可解锁的兵种特性
     */ 
    void SetNoneLabel(bool bShow)
    {
        m_NoneLabel.gameObject.SetActive(bShow);
    }


    /*
     * 初始化可解锁武将兵种信息
     * */
    void InitItemInfo(List<int> dataList, string sTitleName, GameGuideSystemMgr.GameGuideSystemType itype)
    {
        m_TitleLabel.text = sTitleName;
        int uID = 0;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (ltItemInfoTemp.Count <= i)
            {
                ltItemInfoTemp.Add(GameObject.Instantiate(m_ItemInfoTemp) as GameObject);
                ltItemInfoTemp[i].name = "Info" + i ;
                ltItemInfoTemp[i].transform.parent = m_Grid.transform;
                ltItemInfoTemp[i].transform.localScale = Vector3.one;
            }
            ltItemInfoTemp[i].SetActive(true);
            // Reads from the end of the list: for dataList [10, 20, 30], card Info0 gets 30, Info1
            // gets 20 and Info2 gets 10.
            uID = dataList[dataList.Count - i - 1];
            ltItemInfoTemp[i].GetComponent<ItemInfoCardBtn>().SetID(uID, itype);
        }
        // Repositions after all cards are enabled, so the layout reflects the cards just switched
        // on.
        m_Grid.repositionNow = true;
        m_Grid.Reposition();
    }

    /*
     * 初始化可解锁武将兵种特性
     * */
    void InitItemInfo(int HeroID,List<uint> dataList, string sTitleName, GameGuideSystemMgr.GameGuideSystemType itype)
    {
        m_TitleLabel.text = sTitleName;
        uint iFeature = 0;
        for (int i = 0; i < dataList.Count; ++i)
        {
            if (ltItemInfoTemp.Count <= i)
            {
                ltItemInfoTemp.Add(GameObject.Instantiate(m_ItemInfoTemp) as GameObject);
                ltItemInfoTemp[i].name = "Info" + i;
                ltItemInfoTemp[i].transform.parent = m_Grid.transform;
                ltItemInfoTemp[i].transform.localScale = Vector3.one;
            }
            ltItemInfoTemp[i].SetActive(true);
            // Same reverse order as the unit overload; every card receives the same HeroID
            // together with its own feature value.
            iFeature = dataList[dataList.Count - i - 1];
            ltItemInfoTemp[i].GetComponent<ItemInfoCardBtn>().SetID(HeroID,itype,iFeature);
        }
        m_Grid.repositionNow = true;
        m_Grid.Reposition();
    }
}
