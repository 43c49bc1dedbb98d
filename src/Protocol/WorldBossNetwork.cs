/*
 * Tracks the current world boss on the client and carries its network exchanges. The boss of the
 * moment is chosen from the static boss table by weekday and time of day. That choice is stored in
 * uBossID, which the info request, the challenge request and the damage query all send. Server
 * replies fill the shared fields (HP, cooldown, challenge count, cost, total damage), and the UI
 * reads them through the single Instance. A challenge goes out as a request; ChallengeBossAck then
 * seeds the PvP data, loads the map scene, builds the logic parameters and registers the start of
 * the game for when the level has loaded.
 */
#region U3D
using UnityEngine;
#endregion

#region System
using System;
using System.Collections.Generic;
#endregion

using Client;
using Table;
using Logic;
using Protocol;

namespace Protocol
{
    class WorldBossNetwork
    {

        /// <summary>
        /// ID of the boss the client is acting on, with 0 meaning none. UpdateCurBossID sets it
        /// from the table schedule, and server info replies and notifications overwrite it.
        /// </summary>
        public uint uBossID = 0;
        /// <summary>
        /// Side result of GetCurBossID: the first boss later today in table order, or 0.
        /// </summary>
        public uint uNextID = 0;
        /// <summary>
        /// Local clock time when the challenge cooldown ends, derived from iCD on each info reply.
        /// </summary>
        public DateTime kCDEnd = DateTime.Now;
        public int iCD = 0;
        public int iChallengeCount = 0;
        public int iBossHP = 0;
        public int iMaxBossHP = 0;
        public int iCostDiamond = 0;
        /// <summary>
        /// Total damage dealt to the boss as last reported by the server. It is read-only outside,
        /// so only RecieveBossHurt changes it.
        /// </summary>
        private int iAllBossDamage = 0;
        public int IAllBossDamage { get { return iAllBossDamage; } }

        private static WorldBossNetwork m_NetWork = null;
        /// <summary>
        /// Lazily created single instance; every caller shares its fields.
        /// </summary>
        public static WorldBossNetwork Instance
        {
            get
            {
                if (m_NetWork == null)
                {
                    m_NetWork = new WorldBossNetwork();
                }
                return m_NetWork;
            }
        }

        /// <summary>
        /// Asks the server for the current boss's damage and HP; the answer arrives in
        /// RecieveBossHurt.
        /// </summary>
        public void SendQuaryBossDamage()
        {
            Protocol.SeCS_ChallengeBossInfo pro = new SeCS_ChallengeBossInfo();
            pro.uBossID = uBossID;
            NetWork.Instance.SendProtocol(pro);
        }

        public void RecieveBossHurt(SeSC_ChallengeBossInfo data)
        {
            // A reply for a different boss is ignored, so a late answer after the boss changed
            // leaves the fields alone. The rank query below is sent in either case.
            if (uBossID == data.uBossID)
            {
                iAllBossDamage = data.iBossDamage;
                iBossHP = data.iBossCurHP;
                iMaxBossHP = data.iBossMaxHP;
            }
            Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(SeToplistType.STT_WORLDBOSS);//若世界BOSS排名有变化，则更新

        }

        public void UpdateCurBossID()
        {
            uBossID = GetCurBossID();
        }

