/*
 * Routes every decoded server message to its handler by overload, with one override per message
 * type. NetReceive handles the logic server and forwards SeLC_GameCmd to RaceNetReceive.
 * RaceNetReceive stores the command's player id and frame in fields, then decodes the packed
 * in-match message, whose SeRA_ overrides read those fields. SocialNetReceive handles the social
 * server and reuses NetReceive's error handler. Both RaceNetReceive and SocialNetReceive are used
 * through static shared instances.
 */
using Client;
using Logic;
using Protocol;

/// <summary>
/// Hands each decoded logic-server message to the handler that deals with it.
/// </summary>
internal partial class NetReceive
{
    public override void OnRecvProtocol(SeLC_LoginSuccess data) { Singleton<LoginNetWork>.Instance.LoginSuccess(data); }
    /// <summary>
    /// The message's payload is not passed on; LoginSuccessFirst is only told that the event
    /// happened.
    /// </summary>
    public override void OnRecvProtocol(SeLC_LoginSuccessFirst data) { Singleton<LoginNetWork>.Instance.LoginSuccessFirst(); }
    public override void OnRecvProtocol(SeLC_LoginFailed data)
    {
        // The failure is handled here first, and only then is the login phase ended with false.
        ReceSeLC_LoginFailed(data);
        Singleton<NetControl>.Instance.kLoginNetControlPhase.OnLoginEnd(false);
    }
    public override void OnRecvProtocol(SeLC_Matching data) { RecSeLC_Matching(data); }
    public override void OnRecvProtocol(SeLC_MatchSuccess data) { OnRecvMatchSuccess(data); }
    public override void OnRecvProtocol(SeLC_MatchAbort data) { MatchAbort(data); }
    /// <summary>
    /// The race receiver unpacks the command bytes and turns them into the matching SeRA_ call.
    /// </summary>
    public override void OnRecvProtocol(SeLC_GameCmd data) { RaceNetReceive.Instance.OnGameCmd(data); }
    public override void OnRecvProtocol(SeLC_StartBarrierRet data) { UIMain.Instance.SeLC_StartBarrierRet(data); }
    /// <summary>
    /// The handler runs as a coroutine on UIMain, so its work can span several frames and needs
    /// UIMain.Instance to exist.
    /// </summary>
    public override void OnRecvProtocol(SeLC_GameEnd data) { UIMain.Instance.StartCoroutine(OnRecvGameEnd(data)); }
    public override void OnRecvProtocol(SeLC_GamePlayerLeave data)
    {
        // The leave is recorded locally first, then GeMain is told the player id and the frame the
        // leave took effect.
        RecGamePlayerLeave(data);
        GeMain.Instance.PvpOnPlayerLeave(data.uPlayerID, data.iFrame);
    }
    public override void OnRecvProtocol(SeLC_BaseDataUpdate data) { UpdatePlayerInfo(data); }
    public override void OnRecvProtocol(SeLC_BarrierDataUpdate data) { BarrierDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_HeroDataUpdate data) { SeLC_HeroDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_UnitDataUpdate data) { SeLC_UnitDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_ReLoginSuccess data) { Singleton<LoginNetWork>.Instance.ReceSeLC_ReLoginSuccess(data); }
    public override void OnRecvProtocol(SeLC_ReLoginFailed data) { Singleton<LoginNetWork>.Instance.ReceSeLC_ReLoginFailed(data); }
    public override void OnRecvProtocol(SeLC_ChangeNameNtf data)
    {
        // The new name is stored before the update handler runs, so any view the handler refreshes
        // reads the new name.
        Singleton<CharacterDataMgr>.Instance.SetName(data.acName);
        if (DelegateM.kUpdatePlayerInfoHandler != null)
        {
            DelegateM.kUpdatePlayerInfoHandler();
        }
        // A rename window is closed only if it is currently open.
        if (UISystem.IsUIExist<SystemSetChangeNameUI>())
        {
            UISystem.GetUI<SystemSetChangeNameUI>().DoClose(false);
        }
    }
    /// <summary>
    /// Only the error code is passed on; the rest of the message is dropped.
    /// </summary>
    public override void OnRecvProtocol(SeLC_NotifyError data) { NotifyError(data.iError); }
    public override void OnRecvProtocol(SeLC_ClientData data) { Singleton<LoginNetWork>.Instance.OnClientData(data); }
    public override void OnRecvProtocol(SeLC_LeagueDataUpdate data) { UpdaLeagueData(data); }
    public override void OnRecvProtocol(SeLC_Chat data) { OnTcpChat(data); }
    public override void OnRecvProtocol(SeLC_PrivateChat data) { OnPrivateChat(data); }
    public override void OnRecvProtocol(SeLC_GloryData data) { Singleton<AchievementNetWork>.Instance.AllAchievemnetData(data); }
    public override void OnRecvProtocol(SeLC_GloryDataUpdate data) { Singleton<AchievementNetWork>.Instance.AchievemnetDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_QueryPlayerInfo data) { OnCheckPlayerInfo(data); }
    public override void OnRecvProtocol(SeLC_DailyData data) { Singleton<DailyNetWork>.Instance.AllDailyTask(data); }
    public override void OnRecvProtocol(SeLC_DailyDataUpdate data) { Singleton<DailyNetWork>.Instance.UpdateDilayTask(data); }
    public override void OnRecvProtocol(SeLC_ChallengeRequest data) { OnChallenge(data); }
    public override void OnRecvProtocol(SeLC_ChallengeResponse data) { OnChallengeResponse(data); }
    public override void OnRecvProtocol(SeLC_ChallengeReject data) { OnChallengeReject(data); }
    public override void OnRecvProtocol(SeLC_AllUnitData data) { SeLC_AllUnitDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_ItemAddNtf data) { Singleton<ItemNetWork>.Instance.SeLC_ItemAdd(data); }
    public override void OnRecvProtocol(SeLC_ItemRemoveNtf data) { Singleton<ItemNetWork>.Instance.SeLC_ItemRemove(data); }
    public override void OnRecvProtocol(SeLC_ItemUpdate data) { Singleton<ItemNetWork>.Instance.SeLC_ItemUpdate(data); }
    public override void OnRecvProtocol(SeLC_AllItemData data) { Singleton<ItemNetWork>.Instance.SeLC_AllItemUpdate(data); }
    public override void OnRecvProtocol(SeLC_SlotRsp data) { LuckDrawNetWork.Instance.LuckDrawResult(data); }
    public override void OnRecvProtocol(SeLC_FreeSlotQueryResult data) { LuckDrawNetWork.Instance.SeLC_FreeSlotResult(data); }
    public override void OnRecvProtocol(SeLC_ItemUseResult data) { Singleton<ItemNetWork>.Instance.SeLC_ItemUseResult(data); }
    public override void OnRecvProtocol(SeLC_QueryTime data) { Singleton<NetWorkTimeDelay>.Instance.OnQueryTime(data); }
    public override void OnRecvProtocol(SeLC_TeamInviteNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamInvite(data); }
    public override void OnRecvProtocol(SeLC_TeamInviteRejectNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamInviteRejet(data); }
    public override void OnRecvProtocol(SeLC_TeamPlayerInNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamInNtf(data); }
    public override void OnRecvProtocol(SeLC_TeamEnterNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamEnterNtf(data); }
    public override void OnRecvProtocol(SeLC_TeamPlayerOutNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamPlayerOutNtf(data); }
    public override void OnRecvProtocol(SeLC_TeamReadyNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamReadyNtf(data); }
    public override void OnRecvProtocol(SeLC_TeamUnReadyNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamUnReady(data); }
    public override void OnRecvProtocol(SeLC_TeamLeaderNtf data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamLeaderNtf(data); }
    public override void OnRecvProtocol(SeLC_TreasureHuntSuccess data)
    {
        // The hunt type, random seed and player count are stored before each player entry is
        // filled in.
        Singleton<PvpDataMgr>.Instance.SetTreasureHuntType((SeTreasureHuntType)data.iObjType);
        Singleton<PvpDataMgr>.Instance.SetPVPRandomSeed(data.iRandomSeed);
        Singleton<PvpDataMgr>.Instance.SetPvpPlayerCnt(data.iPlayerCnt);
        // Fills slots 0 to iPlayerCnt minus one; for example, with iPlayerCnt 2 it sets slots 0
        // and 1 from kPlayers[0] and kPlayers[1]. So kPlayers must hold at least iPlayerCnt
        // entries.
        for (int i = 0; i < data.iPlayerCnt; i++)
        {
            Singleton<PvpDataMgr>.Instance.SetPvpPlayerInfo(i, data.kPlayers[i]);
        }
        // The treasure screen starts only if it exists, and only after all match data is set, so
        // StartTreasure reads the new data.
        if (UISystem.IsUIExist<TreasureUI>())
        {
            UISystem.GetUI<TreasureUI>().StartTreasure(data);
        }
    }
    public override void OnRecvProtocol(SeLC_TreasureHuntFailed data) { Singleton<TreasureNetWork>.Instance.RecvTreasureHuntFailed(data); }
    public override void OnRecvProtocol(SeLC_TeamMemberDetail data) { Singleton<PVPMatchNetWork>.Instance.SeLC_TeamMemberDetail(data); }
    public override void OnRecvProtocol(SeLC_MailNtf data) { MailSystemNetwork.Instance.SeLC_MailNtf(data); }
    public override void OnRecvProtocol(SeLC_MailStateNtf data) { MailSystemNetwork.Instance.SeLC_MailStateNtf(data); }
    public override void OnRecvProtocol(SeLC_MagicDataUpdate data) { MagicDataUpdate(data); }
    public override void OnRecvProtocol(SeLC_AllMagicData data) { MagicDataAllAdd(data); }
    public override void OnRecvProtocol(SeLC_PvpShopInfoRsp data) { PvpShopNetwork.Instance.SeLC_PvpShopInfoRsp(data); }
    public override void OnRecvProtocol(SeLC_BuyPvpItemSuccess data) { PvpShopNetwork.Instance.SeLC_BuyPvpItemSuccess(data); }
    public override void OnRecvProtocol(SeLC_TreasureTimesRsp data) { Singleton<TreasureNetWork>.Instance.RecvTreasureTimes(data); }
    public override void OnRecvProtocol(SeLC_ChallengeBossRet data) { WorldBossNetwork.Instance.ChallengeBossAck(data); }
    public override void OnRecvProtocol(SeLC_ChallengeBossInfo data) { WorldBossNetwork.Instance.ChallengeBossInfoAck(data); }
    public override void OnRecvProtocol(SeLC_BossInfoUpdate data) { WorldBossNetwork.Instance.ChallengeBossInfoNtf(data); }
    public override void OnRecvProtocol(SeLC_ExpeditionInfo data) { Singleton<ExpeditionNetwork>.Instance.ReceSeLC_UpdateExpeditionInfo(data); }
    public override void OnRecvProtocol(SeLC_PvpRaceHistory data) { Singleton<PVPMatchNetWork>.Instance.SeLC_PvpRaceHistory(data); }
    public override void OnRecvProtocol(SeLC_MoneyBoxTimesRsp data) { SeLC_MoneyBoxTimesRsp(data); }
    public override void OnRecvProtocol(SeLC_EatLaunchInfoRsp data) { SeLC_EatLaunchInfoRsp(data); }
    public override void OnRecvProtocol(SeLC_ClearBarrier data) { Singleton<MopUpNetWork>.Instance.SeCL_ClearBarrier(data); }
    public override void OnRecvProtocol(SeLC_VipGiftInfoRsp data) { SeLC_VipGiftInfoRsp(data); }
    public override void OnRecvProtocol(SeLC_QueryPVPWeekFree data) { Singleton<PVPMatchNetWork>.Instance.SeLC_QueryPVPWeekFree(data); }
    public override void OnRecvProtocol(SeLC_AllBarrierData data) { Singleton<LevelNetWork>.Instance.AddBarrierData(data); }
    /// <summary>
    /// The hero array and its count are passed separately, and the count tells SetRecruitHero how
    /// many entries to use.
    /// </summary>
    public override void OnRecvProtocol(SeLC_AllHeroData data) { Singleton<LoginNetWork>.Instance.SetRecruitHero(data.kHeros, data.iHeroCnt); }
    /// <summary>
    /// Rejoining a running race and race state updates both go to the play phase of NetControl.
    /// </summary>
    public override void OnRecvProtocol(SeLC_ReEnterRace data) { Singleton<NetControl>.Instance.kPlayNetControlPhase.OnReReEnterRace(data); }
    public override void OnRecvProtocol(SeLC_RaceStateNotify data) { Singleton<NetControl>.Instance.kPlayNetControlPhase.OnRaceStateNotify(data); }
    public override void OnRecvProtocol(SeLC_AllSuperUnitData data) { Singleton<SuperUnitNetWork>.Instance.SetAllSuperUnit(data); }
    public override void OnRecvProtocol(SeLC_SPUnitDataUpdate data) { Singleton<SuperUnitNetWork>.Instance.SetUpdateSuperUnit(data); }
    /// <summary>
    /// A player's lost connection and a player's return both carry the frame at which GeMain should
    /// apply them.
    /// </summary>
    public override void OnRecvProtocol(SeLC_GamePlayerNetDead data) { GeMain.Instance.PvpOnPlayerNetDead(data.uPlayerID, data.iFrame); }
    public override void OnRecvProtocol(SeLC_GamePlayerReEnter data) { GeMain.Instance.PvpOnPlayerReEnter(data.uPlayerID, data.iFrame); }
    /// <summary>
    /// The server names a Lua function and its argument string, and LuaUtil.CallMethod runs it.
    /// </summary>
    public override void OnRecvProtocol(SeLC_LuaScriptCmd data) { LuaUtil.CallMethod(data.acCmdFuction, data.acParam); }
}

