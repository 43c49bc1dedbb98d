/*
 * This eagerly created singleton holds the PvP shop state: goods keyed by ID, the refresh count,
 * the purchase lock and the dragon-coin item ID. The coin balance is read from ItemDataManager by
 * matching that ID, so SetDrangonItemID has to run first. Otherwise GetDragonNum and the purchase
 * and refresh checks compare against an ID that was never set. The refresh cost grows by a factor
 * of 1.5 with each refresh.
 */
using System.Collections.Generic;
using Logic;


public class PvpShopMgr
{
    private static PvpShopMgr m_Inst = new PvpShopMgr();
    public static PvpShopMgr Instance { get { return m_Inst; } }

    //key是pvpgoodid
    Dictionary<uint, PvpGoodInfo> m_PvpGoodInfoDic = new Dictionary<uint, PvpGoodInfo>();
    public Dictionary<uint, PvpGoodInfo> PvpGoodInfoDic { get { return m_PvpGoodInfoDic; } }



    public uint uDrangonItemID;

    public int RefreshTimes { get; set; }
    bool m_bCanOperator = true;
    public bool bCanOperator
    {
        get { return m_bCanOperator; }
        set { this.m_bCanOperator = value; }
    }

    int m_iRefleshDragonCost = 60;
    public int iRefleshDragonCost
    {
        get { return m_iRefleshDragonCost; }
        set { m_iRefleshDragonCost = value; }
    }

    public void SetDrangonItemID()
    {
        Table.Global kGlobal = StaticData.KGlobalTableInfo.Get(1);
        uDrangonItemID = kGlobal.uDragonID;
    }

    public int GetDragonNum()
    {
        int iDragonNum = 0;
        // Returns the count of the first matching item, or 0 when no item matches.
        foreach (var item in Client.ItemDataManager.AllItemList)
        {
            if (item.Value.uItemID == uDrangonItemID)
            {
                iDragonNum = item.Value.iCount;
                break;
            }
        }
        return iDragonNum;
    }

    public bool CanBuyIt(uint uPvpGoodID)
    {
        if ( !m_PvpGoodInfoDic.ContainsKey(uPvpGoodID) )
        {
            Log.Debug("uPvpGoodID有问题");
            return false;
        }
        // A balance equal to the price is enough to buy.
        if (GetDragonNum() >= m_PvpGoodInfoDic[uPvpGoodID].m_iDragonCoin)
        {
            return true;
        }
        return false;
    }
    public bool CanRefresh()
    {
        int iCost = GetRefreshNum();
        // A strict comparison: a balance exactly equal to the cost returns false, unlike CanBuyIt.
        if (GetDragonNum() > iCost)
        {
            return true;
        }
        return false;
    }

    public int GetRefreshNum()
    {
        int iCost = 0;
        if (RefreshTimes == 0)
        {
            iCost = 20;
        }
        else
        {
            // Cost is 20 × 1.5^n, truncated. n = 1 gives 30, n = 2 gives 45, and n = 3 gives 67
            // (67.5 truncated). The 0 branch yields 20, the same value the formula gives.
            iCost = (int)(20 * UnityEngine.Mathf.Pow(1.5f, RefreshTimes));
        }
        return iCost;
    }
}
