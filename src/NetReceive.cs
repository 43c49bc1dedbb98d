/*
 * Applies server-to-client protocol messages to the client's singleton managers and then refreshes
 * any UI screens that are open. Each handler reads a decoded message, writes the new values into
 * managers such as CharacterDataMgr, PvpDataMgr, PlayerUnitDataMgr and ChatData, and touches a
 * screen only after checking that it exists. Several handlers share state through other
 * singletons. OnRecvMatchSuccess stores the local player's index in GeMain, and RecSeLC_Matching
 * sets the game state to GS_PVP. OnRecvGameEnd later reads both of these to choose which award
 * entry to show. NotifyError and the version-check methods turn error codes and update results
 * into notices, relogin or quitting the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client;
using Logic;
using static Logic.StaticData;
using Protocol;
using Table;
using UnityEngine;

internal partial class NetReceive : SeLCProtocol
{
    /// <summary>
    /// Backing field for Instance. It is created on the first read, and nothing in this class sets
    /// it back to null.
    /// </summary>
    private static NetReceive m_NetReceive = null;

    /// <summary>
    /// Holds the most recent barrier message that BarrierDataUpdate received, so other code can
    /// read the last full payload.
    /// </summary>
    public SeLC_BarrierDataUpdate BarrierDateUpdate;

    public bool bUnclockBarrier;

    /// <summary>
    /// Reconnect counter. ReBackToLogin sets it to 0 on both of its relogin paths.
    /// </summary>
    private int iReConnectT;

    private Dictionary<uint, SePlayerBarrierData> m_BarrierData;

    /// <summary>
    /// Starts as true, and it is read and written only through ShowLeveUP.
    /// </summary>
    private bool m_showLeveUP = true;

    public bool ShowLeveUP
    {
        get
        {
            return this.m_showLeveUP;
        }
        set
        {
            this.m_showLeveUP = value;
        }
    }

    public int IReConnectT
    {
        get
        {
            return this.iReConnectT;
        }
        set
        {
            this.iReConnectT = value;
        }
    }

    /// <summary>
    /// The lazy check builds the instance on the first read, and every later read returns that same
    /// object.
    /// </summary>
    public static NetReceive Instance
    {
        get
        {
            if (NetReceive.m_NetReceive == null)
            {
                NetReceive.m_NetReceive = new NetReceive();
            }
            return NetReceive.m_NetReceive;
        }
    }

    /// <summary>
    /// Stores the league data first, then asks for the player's own rank on two toplists, so the
    /// requests go out after the local PVP data has been updated.
    /// </summary>
    public void UpdaLeagueData(SeLC_LeagueDataUpdate data)
    {
        Singleton<CharacterDataMgr>.Instance.SetPlayerPvpData(data.kLeague);
        Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(SeToplistType.STT_LEVEL);
        Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(SeToplistType.STT_LEAGUE);
    }

    public void RecGamePlayerLeave(SeLC_GamePlayerLeave data)
    {
        // Looks up the leaving player's name by ID and shows it on the debug text with a fixed
        // suffix.
        Singleton<ClientMain>.Instance.SetDebugText(Singleton<PvpDataMgr>.Instance.GetPlayerNameByID((int)data.uPlayerID) + " 离开了游戏");
    }

    private void PSure()
    {
        UISystem.GetUI<MessageBoxUI>().Hide();
    }

    public void ReceSeLC_LoginFailed(SeLC_LoginFailed data)
    {
        // The server's error value is passed as the format argument of notice 14.
        SysNoticeMgr.DoNotice(14, null, null, false, new object[]
        {
            data.iError
        });
    }

    /// <summary>
    /// Sets up a PVP match from the server's list of players. The order of steps matters: player
    /// info and the local index are stored first, display entries are built next, and robot race
    /// data is prepared last (it reads IDs stored in the first pass). After that the logic is
    /// initialised and the competitive scene is loaded.
    /// </summary>
    public void OnRecvMatchSuccess(SeLC_MatchSuccess data)
    {
        Log.Debug("MatchSuccess", new object[0]);
        // The seed is stored here and read back below into BeInitLogicParam.iSeed, so the logic
        // simulation starts from the server's seed.
        Singleton<PvpDataMgr>.Instance.SetPVPRandomSeed(data.iRandomSeed);
        Singleton<PvpDataMgr>.Instance.SetPvpPlayerCnt((int)data.iPlayerCnt);
        // The Match table row for this match ID gives the map, and that map becomes both the
        // current level and the logic map.
        Match match = KMatchTableInfo.Get(data.uMatchID);
        Singleton<LevelDataMgr>.Instance.ICurLevelID = (int)match.uMapID;
        // The match ID is cast straight to PVPTYPE, so the enum's values have to match the match
        // IDs.
        Singleton<LevelDataMgr>.Instance.PVPType = (LevelDataMgr.PVPTYPE)((int)data.uMatchID);
        // The dictionary is cleared before the Add calls below, because Add throws if a key from
        // an earlier match is still there.
        GeMain.Instance.m_kAllPlayer.Clear();
        // Robots get local IDs counting up from this value. For example, with robots at indices 1
        // and 3, index 1 gets 9999 and index 3 gets 10000. A real player whose ID equals one of
        // these numbers would make the Add below throw.
        uint num = 9999u;
        // First pass: stores each player's info by index, and when an ID matches the local
        // player's ID, records that index as the local and controlled player. OnRecvGameEnd uses
        // this index to pick the local player's award.
        for (int i = 0; i < (int)data.iPlayerCnt; i++)
        {
            Singleton<PvpDataMgr>.Instance.SetPvpPlayerInfo(i, data.kPlayers[i]);
            if (data.kPlayers[i].uPlayerID == Singleton<CharacterDataMgr>.Instance.GetPlayerID())
            {
                GeMain.Instance.iPvPLocalIndex = i;
                BeMain.KLogicMain.SetControlPlayer(i);
            }
        }
        for (int i = 0; i < (int)data.iPlayerCnt; i++)
        {
            GeMain.GePlayerInfo gePlayerInfo = new GeMain.GePlayerInfo();
            SeGamePlayerInfo seGamePlayerInfo = data.kPlayers[i];
            // Entries of player type are keyed by their real server ID. Every other type is
            // treated as a robot with a generated ID.
            if (data.kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_PLAYER)
            {
                gePlayerInfo.uPlayerID = seGamePlayerInfo.uPlayerID;
                gePlayerInfo.iPlayerIndex = i;
                gePlayerInfo.acName = seGamePlayerInfo.kAddedData.acPlayerName;
                gePlayerInfo.kPlayerAI.PlayerID = gePlayerInfo.uPlayerID;
                gePlayerInfo.kPlayerAI.PlayerIndex = gePlayerInfo.iPlayerIndex;
                GeMain.Instance.m_kAllPlayer.Add(gePlayerInfo.uPlayerID, gePlayerInfo);
            }
            else
            {
                // The server ID is kept only to initialise the robot AI, while the display entry
                // uses the generated ID.
                int playerID = (int)seGamePlayerInfo.uPlayerID;
                gePlayerInfo.uPlayerID = num++;
                gePlayerInfo.iPlayerIndex = i;
                // The robot's display name is a fixed label followed by its index, so the robot at
                // index 2 gets the label plus "2".
                gePlayerInfo.acName = "电脑AI" + i.ToString();
                gePlayerInfo.kPlayerAI.ChangeAI(AIType.AI_PC);
                gePlayerInfo.kPlayerAI.InitRobot(playerID);
                gePlayerInfo.kPlayerAI.PlayerID = gePlayerInfo.uPlayerID;
                gePlayerInfo.kPlayerAI.PlayerIndex = gePlayerInfo.iPlayerIndex;
                GeMain.Instance.m_kAllPlayer.Add(gePlayerInfo.uPlayerID, gePlayerInfo);
            }
        }
        // Builds the player array handed to the logic. Non-robot entries are the message's own
        // objects, and robot entries are replaced by race data prepared locally.
        SeGamePlayerInfo[] array = null;
        array = new SeGamePlayerInfo[data.iPlayerCnt];
        for (int i = 0; i < (int)data.iPlayerCnt; i++)
        {
            if (data.kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT)
            {
                // The first army level element is used as the average level passed to AI
                // preparation.
                int iPlayerArmyAvgLv = (int)data.kPlayers[i].kAddedData.iArmyLevel[0];
                // GetPlayerID(i) reads the info stored in the first pass, which is why that loop
                // has to run before this one.
                array[i] = Singleton<ClientMain>.Instance.PrepareRaceDataForAI(Singleton<PvpDataMgr>.Instance.GetPlayerID(i), iPlayerArmyAvgLv);
                array[i].kAddedData.iHeroLevel = data.kPlayers[i].kAddedData.iHeroLevel;
                // The server's rank and level arrays replace the prepared ones only when their
                // first element is non-zero. A zero first element keeps the locally prepared
                // arrays.
                if (data.kPlayers[i].kAddedData.iArmyRank[0] != 0)
                {
                    array[i].kAddedData.iArmyRank = data.kPlayers[i].kAddedData.iArmyRank;
                }
                if (data.kPlayers[i].kAddedData.iArmyLevel[0] != 0)
                {
                    array[i].kAddedData.iArmyLevel = data.kPlayers[i].kAddedData.iArmyLevel;
                }
                // The prepared robot data is written back into PvpDataMgr, so that manager and the
                // logic hold the same robot entries.
                Singleton<PvpDataMgr>.Instance.SetPvpPlayerInfoByIndex(i, array[i]);
            }
            else
            {
                array[i] = data.kPlayers[i];
            }
        }
        BeInitLogicParam beInitLogicParam = new BeInitLogicParam();
        beInitLogicParam.iMap = (int)match.uMapID;
        beInitLogicParam.iSeed = Singleton<PvpDataMgr>.Instance.GetPVPRandomSeed();
        beInitLogicParam.akPlayer = array;
        // The local character level is passed as the logic's player rank.
        beInitLogicParam.iPlayerRank = Singleton<CharacterDataMgr>.Instance.GetLevel();
        BeMain.KLogicMain.InitLogic(beInitLogicParam);
        // The UI is cleared and the wait state reset before the scene load starts. Pre-start and
        // match-success hooks run after the load call.
        Singleton<ClientMain>.Instance.m_UIMain.ClearUIRootTr();
        UISystem.GetUI<WaitUI>().ClearWatiUIState();
        PVPWaitingUI.bStart = true;
        SingletonBehaviourGO<LoadRealization>.Instance.loadLevel("Competitive");
        Singleton<ClientMain>.Instance.PrePVPGameStart();
        PvpMatchMgr.Instance.MatchSuccessMrg();
    }

    public void UpdatePlayerInfo(SeLC_BaseDataUpdate data)
    {
        // Closes any open message box before the new base data is applied.
        UISystem.GetUI<MessageBoxUI>().Hide();
        // Runs only when the level differs. The old level is saved before the new one is set so
        // the level-up display can compare them. The popup is queued through TownCmdMrg at
        // PlayerLevelUp priority instead of being shown straight away.
        if ((int)data.kData.iLevel != Singleton<CharacterDataMgr>.Instance.GetLevel())
        {
            Singleton<CharacterDataMgr>.Instance.SetOldLevel(Singleton<CharacterDataMgr>.Instance.GetLevel());
            Singleton<CharacterDataMgr>.Instance.SetLevel((int)data.kData.iLevel);
            NetData.Instance.BPlayerLevelUpgrade = true;
            Singleton<DailyInfoMgr>.Instance.AddNewDailyTaskData();
            TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.PlayerLevelUp, new Action(SingletonBehaviourGO<UpdateUI>.Instance.ShowPlayerLevelUP));
            DelegateM.FirePlayerUpgradeHandler();
            Singleton<SystemGuidMgr>.Instance.SetSystemGuidData();
        }
        Singleton<CharacterDataMgr>.Instance.SetPlayerBaseData(data.kData);
        // The VIP level is derived from the billed diamond total through
        // LoginNetWork.GetVipLevelByDBS, not read from a field of its own.
        Singleton<CharacterDataMgr>.Instance.SetVipLevel(LoginNetWork.GetVipLevelByDBS((int)data.kData.iBillInDiamond));
        Singleton<LevelNetWork>.Instance.UpdateCostSar((int)data.kData.iCostStar);
        Singleton<ShowNewContentMgr>.Instance.InitData();
        Singleton<GameGuideSystemMgr>.Instance.UpdataEquipData();
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().ShowNewContent.SetInfo();
        }
        // Null-checked because the delegate may have no subscribers.
        if (DelegateM.kUpdatePlayerInfoHandler != null)
        {
            DelegateM.kUpdatePlayerInfoHandler();
        }
    }

    public void SeLC_HeroDataUpdate(SeLC_HeroDataUpdate data)
    {
        Singleton<HeroNetwork>.Instance.DoUpdateHeroData(data);
    }

    /// <summary>
    /// Compares the cached unit with the incoming values to set the change flags. These comparisons
    /// have to come before UpdateUnitData, which overwrites the cached record.
    /// </summary>
    public void SeLC_UnitDataUpdate(SeLC_UnitDataUpdate data)
    {
        bool bLevelChanged = false;
        bool bFeatureChanged = false;
        bool bRankChanged = false;
        PlayerUnitData playerUnitData = new PlayerUnitData();
        if (Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById(data.kData.uUnitID).iLevel != (int)data.kData.iLevel)
        {
            bLevelChanged = true;
        }
        if (Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById(data.kData.uUnitID).iFeatureIndex != (int)data.kData.iFeatureIndex)
        {
            bFeatureChanged = true;
        }
        // A rank change counts only for a unit that is already unlocked. The old rank and the unit
        // ID are stored for the rank-upgrade popup to read.
        if (Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById(data.kData.uUnitID).iRankLevel != (int)data.kData.iRank && Singleton<ArmsDataMgr>.Instance.IsUnitUnLock((int)data.kData.uUnitID))
        {
            Singleton<PlayerUnitDataMgr>.Instance.UnitOldRankLevel = Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById(data.kData.uUnitID).iRankLevel;
            Singleton<PlayerUnitDataMgr>.Instance.UpgradeRankID = data.kData.uUnitID;
            bRankChanged = true;
        }
        playerUnitData.iLevel = (int)data.kData.iLevel;
        playerUnitData.iRankLevel = (int)data.kData.iRank;
        playerUnitData.uNextLevelBeginTime = data.kData.uNextLevelBeginTime;
        playerUnitData.uUnitID = data.kData.uUnitID;
        playerUnitData.iFeatureIndex = (int)data.kData.iFeatureIndex;
        Singleton<PlayerUnitDataMgr>.Instance.UpdateUnitData(playerUnitData);
        Singleton<GameGuideSystemMgr>.Instance.RemoveCanUnlockUnitFeatures((int)playerUnitData.uUnitID);
        // An update for a unit that is not yet unlocked unlocks it here and broadcasts
        // "UnLockUnit" with its ID.
        if (!Singleton<ArmsDataMgr>.Instance.IsUnitUnLock((int)playerUnitData.uUnitID))
        {
            Singleton<ArmsDataMgr>.Instance.AddUnLockCardData(playerUnitData.uUnitID);
            Messenger.Broadcast<int>("UnLockUnit", (int)playerUnitData.uUnitID);
        }
        // Change notifications are sent only while BarracksUI exists. If a diamond confirmation
        // dialog is open, it is cancelled instead and none of the change broadcasts below are
        // sent.
        if (UISystem.IsUIExist<BarracksUI>())
        {
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.SetUpdateComplate();
            if (UISystem.IsUIExist<UseDiamondConfirmationUI>())
            {
                // A fresh GameObject is passed as the argument CancelConFirmation takes.
                GameObject go = new GameObject();
                UISystem.GetUI<UseDiamondConfirmationUI>().CancelConFirmation(go);
            }
            else
            {
                if (bLevelChanged)
                {
                    Messenger.Broadcast<int>("UpdateUnitLevel", (int)playerUnitData.uUnitID);
                }
                if (bFeatureChanged)
                {
                    UISystem.GetUI<BarracksUI>().UnLockUnitFeature((int)playerUnitData.uUnitID);
                }
                // A rank change both broadcasts "UpdateUnitRank" and queues the rank-upgrade popup
                // at UnitRankLevel priority.
                if (bRankChanged)
                {
                    Messenger.Broadcast<int>("UpdateUnitRank", (int)playerUnitData.uUnitID);
                    TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.UnitRankLevel, new Action(SingletonBehaviourGO<UpdateUI>.Instance.ShowUnitRankLevelUpgrade));
                }
            }
        }
    }

    /// <summary>
    /// Bulk load of all units. Null entries are skipped, and every stored unit is also added to the
    /// unlock card data.
    /// </summary>
    public void SeLC_AllUnitDataUpdate(SeLC_AllUnitData data)
    {
        for (int i = 0; i < (int)data.iUnitCnt; i++)
        {
            if (data.kUnits[i] != null)
            {
                PlayerUnitData playerUnitData = new PlayerUnitData();
                playerUnitData.iLevel = (int)data.kUnits[i].iLevel;
                playerUnitData.uNextLevelBeginTime = data.kUnits[i].uNextLevelBeginTime;
                playerUnitData.uUnitID = data.kUnits[i].uUnitID;
                playerUnitData.iFeatureIndex = (int)data.kUnits[i].iFeatureIndex;
                playerUnitData.iRankLevel = (int)data.kUnits[i].iRank;
                Singleton<PlayerUnitDataMgr>.Instance.UpdateUnitData(playerUnitData);
                Singleton<ArmsDataMgr>.Instance.AddUnLockCardData(playerUnitData.uUnitID);
            }
        }
        // Runs once, after every unit has been stored, so the persisted user data and the guide
        // initialisation see the full unit set.
        Singleton<PersistenceDataMgr>.Instance.ReadUserData();
        Singleton<GameGuideSystemMgr>.Instance.InitData(2);
    }

    public void BarrierDataUpdate(SeLC_BarrierDataUpdate data)
    {
        // The whole message is kept before its data is passed on, so subscribers of
        // kBarrierDataUpdate can read BarrierDateUpdate.
        this.BarrierDateUpdate = data;
        Singleton<LevelNetWork>.Instance.UpdateBarrierData(data.kData);
        if (DelegateM.kBarrierDataUpdate != null)
        {
            DelegateM.kBarrierDataUpdate();
        }
    }

    public void MatchAbort(SeLC_MatchAbort data)
    {
        // Cancels matching, removes the waiting screen if it is there, and resets the PVP type to
        // none.
        PvpMatchMgr.Instance.CancelMatch();
        if (UISystem.IsUIExist<PVPWaitingUI>())
        {
            UISystem.DestroyUI<PVPWaitingUI>();
        }
        Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NONE;
    }

    public void ScienceReset(int iID)
    {
    }

    /// <summary>
    /// Stores each non-null magic entry, passing true to UpdateMagicData, whereas the single update
    /// in MagicDataUpdate passes false.
    /// </summary>
    public void MagicDataAllAdd(SeLC_AllMagicData data)
    {
        for (int i = 0; i < (int)data.iMagicCnt; i++)
        {
            if (data.kMagics[i] != null)
            {
                PlayerMagicData playerMagicData = new PlayerMagicData();
                playerMagicData.iLevel = (int)data.kMagics[i].iLevel;
                playerMagicData.uMagicID = data.kMagics[i].uMagicID;
                Singleton<CharacterMagicMgr>.Instance.UpdateMagicData(playerMagicData, true);
            }
        }
    }

    public void MagicDataUpdate(SeLC_MagicDataUpdate data)
    {
        PlayerMagicData playerMagicData = new PlayerMagicData();
        playerMagicData.iLevel = (int)data.kData.iLevel;
        playerMagicData.uMagicID = data.kData.uMagicID;
        // After storing, the magic page is refreshed for this magic ID only while that page
        // exists.
        Singleton<CharacterMagicMgr>.Instance.UpdateMagicData(playerMagicData, false);
        if (UISystem.IsUIExist<MagicPageUI>())
        {
            UISystem.GetUI<MagicPageUI>().UpdateMagic(playerMagicData.uMagicID);
        }
    }

    public void RecevieHeroLearnSkill(SeCL_HeroLearnSkill data)
    {
    }

    public void SetBaseDataUpdate()
    {
    }

    /// <summary>
    /// Coroutine that turns a game-end message into award and result displays, with one branch for
    /// each game state. It resets the camera and the PVP type at the end.
    /// </summary>
    public IEnumerator OnRecvGameEnd(SeLC_GameEnd data)
    {
        // The two-second wait is skipped only when IsFirstLevel and IsSecondLevel both return
        // true, or when the current result is a surrender. Otherwise the state checks below run
        // after the delay.
        if (!GuideManager.Instance.IsFirstLevel() || !GuideManager.Instance.IsSecondLevel())
        {
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType != GAMERESULT.GameSurrender)
            {
                yield return new WaitForSeconds(2f);
            }
        }
        // In the treasure states, awards come from the first player entry, and only while the UI
        // is in game. Outside the game the treasure screen is shown instead.
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_BARRIER || Singleton<ClientMain>.Instance.EGameState == GameState.GS_TREASURE_PLAYER)
        {
            if (UIMain.Instance.EUIState == UIMain.UIState.US_GAME)
            {
                BattleResultMgr.Instance.ClearDropGood();
                // When the message has zero players, no drops or awards are set, but the treasure
                // result screen is still initialised.
                if (data.iPlayerCnt != 0)
                {
                    for (int i = 0; i < (int)data.kPlayers[0].iItemCnt; i++)
                    {
                        BattleResultMgr.Instance.AddDropGood(data.kPlayers[0].kItems[i].uItemID, data.kPlayers[0].kItems[i].iCount);
                    }
                    BattleResultMgr.Instance.SetAward(data.kPlayers[0].iGold, data.kPlayers[0].iDiamond, data.kPlayers[0].iExp, data.kPlayers[0].iPvpExp, 0);
                }
                BattleResultMgr.Instance.SetResultType(Enum_ResultType.ER_TREASURE);
                UISystem.GetUI<BattleResultUITreasure>().InitReslutInfo(false);
            }
            else
            {
                UISystem.ShowUI<TreasureUI>();
            }
        }
        else
        {
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
            {
                BattleResultMgr.Instance.ClearDropGood();
                // Uses the local index recorded by OnRecvMatchSuccess to pick this client's award
                // out of all the players' entries.
                SeGameEndAward seGameEndAward = data.kPlayers[GeMain.Instance.iPvPLocalIndex];
                if (seGameEndAward != null)
                {
                    int iDrgonCount = 0;
                    // The count of the first item is passed as SetAward's last argument, and that
                    // same item is also added as a drop in the loop below.
                    if (seGameEndAward.kItems[0] != null)
                    {
                        iDrgonCount = (int)seGameEndAward.kItems[0].iCount;
                    }
                    BattleResultMgr.Instance.SetAward(seGameEndAward.iGold, seGameEndAward.iDiamond, seGameEndAward.iExp, seGameEndAward.iPvpExp, iDrgonCount);
                    for (int i = 0; i < (int)seGameEndAward.iItemCnt; i++)
                    {
                        BattleResultMgr.Instance.AddDropGood(seGameEndAward.kItems[i].uItemID, seGameEndAward.kItems[i].iCount);
                    }
                }
                BattleResultMgr.Instance.SetResultType(Enum_ResultType.ER_PVP);
            }
            else
            {
                if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVE)
                {
                    if (UIMain.Instance.EUIState == UIMain.UIState.US_GAME)
                    {
                        // The reward-received flag is set even when the message does not have
                        // exactly one player entry, and in that case no awards are copied.
                        BattleResultMgr.Instance.BRewardReveived = true;
                        if (data.iPlayerCnt == 1)
                        {
                            BattleResultMgr.Instance.ClearDropGood();
                            for (int i = 0; i < (int)data.kPlayers[0].iItemCnt; i++)
                            {
                                BattleResultMgr.Instance.AddDropGood(data.kPlayers[0].kItems[i].uItemID, data.kPlayers[0].kItems[i].iCount);
                            }
                            BattleResultMgr.Instance.SetAward(data.kPlayers[0].iGold, data.kPlayers[0].iDiamond, data.kPlayers[0].iExp, data.kPlayers[0].iPvpExp, 0);
                            UISystem.GetUI<BattleResultUIPVE>().SetRewardInfo();
                        }
                        BattleResultMgr.Instance.SetResultType(Enum_ResultType.ER_PVE);
                        bool bShowRewardClick = BattleResultMgr.Instance.BShowRewardClick;
                        // The second part of the PVE result screen is shown only when
                        // BShowRewardClick is already set.
                        if (bShowRewardClick)
                        {
                            UISystem.GetUI<BattleResultUIPVE>().ShowSecondPart();
                        }
                    }
                }
                else
                {
                    if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_EXPEDION)
                    {
                        if (UIMain.Instance.EUIState == UIMain.UIState.US_GAME)
                        {
                            // Expedition results are passed to ExpeditionNetwork, and only while
                            // the UI is in game.
                            Singleton<ExpeditionNetwork>.Instance.RecvGameEnd(data);
                        }
                    }
                    else
                    {
                        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_WORLDBOSS)
                        {
                            // World boss results reuse the treasure result type.
                            BattleResultMgr.Instance.SetResultType(Enum_ResultType.ER_TREASURE);
                            UISystem.GetUI<WorldBossBattleResultUI>().InitReslutInfo();
                        }
                    }
                }
            }
        }
        // Runs after every branch, so the camera follow is closed and the PVP type reset whatever
        // the game state was.
        LevelCameraFollow.Instance.CloseCameraFollow();
        Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NONE;
    }

    /// <summary>
    /// Clears the wait state and then shows an error by code. A code with no row in the info table
    /// shows notice 15 with the number itself. A known code is sent to Lua and logged, and it is
    /// shown only when the row's bShow is non-zero, in the form the switch picks.
    /// </summary>
    public void NotifyError(int iError)
    {
        UISystem.GetUI<WaitUI>().ClearWatiUIState();
        Info info = KInfoTable.Get(iError);
        if (info == null)
        {
            SysNoticeMgr.DoNotice(15, null, null, false, new object[]
            {
                iError.ToString()
            });
        }
        else
        {
            // The integer is cast to SeErrorCode before it is passed to the Lua handler.
            LuaUtil.CallMethod("WJZB.OnNotifyNetError", new object[]
            {
                (SeErrorCode)iError
            });
            Log.Warning("错误代码 = " + info.sText, new object[0]);
            if (info.bShow != 0)
            {
                switch (iError)
                {
                // Closing this notice calls ReLogIn.
                case 6:
                    SysNoticeMgr.DoNotice(10, new MessageBoxInfo.CloseHandler(this.ReLogIn), false, new object[]
                    {
                        info.sText
                    });
                    break;
                // Codes 20, 25, 26 and 27 are handled the same way: a text tip, then the pending
                // friend-application list is cleared.
                case 20:
                    TextTip.Instance.ShowTextTips(info.sText);
                    Client.FriendsData.RemoveSendApplyList();
                    break;
                case 24:
                    // The chat error flag is set before the notice is shown, so it is already set
                    // when FirendShowErr runs on close.
                    ChatData.IsError = true;
                    SysNoticeMgr.DoNotice(23, new MessageBoxInfo.CloseHandler(FriendsData.FirendShowErr), false, new object[]
                    {
                        info.sText
                    });
                    break;
                case 25:
                    TextTip.Instance.ShowTextTips(info.sText);
                    Client.FriendsData.RemoveSendApplyList();
                    break;
                case 26:
                    TextTip.Instance.ShowTextTips(info.sText);
                    Client.FriendsData.RemoveSendApplyList();
                    break;
                case 27:
                    TextTip.Instance.ShowTextTips(info.sText);
                    Client.FriendsData.RemoveSendApplyList();
                    break;
                // Codes 29 and 32 share notice 26.
                case 29:
                case 32:
                    SysNoticeMgr.DoNotice(26, new MessageBoxInfo.CloseHandler(FriendsData.FirendShowErr), false, new object[]
                    {
                        info.sText
                    });
                    break;
                case 30:
                    SysNoticeMgr.DoNotice(25, new MessageBoxInfo.CloseHandler(FriendsData.FirendShowErr), false, new object[]
                    {
                        info.sText
                    });
                    break;
                default:
                    // Any other shown code uses notice 11 with the table text and no close
                    // handler.
                    SysNoticeMgr.DoNotice(11, null, false, new object[]
                    {
                        info.sText
                    });
                    break;
                }
            }
        }
    }

    private void ReLogIn()
    {
        UIMain.Instance.ReLogin();
    }

    /// <summary>
    /// Close handler of the forced-update notice. Closing it quits the application.
    /// </summary>
    private void UpdateExitDelegate()
    {
        Log.Debug("UpdateExit", new object[0]);
        Application.Quit();
    }

    public void CheckVersion()
    {
        // The version check runs only when update checking is turned on, and CheckVersionEnd
        // receives the result.
        if (UpdateManager.instance.m_bCheckUpdate)
        {
            UpdateControllerEx.instance.CheckVersion(new UpdateControllerEx.FNOnUpdateEnd(this.CheckVersionEnd));
        }
    }

    private void DoNeedUpdate()
    {
        Log.Debug("need update", new object[0]);
        SysNoticeMgr.DoExitNotice(12, new MessageBoxInfo.CloseHandler(this.UpdateExitDelegate), false, new object[0]);
    }

    public void CheckVersionEnd(UpdateError eError)
    {
        // Only a successful check that reports bNeedUpdate leads to the exit notice. Any error
        // result does nothing here.
        if (eError == UpdateError.UpdateError_OK)
        {
            Log.Debug("bNeedUpdate " + UpdateControllerEx.instance.bNeedUpdate.ToString(), new object[0]);
            bool bNeedUpdate = UpdateControllerEx.instance.bNeedUpdate;
            if (bNeedUpdate)
            {
                this.DoNeedUpdate();
            }
        }
    }

    private void ReBackToLogin()
    {
        // On the login screen this quits the application. Otherwise the reconnect counter and the
        // UI state are reset and a relogin starts.
        if (UISystem.IsUIExist<LogInUI>())
        {
            Application.Quit();
        }
        else
        {
            // In game, the match is marked over and the game state set to GS_CHOOSE before
            // relogin.
            if (UIMain.Instance.EUIState == UIMain.UIState.US_GAME)
            {
                GeMain.Instance.SetGameOver(true);
                NetReceive.Instance.IReConnectT = 0;
                UIMain.Instance.EUIState = UIMain.UIState.US_LOGIN;
                Singleton<ClientMain>.Instance.EGameState = GameState.GS_CHOOSE;
                UIMain.Instance.ReLogin();
            }
            else
            {
                NetReceive.Instance.IReConnectT = 0;
                UIMain.Instance.EUIState = UIMain.UIState.US_LOGIN;
                Singleton<ClientMain>.Instance.m_UIMain.ReLogin();
            }
        }
    }

    /// <summary>
    /// A matching progress message moves the game state to GS_PVP, which is the state
    /// OnRecvGameEnd later uses to pick the PVP result branch.
    /// </summary>
    public void RecSeLC_Matching(SeLC_Matching data)
    {
        Singleton<PVPCmdDelay>.Instance.Matching();
        // The waiting display gets the number of players matched so far.
        PvpMatchMgr.Instance.SetShowPvpMatch((int)data.iPlayerNum);
        if (UISystem.IsUIExist<PlayerDateUI>())
        {
            UISystem.GetUI<PlayerDateUI>().SetTeamInfo(false);
            UISystem.GetUI<PlayerDateUI>().MoveHead(1);
        }
        Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVP;
        Log.Debug("RecSeLC_Matching", new object[0]);
    }

    public void OnTcpChat(SeLC_Chat msg)
    {
        // There are three routes. Room chat goes as one coloured line to the PVP match UI. Any
        // type other than 4 goes into the chat list. Type 4 is stored as a system message and also
        // added as a system notice.
        if (msg.uType == (ushort)Enum_Chat_Type.room)
        {
            // The player name is wrapped in a rich-text colour tag and the message text is
            // appended after it.
            string str = "[ff1E0F][" + msg.acPlayerName + "]：[-]";
            str += msg.acMsg;
            Singleton<PVPMatchUIDataMgr>.Instance.ReciveChatMessage(str);
        }
        else
        {
            if (msg.uType != 4)
            {
                ChatMessageInfo chatMessageInfo = new ChatMessageInfo();
                chatMessageInfo.uAccountID = msg.uAccountID;
                chatMessageInfo.uType = msg.uType;
                if (msg.uType == (ushort)Enum_Chat_Type.System)
                {
                    // Messages of the System type are shown under a fixed system name instead of
                    // the sender's name.
                    chatMessageInfo.acPlayerName = "系统";
                }
                else
                {
                    chatMessageInfo.acPlayerName = msg.acPlayerName;
                }
                chatMessageInfo.acMsg = msg.acMsg;
                ChatData.AddMessageList(chatMessageInfo);
                int uType = (int)msg.uType;
                // The unread counter is indexed by chat type, so MessageNum needs a slot for every
                // type value that arrives.
                ChatData.MessageNum[uType]++;
                if (UISystem.IsUIExist<UIChat>())
                {
                    UISystem.GetUI<UIChat>().SetMessageNumber();
                }
            }
            else
            {
                // Reached only for type 4. The entry is stored with account 0 and the System type,
                // so the System counter is incremented, not slot 4.
                if (msg.uType == 4)
                {
                    ChatMessageInfo chatMessageInfo2 = new ChatMessageInfo();
                    chatMessageInfo2.uAccountID = 0u;
                    chatMessageInfo2.uType = (ushort)Enum_Chat_Type.System;
                    chatMessageInfo2.acPlayerName = "系统";
                    chatMessageInfo2.acMsg = msg.acMsg;
                    ChatData.AddMessageList(chatMessageInfo2);
                    int uType = (int)chatMessageInfo2.uType;
                    ChatData.MessageNum[uType]++;
                    if (UISystem.GetUI<UIChat>() != null)
                    {
                        UISystem.GetUI<UIChat>().SetMessageNumber();
                    }
                    Singleton<SystemNoticeDataMgr>.Instance.AddSystemNotice(msg.acMsg);
                }
            }
        }
    }

    public void OnPrivateChat(SeLC_PrivateChat msg)
    {
        ChatMessageInfo chatMessageInfo = new ChatMessageInfo();
        chatMessageInfo.uAccountID = msg.uAccountID;
        chatMessageInfo.uType = (ushort)Enum_Chat_Type.Private;
        chatMessageInfo.acPlayerName = msg.acPlayerName;
        chatMessageInfo.acMsg = msg.acMsg;
        // Sets the send-or-receive flag and increments the private counter. Then it refreshes the
        // chat window if it exists, or otherwise marks the player data screen.
        ChatData.IsSendOrReceive = true;
        ChatData.AddMessageList(chatMessageInfo);
        ChatData.MessageNum[(int)Enum_Chat_Type.Private]++;
        if (UISystem.IsUIExist<UIChat>())
        {
            UISystem.GetUI<UIChat>().SetMessageNumber();
        }
        else
        {
            if (UISystem.IsUIExist<PlayerDateUI>())
            {
                UISystem.GetUI<PlayerDateUI>().SetMessageSign();
            }
        }
    }

    public void OnCheckPlayerInfo(SeLC_QueryPlayerInfo data)
    {
        // The queried player's details are stored first, and the information window opens only if
        // the chat UI is available.
        ChatData.SetCheckPlayerInfo(new CheckPlayerInfo
        {
            uAccountID = data.uAccountID,
            uHeadID = data.uHeadID,
            acPlayerName = data.acPlayerName,
            iExp = (int)data.iExp,
            iLevel = (int)data.iLevel
        });
        if (UISystem.GetUI<UIChat>() != null)
        {
            UISystem.GetUI<UIChat>().OpPlayerInfomationWnd();
        }
    }

    public void OnChallenge(SeLC_ChallengeRequest data)
    {
        // Invites are ignored while the treasure screen exists and IsStartWork returns true.
        if (!(UISystem.IsUIExist<TreasureUI>() && UISystem.GetUI<TreasureUI>().IsStartWork()))
        {
            PVPInviteInfo pVPInviteInfo = new PVPInviteInfo();
            pVPInviteInfo.uPVPID = data.uChallengeID;
            pVPInviteInfo.uAccountID = data.uAccountID;
            pVPInviteInfo.uHeadID = data.uHeadID;
            pVPInviteInfo.acPlayerName = data.acPlayerName;
            pVPInviteInfo.ePvpType = Enum_PVPTYPE._TPYE_PK;
            // The town invite indicator is turned on before the invite is either shown or queued.
            UISystem.GetUI<TownUI>().ShowPVPchallageInvite(true);
            // While a PVE or PVP result screen is open, the invite is added to
            // FriendsData.ChallengeInfo instead of opening the challenge window.
            if (!UISystem.IsUIExist<BattleResultUIPVE>() && !UISystem.IsUIExist<BattleResultUIPVP>())
            {
                UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeWnd(pVPInviteInfo);
            }
            else
            {
                FriendsData.ChallengeInfo.Add(pVPInviteInfo);
            }
        }
    }

    public void OnChallengeResponse(SeLC_ChallengeResponse data)
    {
    }

    public void OnChallengeReject(SeLC_ChallengeReject data)
    {
        PVPInviteInfo pVPInviteInfo = new PVPInviteInfo();
        pVPInviteInfo.uAccountID = data.uAccountID;
        pVPInviteInfo.uPVPID = data.uChallengeID;
        pVPInviteInfo.uHeadID = data.uHeadID;
        pVPInviteInfo.acPlayerName = data.acPlayerName;
        // The rejection notice gets an empty string as its only argument and FirendShowErr as its
        // close handler.
        SysNoticeMgr.DoNotice(24, new MessageBoxInfo.CloseHandler(FriendsData.FirendShowErr), false, new object[]
        {
            string.Empty
        });
    }

    public void SeLC_MoneyBoxTimesRsp(SeLC_MoneyBoxTimesRsp data)
    {
        // The times value is stored as the saving-pot count.
        SavingPotMgr.Instance.SetSavingPotCount((int)data.iTimes);
    }

    public void SeLC_EatLaunchInfoRsp(SeLC_EatLaunchInfoRsp data)
    {
        // The state is stored in a static field, so EatChickenUI can read it even if it opens
        // later. The open screen is refreshed immediately.
        EatChickenUI.m_LastState = data.iInfo;
        if (UISystem.IsUIExist<EatChickenUI>())
        {
            UISystem.GetUI<EatChickenUI>().UpdateStateInfo();
        }
    }

    public void SeLC_VipGiftInfoRsp(SeLC_VipGiftInfoRsp data)
    {
        for (int i = 0; i < (int)data.iVipCnt; i++)
        {
            // Each entry writes the gift state into the slot for its VIP level, so an entry with
            // iVipLevel 3 sets m_vipGiftState[3]. Levels outside the array's bounds throw.
            VIPUI.m_vipGiftState[(int)data.kVipGiftAry[i].iVipLevel] = data.kVipGiftAry[i].iState;
        }
        if (UISystem.IsUIExist<VIPUI>())
        {
            UISystem.GetUI<VIPUI>().UpdateVIPPanel();
        }
    }
}
