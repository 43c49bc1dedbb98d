/*
 * Carries superunit data between the client and the server: incoming messages update
 * SuperUnitDataMgr, and outgoing requests ask for the full list, a level-up or an unlock.
 * SetAllSuperUnit registers the first iSPUCnt non-null units and then reads the persisted user
 * data. SetUpdateSuperUnit handles one unit and tells a level change apart from a first unlock. A
 * level change broadcasts "UpdateSuperUnit" only when the level went up. A first unlock fires the
 * unlock handler and opens RewardUI.
 */
using UnityEngine;

using Protocol;
using Table;

namespace Protocol
{
    /// <summary>
    /// 超级兵网络处理类
    /// </summary>
    internal class SuperUnitNetWork : Singleton<SuperUnitNetWork>
    {
        public void SetAllSuperUnit(SeLC_AllSuperUnitData data) 
        {
            // Only the first iSPUCnt entries of kUnits are read, and null slots are skipped.
            for (int i = 0; i < data.iSPUCnt;i++ )
            {
                if (data.kUnits[i] != null)
                {
                    SuperUnitDataMgr.Instance.AddUnLockUnit(data.kUnits[i].uUnitID, (int)data.kUnits[i].iLevel);
                }
            }

    	    // This read comes after the loop, once every reported unit has been registered.
    	    PersistenceDataMgr.Instance.ReadSuperUserData();
        }

        public void SetUpdateSuperUnit(SeLC_SPUnitDataUpdate data)
        {
            if (SuperUnitDataMgr.Instance.IsUnLockByID((int)data.kData.uUnitID))
            {
                // The level is read before AddUnLockUnit receives the new one. For example, a
                // stored 3 with an incoming 4 broadcasts, while an incoming 3 only stores.
                int lv = SuperUnitDataMgr.Instance.GetLevelByID((int)data.kData.uUnitID);
                SuperUnitDataMgr.Instance.AddUnLockUnit(data.kData.uUnitID, data.kData.iLevel);
                if (lv < data.kData.iLevel)
                {
    					Log.Debug("升级超级兵");
                    // Listeners such as SuperUnitShowUI.UpdateSuperUnit receive the unit ID.
                    Messenger.Broadcast<uint>("UpdateSuperUnit", data.kData.uUnitID);
                }
            }
            else
            {
    				// A unit not yet unlocked is registered first, then announced through the
    				// unlock handler and the reward popup.
    				SuperUnitDataMgr.Instance.AddUnLockUnit(data.kData.uUnitID, data.kData.iLevel);
    				DelegateM.FireUnLockHandler(RewardUI.RewardType.SuperUnit, data.kData.uUnitID);
                    UISystem.GetUI<RewardUI>().InitRewardUI(RewardUI.RewardType.SuperUnit, data.kData.uUnitID, string.Empty, false);
            }

        }

        /// <summary>
        /// 请求合体所有数据，进游戏发送一次即可
        /// </summary>
        public void SendQueryAllSuperUnit()
        {
            SeCL_QueryAllSuperUnit data = new SeCL_QueryAllSuperUnit();

            NetWork.Instance.SendProtocol(data);
        }

        public void SendLevelUpSuperUnit(uint id)
        {
            SeCL_LevelUpSPUnit data = new SeCL_LevelUpSPUnit();
            data.uUnitID = id;
            NetWork.Instance.SendProtocol(data);
        }

        public void UnLockSuperUnit(uint id)
        {
            SeCL_UnlockSPUnit data = new SeCL_UnlockSPUnit();
            data.uUnitID = id;
            // uType is fixed at 1 for this request.
            data.uType = 1;
            NetWork.Instance.SendProtocol(data);
        }
    }
}