/// <summary>
/// Hands each decoded social-server message (friends, rankings, boss damage) to its handler.
/// </summary>
class SocialNetReceive : SeSCProtocol
{
    /// <summary>
    /// One shared receiver handles all social-server messages.
    /// </summary>
    public static readonly SocialNetReceive Instance = new SocialNetReceive();

    public override void OnRecvProtocol(SeSC_FriendList data) { Singleton<BuddySystemNetwork>.Instance.OnQueryFriend(data); }
    public override void OnRecvProtocol(SeSC_AddFriendRequest data) { Singleton<BuddySystemNetwork>.Instance.OnBeenAddRequest(data); }
    public override void OnRecvProtocol(SeSC_FriendAddNtf data) { Singleton<BuddySystemNetwork>.Instance.OnFriendAddNotice(data); }
    public override void OnRecvProtocol(SeSC_FriendAddRejectNtf data) { Singleton<BuddySystemNetwork>.Instance.OnFriendAddReject(data); }
    public override void OnRecvProtocol(SeSC_FriendDeleteNtf data) { Singleton<BuddySystemNetwork>.Instance.OnDeleteFriend(data); }
    public override void OnRecvProtocol(SeSC_FriendStateNtf data) { Singleton<BuddySystemNetwork>.Instance.OnFriendState(data); }
    /// <summary>
    /// Social-server errors use NetReceive's NotifyError, so errors from both servers are handled
    /// the same way.
    /// </summary>
    public override void OnRecvProtocol(SeSC_NotifyError data) { NetReceive.Instance.NotifyError(data.iError); }
    public override void OnRecvProtocol(SeSC_QueryPlayerInfo data) { Singleton<BuddySystemNetwork>.Instance.OnQueryPlayer(data); }
    public override void OnRecvProtocol(SeSC_TypeToplist data) { Singleton<PVPRankDataMrg>.Instance.ReceSeSC_Toplist(data); }
    /// <summary>
    /// Boss damage comes from the social server, while the boss challenge results above come from
    /// the logic server.
    /// </summary>
    public override void OnRecvProtocol(SeSC_ChallengeBossInfo data) { WorldBossNetwork.Instance.RecieveBossHurt(data); }
    public override void OnRecvProtocol(SeSC_QuerySelfToplistByType data) { Singleton<PVPRankDataMrg>.Instance.RaceSeSC_SelfToplistByType(data); }
    public override void OnRecvProtocol(SeSC_CurLeagueInfoNtf data) { Singleton<PVPRankDataMrg>.Instance.RaceSeSC_CurLeagueInfoNtf(data); }
}

