/*
 * Sends the client's PVP team and match requests and applies the server's replies to the shared
 * PVPMatchUIDataMgr state. The main part of that state is DictTeamPlayers, which maps account IDs
 * to TeamPlayerInfo entries, each given a slot name from TeamMatePlayer. The Send methods build
 * and send one protocol message each, and SendTeamCancel also resets the town state. The SeLC
 * handlers update the dictionary, ClientMain's town state and the PVP UIs, and most of them end by
 * asking TownUI to redraw the match UI. The join handlers also send a member-detail query, whose
 * reply sets the team's average, and the double-time query goes through a Lua handler rather than
 * a protocol message.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Logic;
using Protocol;
using Client;

namespace Protocol
{
    /// <summary>
    /// PVP匹配网络消息类
    /// </summary>
    public class PVPMatchNetWork : Singleton<PVPMatchNetWork>
    {
        public void SendTeamInvite(uint accountID)//发送组队邀请
        {
            SeCL_TeamInvite _kGetMsg = new SeCL_TeamInvite();
            _kGetMsg.uAccountID = accountID;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendTeamInviteAgree(uint teamID, ushort bAgree)
        {
            SeCL_TeamInviteAgree _kGetMsg = new SeCL_TeamInviteAgree();
            _kGetMsg.uTeamID = teamID;
            _kGetMsg.bAgree = bAgree;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendQueryTeamPlayer()
        {
            SeCL_TeamMemberDetailQuery _kGetMsg = new SeCL_TeamMemberDetailQuery();
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendTeamCancel()//取消组队邀请
        {
            SeCL_TeamCancel _kGetMsg = new SeCL_TeamCancel();

            // Leaving during a PVP battle keeps the town state as it is; otherwise the town returns
            // to TS_PVP_CHOOSE.
            if (ClientMain.Instance.EGameState != GameState.GS_PVP)
            {

                ClientMain.Instance.ETownState = TownState.TS_PVP_CHOOSE;
            }

            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendTeamKick(uint accountID)//踢出队伍
        {
            SeCL_TeamKick _kGetMsg = new SeCL_TeamKick();
            _kGetMsg.uAccountID = accountID;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }



        /// <summary>
        /// kPlayerData is the client's prepared race data; SeLC_TeamEnterNtf builds it with
        /// ClientMain.PrepareClientRaceData.
        /// </summary>
        public void SendTeamReady(SeGameInit kPlayerData)//发送准备
        {
            SeCL_TeamReady _kGetMsg = new SeCL_TeamReady();
            _kGetMsg.kInitData = kPlayerData;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendTeamReadyCancel()//取消准备
        {
            SeCL_TeamReadyCancel _kGetMsg = new SeCL_TeamReadyCancel();
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendPvpRaceHistory(LevelDataMgr.PVPTYPE _PvpBattleType) 
        {
            SeCL_PvpRaceHistory _kGetMsg = new SeCL_PvpRaceHistory();
            // The PVP type enum value is sent as the match ID, and SeLC_PvpRaceHistory later
            // filters the returned records by that ID.
            _kGetMsg.uMatchID = (uint)_PvpBattleType;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }

        public void SendQueryPVPWeekFree(LevelDataMgr.PVPTYPE _PvpBattleType)
        {
            SeCL_QueryPVPWeekFree _kGetMsg = new SeCL_QueryPVPWeekFree();
            _kGetMsg.uMatchID = (uint)_PvpBattleType;
            NetWork.Instance.SendProtocol(_kGetMsg);
        }
        

        /// 以服务器返回的数据
        public void SeLC_TeamInvite(SeLC_TeamInviteNtf data)
        {
            PVPInviteInfo kInfo = new PVPInviteInfo();
            kInfo.uAccountID = data.uAccountID;
            kInfo.uHeadID = data.uHeadID;
            kInfo.uPVPID = data.uTeamID;
            kInfo.acPlayerName = data.acPlayerName;
            // The invite type is set to 3v3 whatever the message contains.
            kInfo.ePvpType = Enum_PVPTYPE._TPYE_3V3;

            UISystem.GetUI<TownUI>().ShowPVPchallageInvite(true);
            UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeWnd(kInfo);
        }

        public void SeLC_TeamInNtf(SeLC_TeamPlayerInNtf data)
        {
            // The slot is chosen from the member count before the new player is added, and a team
            // that already holds three members ignores the notice.
            int PlayerCount = PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count;
            if (PlayerCount > 2)
            {
                return;
            }

            TeamPlayerInfo kTeamPlayerInfo = new TeamPlayerInfo();
            kTeamPlayerInfo.uDymcID = data.kPlayer.uDymcID;
            kTeamPlayerInfo.acPlayerName = data.kPlayer.acPlayerName;
            // With one member, the local player in slot 0, the newcomer takes slot 1. With two
            // members it takes slot 2 if no one holds that slot, otherwise slot 1. With zero
            // members PlayerRootName stays unset.
            if (PlayerCount == 1)
            {
                kTeamPlayerInfo.PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[PlayerCount];
            }
            if (PlayerCount == 2 && PVPMatchUIDataMgr.Instance.GetTeamPlayerFormTf(PVPMatchUIDataMgr.Instance.TeamMatePlayer[2]) == 0)
            {
                kTeamPlayerInfo.PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[PlayerCount];
            }
            else if (PlayerCount == 2)
            {
                kTeamPlayerInfo.PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[1];
            }

            PVPMatchUIDataMgr.Instance.AddToTeamPlayers(data.kPlayer.uAccountID, kTeamPlayerInfo);

            // Team state starts once the dictionary holds more than the local player.
            if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count > 1)
            {
                ClientMain.Instance.ETownState = TownState.TS_PVP_TEAM;
            }

            // The member-detail query's reply is handled by SeLC_TeamMemberDetail, which refreshes
            // CurAverageWinNum.
            SendQueryTeamPlayer();
            UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
        }

        public void SeLC_TeamEnterNtf(SeLC_TeamEnterNtf data)
        {
            UISystem.DestroyUI<TreasureUI>();

            // More than three players cannot fit into the TeamMatePlayer slots, so the join is
            // refused with a tip.
            if (data.iPlayerCnt > 3)
            {
                TextTip.Instance.ShowTextTips("当前队伍人数已满，你不能加入");
                return;
            }
            if (data.iPlayerCnt > 1)
            {
                ClientMain.Instance.ETownState = TownState.TS_PVP_TEAM;
            }


            // Members take slots in the order the server lists them, so kPlayers[0] goes into
            // TeamMatePlayer[0].
            for (int i = 0; i < data.iPlayerCnt; i++)
            {
                TeamPlayerInfo kTeamPlayerInfo = new TeamPlayerInfo();
                kTeamPlayerInfo.PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[i];
                kTeamPlayerInfo.uDymcID = data.kPlayers[i].uDymcID;
                kTeamPlayerInfo.acPlayerName = data.kPlayers[i].acPlayerName;
                PVPMatchUIDataMgr.Instance.AddToTeamPlayers(data.kPlayers[i].uAccountID, kTeamPlayerInfo);
            }

            // If the card selection is already complete, the player is marked ready at once by
            // sending the prepared race data.
            if (Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count == Singleton<ArmsDataMgr>.Instance.NeedCardNum)
            {
                SendTeamReady(ClientMain.Instance.PrepareClientRaceData());

                if (UISystem.IsUIExist<PVPMatchUI>())
                {
                    UISystem.GetUI<PVPMatchUI>().ReadyStatus(true);
                }
            }


            SendQueryTeamPlayer();
            UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
        }

        public void SeLC_TeamLeaderNtf(SeLC_TeamLeaderNtf data)
        {
            if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 1)
            {
                return;
            }

            // GetTeamPlayerFormID maps the leader's dynamic ID to its account key, and 0 means no
            // match.
            uint LeaderId = PVPMatchUIDataMgr.Instance.GetTeamPlayerFormID(data.uDynmcID);
            if (LeaderId != 0)
            {
                // The new leader and whoever held slot 0 trade places. For example, if the new
                // leader sat in slot 2, the old slot-0 member moves to slot 2 and the leader takes
                // slot 0.
                string strTf = PVPMatchUIDataMgr.Instance.DictTeamPlayers[LeaderId].PlayerRootName;
                uint leaderId = PVPMatchUIDataMgr.Instance.GetTeamPlayerFormTf(PVPMatchUIDataMgr.Instance.TeamMatePlayer[0]);
                if (leaderId != 0)
                {
                    PVPMatchUIDataMgr.Instance.DictTeamPlayers[leaderId].PlayerRootName = strTf;
                }
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[LeaderId].PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[0];
            }


            UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);

        }


        /// <summary>
        /// 以服务器返回的数据，显示队伍状态
        /// </summary>
        /// <param name="data"></param>
        public void SeLC_TeamReadyNtf(SeLC_TeamReadyNtf data)
        {
            if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 1)
            {
                return;
            }

            string rootName = PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].PlayerRootName;

            // Only a member that has already been given a slot is updated.
            if (rootName != null)
            {
                string PlayerName = PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].acPlayerName;

                uint MageID = data.kInitData.uMagicID;
                // The message carries no magic level, so it is recorded as 1.
                int MageLevel = 1;

                uint idTemp = data.kInitData.kHero.uHeroTypeID;
                int iHero = (int)idTemp;

                List<int> ArmsIDList = new List<int>();
                for (int i = 0; i < data.kInitData.iArmy.Length; i++)
                {
                    // 0 and -1 mark empty army slots and are dropped, so iArmysArray holds only
                    // chosen units.
                    if (data.kInitData.iArmy[i] == 0 || data.kInitData.iArmy[i] == -1)
                    {
                        continue;
                    }

                    ArmsIDList.Add(data.kInitData.iArmy[i]);
                }

                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].PrepareState = true;
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].kHero = iHero;
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].uMagicID = MageID;
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].iMagicLevel = MageLevel;
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].iArmysArray = ArmsIDList;

                // During a battle the data is stored, but the town UI is not redrawn.
                if (ClientMain.Instance.EGameState != GameState.GS_PVP)
                {
                    UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
                }
            }

        }

        public void SeLC_TeamPlayerOutNtf(SeLC_TeamPlayerOutNtf data)
        {
            // Unknown accounts are ignored, so a repeated leave notice for the same account does
            // nothing.
            if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 1 || !PVPMatchUIDataMgr.Instance.DictTeamPlayers.ContainsKey(data.uAccountID))
            {
                return;
            }

            string rootName = PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].PlayerRootName;

            //队伍被解散的情况下 玩家直接开始组队
            if (ClientMain.Instance.EGameState != GameState.GS_PVP)
            {
                PvpMatchMgr.Instance.CancelMatch();
            }

            if (rootName != null)
            {
                // When the local player is the one leaving, the whole team view is reset. Both
                // collections are cleared, town state returns to choosing, and the match UI is
                // destroyed and then shown again.
                if (data.uAccountID == Singleton<CharacterDataMgr>.Instance.GetAccountID())
                {
                    if (data.bKick == 1)
                    {
                        TextTip.Instance.ShowTextTips("你已被队长移出队伍");
                    }

                    PVPMatchUIDataMgr.Instance.DictTeamPlayers.Clear();
                    PVPMatchUIDataMgr.Instance.MParaGraphs.Clear();

                    ClientMain.Instance.ETownState = TownState.TS_PVP_CHOOSE;

                    UISystem.DestroyUI<PVPMatchUI>();
                    UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
                    return;
                }

                // The name is read before the entry is removed below.
                string PlayerName = PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].acPlayerName;

                if (data.bKick == 1)
                {
                    TextTip.Instance.ShowTextTips(PlayerName + "已被队长移出队伍");
                }
                else
                {
                    TextTip.Instance.ShowTextTips(PlayerName + "退出了队伍");
                }

                PVPMatchUIDataMgr.Instance.RemoveFromTeamPlayers(data.uAccountID);

                // A count of 1 means only the local player remains, so the team view is closed.
                if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count == 1)
                {
                    UISystem.GetUI<PVPMatchUI>().ExitFromTeam();
                    ClientMain.Instance.ETownState = TownState.TS_PVP_CHOOSE;
                }

                UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
            }
        }

        public void SeLC_TeamUnReady(SeLC_TeamUnReadyNtf data)
        {
            if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 1)
            {
                return;
            }

            TeamPlayerInfo tinfo = PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID];
            if (tinfo != null)
            {
                // Clears the ready flag that SeLC_TeamReadyNtf set; as there, the UI is not
                // redrawn during a battle.
                PVPMatchUIDataMgr.Instance.DictTeamPlayers[data.uAccountID].PrepareState = false;

                if (ClientMain.Instance.EGameState != GameState.GS_PVP)
                {
                    UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);
                }
            }
        }

        public void SeLC_TeamInviteRejet(SeLC_TeamInviteRejectNtf data)
        {
            TextTip.Instance.ShowTextTips(data.acPlayerName + "拒绝了你的组队邀请");
        }

        public void SeLC_TeamMemberDetail(SeLC_TeamMemberDetail data)
        {
            int winRateSum = 0;

            // iPvpExp of every listed member is summed and then divided by iPlayerCnt with integer
            // division, so 30, 40 and 51 give 121 / 3 = 40.
            for (int i = 0; i < data.iPlayerCnt; i++)
            {
                winRateSum += data.kPlayers[i].iPvpExp;
            }

            int winRateAverage = winRateSum / data.iPlayerCnt;

            PVPMatchUIDataMgr.Instance.CurAverageWinNum = winRateAverage;
        }

        public void SeLC_PvpRaceHistory(SeLC_PvpRaceHistory data)
        {
            PVPMatchUIDataMgr.Instance.PVPRecordList.Clear();

            for (int count = data.iRaceCnt - 1; count > -1; count--)//注：从后台取的数据就是倒序
            {
                PvpPlayerRecord RecordInfo = new PvpPlayerRecord();

                RecordInfo.PlayerRaceList = new List<pvpPlayerRace>();

                for (int i = 0; i < data.kRaces[count].iPlayerCnt; i++)
                {
                    pvpPlayerRace tempPlayerRace = new pvpPlayerRace();

                    //玩家名称
                    tempPlayerRace.PlayerName = data.kRaces[count].kPlayers[i].kAddedData.acPlayerName;

                    List<int> iArray = new List<int>();

                    // Human players take hero, magic and army from their own init data. Any other
                    // player type is looked up in the robot table by uPlayerID.
                    if (data.kRaces[count].kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_PLAYER)//玩家数据
                    {
                        for (int j = 0; j < data.kRaces[count].kPlayers[i].kInitData.iArmy.Length; j++)
                        {
                            if (data.kRaces[count].kPlayers[i].kInitData.iArmy[j] == 0 ||
                                data.kRaces[count].kPlayers[i].kInitData.iArmy[j] == -1)
                            {
                                continue;
                            }

                            iArray.Add(data.kRaces[count].kPlayers[i].kInitData.iArmy[j]);
                        }

                        //显示玩家自己的兵种
                        tempPlayerRace.IArmy = iArray;

                        //英雄 魔法
                        tempPlayerRace.uHeroID = data.kRaces[count].kPlayers[i].kInitData.kHero.uHeroTypeID;
                        tempPlayerRace.uMagicID = data.kRaces[count].kPlayers[i].kInitData.uMagicID;
                        tempPlayerRace.uMagicLevel = data.kRaces[count].kPlayers[i].kAddedData.iMagicLevel;
                    }
                    else//电脑数据
                    {
                        //取电脑队伍信息放到玩家队伍信息里面

                        int robotID = (int)(data.kRaces[count].kPlayers[i].uPlayerID);
                        Table.Robot kRobot = Logic.StaticData.KRobotInfo.Get(robotID);

                        // Robots show the first entry of the unit table as their hero, with magic
                        // level 1.
                        tempPlayerRace.uHeroID = (uint)(StaticData.KUnitTableInfo.At(0).uID);
                        tempPlayerRace.uMagicID = 3;//3：魔法阵-电脑展示
                        tempPlayerRace.uMagicLevel = 1;

                        // Only the first three of the eight entries get robot army types, and the
                        // rest stay 0. Zeros among the three become -1, and both 0 and -1 are
                        // skipped below, so a robot with types 5, 0 and 7 ends with the list 5, 7.
                        int[] armyArr = new int[8];

                        int series = 0;
                        armyArr[series++] = kRobot.uArmyType1;
                        armyArr[series++] = kRobot.uArmyType2;
                        armyArr[series++] = kRobot.uArmyType3;

                        //无效兵种置为-1
                        for (int n = 0; n < 3; n++)
                        {
                            if (armyArr[n] == 0)
                            {
                                armyArr[n] = -1;
                            }
                        }

                        for (int j = 0; j < armyArr.Length; j++)
                        {
                            if (armyArr[j] == 0 || armyArr[j] == -1)
                            {
                                continue;
                            }

                            iArray.Add(armyArr[j]);
                        }

                        //显示电脑的兵种
                        tempPlayerRace.IArmy = iArray;
                    }

                    RecordInfo.PlayerRaceList.Add(tempPlayerRace);

                    // Awards, time and duration belong to the whole race but are set inside the
                    // player loop. Each pass writes the same values, with the awards taken at the
                    // local player's index iSelfIndex.
                    RecordInfo.PlayerAwards = data.kRaces[count].kPlayerAwards[data.kRaces[count].iSelfIndex];

                    // The race's uPvpTime is turned into a date string through
                    // TimeManager.CreateDateTime, and uDuration is formatted by
                    // TimeManager.CoventToHms.
                    RecordInfo.uPvpTime = "竞技时间 " + TimeManager.CreateDateTime((int)data.kRaces[count].uPvpTime).ToString("yyyy-MM-dd HH:mm:ss");
                    RecordInfo.uDuration = "用时 " + TimeManager.CoventToHms((int)data.kRaces[count].uDuration);
                }
                // A record is kept only when the reply's match ID belongs to the current battle
                // type: 1 or 2 for BalanceBattle, 11 or 12 otherwise. The ID is the same for every
                // race in one reply, so either all races are kept or none are.
                if (PVPMatchUIDataMgr.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle)
                {
                    if (data.uMatchID == 1u || data.uMatchID == 2u)
                    {
                        PVPMatchUIDataMgr.Instance.PVPRecordList.Add(RecordInfo);

                    }
                }
                else
                {
                    if (data.uMatchID == 11u ||
                        data.uMatchID == 12u)
                    {
                        PVPMatchUIDataMgr.Instance.PVPRecordList.Add(RecordInfo);

                    }
                }
            }
        }

        public void SeLC_QueryPVPWeekFree(SeLC_QueryPVPWeekFree data)
        {
            // The data is stored as sent, and PVPFreeUnitUI reads it when it is initialized.
            PVPMatchUIDataMgr.Instance.PVPFreeWeekData.uHeroID = data.uHeroID;
            PVPMatchUIDataMgr.Instance.PVPFreeWeekData.auUnitID = data.auUnitID;
        }

        /// QueryPvpDoubleTime
        public void QueryPvpDoubleTime()
        {
            // Removing the listener before adding it keeps it from being registered twice when the
            // query runs again.
            EventDispatcher.GetInstance().RemoveEventListener(typeof(PVPMatchNetWork));
            EventDispatcher.GetInstance().AddEventListener(typeof(PVPMatchNetWork));

            // The Lua chunk defines a handler that deserializes the server reply and dispatches it
            // as the 'OnQueryPvpDoubleTime' event, the same name as the static method below. The
            // chunk must be loaded before the server method is called.
            string lua = "PVPMatchNetWorkLua = {}\r\n" +
                "\t\t\tPVPMatchNetWorkLua.OnQueryPvpDoubleTime = function(data)\r\n" +
                "\t\t\t\tlocal PvpDoubleTime = deserialize(data)\r\n" +
                "\t\t\t\tEventDispatcher.GetInstance():DispatchEvent('OnQueryPvpDoubleTime', PvpDoubleTime)\r\n" +
                "\t\t\tend\r\n" +
                "\t\t\t";
            LuaScriptMgr.Instance.DoString(lua);
            LuaUtil.CallSvrMethod("OnQueryPvpDoubleTime", string.Empty);	
        }
        public static void OnQueryPvpDoubleTime(System.Object fTime)
        {
            float fTime1 = System.Convert.ToSingle(fTime);
            // The server sends the end of double time (seconds since 1970); what is left is that less now.
            int iTime2 = (int)fTime1 - (int)TimeManager.NowSecs;
            // The remaining seconds reach PVPMatchUI only if that UI exists; otherwise the reply
            // is dropped.
            if (UISystem.IsUIExist<PVPMatchUI>())
                UISystem.GetUI<PVPMatchUI>().OnQueryPvpDoubleTime(iTime2);
        }
    }
}
