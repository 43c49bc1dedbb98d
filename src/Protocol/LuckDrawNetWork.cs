/*
 * Sends draw and free-slot requests and turns the server's replies into client state.
 * LuckDrawResult rebuilds LuckDrawMgr's reward list, marking heroes and arms the player already
 * had or that appeared earlier in the same reply. It then tells the manager to show the result and
 * count the draw. SeLC_FreeSlotResult applies free-draw times to every option that shares the
 * replied slot ID, then refreshes one button.
 */
using System;
using System.Collections.Generic;
using Client;
using Protocol;

namespace Protocol
{
    class LuckDrawNetWork
    {
        #region 变量

        private static LuckDrawNetWork m_NetWork = null;

        #endregion

        public LuckDrawNetWork()
        {

        }

        /// <summary>
        /// The instance is created on first access.
        /// </summary>
        public static LuckDrawNetWork Instance    // 如果调用时m_NetWork为空则创建一个,不为空则直接返回
        {
            get
            {
                if (m_NetWork == null)
                {
                    m_NetWork = new LuckDrawNetWork();
                }
                return m_NetWork;
            }
        }

        /// <summary>
        /// 发送 免费次数同步协议
        /// </summary>
        public void SendFreeSlotQuery(ushort uType)
        {
            SeCL_FreeSlotQuery kSend = new SeCL_FreeSlotQuery();
            kSend.uType = uType;
            NetWork.Instance.SendProtocol(kSend);
        }

        public void SendLuckDraw(int iCount, ushort uType)
        {
            SeCL_SlotReq kSend = new SeCL_SlotReq();
            kSend.iCount = iCount;
            kSend.uType = uType;
            NetWork.Instance.SendProtocol(kSend);
        }

        /// <summary>
        /// 判断返回包的正确性
        /// </summary>
        public bool JudgeExistInSlotRsp(SeLC_SlotRsp data, int iCount, uint uID)
        {
            // Returns true when uID occurs among the first iCount items, and false when iCount ≤ 0
            // or the item array is shorter. LuckDrawResult passes the current index, so only
            // earlier items are checked.
            if (data.kItems.Length < iCount || iCount <= 0)
            {
                return false;
            }
            for (int i = 0; i < iCount; i++)
            {
                if (uID == data.kItems[i].uObjectID)
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// 1.0单抽十连抽返回包  LuckDrawResult()
		/// </summary>
        public void LuckDrawResult(SeLC_SlotRsp data)
        {
			LuckDrawMgr.Instance.LuckDrawGoodList.Clear();
            for (int i = 0; i < data.iItemCnt; i++)
            {
                RewardGoodType goodType = ChangeGoodState(data.kItems[i].uType);
                bool bExist = false;
                switch (goodType)
                {
                    case RewardGoodType.Hero:
                        // Example: for a reply of hero A, hero B, hero A, the third entry is
                        // marked as existing because A is at index 0, even if the player did not
                        // own A before.
                        if (Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(data.kItems[i].uObjectID) != null
                            || JudgeExistInSlotRsp(data,i,data.kItems[i].uObjectID)
                            )
                        {
                            bExist = true;
                        }
                        break;
                    case RewardGoodType.Arms:
                        if (Singleton<ArmsDataMgr>.Instance.UnLockData.Contains((int)data.kItems[i].uObjectID)
                            || JudgeExistInSlotRsp(data, i, data.kItems[i].uObjectID)
                            )
                        {
                            bExist = true;
                        }
                        break;
                    default:
                        break;
                }
                LuckDrawMgr.Instance.LuckDrawGoodList.Add(new LuckDrawGood(data.kItems[i].iNum, data.kItems[i].uObjectID, goodType, bExist));
            }

            // The result display releases the purchase lock before the draw count is added.
            LuckDrawMgr.Instance.SuccessLuckDraw();

            LuckDrawMgr.Instance.AddLuckDrawCount();
        }

        public RewardGoodType ChangeGoodState(uint uType)
        {
            // Server codes 0, 1 and 2 map to Item, Hero and Arms; any other code falls back to
            // Item.
            RewardGoodType eRewardType = RewardGoodType.Item;
            switch (uType)
            {
                case 0:
                    eRewardType = RewardGoodType.Item;
                    break;
                case 1:
                    eRewardType = RewardGoodType.Hero;
                    break;
                case 2:
                    eRewardType = RewardGoodType.Arms;
                    break;
            }
            return eRewardType;
        }

        public void SeLC_FreeSlotResult(SeLC_FreeSlotQueryResult data)
        {
            // Takes the current draw type if it is among the updated options; otherwise 0 is used
            // as the button key.
            int iKey = 0;
            foreach (KeyValuePair<DrawType, LuckDrawSpace.LuckDrawParameter> kSetItem in Client.LuckDrawMgr.Instance.BuyInfoDic)
            {
                if (data.uType == kSetItem.Value.m_iID)
                {
                    kSetItem.Value.SetBuyInfo(data.uTime, data.iTimes);
                    if (kSetItem.Value.m_eDrawType == LuckDrawMgr.Instance.eCurrDrawTpye)
                    {
                        iKey = (int)kSetItem.Value.m_eDrawType;
                    }
                }
            }

            if (UISystem.IsUIExist<LuckDraw>())
            {
                // Only the button at iKey is refreshed here.
                UISystem.GetUI<LuckDraw>().LuckDrawBtnDic[iKey].UpdateAfterBuy();
                UISystem.GetUI<LuckDraw>().updateCurrencyShow();
            }
        }
    }
}