/// <summary>
/// A SeLC_GameCmd carries one in-match message of the player it names for the frame it names, or
/// nothing when the frame only moves on; each becomes a RaceCmdData for GeMain.
/// </summary>
class RaceNetReceive : SeRAProtocol
{
    /// <summary>
    /// One shared receiver; its fields keep the last command's player and frame between calls.
    /// </summary>
    public static readonly RaceNetReceive Instance = new RaceNetReceive();

    /// <summary>
    /// These are set by every OnGameCmd call before any SeRA_ override runs, and those overrides
    /// read no other source for them.
    /// </summary>
    private uint m_uPlayerID;
    private int m_iFrame;

    public void OnGameCmd(SeLC_GameCmd data)
    {
        // Both fields are set before either branch, so the decoded message is tagged with this
        // command's player and frame.
        m_uPlayerID = data.dwPlayerID;
        m_iFrame = data.iFrame;
        // An empty package still sends GeMain a NONE command for that frame, so GeMain hears about
        // frames with no player input.
        if (data.kPackage.sBytes == 0)
        {
            RaceCmdData kData = new RaceCmdData();
            kData.eCmdType = RaceCmdType.NONE;
            kData.iFrame = data.iFrame;
            GeMain.Instance.OnStartRecvRaceCmd(kData);
        }
        else
        {
            // A non-empty package is decoded into one of the SeRA_ overrides below.
            ProcessData(data.kPackage.byData);
        }
    }

