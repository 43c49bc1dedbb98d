/*
 * Turns one received byte buffer into a typed message object and passes it to an overridable
 * handler. ProcessData reads the command number from the buffer's header, picks the message class
 * for that number, lets a fresh instance parse itself from a stream over the same buffer, and then
 * calls the OnRecvProtocol overload for that class. Those overloads are empty virtual methods, so
 * a subclass decides which messages do anything. Nothing is kept between calls. Each buffer is
 * expected to begin with its header at offset 0, since every FromStream shown here seeks from the
 * stream's beginning.
 */
using System.IO;

namespace Protocol
{
    /// <summary>
    /// Abstract only so that it must be subclassed. It declares no abstract members, so a subclass
    /// that overrides nothing still compiles and quietly ignores every message it is given.
    /// </summary>
    public abstract class SeLCProtocol//auto gen!
    {
        /// <summary>
        /// Every overload below has an empty body. A subclass overrides only the ones it needs. Any
        /// overload left alone turns its message into a no-op after parsing, and ProcessData still
        /// returns true for it.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_LoginSuccess data) {}
        /// <summary>
        /// SeLC_LoginSuccessFirst and SeLC_FirstRegisterFail have no payload fields, so an override
        /// of either receives only the fact that the message arrived.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_LoginSuccessFirst data) {}
        public virtual void OnRecvProtocol(SeLC_FirstRegisterFail data) {}
        /// <summary>
        /// SeLC_LoginFailed carries a single Int32, iError, read right after the header.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_LoginFailed data) {}
        /// <summary>
        /// SeLC_Matching carries one Int32, iPlayerNum. SeLC_MatchSuccess carries a uint match id,
        /// an Int32 seed and at most ten SeGamePlayerInfo entries.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_Matching data) {}
        public virtual void OnRecvProtocol(SeLC_MatchSuccess data) {}
        public virtual void OnRecvProtocol(SeLC_MatchAbort data) {}
        public virtual void OnRecvProtocol(SeLC_GameCmd data) {}
        public virtual void OnRecvProtocol(SeLC_StartBarrierRet data) {}
        public virtual void OnRecvProtocol(SeLC_GameEnd data) {}
        public virtual void OnRecvProtocol(SeLC_GamePlayerLeave data) {}
        public virtual void OnRecvProtocol(SeLC_BaseDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_BarrierDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_HeroDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_HeroDelete data) {}
        public virtual void OnRecvProtocol(SeLC_UnitDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_ScienceDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_ScienceDelete data) {}
        /// <summary>
        /// Overloads differ only by parameter type. Each message class therefore needs exactly one
        /// overload here, and the compiler chooses among them by the static type of the argument.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_ReLoginSuccess data) {}
        public virtual void OnRecvProtocol(SeLC_ReLoginFailed data) {}
        public virtual void OnRecvProtocol(SeLC_NotifyError data) {}
        public virtual void OnRecvProtocol(SeLC_ClientData data) {}
        public virtual void OnRecvProtocol(SeLC_UnitUnlockNtf data) {}
        public virtual void OnRecvProtocol(SeLC_LeagueDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_Chat data) {}
        public virtual void OnRecvProtocol(SeLC_PrivateChat data) {}
        public virtual void OnRecvProtocol(SeLC_GloryData data) {}
        public virtual void OnRecvProtocol(SeLC_GloryDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_QueryPlayerInfo data) {}
        public virtual void OnRecvProtocol(SeLC_DailyData data) {}
        public virtual void OnRecvProtocol(SeLC_DailyDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_ChallengeRequest data) {}
        public virtual void OnRecvProtocol(SeLC_ChallengeResponse data) {}
        public virtual void OnRecvProtocol(SeLC_ChallengeReject data) {}
        public virtual void OnRecvProtocol(SeLC_CheckUpdateNtf data) {}
        public virtual void OnRecvProtocol(SeLC_AllUnitData data) {}
        public virtual void OnRecvProtocol(SeLC_ProtocolConfirm data) {}
        public virtual void OnRecvProtocol(SeLC_ItemAddNtf data) {}
        public virtual void OnRecvProtocol(SeLC_ItemRemoveNtf data) {}
        public virtual void OnRecvProtocol(SeLC_ItemUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_AllItemData data) {}
        public virtual void OnRecvProtocol(SeLC_SlotRsp data) {}
        public virtual void OnRecvProtocol(SeLC_FreeSlotQueryResult data) {}
        public virtual void OnRecvProtocol(SeLC_ItemUseResult data) {}
        public virtual void OnRecvProtocol(SeLC_QueryTime data) {}
        public virtual void OnRecvProtocol(SeLC_TeamInviteNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamInviteRejectNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamPlayerInNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamEnterNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamPlayerOutNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamReadyNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamUnReadyNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TeamLeaderNtf data) {}
        public virtual void OnRecvProtocol(SeLC_TreasureHuntSuccess data) {}
        public virtual void OnRecvProtocol(SeLC_TreasureHuntFailed data) {}
        public virtual void OnRecvProtocol(SeLC_TeamMemberDetail data) {}
        public virtual void OnRecvProtocol(SeLC_MailNtf data) {}
        public virtual void OnRecvProtocol(SeLC_MailStateNtf data) {}
        public virtual void OnRecvProtocol(SeLC_MagicDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_AllMagicData data) {}
        public virtual void OnRecvProtocol(SeLC_PvpShopInfoRsp data) {}
        public virtual void OnRecvProtocol(SeLC_BuyPvpItemSuccess data) {}
        public virtual void OnRecvProtocol(SeLC_TreasureTimesRsp data) {}
        public virtual void OnRecvProtocol(SeLC_ChallengeBossRet data) {}
        public virtual void OnRecvProtocol(SeLC_ChallengeBossInfo data) {}
        public virtual void OnRecvProtocol(SeLC_BossInfoUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_ExpeditionInfo data) {}
        public virtual void OnRecvProtocol(SeLC_PvpRaceHistory data) {}
        public virtual void OnRecvProtocol(SeLC_MoneyBoxTimesRsp data) {}
        public virtual void OnRecvProtocol(SeLC_EatLaunchInfoRsp data) {}
        public virtual void OnRecvProtocol(SeLC_ClearBarrier data) {}
        public virtual void OnRecvProtocol(SeLC_VipGiftInfoRsp data) {}
        public virtual void OnRecvProtocol(SeLC_QueryPVPWeekFree data) {}
        public virtual void OnRecvProtocol(SeLC_AllBarrierData data) {}
        public virtual void OnRecvProtocol(SeLC_AllHeroData data) {}
        public virtual void OnRecvProtocol(SeLC_AllLeagueData data) {}
        public virtual void OnRecvProtocol(SeLC_ReEnterRace data) {}
        public virtual void OnRecvProtocol(SeLC_RaceStateNotify data) {}
        public virtual void OnRecvProtocol(SeLC_AllSuperUnitData data) {}
        public virtual void OnRecvProtocol(SeLC_SPUnitDataUpdate data) {}
        public virtual void OnRecvProtocol(SeLC_GamePlayerNetDead data) {}
        public virtual void OnRecvProtocol(SeLC_GamePlayerReEnter data) {}
        public virtual void OnRecvProtocol(SeLC_LuaScriptCmd data) {}
        public virtual void OnRecvProtocol(SeLC_ChangeNameNtf data) {}
        public virtual void OnRecvProtocol(SeLC_ChangeNameError data) {}
        public virtual void OnRecvProtocol(SeLC_RandomNameNtf data) {}
        /// <summary>
        /// Adding a message takes three matching edits: its class, an overload here, and a case in
        /// ProcessData. Without the case, that command number falls to default and returns false.
        /// </summary>
        public virtual void OnRecvProtocol(SeLC_RecoverPowerTime data) {}

