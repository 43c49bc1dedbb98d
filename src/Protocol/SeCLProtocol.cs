/*
 * Decodes a raw message buffer into a typed message object and hands it to an overridable handler
 * for its type. ProcessData reads the command ID from the buffer's header, picks the matching
 * message class, lets that class fill itself from a reader over the same bytes, and then calls the
 * OnRecvProtocol overload for that class. The base class gives every message type an empty
 * overload, so a subclass overrides only the ones it reacts to. The return value says whether the
 * ID was known, not whether anything acted on the message.
 */
using UnityEngine;
namespace Protocol {
	/// <summary>
	/// Abstract, so it is used only through a subclass, which calls ProcessData for each complete
	/// buffer it receives. The class holds no fields, so a call sees no state left by an earlier
	/// call beyond whatever the subclass keeps itself.
	/// </summary>
	public abstract class SeCLProtocol {
		/// <summary>
		/// Each overload takes a different concrete message type, and the compiler picks one by the
		/// static type of the argument at the call site in ProcessData. Overriding one of them in a
		/// subclass changes only the reaction to that type. An overload left alone keeps its empty
		/// body, so that message is decoded and then dropped.
		/// </summary>
		public virtual void OnRecvProtocol( SeCL_PlayerLogin data ) {}
		public virtual void OnRecvProtocol( SeCL_FirstRegister data ) {}
		public virtual void OnRecvProtocol( SeCL_JoinMatching data ) {}
		public virtual void OnRecvProtocol( SeCL_CancelMatching data ) {}
		/// <summary>
		/// A subclass method with the same name and parameter type but without override hides this
		/// one rather than replacing it. ProcessData calls through the base class, so it would
		/// still run this empty version.
		/// </summary>
		public virtual void OnRecvProtocol( SeCL_GameCmd data ) {}
		public virtual void OnRecvProtocol( SeCL_GameEnd data ) {}
		public virtual void OnRecvProtocol( SeCL_StartBarrier data ) {}
		public virtual void OnRecvProtocol( SeCL_UnlockMagic data ) {}
		public virtual void OnRecvProtocol( SeCL_SummonHero data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpHero data ) {}
		public virtual void OnRecvProtocol( SeCL_RankUpHero data ) {}
		public virtual void OnRecvProtocol( SeCL_HeroLearnSkill data ) {}
		public virtual void OnRecvProtocol( SeCL_HeroLockSkill data ) {}
		public virtual void OnRecvProtocol( SeCL_HeroResetSkill data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryBaseData data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryBarrierData data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryHeroData data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryUnitData data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpEnd data ) {}
		public virtual void OnRecvProtocol( SeCL_ScienceLearn data ) {}
		public virtual void OnRecvProtocol( SeCL_ScienceReset data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryScienceData data ) {}
		public virtual void OnRecvProtocol( SeCL_UnlockHero data ) {}
		public virtual void OnRecvProtocol( SeCL_Relogin data ) {}
		/// <summary>
		/// Handlers run synchronously inside ProcessData, on whatever thread called it. A handler
		/// that blocks delays the return of ProcessData and any work the caller does after it.
		/// </summary>
		public virtual void OnRecvProtocol( SeCL_HeartBeat data ) {}
		public virtual void OnRecvProtocol( SeCL_AbandonGame data ) {}
		public virtual void OnRecvProtocol( SeCL_SaveClientData data ) {}
		public virtual void OnRecvProtocol( SeCL_LoadClientData data ) {}
		public virtual void OnRecvProtocol( SeCL_GameLoadOK data ) {}
		public virtual void OnRecvProtocol( SeCL_Chat data ) {}
		public virtual void OnRecvProtocol( SeCL_PrivateChat data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryGloryData data ) {}
		public virtual void OnRecvProtocol( SeCL_PrivateChatByName data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryPlayerInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_GloryAwardGet data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryDaily data ) {}
		public virtual void OnRecvProtocol( SeCL_GetDailyAward data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeRequest data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeCancel data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeJoin data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeReject data ) {}
		public virtual void OnRecvProtocol( SeCL_ItemUse data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryAllItem data ) {}
		public virtual void OnRecvProtocol( SeCL_SlotReq data ) {}
		public virtual void OnRecvProtocol( SeCL_FreeSlotQuery data ) {}
		public virtual void OnRecvProtocol( SeCL_ItemSell data ) {}
		public virtual void OnRecvProtocol( SeCL_ComposeHero data ) {}
		public virtual void OnRecvProtocol( SeCL_RefineHeroEquip data ) {}
		public virtual void OnRecvProtocol( SeCL_StarUpHero data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryTime data ) {}
		public virtual void OnRecvProtocol( SeCL_UnlockUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_UnlockUnitFeature data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamInvite data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamInviteAgree data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamCancel data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamKick data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamReady data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamReadyCancel data ) {}
		public virtual void OnRecvProtocol( SeCL_StartTreasureHunt data ) {}
		public virtual void OnRecvProtocol( SeCL_CancelTreasureHunt data ) {}
		public virtual void OnRecvProtocol( SeCL_TeamMemberDetailQuery data ) {}
		public virtual void OnRecvProtocol( SeCL_MailQuery data ) {}
		public virtual void OnRecvProtocol( SeCL_MailAction data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryMagicData data ) {}
		public virtual void OnRecvProtocol( SeCL_MagicLevelUp data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryPvpShopInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_RefreshPvpShop data ) {}
		public virtual void OnRecvProtocol( SeCL_BuyPvpItem data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryTreasureTimes data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeBoss data ) {}
		public virtual void OnRecvProtocol( SeCL_ChallengeBossInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryExpeditionInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_RefreshExpeditionInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_PvpRaceHistory data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryMoneyBoxTimes data ) {}
		public virtual void OnRecvProtocol( SeCL_UseMoneyBox data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryEatLaunchInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_EatLaunch data ) {}
		public virtual void OnRecvProtocol( SeCL_ClearBarrier data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryVipGiftInfo data ) {}
		public virtual void OnRecvProtocol( SeCL_GetVipGift data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryPVPWeekFree data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryAllHero data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryAllBarrier data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryAllLeague data ) {}
		public virtual void OnRecvProtocol( SeCL_ReEnterRace data ) {}
		public virtual void OnRecvProtocol( SeCL_QueryAllSuperUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpSPUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_UnlockSPUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_RefineHeroEquipSpeed data ) {}
		public virtual void OnRecvProtocol( SeCL_StarUpUnit data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpHeroSpeed data ) {}
		public virtual void OnRecvProtocol( SeCL_LevelUpUnitSpeed data ) {}
		public virtual void OnRecvProtocol( SeCL_LuaScriptCmd data ) {}
		public virtual void OnRecvProtocol( SeCL_NoviceGuide data ) {}
		public virtual void OnRecvProtocol( SeCL_RankUpUnitSpeed data ) {}
		public virtual void OnRecvProtocol( SeCL_ChangeName data ) {}
		public virtual void OnRecvProtocol( SeCL_RandomName data ) {}
		/// <summary>
		/// Each message type needs three matching pieces: an overload here, a case in ProcessData
		/// below, and a SeCLCmd member to label that case. A type with an overload but no case is
		/// never dispatched, and an enum member with no case falls to the default branch.
		/// </summary>
		public virtual void OnRecvProtocol( SeCL_GameLog data ) {}