        /// <summary>
        /// Chooses the boss from today's table rows: the one whose window holds now, else the next
        /// one today, else the last row for today, and 0 when no row is for today. With rows
        /// starting at hours 12 and 20 lasting 3600 s each, 12:30 (45000 s) gives the first row,
        /// 14:00 gives the second as next, and 22:00 falls back to the last row, which is the
        /// second.
        /// </summary>
        public uint GetCurBossID()
        {
            uint uLastID = 0;
            uint uCurID = 0;
            // Reset on each call so uNextID reflects only this pass.
            uNextID = 0;
            List<Boss> kSort = new List<Boss>();

            DateTime datetime = TimeManager.Now;
            int iNow_Hour_Time = datetime.Hour * 60 * 60 + datetime.Minute * 60 + datetime.Second;

            for (int i = 0; i < StaticData.KBossInfo.GetSize(); i++)
            {
                Table.Boss boss = StaticData.KBossInfo.At(i);
                // Taken modulo 7 so a weekday of 7 maps to DayOfWeek.Sunday (0).
                DayOfWeek Bossweek = (DayOfWeek)(boss.iStartWeekDay % 7);
                if (Bossweek == datetime.DayOfWeek)
                {
                    kSort.Add(boss);
                }
            }

            for (int i = 0; i < kSort.Count; i++)
            {
                Table.Boss boss = kSort[i];
                uLastID = boss.uID;

                int startTime = boss.iStartHour * 60 * 60;
                int endTime = startTime + boss.iDuration;

                // Start is inclusive and end exclusive. If several windows hold now, the later row
                // in table order wins.
                if (iNow_Hour_Time >= startTime && iNow_Hour_Time < endTime)
                {
                    uCurID = boss.uID;
                }

                // Uses <= so a boss starting this very second also counts as upcoming.
                if (iNow_Hour_Time <= startTime)
                {
                    // Set only while it is 0, so the first upcoming boss found today is kept.
                    if (uNextID == 0)
                    {
                        uNextID = boss.uID;
                    }
                }
            }

            if (uCurID == 0)
            {
                if (uNextID != 0)
                {
                    uCurID = uNextID;
                }
                else
                {
                    uCurID = uLastID;
                }
            }

            return uCurID;
        }