        /// <summary>
        /// Returns true once the header's command number has matched a case, the message has been
        /// parsed and its handler has returned. For any other number it returns false, without
        /// parsing a payload or calling a handler. Nothing here catches exceptions, so a parse that
        /// throws ends this call. For example, SeLC_MatchSuccess throws InvalidDataException when
        /// the player count is 11, and the handler is never reached.
        /// </summary>
        public bool ProcessData(byte[] bytes)
        {
            // The header is read from the same array the reader wraps. Only its ID is used here.
            // Each message's FromStream skips the header bytes again rather than taking values
            // from this object.
            ProtocolHeader baseProtocal = new ProtocolHeader(bytes);
			// Wrapping the whole array puts the header start at stream position 0, which the
			// absolute seek past ProtocolHeader.HeadSize in each FromStream depends on. The reader
			// is built before the switch, so it also exists on the default path.
			ProtocolReader r = new ProtocolReader(new MemoryStream(bytes));
            // C# allows casting a number that names no SeLCCmd member, so an unknown ID does not
            // fail here; it simply reaches default.
            switch ((SeLCCmd)baseProtocal.ID)
            {
                // Every case runs the same steps: construct, parse, dispatch. Parsing must come
                // before the handler call so the override sees filled fields. The braces give each
                // case its own scope, since switch sections share one scope and every case names
                // its local data. OnRecvProtocol(data) is chosen by data's static type and then
                // dispatched virtually, so the case label, the class constructed and the overload
                // reached must all name the same message. This case parses three uints and then a
                // SePlayerBaseData block.
                case SeLCCmd.CMD_LC_LOGINSUCCESS:
                    {
                        SeLC_LoginSuccess data = new SeLC_LoginSuccess();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // This class's FromStream only seeks past the header, so this case reads no
                // payload bytes before calling the handler.
                case SeLCCmd.CMD_LC_LOGINSUCCESSFIRST:
                    {
                        SeLC_LoginSuccessFirst data = new SeLC_LoginSuccessFirst();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Like the case above, this message has no fields, and the handler call is the
                // whole effect.
                case SeLCCmd.CMD_LC_FIRSTREGISTERFAIL:
                    {
                        SeLC_FirstRegisterFail data = new SeLC_FirstRegisterFail();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // FromStream reads exactly one Int32, iError, after the header.
                case SeLCCmd.CMD_LC_LOGINFAILED:
                    {
                        SeLC_LoginFailed data = new SeLC_LoginFailed();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Reads one Int32, iPlayerNum, after the header.
                case SeLCCmd.CMD_LC_MATCHING:
                    {
                        SeLC_Matching data = new SeLC_Matching();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // The only case shown whose parse can reject its input. A player count below 0 or
                // above 10 throws out of ProcessData before OnRecvProtocol runs.
                case SeLCCmd.CMD_LC_MATCHSUCCESS:
                    {
                        SeLC_MatchSuccess data = new SeLC_MatchSuccess();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_MATCHABORT:
                    {
                        SeLC_MatchAbort data = new SeLC_MatchAbort();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Each case builds a new instance for every buffer and never reuses one. A handler
                // can keep the reference without a later ProcessData call overwriting its fields.
                case SeLCCmd.CMD_LC_GAMECMD:
                    {
                        SeLC_GameCmd data = new SeLC_GameCmd();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_STARTBARRIERRET:
                    {
                        SeLC_StartBarrierRet data = new SeLC_StartBarrierRet();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GAMEEND:
                    {
                        SeLC_GameEnd data = new SeLC_GameEnd();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GAMEPLAYERLEAVE:
                    {
                        SeLC_GamePlayerLeave data = new SeLC_GamePlayerLeave();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Case order has no effect on which case runs. Each label is a distinct constant,
                // and C# rejects duplicate case labels at compile time, so two classes cannot
                // share one command number in this switch.
                case SeLCCmd.CMD_LC_BASEDATAUPDATE:
                    {
                        SeLC_BaseDataUpdate data = new SeLC_BaseDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_BARRIERDATAUPDATE:
                    {
                        SeLC_BarrierDataUpdate data = new SeLC_BarrierDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_HERODATAUPDATE:
                    {
                        SeLC_HeroDataUpdate data = new SeLC_HeroDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_HERODELETE:
                    {
                        SeLC_HeroDelete data = new SeLC_HeroDelete();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_UNITDATAUPDATE:
                    {
                        SeLC_UnitDataUpdate data = new SeLC_UnitDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_SCIENCEDATAUPDATE:
                    {
                        SeLC_ScienceDataUpdate data = new SeLC_ScienceDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_SCIENCEDELETE:
                    {
                        SeLC_ScienceDelete data = new SeLC_ScienceDelete();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_RELOGINSUCCESS:
                    {
                        SeLC_ReLoginSuccess data = new SeLC_ReLoginSuccess();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_RELOGINFAILED:
                    {
                        SeLC_ReLoginFailed data = new SeLC_ReLoginFailed();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_NOTIFYERROR:
                    {
                        SeLC_NotifyError data = new SeLC_NotifyError();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CLIENTDATA:
                    {
                        SeLC_ClientData data = new SeLC_ClientData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_UNITUNLOCKNTF:
                    {
                        SeLC_UnitUnlockNtf data = new SeLC_UnitUnlockNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_LEAGUEDATAUPDATE:
                    {
                        SeLC_LeagueDataUpdate data = new SeLC_LeagueDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHAT:
                    {
                        SeLC_Chat data = new SeLC_Chat();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_PRIVATECHAT:
                    {
                        SeLC_PrivateChat data = new SeLC_PrivateChat();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GLORYDATA:
                    {
                        SeLC_GloryData data = new SeLC_GloryData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GLORYDATAUPDATE:
                    {
                        SeLC_GloryDataUpdate data = new SeLC_GloryDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_QUERYPLAYERINFO:
                    {
                        SeLC_QueryPlayerInfo data = new SeLC_QueryPlayerInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_DAILYDATA:
                    {
                        SeLC_DailyData data = new SeLC_DailyData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_DAILYDATAUPDATE:
                    {
                        SeLC_DailyDataUpdate data = new SeLC_DailyDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHALLENGEREQUEST:
                    {
                        SeLC_ChallengeRequest data = new SeLC_ChallengeRequest();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHALLENGERESPONSE:
                    {
                        SeLC_ChallengeResponse data = new SeLC_ChallengeResponse();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHALLENGEREJECT:
                    {
                        SeLC_ChallengeReject data = new SeLC_ChallengeReject();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHECKUPDATENTF:
                    {
                        SeLC_CheckUpdateNtf data = new SeLC_CheckUpdateNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLUNITDATA:
                    {
                        SeLC_AllUnitData data = new SeLC_AllUnitData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_PROTOCOLCONFIRM:
                    {
                        SeLC_ProtocolConfirm data = new SeLC_ProtocolConfirm();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ITEMADDNTF:
                    {
                        SeLC_ItemAddNtf data = new SeLC_ItemAddNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ITEMREMOVENTF:
                    {
                        SeLC_ItemRemoveNtf data = new SeLC_ItemRemoveNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ITEMUPDATE:
                    {
                        SeLC_ItemUpdate data = new SeLC_ItemUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLITEMDATA:
                    {
                        SeLC_AllItemData data = new SeLC_AllItemData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_SLOTRSP:
                    {
                        SeLC_SlotRsp data = new SeLC_SlotRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_FREESLOTQUERYRESULT:
                    {
                        SeLC_FreeSlotQueryResult data = new SeLC_FreeSlotQueryResult();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ITEMUSERESULT:
                    {
                        SeLC_ItemUseResult data = new SeLC_ItemUseResult();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_QUERYTIME:
                    {
                        SeLC_QueryTime data = new SeLC_QueryTime();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMINVITENTF:
                    {
                        SeLC_TeamInviteNtf data = new SeLC_TeamInviteNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMINVITEREJECTNTF:
                    {
                        SeLC_TeamInviteRejectNtf data = new SeLC_TeamInviteRejectNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMPLAYERINNTF:
                    {
                        SeLC_TeamPlayerInNtf data = new SeLC_TeamPlayerInNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMENTERNTF:
                    {
                        SeLC_TeamEnterNtf data = new SeLC_TeamEnterNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMPLAYEROUTNTF:
                    {
                        SeLC_TeamPlayerOutNtf data = new SeLC_TeamPlayerOutNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMREADYNTF:
                    {
                        SeLC_TeamReadyNtf data = new SeLC_TeamReadyNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMUNREADYNTF:
                    {
                        SeLC_TeamUnReadyNtf data = new SeLC_TeamUnReadyNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMLEADERNTF:
                    {
                        SeLC_TeamLeaderNtf data = new SeLC_TeamLeaderNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TREASUREHUNTSUCCESS:
                    {
                        SeLC_TreasureHuntSuccess data = new SeLC_TreasureHuntSuccess();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TREASUREHUNTFAILED:
                    {
                        SeLC_TreasureHuntFailed data = new SeLC_TreasureHuntFailed();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TEAMMEMBERDETAIL:
                    {
                        SeLC_TeamMemberDetail data = new SeLC_TeamMemberDetail();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_MAILNTF:
                    {
                        SeLC_MailNtf data = new SeLC_MailNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_MAILSTATENTF:
                    {
                        SeLC_MailStateNtf data = new SeLC_MailStateNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_MAGICDATAUPDATE:
                    {
                        SeLC_MagicDataUpdate data = new SeLC_MagicDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLMAGICDATA:
                    {
                        SeLC_AllMagicData data = new SeLC_AllMagicData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_PVPSHOPINFORSP:
                    {
                        SeLC_PvpShopInfoRsp data = new SeLC_PvpShopInfoRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_BUYPVPITEMSUCCESS:
                    {
                        SeLC_BuyPvpItemSuccess data = new SeLC_BuyPvpItemSuccess();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_TREASURETIMESRSP:
                    {
                        SeLC_TreasureTimesRsp data = new SeLC_TreasureTimesRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHALLENGEBOSSRET:
                    {
                        SeLC_ChallengeBossRet data = new SeLC_ChallengeBossRet();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHALLENGEBOSSINFO:
                    {
                        SeLC_ChallengeBossInfo data = new SeLC_ChallengeBossInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_BOSSINFOUPDATE:
                    {
                        SeLC_BossInfoUpdate data = new SeLC_BossInfoUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_EXPEDITIONINFO:
                    {
                        SeLC_ExpeditionInfo data = new SeLC_ExpeditionInfo();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_PVPRACEHISTORY:
                    {
                        SeLC_PvpRaceHistory data = new SeLC_PvpRaceHistory();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_MONEYBOXTIMESRSP:
                    {
                        SeLC_MoneyBoxTimesRsp data = new SeLC_MoneyBoxTimesRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_EATLAUNCHINFORSP:
                    {
                        SeLC_EatLaunchInfoRsp data = new SeLC_EatLaunchInfoRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CLEARBARRIER:
                    {
                        SeLC_ClearBarrier data = new SeLC_ClearBarrier();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_VIPGIFTINFORSP:
                    {
                        SeLC_VipGiftInfoRsp data = new SeLC_VipGiftInfoRsp();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_QUERYPVPWEEKFREE:
                    {
                        SeLC_QueryPVPWeekFree data = new SeLC_QueryPVPWeekFree();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLBARRIERDATA:
                    {
                        SeLC_AllBarrierData data = new SeLC_AllBarrierData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLHERODATA:
                    {
                        SeLC_AllHeroData data = new SeLC_AllHeroData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLLEAGUEDATA:
                    {
                        SeLC_AllLeagueData data = new SeLC_AllLeagueData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_REENTERRACE:
                    {
                        SeLC_ReEnterRace data = new SeLC_ReEnterRace();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_RACESTATENOTIFY:
                    {
                        SeLC_RaceStateNotify data = new SeLC_RaceStateNotify();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_ALLSUPERUNITDATA:
                    {
                        SeLC_AllSuperUnitData data = new SeLC_AllSuperUnitData();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_SPUNITDATAUPDATE:
                    {
                        SeLC_SPUnitDataUpdate data = new SeLC_SPUnitDataUpdate();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GAMEPLAYERNETDEAD:
                    {
                        SeLC_GamePlayerNetDead data = new SeLC_GamePlayerNetDead();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_GAMEPLAYERREENTER:
                    {
                        SeLC_GamePlayerReEnter data = new SeLC_GamePlayerReEnter();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_LUASCRIPTCMD:
                    {
                        SeLC_LuaScriptCmd data = new SeLC_LuaScriptCmd();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHANGENAMENTF:
                    {
                        SeLC_ChangeNameNtf data = new SeLC_ChangeNameNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_CHANGENAMEERROR:
                    {
                        SeLC_ChangeNameError data = new SeLC_ChangeNameError();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                case SeLCCmd.CMD_LC_RANDOMNAMENTF:
                    {
                        SeLC_RandomNameNtf data = new SeLC_RandomNameNtf();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // The last listed command. A new message must get its case somewhere in this
                // switch; position does not matter.
                case SeLCCmd.CMD_LC_RECOVERPOWERTIME:
                    {
                        SeLC_RecoverPowerTime data = new SeLC_RecoverPowerTime();
                        data.FromStream(r);
                        OnRecvProtocol(data);
                    }
                    break;
                // Reached for any command number not listed, including SeLCCmd members that have
                // no case. The caller gets false, and no handler sees the buffer.
                default:
                    return false;
            }
            // Reached only through a case's break, which means the handler returned without
            // throwing.
            return true;
        }
    }
}
