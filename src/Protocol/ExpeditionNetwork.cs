/*
 * Handles the expedition protocol. The info update applies dead units, passed barriers and reset
 * counts, refreshes an open ExpeditionUI, records the unlock race, then reloads Lua data. Game end
 * builds the reward list, filtering chest items, and records a win or a failure. Sends cover
 * starting a barrier, querying info and refreshing progress. ExpeditionNetUpdate queries info at a
 * scheduled hour and minute.
 */
using UnityEngine;
using Protocol;

namespace Protocol
{
    public class ExpeditionNetwork : Singleton<ExpeditionNetwork>
    {
        public void ReceSeLC_UpdateExpeditionInfo(SeLC_ExpeditionInfo data)
        {
            //添加死亡的卡片
            for (int i = 0; i < data.iUnitCnt; ++i)
            {
                // Unit IDs of 0 are skipped.
                if(data.auUnitID[i] != 0)
                {
                    Singleton<ExpeditionMgr>.Instance.AddDeadUnit(data.auUnitID[i]);
                }
            }
            //通关的关卡
            for (int i = 0; i < data.iBarrierCnt; ++i)
            {
                // The indexer setter adds a missing barrier key instead of throwing.
                Singleton<ExpeditionMgr>.Instance.Data.DicLevelPass[data.kBarriers[i].uBarrierID] = true;
            }
            Singleton<ExpeditionMgr>.Instance.SetSurplusCount(data.iTodayCount);
            Singleton<ExpeditionMgr>.Instance.Data.iTodayCount =  data.iTodayCount;
            //如果界面开着的话需要刷新
            if(UISystem.IsUIExist<ExpeditionUI>())
            {
                // Re-runs the screen's setup so its labels and map show the new data.
                UISystem.GetUI<ExpeditionUI>().Initialization();
            }
            // Camp values outside these three leave sUnlcokRace unchanged.
            switch (data.iUnitCamp)
            { 
                case (int)ENUM_GENERAL_RACE.HUMAN:
                    Singleton<ExpeditionMgr>.Instance.Data.sUnlcokRace = "Human";
                    break;
                case (int)ENUM_GENERAL_RACE.ANIMAL:
                    Singleton<ExpeditionMgr>.Instance.Data.sUnlcokRace = "Animal";
                    break;
                case (int)ENUM_GENERAL_RACE.MONATER:
                    Singleton<ExpeditionMgr>.Instance.Data.sUnlcokRace = "Monster";
                    break;
            }
            Singleton<ExpeditionMgr>.Instance.LoadExpeditionLuaData();
        }

        public void RecvGameEnd(SeLC_GameEnd data)
        {
            Client.BattleResultMgr.Instance.ClearDropGood();
           // Only the first player's items and awards are read. An item is listed only when its
           // count exceeds the chest amount from GetItemCount, and the server's full count is what
           // gets listed.
           if(data.iPlayerCnt != 0)
           {
               for (int i = 0; i < data.kPlayers[0].iItemCnt; ++i)
               {
                   int ItemCount = Singleton<ExpeditionMgr>.Instance.GetItemCount(data.kPlayers[0].kItems[i].uItemID, data.kPlayers[0].kItems[i].iCount);
                   if(ItemCount > 0)
                   {
                       Client.BattleResultMgr.Instance.AddDropGood(data.kPlayers[0].kItems[i].uItemID, data.kPlayers[0].kItems[i].iCount);
                   }
               }
               Client.BattleResultMgr.Instance.SetAward(data.kPlayers[0].iGold, data.kPlayers[0].iDiamond, data.kPlayers[0].iExp, data.kPlayers[0].iPvpExp);
           }
            Client.BattleResultMgr.Instance.SetResultType(Client.Enum_ResultType.ER_TREASURE);
           // A win marks the current level passed, and a failure marks the selected cards dead.
           // Surrender triggers neither branch here.
           if(Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
           {
               Singleton<ExpeditionMgr>.Instance.SetDicLevelPass(Singleton<ExpeditionMgr>.Instance.UCurrentLevelMapID);

               UISystem.GetUI<BattleResultUITreasure>().InitReslutInfo(false);
           }
           else if(Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameFailed)
           {
               //添加死亡卡片
               Singleton<ExpeditionMgr>.Instance.SetDeadUnitList();
               UISystem.GetUI<BattleResultUITreasure>().InitReslutInfo(true);
           }
        }

        public void SendStartGame(uint uBarrierID, SeGameInit unitData)
        {
            SeCL_StartBarrier GameInit = new SeCL_StartBarrier();
            GameInit.uBarrierID = uBarrierID;
            GameInit.kInitData = unitData;
            NetWork.Instance.SendProtocol(GameInit);
        }

        public void SendQueryExpeditionInfo()
        {
            SeCL_QueryExpeditionInfo qeuryData = new SeCL_QueryExpeditionInfo();
            NetWork.Instance.SendProtocol(qeuryData);
        }
        public void SendRefreshExpeditionInfo()
        {
            SeCL_RefreshExpeditionInfo data = new SeCL_RefreshExpeditionInfo();
            NetWork.Instance.SendProtocol(data);
            //刷新时将数据清零
            Singleton<ExpeditionMgr>.Instance.ClearData();
            Singleton<ExpeditionMgr>.Instance.SaveExpeditionLuaData();
            //清除关卡数据
            Singleton<ExpeditionMgr>.Instance.InitDicLevelPass();
        }
    }
}

class ExpeditionNetUpdate : HourOfDayRstEvent
{
    public ExpeditionNetUpdate(int nHourOfDay, int nMinute, EventBase.LoopType lt)
        : base(nHourOfDay, nMinute, lt)
    {
    }
    /// <summary>
    /// Runs at the scheduled time of day and asks the server for fresh expedition info.
    /// </summary>
    public override void Excute()
    {
        Protocol.ExpeditionNetwork.Instance.SendQueryExpeditionInfo();
    }
}