        /// <summary>
        /// False when the window has no seconds left or the last known HP is 0 or less. HP is
        /// whatever the latest server reply set.
        /// </summary>
        public bool GetCurBossValid()
        {
            if (GetCurBossLeftTime() == 0)
            {
                return false;
            }

            if (iBossHP <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Seconds until the current boss's window closes, or 0 outside it; it refreshes uBossID
        /// first. For a start at 20:00 lasting 3600 s and now 20:15:00 (72900 s), the end is 75600
        /// and it returns 2700. At exactly the start second the strict &gt; gives 0.
        /// </summary>
        public int GetCurBossLeftTime()
        {
            UpdateCurBossID();
            if (uBossID == 0)
            {
                return 0;
            }

            DateTime datetime = TimeManager.Now;
            Table.Boss table = StaticData.KBossInfo.Get(uBossID);
            if (table == null)
            {
                return 0;
            }

            int iNow_Hour_Time = datetime.Hour * 60 * 60 + datetime.Minute * 60 + datetime.Second;

            int startTime = table.iStartHour * 60 * 60;
            int endTime = startTime + table.iDuration;
            if (iNow_Hour_Time > startTime && iNow_Hour_Time < endTime)
            {
                return endTime - iNow_Hour_Time;
            }

            return 0;
        }

        /// <summary>
        /// Formats the wait until the next boss in ID order. The next row is uBossID + 1, wrapping
        /// to ID 1 once uBossID reaches the table size, so it relies on IDs running from 1 to the
        /// size. The wait is the weekday gap times 86400, minus the seconds past midnight, plus the
        /// next start hour in seconds.
        /// </summary>
        public string GetNextBossTime()
        {
            UpdateCurBossID();
            if (uBossID == 0)
            {
                return "";
            }

            DateTime datetime = TimeManager.Now;
            Boss boss;
            int cha;
            if (uBossID >= StaticData.KBossInfo.GetSize())
            {
                boss = StaticData.KBossInfo.Get(1);
                // Wraps across the week: from weekday 6 to weekday 1 the gap is 7 - 6 + 1 = 2
                // days.
                cha = 7 - (StaticData.KBossInfo.Get(uBossID).iStartWeekDay) + boss.iStartWeekDay;
            }
            else
            {
                boss = StaticData.KBossInfo.Get(uBossID + 1);
                cha = boss.iStartWeekDay - StaticData.KBossInfo.Get(uBossID).iStartWeekDay;
            }



            int oneday = 86400;
            int now_hour = datetime.Hour * (3600) + datetime.Minute * (60) + datetime.Second;
            int boss_hour = boss.iStartHour * (3600);

            // Example: a gap of 2 days, now 10:00 (36000 s) and a next start of hour 20 (72000 s)
            // give 172800 - 36000 + 72000 = 208800 s. A result of 0 or less yields an empty
            // string.
            if (cha * oneday - now_hour + boss_hour > 0)
            {
                return TimeManager.CoventToHms(cha * oneday - now_hour + boss_hour);
            }



            return "";
        }

        /// <summary>
        /// Same count as GetNextBossTime but in seconds. It uses uBossID as last stored, without
        /// refreshing it, and returns 1 instead of an empty string when there is no boss or no
        /// positive wait.
        /// </summary>
        public int GetNextBossTimeSecond()
        {
            if (uBossID == 0)
            {
                return 1;
            }

            DateTime datetime = TimeManager.Now;
            Boss boss;
            int cha = 0;
            if (uBossID >= StaticData.KBossInfo.GetSize())
            {
                boss = StaticData.KBossInfo.Get(1);
                cha = 7 - (StaticData.KBossInfo.Get(uBossID).iStartWeekDay) + boss.iStartWeekDay;
            }
            else
            {
                boss = StaticData.KBossInfo.Get(uBossID + 1);
                cha = boss.iStartWeekDay - StaticData.KBossInfo.Get(uBossID).iStartWeekDay;
            }



            int oneday = 86400;
            int now_hour = datetime.Hour * (3600) + datetime.Minute * (60) + datetime.Second;
            int boss_hour = boss.iStartHour * (3600);

            if (cha * oneday - now_hour + boss_hour > 0)
            {
                return cha * oneday - now_hour + boss_hour;
            }

            return 1;
        }

        /// <summary>
        /// Sends a challenge with the client's prepared race data only when at least one army slot
        /// holds a positive ID; otherwise it shows a text tip and sends nothing. After sending, it
        /// also requests fresh damage and flags WorldBossUI that a protocol went out.
        /// </summary>
        public void ChallengeBossReq()
        {
            SeCL_ChallengeBoss data = new SeCL_ChallengeBoss();
            data.uBossID = uBossID;
            data.kInitData =  Singleton<ClientMain>.Instance.PrepareClientRaceData();

            int num = 0;
            foreach (int id in data.kInitData.iArmy)
            {
                if (id > 0)
                {
                    num++;
                }
            }
            if(num == 0)
            {
                TextTip.Instance.ShowTextTips("请先配兵！");
                return;
            }

            NetWork.Instance.SendProtocol(data);

            SendQuaryBossDamage();
            UISystem.GetUI<WorldBossUI>().bSendProtocol = true;

        }

        /// <summary>
        /// One-shot handler: it removes itself after starting the game, so a later level load does
        /// not start the game again.
        /// </summary>
        private void LevelLoadOK()//DelegateM.LevelLoadOK
        {
            Singleton<ClientMain>.Instance.StartGame();
            DelegateM.RemoveLevelLoadOK(LevelLoadOK);
        }

        /// <summary>
        /// Prepares and starts a boss fight from the server's reply. The random seed must be stored
        /// before the logic parameters read it back. LevelLoadOK is registered so StartGame runs
        /// once the scene has loaded. Only the first player record goes to the logic init, and
        /// every player record is stored in PvpDataMgr afterwards.
        /// </summary>
        public void ChallengeBossAck(SeLC_ChallengeBossRet data)
        {
            // The local ID from the reply shadows the field, so the map comes from this ID and not
            // from uBossID.
            uint uBossID = data.uBossID;

            int iLevel = (int)StaticData.KBossInfo.Get(uBossID).uMapID;

            Singleton<PvpDataMgr>.Instance.SetPVPRandomSeed(data.iRandomSeed);
            Singleton<PvpDataMgr>.Instance.SetPvpPlayerCnt(data.iPlayerCnt);

            //切换游戏阶段
            Singleton<ClientMain>.Instance.EGameState = GameState.GS_WORLDBOSS;

            //读取关卡数据
            Singleton<LevelDataMgr>.Instance.ICurLevelID = iLevel;
            Singleton<LevelDataMgr>.Instance.ICurLevelID = iLevel;

            //读取场景
            LoadRealization.Instance.loadLevel(StaticData.KMapTableInfo.Get(iLevel).sMapScene);

            Logic.GeMain.Instance.iPvPLocalIndex = 0;

            DelegateM.AddLevelLoadOK(LevelLoadOK);



            //逻辑初始化参数
            Logic.GeMain.GePlayerInfo player = new Logic.GeMain.GePlayerInfo()
            {
                uPlayerID = Logic.GeMain.Instance.iPvpLocalID,
                iPlayerIndex = 0,
                acName = string.Empty,
            };
            player.kPlayerAI.PlayerID = player.uPlayerID;
            player.kPlayerAI.PlayerIndex = player.iPlayerIndex;

            //玩家相关
            Logic.GeMain.Instance.m_kAllPlayer.Clear();
            Logic.GeMain.Instance.m_kAllPlayer.Add(player.uPlayerID, player);

            //关卡相关
            SeGamePlayerInfo[] akPlayer = new SeGamePlayerInfo[1];

            akPlayer[0] = data.kPlayers[0];

            BeInitLogicParam para = new BeInitLogicParam();
            para.iMap = iLevel;
            para.iSeed = PvpDataMgr.Instance.GetPVPRandomSeed();
            para.akPlayer = akPlayer;
            para.uBID = (uint)PvpDataMgr.Instance.GetPlayerID(1);
            para.iPlayerRank = CharacterDataMgr.Instance.GetLevel();
            // Boss HP comes from the field as last set by an info reply or a notification.
            para.kArgs.Add("BossHP", iBossHP);

            Logic.BeMain.KLogicMain.InitLogic(para);

            Logic.BeMain.KLogicMain.SetControlPlayer(0);

            for (int i = 0; i < data.iPlayerCnt; i++)
            {
                PvpDataMgr.Instance.SetPvpPlayerInfo(i, data.kPlayers[i]);
            }
        }

        /// <summary>
        /// Refreshes uBossID from the schedule and asks the server for that boss's cooldown, count
        /// and HP; the answer arrives in ChallengeBossInfoAck.
        /// </summary>
        public void ChallengeBossInfoReq()
        {
            UpdateCurBossID();

            SeCL_ChallengeBossInfo data = new SeCL_ChallengeBossInfo();
            data.uBossID = uBossID;
            NetWork.Instance.SendProtocol(data);
        }

        public void ChallengeBossInfoAck(SeLC_ChallengeBossInfo data)
        {
            uBossID = data.uBossID;
            iCD = data.iCD;
            iChallengeCount = data.iChallengeCount;
            iBossHP = data.iBossHP;

            // iCD is taken as seconds counted from the moment the reply is handled.
            kCDEnd = DateTime.Now.AddSeconds(iCD);

            Boss boss = StaticData.KBossInfo.Get(uBossID);
            if (boss != null)
            {
                // Cost rises with each challenge already made: a base of 10, a step of 5 and 3
                // challenges give 10 + 3 * 5 = 25. If the boss row is missing, the previous cost
                // stays.
                iCostDiamond = boss.iCostDiamond + iChallengeCount * boss.iAddCostDiamond;
            }
        }

        /// <summary>
        /// Pushed update: only the boss ID and HP change, while cooldown, count and cost keep their
        /// values.
        /// </summary>
        public void ChallengeBossInfoNtf(SeLC_BossInfoUpdate data)
        {
            uBossID = data.uBossID;
            iBossHP = data.iBossHP;
        }
    }
}
