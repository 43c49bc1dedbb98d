/*
 * Builds and sends the client's outgoing network requests, and runs the game's top-level state
 * machine. NetSend creates a new protocol command for each request, fills it from the arguments or
 * from client-side managers, and passes it to NetWork.Instance.SendProtocol; relogin and heartbeat
 * use SendProtocolImmediate instead. GameStateManager keeps one object per state type, built by
 * Init, and holds a single current state. It forwards the update, fixed-update and late-update
 * calls to that state, and switches only when the old and new states both agree. UpdateState and
 * LoadGameResState move the flow forward themselves by polling flags in OnUpdate: a finished
 * update leads to GST_LoadGameRes, and both load callbacks together lead to GST_Login. Init must
 * run before SetActiveState, because an empty map makes the first switch fail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Logic;

/// <summary>
/// Reached through the lazily created Instance. Each Send method builds a new command object, so
/// requests share no per-call state. The only instance data is m_IPCurrent. It derives from
/// SeLCProtocol and overrides OnRecvProtocol for the first-stage login message with an empty body.
/// </summary>
class NetSend : SeLCProtocol
{
    /// <summary>
    /// 发送引导状态
    /// </summary>
    public void SendGuideData ()
    {
        Log.Debug ( "SendGuideData" );
        SeCL_LoadClientData kNetCmd = new SeCL_LoadClientData ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }

    /// <summary>
    /// 获取排名数据
    /// </summary>
    public void SendQueryToplist ()
    {
        SeCS_QueryToplist kNetCmd = new SeCS_QueryToplist ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }

    public void SendQueryGloryData ()
    {
        SeCL_QueryGloryData kNetCmd = new SeCL_QueryGloryData ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }

    /// <summary>
    /// 请求每日数据
    /// </summary>
    public void SendQueryDailyData ()
    {
        SeCL_QueryDaily kNetCmd = new SeCL_QueryDaily ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }


    /// <summary>
    /// 请求金钱宝剩余数量
    /// </summary>
    public void SendQueryMoneyBoxTimes ()
    {
        SeCL_QueryMoneyBoxTimes kNetCmd = new SeCL_QueryMoneyBoxTimes ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }


    /// <summary>
    /// 请求使用金钱宝
    /// </summary>
    public void SendUseMoneyBox ()
    {
        SeCL_UseMoneyBox kNetCmd = new SeCL_UseMoneyBox ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }



    /// <summary>
    /// 请求vip礼包信息
    /// </summary>
    public void SendQueryVipGiftInfo ()
    {
        SeCL_QueryVipGiftInfo kNetCmd = new SeCL_QueryVipGiftInfo ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }


    /// <summary>
    /// 请求领取vip礼包
    /// </summary>
    public void SendGetVipGift ( int vipLevel )
    {
        SeCL_GetVipGift kNetCmd = new SeCL_GetVipGift ();
        // The VIP level is the only field filled in, and it selects which level's gift is claimed.
        kNetCmd.iVipLevel = vipLevel;
        NetWork.Instance.SendProtocol ( kNetCmd );
    }



    /// <summary>
    /// 查询元素发射器领取信息
    /// </summary>
    public void SendQueryEatLaunchInfo ()
    {
        SeCL_QueryEatLaunchInfo kNetCmd = new SeCL_QueryEatLaunchInfo ();
        NetWork.Instance.SendProtocol ( kNetCmd );
    }


    /// <summary>
    /// 請求領取元素發射器獎勵
    /// </summary>
    public void SendEatLaunch ()
    {
        SeCL_EatLaunch kNetCmd = new SeCL_EatLaunch ();
        NetWork.Instance.SendProtocol ( kNetCmd );
        
    }


    /// <summary>
    /// Reports guide progress as the count of leading finished steps. A report is sent only when
    /// that count is higher than GuideManager.CurStep, so calling again with no new progress sends
    /// nothing. The skip flag overrides this and sends -1.
    /// </summary>
    public void SendNoticeGuideData ()
    {
        SeCL_NoviceGuide kNetCmd = new SeCL_NoviceGuide ();

        // With an empty guide list the loop never runs and iPos stays 0.
        UInt32 iPos = 0;
        // Entries are read with the key i + 1, so the list is addressed by keys 1 to Count while i
        // counts from zero. Example: steps 1 and 2 done, step 3 not done. At i = 0 and i = 1 the
        // entries are done; at i = 2, GuideList[3] is not done, so iPos = 2, the number of
        // finished leading steps.
        for ( int i = 0; i < GuideData.GuideList.Count; i++ )
        {
            if ( false == GuideData.GuideList[i + 1].IsDone )
            {
                iPos = ( UInt32 )i;
                break;
            }
            // Reached only when every step is done, and it reports Count. For example, five
            // finished steps give iPos = 5.
            if ( i == GuideData.GuideList.Count - 1 )
            {
                iPos = ( uint ) ( i + 1 );
            }
        }
        // Skipping is checked first and sends -1 on every call, whatever the progress. CurStep is
        // not changed in this case.
        if ( GuideManager.Instance.BSkipGuide )
        {
            kNetCmd.iNode = -1;
            Log.Debug ( "发送引导日志 -1" );
            NetWork.Instance.SendProtocol ( kNetCmd );
        }
        else if ( iPos > GuideManager.Instance.CurStep )
        {
            // CurStep is raised before sending, so a later call with the same progress fails the
            // greater-than test and sends nothing.
            GuideManager.Instance.CurStep = iPos;
            kNetCmd.iNode = ( int ) iPos;
            Log.Debug ( "发送引导日志 " + iPos );
            NetWork.Instance.SendProtocol ( kNetCmd );
        }

    }

    /// <summary>
    /// Packs one byte per guide step, 1 for done and 0 for not done, in key order 1 to Count, then
    /// sets sByteCnt to Count. Example: done, done, not done gives bytes 1 1 0 with sByteCnt = 3.
    /// abyData must have room for Count bytes, and Count is narrowed to Int16.
    /// </summary>
    public void SaveGuideData ()
    {
        SeCL_SaveClientData kNetCmd = new SeCL_SaveClientData ();

        for ( int i = 0; i < GuideData.GuideList.Count; i++ )
        {
            int value = GuideData.GuideList[i + 1].IsDone ? 1 : 0;
            kNetCmd.kSavedData.abyData[i] = ( byte ) value;
        }
        kNetCmd.kSavedData.sByteCnt = ( Int16 ) GuideData.GuideList.Count;

        // The space-separated text of the bytes is built on every platform, but it is logged only
        // when running in the Windows editor.
        string strTest = string.Empty;
        for ( int i = 0; i < kNetCmd.kSavedData.sByteCnt; i++ )
        {
            strTest += " " + kNetCmd.kSavedData.abyData[i];
        }
        if ( Application.platform == RuntimePlatform.WindowsEditor )
        {
            Log.Warning ( "save guide data = " + strTest );
        }
        NetWork.Instance.SendProtocol ( kNetCmd );
    }

    public static string strIPCurrent = string.Empty;

    static NetSend m_NetSend;
    /// <summary>
    /// Holds an IPLIST value that is set and read from outside through IPCurrent.
    /// </summary>
    IPLIST m_IPCurrent;
    public IPLIST IPCurrent
    {
        set { m_IPCurrent = value; }
        get { return m_IPCurrent; }
    }

    /// <summary>
    /// Creates the single NetSend on first access and returns the same object afterwards.
    /// </summary>
    public static NetSend Instance
    {
        get
        {
            if ( null == m_NetSend )
            {
                m_NetSend = new NetSend ();
            }

            return m_NetSend;
        }
    }

    void ConnectResult ()
    {

    }

    // 登录成功第一阶段 回调
    public override void OnRecvProtocol ( SeLC_LoginSuccessFirst data )
    {
    
    }


    /// <summary>
    /// 发送放弃对战 协议
    /// </summary>
    public void SeCL_GiveUPGame ()
    {
        SeCL_AbandonGame data = new SeCL_AbandonGame ();
        NetWork.Instance.SendProtocol ( data );
    }

    /// <summary>
    /// PVE对战开始
    /// </summary>
    public void SeCLPVELevelStart ()
    {
        // The barrier ID is looked up in the static barrier table by the current level ID from
        // LevelDataMgr. It therefore depends on the table data that LoadGameResState starts
        // loading through StaticData.Init.
        uint uBarrierID = Logic.StaticData.KBarrierTableInfo.Get ( ( uint ) Singleton<LevelDataMgr>.Instance.ICurLevelID ).uID;
        SeCL_StartBarrier kNetCmd = new SeCL_StartBarrier ();
        // The race init data comes from ClientMain.PrepareClientRaceData, and is sent together
        // with the barrier ID in one command.
        kNetCmd.kInitData = Singleton<ClientMain>.Instance.PrepareClientRaceData ();
        kNetCmd.uBarrierID = uBarrierID;
        NetWork.Instance.SendProtocol ( kNetCmd );
    }

    /// <summary>
    /// 解锁英雄
    /// </summary>
    /// <param name="iTypeDex"></param>
    public void SendSeCL_UnlockHero ( UInt32 iTypeDex )
    {
        SeCL_UnlockHero kCmd = new SeCL_UnlockHero ();
        kCmd.uHeroID = iTypeDex;
        // uType 2 is the same value that SendSeCL_GemUpgradeUnit and UnLockUnitByGem set.
        // SendSeCL_LevelUpUnitSpeed and LevelUpHero set 1 instead.
        kCmd.uType = 2;
        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendSeCL_GemUpgradeUnit ( UInt32 iID )
    {
        SeCL_LevelUpUnit kMsg = new SeCL_LevelUpUnit ();
        kMsg.uUnitID = iID;
        kMsg.uType = 2;

        NetWork.Instance.SendProtocol ( kMsg );
    }

    public void SendSeCL_LevelUpUnitSpeed ( UInt32 uID )
    {
        SeCL_LevelUpUnitSpeed kMsg = new SeCL_LevelUpUnitSpeed ();
        kMsg.uUnitID = uID;
        kMsg.uType = 1;

        NetWork.Instance.SendProtocol ( kMsg );
    }

    public void SendSeCl_UnitEnd ( UInt32 uUnitID )
    {
        SeCL_LevelUpEnd kMsg = new SeCL_LevelUpEnd ();
        kMsg.uUnitID = uUnitID;

        NetWork.Instance.SendProtocol ( kMsg );
    }

    public void SendSecl_DemandUnitData ()
    {
        SeCL_QueryUnitData kMsg = new SeCL_QueryUnitData ();

        NetWork.Instance.SendProtocol ( kMsg );
    }

    /// <summary>
    /// Scans the hero table in order and unlocks the first hero whose diamond and gold unlock costs
    /// are both 0. The break means at most one request is sent, and none if no hero is free.
    /// </summary>
    public void SendFirstLogInGiveOneHero ()
    {
        int jCount = StaticData.KHeroTableInfo.GetSize ();
        for ( int i = 0; i < jCount; ++i )
        {
            if ( StaticData.KHeroTableInfo.At ( i ).iUnlockDiamond == 0 && StaticData.KHeroTableInfo.At ( i ).iUnlockGold == 0 )
            {
                SendSeCL_UnlockHero ( ( uint ) StaticData.KHeroTableInfo.At ( i ).iHeroID );
                break;
            }
        }
    }

    /// <summary>
    /// Writes one award entry per player known to PvpDataMgr, so kAwards must hold at least
    /// GetPlayerCount entries. A non-negative iWinCamp names the winning camp.
    /// </summary>
    public void SendPVPGameAward ( int iWinCamp )
    {
        SeCL_GameEnd kCmd = new SeCL_GameEnd ();

        kCmd.iCnt = PvpDataMgr.Instance.GetPlayerCount ();

        for ( int i = 0; i < kCmd.iCnt; ++i )
        {
            // Each slot gets a new SeGameAward before its fields are written.
            kCmd.kAwards[i] = new SeGameAward ();
            kCmd.kAwards[i].uPlayerID = ( uint ) PvpDataMgr.Instance.GetPlayerID ( i );

            if ( iWinCamp >= 0 )
            {
                // Players in the winning camp get iStar 1 and all others get 0.
                if ( iWinCamp == Logic.BeMain.KLogicMain.GetPlayerCamp ( i ) )
                {
                    kCmd.kAwards[i].iStar = 1;
                }
                else
                {
                    kCmd.kAwards[i].iStar = 0;
                }
            }
            else
            {
                // A negative iWinCamp means there is no winner, and each player's camp is encoded
                // instead. For example, camp 0 gives -1 and camp 1 gives -2.
                kCmd.kAwards[i].iStar = -1 - Logic.BeMain.KLogicMain.GetPlayerCamp ( i );
            }
        }

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 英雄技能使用次数
    /// </summary>
    /// <param name="iTimes"></param>
    public void SendHeroSkillUseTimes ( int iTimes )
    {
        SeCL_GameLog kCmd = new SeCL_GameLog ();

        kCmd.iHeroSkillUseCnt = iTimes;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 告诉服务器PVP载入完毕
    /// </summary>
    public void SendPvpLoadOk ()
    {
        SeCL_GameLoadOK kCmd = new SeCL_GameLoadOK ();

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// Fills only the first award entry, while iCnt takes iPlayerCnt as passed. iGold defaults to 0
    /// when it is not given.
    /// </summary>
    public void SendRewardProtocol ( int iPlayerCnt, uint uPlayerID, int iStar, uint uBarrierID, int iGold = 0 )
    {
        //战果汇报
        SeCL_GameEnd kCmd = new SeCL_GameEnd ();

        kCmd.iCnt = iPlayerCnt;
        kCmd.kAwards[0] = new SeGameAward ();
        kCmd.kAwards[0].uPlayerID = uPlayerID;
        kCmd.kAwards[0].iStar = iStar;
        kCmd.kAwards[0].iGold = iGold;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 学习英雄技能
    /// </summary>
    /// <param name="uHeroId"></param>
    /// <param name="iSkillDex"></param>
    public void SendHeroLearnSkill ( UInt32 uHeroId, int iSkillDex )
    {
        SeCL_HeroLearnSkill kCmd = new SeCL_HeroLearnSkill ();

        kCmd.uHeroID = uHeroId;
        kCmd.iSkillIndex = iSkillDex;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 解锁英雄技能
    /// </summary>
    /// <param name="uHeroId"></param>
    /// <param name="iSkillDex"></param>
    public void SendHeroLockSkill ( UInt32 uHeroId, int iSkillDex )
    {
        SeCL_HeroLockSkill kCmd = new SeCL_HeroLockSkill ();

        kCmd.uHeroID = uHeroId;
        kCmd.iSkillIndex = iSkillDex;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 遗忘英雄技能
    /// </summary>
    /// <param name="uHeroId"></param>
    public void SendHeroResetSkill ( UInt32 uHeroId )
    {
        SeCL_HeroResetSkill kCmd = new SeCL_HeroResetSkill ();

        kCmd.uHeroID = uHeroId;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 学习科技
    /// </summary>
    /// <param name="iID"></param>
    public void SendScienceLearn ( int iID )
    {
        SeCL_ScienceLearn kCmd = new SeCL_ScienceLearn ();

        kCmd.uScienceID = ( uint ) iID;

        NetWork.Instance.SendProtocol ( kCmd );
    }


    public void SendCancelMatching ()
    {
        SeCL_CancelMatching kCmd = new SeCL_CancelMatching ();

        NetWork.Instance.SendProtocol ( kCmd );
    }
    /// <summary>
    /// 查询全部科技数据
    /// </summary>
    public void SendQueryScienceData ()
    {
        SeCL_QueryScienceData kCmd = new SeCL_QueryScienceData ();

        NetWork.Instance.SendProtocol ( kCmd );
    }
    /// <summary>
    /// 查询全部炮塔数据
    /// </summary>

    public void SendQueryMagicData ()
    {
        SeCL_QueryMagicData kCmd = new SeCL_QueryMagicData ();

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 重制科技等级
    /// </summary>
    /// <param name="iID"></param>
    public void SendScienceReset ( int iID )
    {
        SeCL_ScienceReset kCmd = new SeCL_ScienceReset ();

        kCmd.uScienceID = ( uint ) iID;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// Identifies the player by the account ID and random code held in CharacterDataMgr. It is sent
    /// through SendProtocolImmediate rather than SendProtocol, then the debug text shows that a
    /// reconnect reply is awaited.
    /// </summary>
    public void SendSeCL_Relogin ()
    {
        SeCA_PlayerRelogin kCmd = new SeCA_PlayerRelogin ();

        kCmd.uAccountID = CharacterDataMgr.Instance.GetAccountID();
        kCmd.uRandCode = CharacterDataMgr.Instance.GetRandCode();

        NetWork.Instance.SendProtocolImmediate (kCmd);

        Singleton<ClientMain>.Instance.SetDebugText ( "等待重连回应！" );
        Log.Debug ( "SendSeCL_Relogin " + CharacterDataMgr.Instance.GetAccountID() + " " + CharacterDataMgr.Instance.GetRandCode() );
    }

    /// <summary>
    /// Like relogin, the heartbeat goes through SendProtocolImmediate.
    /// </summary>
    public void SendSeCL_HeartBeat ()
    {
        SeCL_HeartBeat kCmd = new SeCL_HeartBeat ();
        NetWork.Instance.SendProtocolImmediate(kCmd);
    }

    public void SendChatMessage ( Enum_Chat_Type type, string msg )
    {
        SeCL_Chat kCmd = new SeCL_Chat();
        // The chat type enum is stored in the command as a ushort.
        kCmd.uType = (ushort) type;
        kCmd.acMsg = msg;
        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// Addresses the recipient by account ID. SendPrivateByName does the same with a player name
    /// and a different command type.
    /// </summary>
    public void SendPrivateByID ( uint id, string msg )
    {
        SeCL_PrivateChat kCmd = new SeCL_PrivateChat ();
        kCmd.uAccountID = id;
        kCmd.acMsg = msg;
        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendPrivateByName ( string name, string msg )
    {
        SeCL_PrivateChatByName kCmd = new SeCL_PrivateChatByName ();
        kCmd.acName = name;
        kCmd.acMsg = msg;
        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 请求查看玩家信息
    /// </summary>
    /// <param name="iID"></param>
    public void SendCheckPlayerInfo ( uint iID )
    {
        SeCL_QueryPlayerInfo kCmd = new SeCL_QueryPlayerInfo ();
        kCmd.uAccountID = iID;
        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 請求好友列表
    /// </summary>
    public void SendQueryFriend ()
    {
        SeCS_QueryFriendList kCmd = new SeCS_QueryFriendList ();
        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendAddFriendByID ( uint iID )
    {
        SeCS_AddFriendByID kCmd = new SeCS_AddFriendByID ();
        kCmd.uAccountID = iID;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendAddFriendByName ( string name )
    {
        SeCS_AddFriendByName kCmd = new SeCS_AddFriendByName ();
        kCmd.acPlayerName = name;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendAddFriendResponse ( uint iId, ushort bAgree )
    {
        SeCS_AddFriendResponse kCmd = new SeCS_AddFriendResponse ();
        kCmd.uAccountID = iId;
        // bAgree is passed through unchanged as a ushort, not a bool.
        kCmd.bAgree = bAgree;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendDeleteFriend ( uint iID )
    {
        SeCS_DeleteFriend kCmd = new SeCS_DeleteFriend ();
        kCmd.uAccountID = iID;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendQueryPlayerByID ( uint id )
    {
        SeCS_QueryPlayerInfo kCmd = new SeCS_QueryPlayerInfo ();
        kCmd.uAccountID = id;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendQueryPlayerByName ( string name )
    {
        SeCS_QueryPlayerInfoByName kCmd = new SeCS_QueryPlayerInfoByName ();
        kCmd.acPlayerName = name;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendChallengeRequest ( uint id, SeGameInit kUnit )
    {
        SeCL_ChallengeRequest kCmd = new SeCL_ChallengeRequest ();
        kCmd.uAccountID = id;
        kCmd.kInitData = kUnit;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendChallengeCancel ( uint id )
    {
        SeCL_ChallengeCancel kCmd = new SeCL_ChallengeCancel ();
        kCmd.uAccountID = id;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// Joins by challenge ID rather than account ID, and carries this client's own SeGameInit.
    /// </summary>
    public void SendChallengeJoin ( uint challengeID, SeGameInit kUnit )
    {
        SeCL_ChallengeJoin kCmd = new SeCL_ChallengeJoin ();
        kCmd.uChallengeID = challengeID;
        kCmd.kInitData = kUnit;

        NetWork.Instance.SendProtocol ( kCmd );
    }


    public void SendDisAgreeChallenge ( uint challengeID )
    {
        SeCL_ChallengeReject kCmd = new SeCL_ChallengeReject ();
        kCmd.uChallengeID = challengeID;

        NetWork.Instance.SendProtocol ( kCmd );
    }


    public void SendQueryAllItem ()
    {
        SeCL_QueryAllItem kCmd = new SeCL_QueryAllItem ();

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendQueryAllHero ()
    {
        SeCL_QueryAllHero kCmd = new SeCL_QueryAllHero ();

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendQueryAllBarrier ()
    {
        SeCL_QueryAllBarrier kCmd = new SeCL_QueryAllBarrier ();

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void SendQueryAllLeague ()
    {
        SeCL_QueryAllLeague kCmd = new SeCL_QueryAllLeague ();
        NetWork.Instance.SendProtocol ( kCmd );
    }


    /// <summary>
    /// The GUID identifies the item instance, and icount is how many of it to sell.
    /// </summary>
    public void SendItemSell ( UInt64 uGUID, int icount )
    {
        SeCL_ItemSell kCmd = new SeCL_ItemSell ();

        kCmd.uItemGUID = uGUID;
        kCmd.iCount = icount;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void ComposeHero ( UInt32 uHeroID )
    {
        SeCL_ComposeHero kCmd = new SeCL_ComposeHero ();

        kCmd.uHeroID = uHeroID;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void StarUpHero ( UInt32 uHeroID )
    {
        SeCL_StarUpHero kCmd = new SeCL_StarUpHero ();

        kCmd.uHeroID = uHeroID;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    public void LevelUpHero ( UInt32 uHeroID )
    {
        SeCL_LevelUpHero kCmd = new SeCL_LevelUpHero ();

        kCmd.uHeroID = uHeroID;
        kCmd.uType = 1;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 伤害 0 生命上限 1
    /// </summary>
    /// <param name="uHeroID"></param>
    /// <param name="uEquipIndex"></param>
    public void LevelUpEquip ( UInt32 uHeroID, int uEquipIndex, bool UseZuanshi )
    {
        // The int equipment index is narrowed to UInt16. The bool becomes 1 for paying with
        // diamonds and 0 otherwise.
        SeCL_RefineHeroEquip kCmd = new SeCL_RefineHeroEquip ();

        kCmd.uHeroID = uHeroID;
        kCmd.uEquipIndex = (UInt16)uEquipIndex;
        kCmd.bUseDiamond = ( UseZuanshi == true ) ? ( UInt16 ) 1 : ( UInt16 ) 0;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    /// <summary>
    /// 解锁某项建筑物的功能
    /// </summary>
    /// <param name="id">建筑物的id</param>
    /// <param name="featureIndex">此建筑物功能序列表里的序列值</param>
    public void UnLockUnitFeature ( uint id, uint featureIndex )
    {
        SeCL_UnlockUnitFeature kCmd = new SeCL_UnlockUnitFeature ();

        kCmd.uUnitID = id;
        kCmd.iFeatureIndex = featureIndex;

        NetWork.Instance.SendProtocol ( kCmd );
    }
    /// <summary>
    /// 解锁建筑物
    /// </summary>
    /// <param name="id">建筑物的Id</param>
    public void UnLockUnit ( uint id )
    {
        // uType is left at the command's default. UnLockUnitByGem sends the same command with
        // uType set to 2.
        SeCL_UnlockUnit kCmd = new SeCL_UnlockUnit ();

        kCmd.uUnitID = id;

        NetWork.Instance.SendProtocol ( kCmd );
    }

    //钻石解锁建筑
    public void UnLockUnitByGem ( uint id )
    {
        SeCL_UnlockUnit kCmd = new SeCL_UnlockUnit ();

        kCmd.uUnitID = id;
        kCmd.uType = 2;

        NetWork.Instance.SendProtocol ( kCmd );
    }

}// end calss

/// <summary>
/// Base for every game state; each subclass sets GSType in its constructor. GameStateManager asks
/// TryLeaveState and TryEnterState before it calls LeaveState and EnterState. The default Try
/// methods return false, so a subclass that does not override them can never be switched to or away
/// from. All five states shown override both to return true.
/// </summary>
public abstract class CGameState
{
    public abstract void EnterState ( CGameState preState );
    public abstract void LeaveState ( CGameState nextState );
    public abstract void OnUpdate ( float deltaTime );

    /// <summary>
    /// Set by each subclass constructor and returned by GetStateType.
    /// </summary>
    protected GameStateType GSType;

    protected CGameState ()
    {

    }

    public virtual bool TryEnterState ( CGameState preState ) { return false; }
    public virtual bool TryLeaveState ( CGameState nextState ) { return false; }

    public virtual void OnFixedUpdate ( float deltaTime )
    {

    }
    public virtual void OnLateUpdate ( float deltaTime )
    {

    }

    public GameStateType GetStateType ()
    {
        return GSType;
    }

}

/// <summary>
/// 游戏状态管理器
/// </summary>
public class GameStateManager : Singleton<GameStateManager>
{
    /// <summary>
    /// Holds one object per state type, reused on every switch. Fields of a state therefore survive
    /// between visits unless its EnterState resets them.
    /// </summary>
    Dictionary<GameStateType, CGameState> m_StateMap = new Dictionary<GameStateType, CGameState> ();
    /// <summary>
    /// Stays null until the first successful SetActiveState.
    /// </summary>
    CGameState m_CurrentState = null;

    void Start ()
    {
    }

    // 游戏状态管理的更新
    public void OnUpdate ()
    {
        if ( null != m_CurrentState )
        {
            m_CurrentState.OnUpdate ( Time.deltaTime );
        }
    }

    // 每帧固定调用
    public void OnFixedUpdate ()
    {
        if ( null != m_CurrentState )
        {
            m_CurrentState.OnFixedUpdate ( Time.deltaTime );
        }
    }

    // 所有游戏状态更新完和逻辑渲染更新后执行
    public void OnLateUpdate ()
    {
        if ( null != m_CurrentState )
        {
            m_CurrentState.OnLateUpdate ( Time.deltaTime );
        }
    }


    /// <summary>
    /// Clear runs first, so calling Init again does not fail on duplicate keys. Instead it replaces
    /// every state object with a new one, while m_CurrentState is left as it was.
    /// </summary>
    public void Init ()
    {
        m_StateMap.Clear ();

		m_StateMap.Add(GameStateType.GST_Update, new UpdateState());
        m_StateMap.Add ( GameStateType.GST_LoadGameRes, new LoadGameResState () );
        m_StateMap.Add ( GameStateType.GST_Login, new LoginState () );
        m_StateMap.Add(GameStateType.GST_MainGame, new MainGameState());
        m_StateMap.Add ( GameStateType.GST_Name, new NameState () );
    }

    public CGameState GetCurrentState ()
    {
        return m_CurrentState;
    }

    /// <summary>
    /// Returns GST_NoType when no state is active.
    /// </summary>
    public GameStateType GetCurrentStateType ()
    {
        if ( m_CurrentState == null )
        {
            return GameStateType.GST_NoType;
        }

        return m_CurrentState.GetStateType ();
    }
    

    /// <summary>
    /// With an active state and a known target, both Try checks must pass; then the old state is
    /// left, replaced, and the new one entered. A type missing from the map switches to no state if
    /// the current state allows it. With no active state, the target must exist and accept a null
    /// predecessor. On false, m_CurrentState is unchanged. Asking for the type already active
    /// leaves and re-enters the same object.
    /// </summary>
    public bool SetActiveState ( GameStateType type )
    {
        if ( null != m_CurrentState )
        {
            CGameState next = null;
            if ( m_StateMap.TryGetValue ( type, out next ) )
            {
                // The && stops early, so the target's TryEnterState is not called when the current
                // state refuses to leave.
                if ( m_CurrentState.TryLeaveState ( next ) && next.TryEnterState ( m_CurrentState ) )
                {
                    m_CurrentState.LeaveState ( next );
                    m_CurrentState = next;
                    m_CurrentState.EnterState ( m_CurrentState );

                    return true;
                }
            }
            else
            {
                // An unknown type works as a shutdown: the current state is left toward null and
                // no state remains active.
                if ( m_CurrentState.TryLeaveState ( null ) )
                {
                    m_CurrentState.LeaveState ( null );
                    m_CurrentState = null;

                    return true;
                }
            }

            return false;
        }
        else
        {
            CGameState next = null;
            if ( m_StateMap.TryGetValue ( type, out next ) && next.TryEnterState ( null ) )
            {
                m_CurrentState = next;
                m_CurrentState.EnterState ( null );

                return true;
            }
        }

        return false;
    }

}


/// <summary>
/// EnterState starts the UI resource load and the table load, each with a callback that sets a
/// flag. OnUpdate polls the flags every frame. Once both are set, it initialises ClientMain and
/// switches to the login state.
/// </summary>
public class LoadGameResState : CGameState
{
    public LoadGameResState ()
    {
        GSType = GameStateType.GST_LoadGameRes;
    }

    bool m_bLoadResOK = false;
    bool m_bLoadTblOK = false;
    bool m_bGuideResOK = false;
    bool m_bLoadingGuideRes = false;

    public override void EnterState ( CGameState preState )
    {
        // Shows the update UI while loading; LeaveState hides it again.
        UpdateManager.instance.kAppUpdateUI.gameObject.SetActive ( true );

        // The flags are reset on each entry because the same object is reused from the map. This
        // happens before the loads start, so a callback that fires during UISourceInit or
        // StaticData.Init is not wiped out afterwards.
        m_bLoadResOK = false;
        m_bLoadTblOK = false;


        UISystem.Init ();
        CurFullMutexUIMar.Init ();

        PreResLoaded.Instance.UISourceInit ( UISourcesLoadOK );

        StaticData.Init ( ResTableLoadOK );
    }

    public override void LeaveState ( CGameState nextState )
    {
        UpdateManager.instance.kAppUpdateUI.gameObject.SetActive ( false );
        Log.Debug ( "LoginState Leave" );
    }

    public override void OnUpdate ( float deltaTime )
    {
        // Both loads must finish, in either order, before moving on.
        if ( m_bLoadResOK &&
            m_bLoadTblOK )
        {
            ClientMain.Instance.Init ();
            GameStateManager.Instance.SetActiveState ( GameStateType.GST_Login );
        }
    }

    public override bool TryEnterState ( CGameState preState )
    {
        return true;
    }

    public override bool TryLeaveState ( CGameState nextState )
    {
        return true;
    }

    public void UISourcesLoadOK ()
    {
        m_bLoadResOK = true;
    }

    public void ResTableLoadOK ()
    {
        m_bLoadTblOK = true;
    }


    public void GuideResOK ()
    {
        m_bGuideResOK = true;
    }
}

/// <summary>
/// Each frame, unless the app is paused, it runs ClientMain.Breath and the Lua manager's update.
/// The fixed and late hooks drive the Lua FixedUpdate and LateUpate the same way. The Lua manager
/// is checked for null on every call.
/// </summary>
public class LoginState : CGameState
{
    public LoginState ()
    {
        GSType = GameStateType.GST_Login;
    }


    public override void EnterState ( CGameState preState )
    {

    }

    public override void LeaveState ( CGameState nextState )
    {
        Log.Debug ( "LoginState Leave" );
    }

    public override void OnUpdate ( float deltaTime )
    {
        // 是否被暂停
        if ( true == ClientMain.Instance.BAppcationPause)
            return;

        ClientMain.Instance.Breath ();

        if ( LuaScriptMgr.Instance != null )
        {
            LuaScriptMgr.Instance.Update ();
        }
    }

    public override void OnFixedUpdate ( float deltaTime )
    {
        // 是否被暂停
        if ( true == ClientMain.Instance.BAppcationPause)
            return;

        if ( LuaScriptMgr.Instance != null )
        {
            LuaScriptMgr.Instance.FixedUpdate ();
        }
    }

    public override void OnLateUpdate ( float deltaTime )
    {
        // 是否被暂停
        if ( true == ClientMain.Instance.BAppcationPause)
            return;

        if ( LuaScriptMgr.Instance != null )
        {
            LuaScriptMgr.Instance.LateUpate ();
        }
    }

    public override bool TryEnterState ( CGameState preState )
    {
        return true;
    }

    public override bool TryLeaveState ( CGameState nextState )
    {
        return true;
    }
}

/// <summary>
/// Only logs when it is entered and left, and accepts every transition.
/// </summary>
public class MainGameState : CGameState
{
    public MainGameState ()
    {
        GSType = GameStateType.GST_MainGame;
    }

    public override void EnterState ( CGameState preState )
    {
        Log.Debug ( "MainGameState Enter" );
    }

    public override void LeaveState ( CGameState nextState )
    {
        Log.Debug ( "MainGameState Leave" );
    }

    public override void OnLateUpdate ( float deltaTime )
    {
    }

    public override void OnUpdate ( float deltaTime )
    {
    }

    public override bool TryEnterState ( CGameState preState )
    {
        return true;
    }

    public override bool TryLeaveState ( CGameState nextState )
    {
        return true;
    }
}

/// <summary>
/// Only logs when it is entered and left, and accepts every transition.
/// </summary>
public class NameState : CGameState
{
    public NameState ()
    {
        GSType = GameStateType.GST_Name;
    }

    public override void EnterState ( CGameState preState )
    {
        Log.Debug ( "NameState Enter" );
    }

    public override void LeaveState ( CGameState nextState )
    {
        Log.Debug ( "NameState Leave" );
    }

    public override void OnLateUpdate ( float deltaTime )
    {
    }

    public override void OnUpdate ( float deltaTime )
    {
    }

    public override bool TryEnterState ( CGameState preState )
    {
        return true;
    }

    public override bool TryLeaveState ( CGameState nextState )
    {
        return true;
    }
}
/// <summary>
/// 最开始的状态
/// </summary>
public class UpdateState : CGameState
{
    /// <summary>
    /// Starts the app update check on entry, then polls UpdateMain each frame until the update
    /// ends.
    /// </summary>
    public UpdateState ()
    {
        GSType = GameStateType.GST_Update;
    }

    // 进入准备更新状态
    public override void EnterState ( CGameState preState )
    {
		UpdateMain.Instance.CheckAppUpdateFirst();
    }

    public override void LeaveState ( CGameState nextState )
    {
        Log.Debug ( "UpdateState Leave" );
        
    }

    public override void OnUpdate ( float deltaTime )
    {
		// On the first frame endUpdate is true, it switches to GST_LoadGameRes. After that this
		// state is no longer current, so the switch is not repeated.
		if(UpdateMain.Instance.endUpdate)
		{
			GameStateManager.Instance.SetActiveState(GameStateType.GST_LoadGameRes);
		}
    }

    public override bool TryEnterState ( CGameState preState )
    {
        return true;
    }

    public override bool TryLeaveState ( CGameState nextState )
    {
        return true;
    }
}