		/// <summary>
		/// Returns true when the header's ID names a known message, and false otherwise. For a
		/// known ID, the message has been fully parsed and its handler has returned before true
		/// comes back. The buffer is expected to hold one whole message with the header first,
		/// because the header and the body are both read from offset zero of the same array.
		/// </summary>
		public bool ProcessData (byte[] bytes) 
		{
		    // Only the ID is used below; the header's Flag is not passed on to the decoded
		    // message.
		    ProtocolHeader header = new ProtocolHeader(bytes);
		    // The reader starts at position 0, on the header bytes rather than the body. Each
		    // message's FromStream must move past the header itself, as SeCL_PlayerLogin does by
		    // seeking to ProtocolHeader.HeadSize before reading its fields. Only one case runs per
		    // call, so no reader position carries over between messages.
		    ProtocolReader br = new ProtocolReader (new System.IO.MemoryStream (bytes));
			// The raw ID is cast to SeCLCmd without a range check. A cast to an enum accepts any
			// value of the underlying type, so an ID with no matching member is not an error here
			// but reaches the default branch. For example, an ID that lies between two defined
			// members matches no case, and ProcessData returns false.
			switch ( (SeCLCmd)header.ID ) 
			{
			// Every case below follows the same three steps in this order: create an empty
			// message, fill it from the reader, then pass it to its overload. Filling must come
			// first, or the handler would see only initial field values, such as string.Empty for
			// both login strings.
			case SeCLCmd.CMD_CL_PLAYERLOGIN: 
				// In C#, locals in different case sections share the scope of the whole switch
				// block, which is why each buffer variable carries its own suffix. Two sections
				// declaring the same name would not compile.
				SeCL_PlayerLogin buf_CL_PLAYERLOGIN = new SeCL_PlayerLogin();
				// The message object gets its header from its own constructor, not from the
				// incoming bytes. For SeCL_PlayerLogin, the constructor sets ID 297 and FromStream
				// skips the header, so the decoded object's kHeader reflects its class, not the
				// buffer.
				buf_CL_PLAYERLOGIN.FromStream(br);
				// Because the variable is typed as SeCL_PlayerLogin, the call binds at compile
				// time to that overload. An argument typed only as IProtocol would match none of
				// these overloads and would not compile.
				OnRecvProtocol(buf_CL_PLAYERLOGIN);
				break;
			// Case labels must be distinct constants, so two SeCLCmd members with the same numeric
			// value could not both appear here. The order of the cases has no effect on which one
			// matches.
			case SeCLCmd.CMD_CL_FIRSTREGISTER: 
				SeCL_FirstRegister buf_CL_FIRSTREGISTER = new SeCL_FirstRegister();
				buf_CL_FIRSTREGISTER.FromStream(br);
				OnRecvProtocol(buf_CL_FIRSTREGISTER);
				break;
			case SeCLCmd.CMD_CL_JOINMATCHING: 
				SeCL_JoinMatching buf_CL_JOINMATCHING = new SeCL_JoinMatching();
				buf_CL_JOINMATCHING.FromStream(br);
				OnRecvProtocol(buf_CL_JOINMATCHING);
				break;
			case SeCLCmd.CMD_CL_CANCELMATCHING: 
				SeCL_CancelMatching buf_CL_CANCELMATCHING = new SeCL_CancelMatching();
				buf_CL_CANCELMATCHING.FromStream(br);
				OnRecvProtocol(buf_CL_CANCELMATCHING);
				break;
			case SeCLCmd.CMD_CL_GAMECMD: 
				SeCL_GameCmd buf_CL_GAMECMD = new SeCL_GameCmd();
				buf_CL_GAMECMD.FromStream(br);
				OnRecvProtocol(buf_CL_GAMECMD);
				break;
			case SeCLCmd.CMD_CL_GAMEEND: 
				SeCL_GameEnd buf_CL_GAMEEND = new SeCL_GameEnd();
				buf_CL_GAMEEND.FromStream(br);
				OnRecvProtocol(buf_CL_GAMEEND);
				break;
			case SeCLCmd.CMD_CL_STARTBARRIER: 
				SeCL_StartBarrier buf_CL_STARTBARRIER = new SeCL_StartBarrier();
				buf_CL_STARTBARRIER.FromStream(br);
				OnRecvProtocol(buf_CL_STARTBARRIER);
				break;
			case SeCLCmd.CMD_CL_UNLOCKMAGIC: 
				SeCL_UnlockMagic buf_CL_UNLOCKMAGIC = new SeCL_UnlockMagic();
				buf_CL_UNLOCKMAGIC.FromStream(br);
				OnRecvProtocol(buf_CL_UNLOCKMAGIC);
				break;
			case SeCLCmd.CMD_CL_SUMMONHERO: 
				SeCL_SummonHero buf_CL_SUMMONHERO = new SeCL_SummonHero();
				buf_CL_SUMMONHERO.FromStream(br);
				OnRecvProtocol(buf_CL_SUMMONHERO);
				break;
			// Nothing in this method catches exceptions. A failure inside FromStream or inside a
			// handler leaves ProcessData without a return value and reaches the caller as an
			// exception.
			case SeCLCmd.CMD_CL_LEVELUPHERO: 
				SeCL_LevelUpHero buf_CL_LEVELUPHERO = new SeCL_LevelUpHero();
				buf_CL_LEVELUPHERO.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPHERO);
				break;
			case SeCLCmd.CMD_CL_RANKUPHERO: 
				SeCL_RankUpHero buf_CL_RANKUPHERO = new SeCL_RankUpHero();
				buf_CL_RANKUPHERO.FromStream(br);
				OnRecvProtocol(buf_CL_RANKUPHERO);
				break;
			case SeCLCmd.CMD_CL_HEROLEARNSKILL: 
				SeCL_HeroLearnSkill buf_CL_HEROLEARNSKILL = new SeCL_HeroLearnSkill();
				buf_CL_HEROLEARNSKILL.FromStream(br);
				OnRecvProtocol(buf_CL_HEROLEARNSKILL);
				break;
			case SeCLCmd.CMD_CL_HEROLOCKSKILL: 
				SeCL_HeroLockSkill buf_CL_HEROLOCKSKILL = new SeCL_HeroLockSkill();
				buf_CL_HEROLOCKSKILL.FromStream(br);
				OnRecvProtocol(buf_CL_HEROLOCKSKILL);
				break;
			case SeCLCmd.CMD_CL_HERORESETSKILL: 
				SeCL_HeroResetSkill buf_CL_HERORESETSKILL = new SeCL_HeroResetSkill();
				buf_CL_HERORESETSKILL.FromStream(br);
				OnRecvProtocol(buf_CL_HERORESETSKILL);
				break;
			// A new message object is built on every call, so a handler may keep a reference to
			// it. A later call to ProcessData creates another object rather than refilling this
			// one.
			case SeCLCmd.CMD_CL_QUERYBASEDATA: 
				SeCL_QueryBaseData buf_CL_QUERYBASEDATA = new SeCL_QueryBaseData();
				buf_CL_QUERYBASEDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYBASEDATA);
				break;
			case SeCLCmd.CMD_CL_QUERYBARRIERDATA: 
				SeCL_QueryBarrierData buf_CL_QUERYBARRIERDATA = new SeCL_QueryBarrierData();
				buf_CL_QUERYBARRIERDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYBARRIERDATA);
				break;
			case SeCLCmd.CMD_CL_QUERYHERODATA: 
				SeCL_QueryHeroData buf_CL_QUERYHERODATA = new SeCL_QueryHeroData();
				buf_CL_QUERYHERODATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYHERODATA);
				break;
			case SeCLCmd.CMD_CL_QUERYUNITDATA: 
				SeCL_QueryUnitData buf_CL_QUERYUNITDATA = new SeCL_QueryUnitData();
				buf_CL_QUERYUNITDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYUNITDATA);
				break;
			case SeCLCmd.CMD_CL_LEVELUPUNIT: 
				SeCL_LevelUpUnit buf_CL_LEVELUPUNIT = new SeCL_LevelUpUnit();
				buf_CL_LEVELUPUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPUNIT);
				break;
			case SeCLCmd.CMD_CL_LEVELUPEND: 
				SeCL_LevelUpEnd buf_CL_LEVELUPEND = new SeCL_LevelUpEnd();
				buf_CL_LEVELUPEND.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPEND);
				break;
			case SeCLCmd.CMD_CL_SCIENCELEARN: 
				SeCL_ScienceLearn buf_CL_SCIENCELEARN = new SeCL_ScienceLearn();
				buf_CL_SCIENCELEARN.FromStream(br);
				OnRecvProtocol(buf_CL_SCIENCELEARN);
				break;
			case SeCLCmd.CMD_CL_SCIENCERESET: 
				SeCL_ScienceReset buf_CL_SCIENCERESET = new SeCL_ScienceReset();
				buf_CL_SCIENCERESET.FromStream(br);
				OnRecvProtocol(buf_CL_SCIENCERESET);
				break;
			case SeCLCmd.CMD_CL_QUERYSCIENCEDATA: 
				SeCL_QueryScienceData buf_CL_QUERYSCIENCEDATA = new SeCL_QueryScienceData();
				buf_CL_QUERYSCIENCEDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYSCIENCEDATA);
				break;
			case SeCLCmd.CMD_CL_UNLOCKHERO: 
				SeCL_UnlockHero buf_CL_UNLOCKHERO = new SeCL_UnlockHero();
				buf_CL_UNLOCKHERO.FromStream(br);
				OnRecvProtocol(buf_CL_UNLOCKHERO);
				break;
			case SeCLCmd.CMD_CL_RELOGIN: 
				SeCL_Relogin buf_CL_RELOGIN = new SeCL_Relogin();
				buf_CL_RELOGIN.FromStream(br);
				OnRecvProtocol(buf_CL_RELOGIN);
				break;
			// This case is handled like the others: the switch gives no message type special
			// treatment. Any per-type behaviour, such as a reply, has to live in the subclass
			// override.
			case SeCLCmd.CMD_CL_HEARTBEAT: 
				SeCL_HeartBeat buf_CL_HEARTBEAT = new SeCL_HeartBeat();
				buf_CL_HEARTBEAT.FromStream(br);
				OnRecvProtocol(buf_CL_HEARTBEAT);
				break;
			case SeCLCmd.CMD_CL_ABANDONGAME: 
				SeCL_AbandonGame buf_CL_ABANDONGAME = new SeCL_AbandonGame();
				buf_CL_ABANDONGAME.FromStream(br);
				OnRecvProtocol(buf_CL_ABANDONGAME);
				break;
			case SeCLCmd.CMD_CL_SAVECLIENTDATA: 
				SeCL_SaveClientData buf_CL_SAVECLIENTDATA = new SeCL_SaveClientData();
				buf_CL_SAVECLIENTDATA.FromStream(br);
				OnRecvProtocol(buf_CL_SAVECLIENTDATA);
				break;
			case SeCLCmd.CMD_CL_LOADCLIENTDATA: 
				SeCL_LoadClientData buf_CL_LOADCLIENTDATA = new SeCL_LoadClientData();
				buf_CL_LOADCLIENTDATA.FromStream(br);
				OnRecvProtocol(buf_CL_LOADCLIENTDATA);
				break;
			case SeCLCmd.CMD_CL_GAMELOADOK: 
				SeCL_GameLoadOK buf_CL_GAMELOADOK = new SeCL_GameLoadOK();
				buf_CL_GAMELOADOK.FromStream(br);
				OnRecvProtocol(buf_CL_GAMELOADOK);
				break;
			// Parsing reads the caller's array only during this call. Once ProcessData returns,
			// nothing here keeps the reader or the array, though a handler may still hold the
			// message object.
			case SeCLCmd.CMD_CL_CHAT: 
				SeCL_Chat buf_CL_CHAT = new SeCL_Chat();
				buf_CL_CHAT.FromStream(br);
				OnRecvProtocol(buf_CL_CHAT);
				break;
			case SeCLCmd.CMD_CL_PRIVATECHAT: 
				SeCL_PrivateChat buf_CL_PRIVATECHAT = new SeCL_PrivateChat();
				buf_CL_PRIVATECHAT.FromStream(br);
				OnRecvProtocol(buf_CL_PRIVATECHAT);
				break;
			case SeCLCmd.CMD_CL_QUERYGLORYDATA: 
				SeCL_QueryGloryData buf_CL_QUERYGLORYDATA = new SeCL_QueryGloryData();
				buf_CL_QUERYGLORYDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYGLORYDATA);
				break;
			case SeCLCmd.CMD_CL_PRIVATECHATBYNAME: 
				SeCL_PrivateChatByName buf_CL_PRIVATECHATBYNAME = new SeCL_PrivateChatByName();
				buf_CL_PRIVATECHATBYNAME.FromStream(br);
				OnRecvProtocol(buf_CL_PRIVATECHATBYNAME);
				break;
			case SeCLCmd.CMD_CL_QUERYPLAYERINFO: 
				SeCL_QueryPlayerInfo buf_CL_QUERYPLAYERINFO = new SeCL_QueryPlayerInfo();
				buf_CL_QUERYPLAYERINFO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYPLAYERINFO);
				break;
			case SeCLCmd.CMD_CL_GLORYAWARDGET: 
				SeCL_GloryAwardGet buf_CL_GLORYAWARDGET = new SeCL_GloryAwardGet();
				buf_CL_GLORYAWARDGET.FromStream(br);
				OnRecvProtocol(buf_CL_GLORYAWARDGET);
				break;
			case SeCLCmd.CMD_CL_QUERYDAILY: 
				SeCL_QueryDaily buf_CL_QUERYDAILY = new SeCL_QueryDaily();
				buf_CL_QUERYDAILY.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYDAILY);
				break;
			case SeCLCmd.CMD_CL_GETDAILYAWARD: 
				SeCL_GetDailyAward buf_CL_GETDAILYAWARD = new SeCL_GetDailyAward();
				buf_CL_GETDAILYAWARD.FromStream(br);
				OnRecvProtocol(buf_CL_GETDAILYAWARD);
				break;
			case SeCLCmd.CMD_CL_CHALLENGEREQUEST: 
				SeCL_ChallengeRequest buf_CL_CHALLENGEREQUEST = new SeCL_ChallengeRequest();
				buf_CL_CHALLENGEREQUEST.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGEREQUEST);
				break;
			case SeCLCmd.CMD_CL_CHALLENGECANCEL: 
				SeCL_ChallengeCancel buf_CL_CHALLENGECANCEL = new SeCL_ChallengeCancel();
				buf_CL_CHALLENGECANCEL.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGECANCEL);
				break;
			case SeCLCmd.CMD_CL_CHALLENGEJOIN: 
				SeCL_ChallengeJoin buf_CL_CHALLENGEJOIN = new SeCL_ChallengeJoin();
				buf_CL_CHALLENGEJOIN.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGEJOIN);
				break;
			case SeCLCmd.CMD_CL_CHALLENGEREJECT: 
				SeCL_ChallengeReject buf_CL_CHALLENGEREJECT = new SeCL_ChallengeReject();
				buf_CL_CHALLENGEREJECT.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGEREJECT);
				break;
			case SeCLCmd.CMD_CL_ITEMUSE: 
				SeCL_ItemUse buf_CL_ITEMUSE = new SeCL_ItemUse();
				buf_CL_ITEMUSE.FromStream(br);
				OnRecvProtocol(buf_CL_ITEMUSE);
				break;
			// Reaching a case only means the ID is known. If the subclass has not overridden this
			// overload, the empty base handler runs and ProcessData still returns true, so true
			// does not mean the message was acted on.
			case SeCLCmd.CMD_CL_QUERYALLITEM: 
				SeCL_QueryAllItem buf_CL_QUERYALLITEM = new SeCL_QueryAllItem();
				buf_CL_QUERYALLITEM.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYALLITEM);
				break;
			case SeCLCmd.CMD_CL_SLOTREQ: 
				SeCL_SlotReq buf_CL_SLOTREQ = new SeCL_SlotReq();
				buf_CL_SLOTREQ.FromStream(br);
				OnRecvProtocol(buf_CL_SLOTREQ);
				break;
			case SeCLCmd.CMD_CL_FREESLOTQUERY: 
				SeCL_FreeSlotQuery buf_CL_FREESLOTQUERY = new SeCL_FreeSlotQuery();
				buf_CL_FREESLOTQUERY.FromStream(br);
				OnRecvProtocol(buf_CL_FREESLOTQUERY);
				break;
			case SeCLCmd.CMD_CL_ITEMSELL: 
				SeCL_ItemSell buf_CL_ITEMSELL = new SeCL_ItemSell();
				buf_CL_ITEMSELL.FromStream(br);
				OnRecvProtocol(buf_CL_ITEMSELL);
				break;
			case SeCLCmd.CMD_CL_COMPOSEHERO: 
				SeCL_ComposeHero buf_CL_COMPOSEHERO = new SeCL_ComposeHero();
				buf_CL_COMPOSEHERO.FromStream(br);
				OnRecvProtocol(buf_CL_COMPOSEHERO);
				break;
			case SeCLCmd.CMD_CL_REFINEHEROEQUIP: 
				SeCL_RefineHeroEquip buf_CL_REFINEHEROEQUIP = new SeCL_RefineHeroEquip();
				buf_CL_REFINEHEROEQUIP.FromStream(br);
				OnRecvProtocol(buf_CL_REFINEHEROEQUIP);
				break;
			case SeCLCmd.CMD_CL_STARUPHERO: 
				SeCL_StarUpHero buf_CL_STARUPHERO = new SeCL_StarUpHero();
				buf_CL_STARUPHERO.FromStream(br);
				OnRecvProtocol(buf_CL_STARUPHERO);
				break;
			case SeCLCmd.CMD_CL_QUERYTIME: 
				SeCL_QueryTime buf_CL_QUERYTIME = new SeCL_QueryTime();
				buf_CL_QUERYTIME.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYTIME);
				break;
			case SeCLCmd.CMD_CL_UNLOCKUNIT: 
				SeCL_UnlockUnit buf_CL_UNLOCKUNIT = new SeCL_UnlockUnit();
				buf_CL_UNLOCKUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_UNLOCKUNIT);
				break;
			case SeCLCmd.CMD_CL_UNLOCKUNITFEATURE: 
				SeCL_UnlockUnitFeature buf_CL_UNLOCKUNITFEATURE = new SeCL_UnlockUnitFeature();
				buf_CL_UNLOCKUNITFEATURE.FromStream(br);
				OnRecvProtocol(buf_CL_UNLOCKUNITFEATURE);
				break;
			// To add a message, add its SeCLCmd member, its class with a FromStream that starts
			// past the header, an empty virtual overload above, and a case here following the same
			// three steps. Without the case, the new ID returns false.
			case SeCLCmd.CMD_CL_TEAMINVITE: 
				SeCL_TeamInvite buf_CL_TEAMINVITE = new SeCL_TeamInvite();
				buf_CL_TEAMINVITE.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMINVITE);
				break;
			case SeCLCmd.CMD_CL_TEAMINVITEAGREE: 
				SeCL_TeamInviteAgree buf_CL_TEAMINVITEAGREE = new SeCL_TeamInviteAgree();
				buf_CL_TEAMINVITEAGREE.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMINVITEAGREE);
				break;
			case SeCLCmd.CMD_CL_TEAMCANCEL: 
				SeCL_TeamCancel buf_CL_TEAMCANCEL = new SeCL_TeamCancel();
				buf_CL_TEAMCANCEL.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMCANCEL);
				break;
			case SeCLCmd.CMD_CL_TEAMKICK: 
				SeCL_TeamKick buf_CL_TEAMKICK = new SeCL_TeamKick();
				buf_CL_TEAMKICK.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMKICK);
				break;
			case SeCLCmd.CMD_CL_TEAMREADY: 
				SeCL_TeamReady buf_CL_TEAMREADY = new SeCL_TeamReady();
				buf_CL_TEAMREADY.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMREADY);
				break;
			case SeCLCmd.CMD_CL_TEAMREADYCANCEL: 
				SeCL_TeamReadyCancel buf_CL_TEAMREADYCANCEL = new SeCL_TeamReadyCancel();
				buf_CL_TEAMREADYCANCEL.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMREADYCANCEL);
				break;
			case SeCLCmd.CMD_CL_STARTTREASUREHUNT: 
				SeCL_StartTreasureHunt buf_CL_STARTTREASUREHUNT = new SeCL_StartTreasureHunt();
				buf_CL_STARTTREASUREHUNT.FromStream(br);
				OnRecvProtocol(buf_CL_STARTTREASUREHUNT);
				break;
			case SeCLCmd.CMD_CL_CANCELTREASUREHUNT: 
				SeCL_CancelTreasureHunt buf_CL_CANCELTREASUREHUNT = new SeCL_CancelTreasureHunt();
				buf_CL_CANCELTREASUREHUNT.FromStream(br);
				OnRecvProtocol(buf_CL_CANCELTREASUREHUNT);
				break;
			case SeCLCmd.CMD_CL_TEAMMEMBERDETAILQUERY: 
				SeCL_TeamMemberDetailQuery buf_CL_TEAMMEMBERDETAILQUERY = new SeCL_TeamMemberDetailQuery();
				buf_CL_TEAMMEMBERDETAILQUERY.FromStream(br);
				OnRecvProtocol(buf_CL_TEAMMEMBERDETAILQUERY);
				break;
			// Each section ends with break, which leaves the switch and reaches the final return
			// true. C# does not allow falling through from one non-empty section into the next.
			case SeCLCmd.CMD_CL_MAILQUERY: 
				SeCL_MailQuery buf_CL_MAILQUERY = new SeCL_MailQuery();
				buf_CL_MAILQUERY.FromStream(br);
				OnRecvProtocol(buf_CL_MAILQUERY);
				break;
			case SeCLCmd.CMD_CL_MAILACTION: 
				SeCL_MailAction buf_CL_MAILACTION = new SeCL_MailAction();
				buf_CL_MAILACTION.FromStream(br);
				OnRecvProtocol(buf_CL_MAILACTION);
				break;
			case SeCLCmd.CMD_CL_QUERYMAGICDATA: 
				SeCL_QueryMagicData buf_CL_QUERYMAGICDATA = new SeCL_QueryMagicData();
				buf_CL_QUERYMAGICDATA.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYMAGICDATA);
				break;
			case SeCLCmd.CMD_CL_MAGICLEVELUP: 
				SeCL_MagicLevelUp buf_CL_MAGICLEVELUP = new SeCL_MagicLevelUp();
				buf_CL_MAGICLEVELUP.FromStream(br);
				OnRecvProtocol(buf_CL_MAGICLEVELUP);
				break;
			case SeCLCmd.CMD_CL_QUERYPVPSHOPINFO: 
				SeCL_QueryPvpShopInfo buf_CL_QUERYPVPSHOPINFO = new SeCL_QueryPvpShopInfo();
				buf_CL_QUERYPVPSHOPINFO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYPVPSHOPINFO);
				break;
			case SeCLCmd.CMD_CL_REFRESHPVPSHOP: 
				SeCL_RefreshPvpShop buf_CL_REFRESHPVPSHOP = new SeCL_RefreshPvpShop();
				buf_CL_REFRESHPVPSHOP.FromStream(br);
				OnRecvProtocol(buf_CL_REFRESHPVPSHOP);
				break;
			case SeCLCmd.CMD_CL_BUYPVPITEM: 
				SeCL_BuyPvpItem buf_CL_BUYPVPITEM = new SeCL_BuyPvpItem();
				buf_CL_BUYPVPITEM.FromStream(br);
				OnRecvProtocol(buf_CL_BUYPVPITEM);
				break;
			case SeCLCmd.CMD_CL_QUERYTREASURETIMES: 
				SeCL_QueryTreasureTimes buf_CL_QUERYTREASURETIMES = new SeCL_QueryTreasureTimes();
				buf_CL_QUERYTREASURETIMES.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYTREASURETIMES);
				break;
			case SeCLCmd.CMD_CL_CHALLENGEBOSS: 
				SeCL_ChallengeBoss buf_CL_CHALLENGEBOSS = new SeCL_ChallengeBoss();
				buf_CL_CHALLENGEBOSS.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGEBOSS);
				break;
			case SeCLCmd.CMD_CL_CHALLENGEBOSSINFO: 
				SeCL_ChallengeBossInfo buf_CL_CHALLENGEBOSSINFO = new SeCL_ChallengeBossInfo();
				buf_CL_CHALLENGEBOSSINFO.FromStream(br);
				OnRecvProtocol(buf_CL_CHALLENGEBOSSINFO);
				break;
			case SeCLCmd.CMD_CL_QUERYEXPEDITIONINFO: 
				SeCL_QueryExpeditionInfo buf_CL_QUERYEXPEDITIONINFO = new SeCL_QueryExpeditionInfo();
				buf_CL_QUERYEXPEDITIONINFO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYEXPEDITIONINFO);
				break;
			case SeCLCmd.CMD_CL_REFRESHEXPEDITIONINFO: 
				SeCL_RefreshExpeditionInfo buf_CL_REFRESHEXPEDITIONINFO = new SeCL_RefreshExpeditionInfo();
				buf_CL_REFRESHEXPEDITIONINFO.FromStream(br);
				OnRecvProtocol(buf_CL_REFRESHEXPEDITIONINFO);
				break;
			case SeCLCmd.CMD_CL_PVPRACEHISTORY: 
				SeCL_PvpRaceHistory buf_CL_PVPRACEHISTORY = new SeCL_PvpRaceHistory();
				buf_CL_PVPRACEHISTORY.FromStream(br);
				OnRecvProtocol(buf_CL_PVPRACEHISTORY);
				break;
			case SeCLCmd.CMD_CL_QUERYMONEYBOXTIMES: 
				SeCL_QueryMoneyBoxTimes buf_CL_QUERYMONEYBOXTIMES = new SeCL_QueryMoneyBoxTimes();
				buf_CL_QUERYMONEYBOXTIMES.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYMONEYBOXTIMES);
				break;
			case SeCLCmd.CMD_CL_USEMONEYBOX: 
				SeCL_UseMoneyBox buf_CL_USEMONEYBOX = new SeCL_UseMoneyBox();
				buf_CL_USEMONEYBOX.FromStream(br);
				OnRecvProtocol(buf_CL_USEMONEYBOX);
				break;
			case SeCLCmd.CMD_CL_QUERYEATLAUNCHINFO: 
				SeCL_QueryEatLaunchInfo buf_CL_QUERYEATLAUNCHINFO = new SeCL_QueryEatLaunchInfo();
				buf_CL_QUERYEATLAUNCHINFO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYEATLAUNCHINFO);
				break;
			// ProcessData does not check that FromStream consumed the whole buffer. Bytes after
			// the last field a message reads are left unread and ignored.
			case SeCLCmd.CMD_CL_EATLAUNCH: 
				SeCL_EatLaunch buf_CL_EATLAUNCH = new SeCL_EatLaunch();
				buf_CL_EATLAUNCH.FromStream(br);
				OnRecvProtocol(buf_CL_EATLAUNCH);
				break;
			case SeCLCmd.CMD_CL_CLEARBARRIER: 
				SeCL_ClearBarrier buf_CL_CLEARBARRIER = new SeCL_ClearBarrier();
				buf_CL_CLEARBARRIER.FromStream(br);
				OnRecvProtocol(buf_CL_CLEARBARRIER);
				break;
			case SeCLCmd.CMD_CL_QUERYVIPGIFTINFO: 
				SeCL_QueryVipGiftInfo buf_CL_QUERYVIPGIFTINFO = new SeCL_QueryVipGiftInfo();
				buf_CL_QUERYVIPGIFTINFO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYVIPGIFTINFO);
				break;
			case SeCLCmd.CMD_CL_GETVIPGIFT: 
				SeCL_GetVipGift buf_CL_GETVIPGIFT = new SeCL_GetVipGift();
				buf_CL_GETVIPGIFT.FromStream(br);
				OnRecvProtocol(buf_CL_GETVIPGIFT);
				break;
			case SeCLCmd.CMD_CL_QUERYPVPWEEKFREE: 
				SeCL_QueryPVPWeekFree buf_CL_QUERYPVPWEEKFREE = new SeCL_QueryPVPWeekFree();
				buf_CL_QUERYPVPWEEKFREE.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYPVPWEEKFREE);
				break;
			case SeCLCmd.CMD_CL_QUERYALLHERO: 
				SeCL_QueryAllHero buf_CL_QUERYALLHERO = new SeCL_QueryAllHero();
				buf_CL_QUERYALLHERO.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYALLHERO);
				break;
			case SeCLCmd.CMD_CL_QUERYALLBARRIER: 
				SeCL_QueryAllBarrier buf_CL_QUERYALLBARRIER = new SeCL_QueryAllBarrier();
				buf_CL_QUERYALLBARRIER.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYALLBARRIER);
				break;
			case SeCLCmd.CMD_CL_QUERYALLLEAGUE: 
				SeCL_QueryAllLeague buf_CL_QUERYALLLEAGUE = new SeCL_QueryAllLeague();
				buf_CL_QUERYALLLEAGUE.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYALLLEAGUE);
				break;
			case SeCLCmd.CMD_CL_REENTERRACE: 
				SeCL_ReEnterRace buf_CL_REENTERRACE = new SeCL_ReEnterRace();
				buf_CL_REENTERRACE.FromStream(br);
				OnRecvProtocol(buf_CL_REENTERRACE);
				break;
			case SeCLCmd.CMD_CL_QUERYALLSUPERUNIT: 
				SeCL_QueryAllSuperUnit buf_CL_QUERYALLSUPERUNIT = new SeCL_QueryAllSuperUnit();
				buf_CL_QUERYALLSUPERUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_QUERYALLSUPERUNIT);
				break;
			case SeCLCmd.CMD_CL_LEVELUPSPUNIT: 
				SeCL_LevelUpSPUnit buf_CL_LEVELUPSPUNIT = new SeCL_LevelUpSPUnit();
				buf_CL_LEVELUPSPUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPSPUNIT);
				break;
			case SeCLCmd.CMD_CL_UNLOCKSPUNIT: 
				SeCL_UnlockSPUnit buf_CL_UNLOCKSPUNIT = new SeCL_UnlockSPUnit();
				buf_CL_UNLOCKSPUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_UNLOCKSPUNIT);
				break;
			// The Speed variants have their own message classes and overloads, separate from the
			// plain ones above. Overriding one leaves its counterpart at the empty default.
			case SeCLCmd.CMD_CL_REFINEHEROEQUIPSPEED: 
				SeCL_RefineHeroEquipSpeed buf_CL_REFINEHEROEQUIPSPEED = new SeCL_RefineHeroEquipSpeed();
				buf_CL_REFINEHEROEQUIPSPEED.FromStream(br);
				OnRecvProtocol(buf_CL_REFINEHEROEQUIPSPEED);
				break;
			case SeCLCmd.CMD_CL_STARUPUNIT: 
				SeCL_StarUpUnit buf_CL_STARUPUNIT = new SeCL_StarUpUnit();
				buf_CL_STARUPUNIT.FromStream(br);
				OnRecvProtocol(buf_CL_STARUPUNIT);
				break;
			case SeCLCmd.CMD_CL_LEVELUPHEROSPEED: 
				SeCL_LevelUpHeroSpeed buf_CL_LEVELUPHEROSPEED = new SeCL_LevelUpHeroSpeed();
				buf_CL_LEVELUPHEROSPEED.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPHEROSPEED);
				break;
			case SeCLCmd.CMD_CL_LEVELUPUNITSPEED: 
				SeCL_LevelUpUnitSpeed buf_CL_LEVELUPUNITSPEED = new SeCL_LevelUpUnitSpeed();
				buf_CL_LEVELUPUNITSPEED.FromStream(br);
				OnRecvProtocol(buf_CL_LEVELUPUNITSPEED);
				break;
			case SeCLCmd.CMD_CL_LUASCRIPTCMD: 
				SeCL_LuaScriptCmd buf_CL_LUASCRIPTCMD = new SeCL_LuaScriptCmd();
				buf_CL_LUASCRIPTCMD.FromStream(br);
				OnRecvProtocol(buf_CL_LUASCRIPTCMD);
				break;
			case SeCLCmd.CMD_CL_NOVICEGUIDE: 
				SeCL_NoviceGuide buf_CL_NOVICEGUIDE = new SeCL_NoviceGuide();
				buf_CL_NOVICEGUIDE.FromStream(br);
				OnRecvProtocol(buf_CL_NOVICEGUIDE);
				break;
			case SeCLCmd.CMD_CL_RANKUPUNITSPEED: 
				SeCL_RankUpUnitSpeed buf_CL_RANKUPUNITSPEED = new SeCL_RankUpUnitSpeed();
				buf_CL_RANKUPUNITSPEED.FromStream(br);
				OnRecvProtocol(buf_CL_RANKUPUNITSPEED);
				break;
			case SeCLCmd.CMD_CL_CHANGENAME: 
				SeCL_ChangeName buf_CL_CHANGENAME = new SeCL_ChangeName();
				buf_CL_CHANGENAME.FromStream(br);
				OnRecvProtocol(buf_CL_CHANGENAME);
				break;
			case SeCLCmd.CMD_CL_RANDOMNAME: 
				SeCL_RandomName buf_CL_RANDOMNAME = new SeCL_RandomName();
				buf_CL_RANDOMNAME.FromStream(br);
				OnRecvProtocol(buf_CL_RANDOMNAME);
				break;
			// This is the last known ID; any ID not labelled in this switch goes to default.
			case SeCLCmd.CMD_CL_GAMELOG: 
				SeCL_GameLog buf_CL_GAMELOG = new SeCL_GameLog();
				buf_CL_GAMELOG.FromStream(br);
				OnRecvProtocol(buf_CL_GAMELOG);
				break;
			// Unknown IDs end here. The header was parsed, but no message object is created, no
			// handler runs, and the reader is not used.
			default:
				return false;
			}
			// Reached only after a case has parsed its message and its handler has returned.
			return true;
		}
	}
}
