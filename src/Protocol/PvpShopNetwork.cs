/*
 * This lazily created singleton links the PvP shop to the network layer. Three senders build
 * request objects for query, refresh and buy-by-ID, then pass them to NetWork.SendProtocol. Two
 * handlers apply responses to PvpShopMgr and refresh PvpShopSystem only when that UI exists. For a
 * purchase, PvpShopGood clears PvpShopMgr.bCanOperator before sending, and SeLC_BuyPvpItemSuccess
 * sets it back.
 */
using Table;
namespace Protocol
{
    class PvpShopNetwork
    {
        /// <summary>
        /// Created on the first access to Instance.
        /// </summary>
        static PvpShopNetwork m_NetWork = null;
        public static PvpShopNetwork Instance
        {
            get
            {
                if( m_NetWork == null )
                {
                    m_NetWork = new PvpShopNetwork();
                }
                return m_NetWork;
            }
        }
        public void QueryPvpShopInfo()
        {
            SeCL_QueryPvpShopInfo kNetCommand = new SeCL_QueryPvpShopInfo();
            NetWork.Instance.SendProtocol(kNetCommand);
        }
        public void SendRefreshData()
        {
            SeCL_RefreshPvpShop kNetCommand = new SeCL_RefreshPvpShop();
            NetWork.Instance.SendProtocol(kNetCommand);
            
        }
        public void BuyPvpItem(uint uID)
        {
            SeCL_BuyPvpItem kNetCommand = new SeCL_BuyPvpItem();
            kNetCommand.uID = uID;
            NetWork.Instance.SendProtocol(kNetCommand);
        }

        public void SeLC_PvpShopInfoRsp(SeLC_PvpShopInfoRsp data)
        {
            Log.Debug("iRefleshCnt  : "+data.iRefleshCnt);
            // The dictionary is cleared before refilling, so goods from an earlier list do not
            // remain. kIsBuys[i] and kPvpIDs[i] are read in parallel for the first iPvpIDCnt
            // entries. A repeated ID would make Dictionary.Add throw.
            PvpShopMgr.Instance.RefreshTimes = data.iRefleshCnt;
            PvpShopMgr.Instance.PvpGoodInfoDic.Clear();
            
            for (int i = 0; i < data.iPvpIDCnt; i++)
            {
                PvpGoodInfo kPvpGoodInfo = new PvpGoodInfo();
                // If the static table lacks this ID, InitInfo returns early and leaves default
                // fields, but the entry is still added.
                kPvpGoodInfo.InitInfo(SetState(data.kIsBuys[i]), data.kPvpIDs[i]);
                PvpShopMgr.Instance.PvpGoodInfoDic.Add(data.kPvpIDs[i], kPvpGoodInfo);
            }
            // The shop data is stored regardless; the UI is refreshed only when it is open.
            if (!UISystem.IsUIExist<PvpShopSystem>())
            {
                return;
            }
            UISystem.GetUI<PvpShopSystem>().SetRefreshTimeslb();
            UISystem.GetUI<PvpShopSystem>().InitPvpGood();
            UISystem.GetUI<PvpShopSystem>().SetDragonNum();
        }

        public void SeLC_BuyPvpItemSuccess(SeLC_BuyPvpItemSuccess data)
        {
            // Purchasing is unlocked before the ID check, so even a response for an unknown ID
            // releases the lock.
            PvpShopMgr.Instance.bCanOperator = true;
            if (!PvpShopMgr.Instance.PvpGoodInfoDic.ContainsKey(data.uID))
            {
                Log.Debug("SeLC_BuyPvpItemSuccess但是传进来了不存在的");
                return;
            }

            PvpShopMgr.Instance.PvpGoodInfoDic[data.uID].m_ePvpGoodState = PvpGoodState.Buys;


            if (!UISystem.IsUIExist<PvpShopSystem>())
            {
                return;
            }
            UISystem.GetUI<PvpShopSystem>().ChangeBuyState(data.uID);
            UISystem.GetUI<PvpShopSystem>().SetDragonNum();

            Log.Debug("SeLC_BuyPvpItemSuccess");
        }

        /// <summary>
        /// Maps the server flag 1 to Buys and every other value to NoBuys.
        /// </summary>
        PvpGoodState SetState(int i)
        {
            PvpGoodState eState = PvpGoodState.NoBuys;
            if (i == 1)
            {
                eState = PvpGoodState.Buys;
            }
            return eState;
        }
    }
}