    /// <summary>
    /// The card command number is passed on with the stored player id and frame.
    /// </summary>
    public override void OnRecvProtocol(SeRA_UseCard data) { GeMain.Instance.PvpOnRecvCmd(m_uPlayerID, data.iCmd, m_iFrame); }
    /// <summary>
    /// A magic cast at a position passes -1 as the target unit id with the X and Y position.
    /// </summary>
    public override void OnRecvProtocol(SeRA_UseMagicPos data) { GeMain.Instance.PvpOnUseMagic(m_uPlayerID, m_iFrame, -1, data.iX, data.iY); }
    /// <summary>
    /// A magic cast on a target passes the unit id with 0 and 0 as the position, the reverse of the
    /// position case.
    /// </summary>
    public override void OnRecvProtocol(SeRA_UseMagicTarget data) { GeMain.Instance.PvpOnUseMagic(m_uPlayerID, m_iFrame, data.iUnitID, 0, 0); }
    /// <summary>
    /// The hero is placed at the X and Y given in the message.
    /// </summary>
    public override void OnRecvProtocol(SeRA_UseHero data) { GeMain.Instance.PvpOnUseHero(m_uPlayerID, m_iFrame, data.iX, data.iY); }
    /// <summary>
    /// The chosen science id is the only payload passed on.
    /// </summary>
    public override void OnRecvProtocol(SeRA_Shopping data) { GeMain.Instance.PvpOnChooseUnitScience(m_uPlayerID, m_iFrame, data.uScienceID); }
    /// <summary>
    /// These commands carry no payload, only the stored player id and frame.
    /// </summary>
    public override void OnRecvProtocol(SeRA_UseSuperUnit data) { GeMain.Instance.PvpUseSuperUnit(m_uPlayerID, m_iFrame); }
    public override void OnRecvProtocol(SeRA_HeroReborn data) { GeMain.Instance.PvpOnUseHeroReborn(m_uPlayerID, m_iFrame); }
    public override void OnRecvProtocol(SeRA_UseHeroSkill data) { GeMain.Instance.PvpOnUseHeroSkill(m_uPlayerID, m_iFrame); }
    public override void OnRecvProtocol(SeRA_UpgradeGoldLevel data) { GeMain.Instance.PvpUpgradeGoldLevel(m_uPlayerID, m_iFrame); }
}
