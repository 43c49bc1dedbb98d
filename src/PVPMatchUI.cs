/*
 * Drives the PVP matching screen. Initialization, run from FirstInit after the team's arms and
 * hero defaults are filled, finds the NGUI widgets and wires click handlers once. It then draws
 * three team slots from PVPMatchUIDataMgr, with TeamMatePlayer[0] as the captain's slot.
 * SetPlayerProp redraws a slot and stores the widgets it finds in shared fields such as m_QuitTeam
 * and m_TickPlayer, so code that uses those fields must run right after it. The button layout
 * depends on whether the local player leads a team of two or more, and the buttons start 1V1
 * matching, toggle team readiness, send room chat or open a kick/leave confirmation. Show, Hide
 * and OnDestroy keep the 3D model held by LoadModelMgr in step with the screen.
 */
using System;
using System.Collections.Generic;
using static Logic.StaticData;
using UnityEngine;

public class PVPMatchUI : UIBase
{
    #region 成员变量
    private List<UISprite> spPlusCard = new List<UISprite>();
    private UIButton m_Close_BTN;

    /// <summary>
    /// 战斗匹配按钮
    /// </summary>
    private UIButton m_PVP1V1;
    private UIButton m_PVP3V3;
    private UIButton m_BTN_Ready;
    private UIButton m_BTN_CancelPVP;
    /// <summary>
    /// Scratch references to the leave and kick buttons of whichever slot SetPlayerProp or
    /// SetPlayerTickState visited last; they are overwritten for every slot, so they point at the
    /// last slot drawn, not at a fixed one.
    /// </summary>
    private GameObject m_QuitTeam;
    private GameObject m_TickPlayer;
    private GameObject m_PVPRank;
    private UILabel m_PlayerNameLabel;
    public PlayerAddUI playerAddUI;
    /// <summary>
    /// Also per-slot scratch, reassigned on every SetPlayerProp or SetPlayerMateState call;
    /// PlayerIdentity below is the exception and is found once in Initialization.
    /// </summary>
    private GameObject PlayerInfo;
    private GameObject PlayerIcon;
    private GameObject PlayerNameLabel;
    private GameObject PlayerIdentity;
    /// <summary>
    /// Confirmation panel shared by kicking and leaving; both handlers activate it and call init
    /// with the tip text and an account id.
    /// </summary>
    private PVPTickExitConfig m_TickExitConfig;
    //玩家信息:
    private UILabel m_PVPExp;
    private UILabel m_TeamWinNum;
    /// <summary>
    /// Scratch label, reassigned to the current slot's ReadyState each time SetPlayerReadyState
    /// runs for a non-captain slot.
    /// </summary>
    private UILabel m_PreState;
    private UILabel m_BattleTpyeName;
    private UILabel m_WinTimeStreak;
    private UILabel m_BuffEffect;
    private GameObject m_Rankcount;
    private GameObject m_TeamWinTimes;
    private UIButton m_DetailBtn;
    //聊天系统:
    private UIButton m_SendBtn;
    private UIButton m_pvpHonor;
    private UIInput m_chatInput;
    private PVPChatText m_chatMrg;
    //PVP 玩法规则
    private GameObject m_pvpRule;
    private GameObject m_pvpRuleExit;

    private GameObject m_rankRecord;

    //PVP 加成勾选规则
    private GameObject rankHelpExit;
    //PVP 1v1无规则玩法
    private GameObject m_pvpRule2;
    private GameObject m_pvpRuleExit2;

    private Transform Captain_Playerinfo;
    private Transform Temamate1_Playerinfo;
    private Transform Temamate2_Playerinfo;
    private GameObject Addmate01;
    private GameObject Addmate02;
    private PVPFreeUnitUI m_PVPFreeUnitUI;
    /// <summary>
    /// Local ready flag; ClickReady flips it, and ReadyStatus writes the shown state back into it
    /// whenever the team has two or more players.
    /// </summary>
    private bool bReady = false;
    #endregion

    #region override implementation

    //初始化UI
    public override void Initialization()
    {
        // 根据策划需求，将商店里的 了解/匹配记录按钮 移动至 PVP 主界面
        {
            m_DetailBtn = FindChild<UIButton>("DetailBtn");
            m_pvpHonor = UISystem.FindChild<UIButton>(this.gameObject, "PVPMode/myRankCount/myPvP_Honor");
            m_rankRecord = UISystem.FindChild(this.gameObject, "PVPMode/myRankCount/RankRecord").gameObject;

            m_DetailBtn.ButtonSound = "UISound/SmallButton";

            UIEventListener.Get(m_pvpHonor.gameObject).onClick = ShowPVPHelpUI;

            UIEventListener.Get(m_DetailBtn.gameObject).onClick = ShowPVPRuleUI;

            //PVP排行榜
            UIEventListener.Get(m_rankRecord).onClick = ShowPvpRaceRecordUI;
        }

        m_Close_BTN = UISystem.FindChildInGameObject<UIButton>(gameObject, "BTN_Close");

        m_PVP1V1 = UISystem.FindChildInGameObject<UIButton>(gameObject, "BTN_PVP1V1");
        m_PVP1V1.ButtonSound = "UISound/BigButton";
        m_PVP3V3 = UISystem.FindChildInGameObject<UIButton>(gameObject, "BTN_PVP3V3");
        m_PVP3V3.ButtonSound = "UISound/BigButton";
        m_BTN_CancelPVP = UISystem.FindChildInGameObject<UIButton>(gameObject, "BTN_CancelPVP");
        m_BTN_CancelPVP.ButtonSound = "UISound/BigButton";
        m_BTN_Ready = UISystem.FindChildInGameObject<UIButton>(gameObject, "BTN_Ready");
        m_BTN_Ready.ButtonSound = "UISound/BigButton";

        m_PVPExp = UISystem.FindChildInGameObject<UILabel>(gameObject, "myCount");
        m_TeamWinNum = UISystem.FindChildInGameObject<UILabel>(gameObject, "teamCount");
        m_Rankcount = UISystem.FindChildInGameObject(gameObject, "teamRankCount");
        m_TeamWinTimes = UISystem.FindChildInGameObject(gameObject, "teamWinTimes");
        m_WinTimeStreak = UISystem.FindChildInGameObject<UILabel>(gameObject, "Wintimes");
        //规则UI
        m_pvpRule = UISystem.FindChildInGameObject(gameObject, "PVPRule");
        m_pvpRule2 = UISystem.FindChildInGameObject(gameObject, "PVPRule2");
        // The close buttons are searched inside each rule panel, because both panels contain a
        // child with the same name CloseBtn.
        m_pvpRuleExit = UISystem.FindChildInGameObject(m_pvpRule, "CloseBtn");
        m_pvpRuleExit2 = UISystem.FindChildInGameObject(m_pvpRule2, "CloseBtn");

        UIEventListener.Get(m_pvpRuleExit).onClick = ClosePvpRuleUI;
        UIEventListener.Get(m_pvpRuleExit2).onClick = ClosePvpRule2UI;

        m_PVPRank = FindChild("PVPRANK");
        m_BuffEffect = FindChild<UILabel>("BuffEffect");

        m_SendBtn = FindChild<UIButton>("SendBtn");
        m_SendBtn.ButtonSound = "UISound/BigButton";
        m_chatInput = FindChild<UIInput>("ChatInput");
        m_chatMrg = FindChild<PVPChatText>("Chat Area");
        m_TickExitConfig = FindChild<PVPTickExitConfig>("MakeSureBG");
        m_PlayerNameLabel = FindChild<UILabel>("PlayerNameLabel");

        UIEventListener.Get(m_PVP1V1.gameObject).onClick = ClickPVP1V1;
        UIEventListener.Get(m_PVP3V3.gameObject).onClick = ClickPVP3V3;
        UIEventListener.Get(m_BTN_Ready.gameObject).onClick = ClickReady;

        // Slot roots; only the two teammate roots get an AddMate invite button wired to
        // ShowPlayerAddUI, and the captain root gets none.
        Captain_Playerinfo = transform.FindChild("Captain_Info");
        Temamate1_Playerinfo = transform.FindChild("Temamate1_info");
        Temamate2_Playerinfo = transform.FindChild("Temamate2_info");

        Addmate01 = Temamate1_Playerinfo.FindChild("AddMate").gameObject;
        Addmate02 = Temamate2_Playerinfo.FindChild("AddMate").gameObject;

        m_BattleTpyeName = UISystem.FindChild<UILabel>(this.gameObject, "BattleTypeName");
        UIEventListener.Get(Addmate01.gameObject).onClick = ShowPlayerAddUI;
        UIEventListener.Get(Addmate02.gameObject).onClick = ShowPlayerAddUI;

        PlayerIdentity = UISystem.FindChildInGameObject(this.gameObject, "Identity");
        m_Close_BTN.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_Close_BTN.gameObject).onClick = CloseUI;
        UIEventListener.Get(m_SendBtn.gameObject).onClick = SendChatMessage;

        // The free-unit panel is initialized before the slots are drawn; its model is shown
        // further down once the layout is set.
        m_PVPFreeUnitUI = FindChild<PVPFreeUnitUI>("FreeUnit");
        m_PVPFreeUnitUI.Initialization();

        // Must follow the lookups above, since it writes to m_pvpHonor, m_BattleTpyeName, m_PVPExp
        // and m_WinTimeStreak.
        SetBattleState();

        // Removed again in OnDestroy; until then a DisConnectInGame broadcast cancels matching
        // through StopPvpMath.
        Messenger.AddListener("DisConnectInGame", StopPvpMath);

        //初始化队伍完成
        if (ClientMain.Instance.ETownState == TownState.TS_PVP_CHOOSE || PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 2)
        {
            // Solo path, taken while choosing or with fewer than two team players: team rank is
            // hidden, 1V1 is shown, and only the local player is drawn in slot 0 with captain
            // buttons; otherwise ReBuild draws all three slots from team data.
            m_Rankcount.SetActive(false);

            SetPVPBtnState(false, false);
            SetLocalPlayerProp(PVPMatchUIDataMgr.Instance.TeamMatePlayer[0]);
            SetBtnState(true);
        }
        else
        {
            ReBuild();
        }
        //显示模型
        if (m_PVPFreeUnitUI != null)
        {
            m_PVPFreeUnitUI.ShowModel();
        }
        //请求双倍时间
        Protocol.PVPMatchNetWork.Instance.QueryPvpDoubleTime();
    }

    void OnDestroy()
    {
        // Undoes what Initialization and Show set up: the model is reactivated for this UI type,
        // loading stops and the model is destroyed, the disconnect listener is removed and the
        // SetUnitInfoUI opened by Show is destroyed.
        SingletonBehaviourGO<LoadModelMgr>.Instance.SetModelActive(true, LoadModelMgr.LoadModelUIType.PVPMatchUI);
        SingletonBehaviourGO<LoadModelMgr>.Instance.StopLoad();
        SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();
        Messenger.RemoveListener("DisConnectInGame", StopPvpMath);
        UISystem.DestroyUI<SetUnitInfoUI>();
    }

    public void StopPvpMath()
    {
        // Handler for DisConnectInGame: cancels the pending match and closes the waiting screen
        // only if it is open.
        PvpMatchMgr.Instance.CancelMatch();
        if (UISystem.IsUIExist<PVPWaitingUI>())
        {
            UISystem.DestroyUI<PVPWaitingUI>();
        }
    }
    public override void Hide()
    {
        base.Hide();
        // Only the model is hidden here; Show makes it active again.
        SingletonBehaviourGO<LoadModelMgr>.Instance.SetModelActive(false, LoadModelMgr.LoadModelUIType.PVPMatchUI);
    }
    public override void Breath()
    {
        base.Breath();
    }
    #region Member Function

    //重新初始化队伍玩家
    public void ReBuild()
    {
        // Walks the three slot names; GetTeamPlayerFormTf maps a slot name to the account id
        // seated there, with 0 meaning empty. The local account is redrawn through
        // SetLocalPlayerProp, keeping its ready flag, and others from their DictTeamPlayers entry,
        // which must exist for any nonzero id.
        for (int i = 0; i < 3; i++)
        {
            // 玩家名字
            string PlayerRootName = PVPMatchUIDataMgr.Instance.TeamMatePlayer[i];
            // 玩家帐号 ID
            uint playeraccountid = PVPMatchUIDataMgr.Instance.GetTeamPlayerFormTf(PlayerRootName);

            if (playeraccountid == Singleton<CharacterDataMgr>.Instance.GetAccountID())
            {
                //本地玩家
                SetLocalPlayerProp(PlayerRootName, PVPMatchUIDataMgr.Instance.DictTeamPlayers[playeraccountid].PrepareState);
            }
            else if (playeraccountid > 0)
            {
                SetPlayerProp(PlayerRootName, PVPMatchUIDataMgr.Instance.DictTeamPlayers[playeraccountid]);
            }
            else
            {
                SetPlayerProp(PlayerRootName, null);
            }
        }
        // Runs after the loop because SetLocalPlayerProp always sets captain buttons; this
        // corrects them for a member.
        if (PVPMatchUIDataMgr.Instance.IsTeamCaptain())
        {
            //队长
            SetBtnState(true);
        }
        else
        {
            SetBtnState(false);
        }

        // With two or more players the town state becomes TS_PVP_TEAM, 1V1 is hidden and the team
        // rank and average win score are shown; a lone player gets the solo layout without rank.
        if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count > 1)
        {//初始化队伍，如果已在组队状态,取消倒计时自动开始战斗
            ClientMain.Instance.ETownState = TownState.TS_PVP_TEAM;
            SetPVPBtnState(true, true);

            //设置战队胜场积分
            SetTeamWinPt(PVPMatchUIDataMgr.Instance.CurAverageWinNum);
        }
        else
        {//未组队隐藏战队信息
            SetPVPBtnState(false);
        }
    }
    /// <summary>
    /// 设置武道会或者天梯
    /// </summary>
    private void SetBattleState()
    {
        //战斗类型
        if (PVPMatchUIDataMgr.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle)
        {
            // BalanceBattle reads the stats of PVPST_1V1 and any other type those of
            // NOBAL_PVPST_1V1; the title text follows the same choice, and the honor button is
            // hidden in both cases.
            m_pvpHonor.gameObject.SetActive(false);
            m_BattleTpyeName.text = "竞技场";
            m_PVPExp.text = Singleton<CharacterDataMgr>.Instance.GetPvpExp((int)LevelDataMgr.PVPTYPE.PVPST_1V1).ToString();
            // The win streak is the count followed by a unit suffix, so a streak of 3 shows as "3
            // 场".
            m_WinTimeStreak.text = Singleton<CharacterDataMgr>.Instance.GetPvpWinRow((int)LevelDataMgr.PVPTYPE.PVPST_1V1).ToString() + " 场";
        }
        else
        {
            m_BattleTpyeName.text = "武道会";
            m_pvpHonor.gameObject.SetActive(false);
            m_PVPExp.text = Singleton<CharacterDataMgr>.Instance.GetPvpExp((int)LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1).ToString();
            m_WinTimeStreak.text = Singleton<CharacterDataMgr>.Instance.GetPvpWinRow((int)LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1).ToString() + " 场";
        }
    }
    //设置玩家基本信息
    /// <summary>
    ///1 基本信息：名字
    ///2 队长信息：不显示请求，显示踢出按钮
    ///3 模型及技能信息
    ///4 准备状态
    /// </summary>
    /// <param name="playerRootName">玩家名字空间</param>
    /// <param name="tPlayerinfo">玩家信息</param>
    /// <param name="UnlockCard">解锁的上阵卡数量</param>
    public void SetPlayerProp(string playerRootName, TeamPlayerInfo tPlayerinfo, int UnlockCard = 0)
    {
        // transform.FindChild looks only among direct children (or a path), so playerRootName must
        // name a slot root under this UI; the widgets found next replace those kept from any slot
        // drawn earlier.
        Transform trPlayerRoot = transform.FindChild(playerRootName);
        //Reset 无玩家状态：
        PlayerInfo = UISystem.FindChildInGameObject(trPlayerRoot.gameObject, "PlayerInfo");
        PlayerNameLabel = UISystem.FindChildInGameObject(trPlayerRoot.gameObject, "PlayerName");
        m_QuitTeam = UISystem.FindChildInGameObject(trPlayerRoot.gameObject, "QuitTeam");
        m_QuitTeam.GetComponent<UIButton>().ButtonSound = "UISound/Icon";
        m_TickPlayer = UISystem.FindChildInGameObject(trPlayerRoot.gameObject, "Kickout");

        // Each call first resets the slot to name visible and leave/kick hidden; the branches
        // below turn on what applies.
        PlayerNameLabel.SetActive(true);
        m_QuitTeam.SetActive(false);
        if (m_TickPlayer != null)
        {
            m_TickPlayer.SetActive(false);
        }

        // An empty slot (no info, or no name) clears the name, hides kick and the ready label, and
        // shows the invite prompt only when the local player is captain.
        if (tPlayerinfo == null || string.IsNullOrEmpty(tPlayerinfo.acPlayerName))
        {
            //初始化玩家状态信息
            PlayerNameLabel.GetComponent<UILabel>().text = string.Empty;

            SetPlayerTickState(trPlayerRoot, false);

            SetPlayerReadyState(trPlayerRoot, false, false);

            if (PVPMatchUIDataMgr.Instance.IsTeamCaptain())
            {
                SetPlayerMateState(trPlayerRoot, true, false, false);
            }
            else
            {
                SetPlayerMateState(trPlayerRoot, false, false, false);
            }
        }
        else
        {
            //基本信息
            if (!string.IsNullOrEmpty(tPlayerinfo.acPlayerName))
            {
                PlayerNameLabel.GetComponent<UILabel>().text = tPlayerinfo.acPlayerName;
                if (PVPMatchUIDataMgr.Instance.IsTeamCaptain() && m_TickPlayer != null)
                {

                    UIEventListener.Get(m_TickPlayer).onClick = TickPlayerFromTeam;
                    m_TickPlayer.SetActive(true);

                    SetPlayerTickState(trPlayerRoot, true);
                }
                else if (m_TickPlayer != null)
                {
                    SetPlayerTickState(trPlayerRoot, false);
                }

                // A named player with kHero 0 gets the icon without invite plus the BarrackModing
                // marker, then returns early, so card sprites and the ready label keep whatever
                // state they had.
                if (tPlayerinfo.kHero == 0)
                {
                    SetPlayerMateState(trPlayerRoot, false, false);
                    setPlayerBarrackModing(trPlayerRoot, true);
                    return;
                }
            }

            //比如武斗会有5个上阵卡的情况，其它带解锁状态的情况
            int totalCount = 0;
            // A positive UnlockCard wins (SetLocalPlayerProp passes NeedCardNum); otherwise the
            // army list length decides, and 0 is used if the list is null.
            if (UnlockCard > 0)
            {
                totalCount = UnlockCard;
            }
            else if (tPlayerinfo.iArmysArray != null)
            {
                totalCount = tPlayerinfo.iArmysArray.Count;
            }
            // Slots from totalCount up to index 2 get their card sprite hidden and earlier ones shown;
            // with five unlocked cards all three are shown, and with an empty army list all three
            // card0..card2 are hidden.
            for (int i = 0; i < 3; i++)
            {
                UISprite spCard = UISystem.FindChildInGameObject(trPlayerRoot.gameObject, "card" + i).GetComponent<UISprite>();
                spCard.enabled = i < totalCount;
            }
            //早就规定，队长都有英雄，其它 pvp 才更新英雄和技能数据
            if (tPlayerinfo.kHero != 0)
            {
                // A hero hides the invite prompt, shows the icon and removes the BarrackModing
                // marker.
                SetPlayerMateState(trPlayerRoot, false, true, true);
                setPlayerBarrackModing(trPlayerRoot, false);
            }
            //準備狀態
            if (tPlayerinfo.PrepareState && playerRootName != PVPMatchUIDataMgr.Instance.TeamMatePlayer[0])
            {
                // Slot 0, the captain's, never gets a ready label; any other filled slot shows
                // ready or not ready from PrepareState.
                SetPlayerReadyState(trPlayerRoot, true, true);

            }
            else if (playerRootName != PVPMatchUIDataMgr.Instance.TeamMatePlayer[0])
            {
                SetPlayerReadyState(trPlayerRoot, false, true);
            }
        }
    }
    
    //成员变量赋值只能Show的时候才执行
    public override void Show()
    {
        base.Show();

        // The town state is reset to TS_PVP_CHOOSE every time the screen is shown.
        ClientMain.Instance.ETownState = TownState.TS_PVP_CHOOSE;
        //聊天
        UpdateChatTxt();
        //战力
        UISystem.ShowUI<SetUnitInfoUI>();
        // The unit info panel is given this object, a fixed position and a 0.9 scale; OnDestroy
        // destroys it again.
        UISystem.GetUI<SetUnitInfoUI>().Init(new Vector3(257f, -130f, 0f), new Vector3(0.90f, 0.90f, 0.90f),
            this.gameObject, SetUnitInfoUI.HandlerType.PVPMatch);
        //是否创建3D模型
        if (m_PVPFreeUnitUI != null && SingletonBehaviourGO<LoadModelMgr>.Instance.CurModel == null)
        {
            // Loads a model only when LoadModelMgr holds none, so showing again after
            // Initialization does not load a second one.
            m_PVPFreeUnitUI.ShowModel();
        }
        UISystem.GetUI<PlayerDateUI>().MoveHead(0);
        UISystem.GetUI<PlayerDateUI>().SetChatOnButtonActive(false);
        SingletonBehaviourGO<LoadModelMgr>.Instance.SetModelActive(true, LoadModelMgr.LoadModelUIType.PVPMatchUI);

        CompetiveGuideMgr.ShowCompetiveStory();
    }

    public static new string GetUIName_Impl()
    {
        // Static and declared new, hiding the base member of the same name; returns this screen's
        // resource path.
        return "PVPUI/SinglePVP";
    }

    //第一次创建界面
    public override void FirstInit(params object[] arg)
    {
        // Order matters: the team arms list and hero ids must be filled before Initialization
        // draws the local player from them.
        InitArmsIntoAndHero();
        Initialization();
        Init();
    }
    bool CompareWords(string msg)
    {
        // A newline is rejected first; otherwise each banned word is checked as a substring and
        // the first hit shows a tip and returns false. E.g. "ab\ncd" fails on the newline without
        // scanning the list, and an empty banned list accepts any single-line text.
        if (!msg.Contains("\n"))
        {
            for (int i = 0; i < Client.ChatData.LtBannedWords.Count; i++)
            {
                if (msg.Contains(Client.ChatData.LtBannedWords[i]))
                {
                    TextTip.Instance.ShowTextTips("包含非法字符，请重新输入");
                    return false;
                }
            }
        }
        else
        {
            TextTip.Instance.ShowTextTips("不能包含换行符");
            return false;
        }
        return true;
    }
    bool CheckAndSend(UIInput Iput)
    {
        string chatCnt = Iput.value;
        // Only the exact empty string is refused here; other text is passed to CompareWords, whose
        // verdict decides the result.
        if (chatCnt != string.Empty)
        {
            if (!CompareWords(chatCnt)) return false;
        }
        else
        {
            TextTip.Instance.ShowTextTips("先输入你想要说的话吧");
            return false;
        }
        return true;
    }
    /// <summary>
    /// 发送队伍聊天消息
    /// </summary>
    /// <param name="go"></param>
    void SendChatMessage(GameObject go)
    {
        // Team chat needs at least two team players; once the text passes the checks the input box
        // is emptied before the room message is sent.
        if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 2)
        {
            TextTip.Instance.ShowTextTips("你还没有加入队伍，不能在队伍中发言");
            return;
        }
        if (!CheckAndSend(m_chatInput))
        {
            return;
        }
        string strChatTxt = m_chatInput.value;
        m_chatInput.value = string.Empty;
        NetSend.Instance.SendChatMessage(Enum_Chat_Type.room, strChatTxt);
    }
    /// <summary>
    /// 更新聊天信息
    /// </summary>
    public void UpdateChatTxt()
    {
    }

    /// <summary>
    /// 关闭PVPUI
    /// </summary>
    /// <param name="go"></param>
    public void CloseUI(GameObject go)
    {
        // Alone, the team is cancelled on the server, MParaGraphs is cleared and the team info in
        // PlayerDateUI hidden; in a team, that info is shown with the current member count.
        if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 2)
        {
            Protocol.PVPMatchNetWork.Instance.SendTeamCancel();
            PVPMatchUIDataMgr.Instance.MParaGraphs.Clear();
            if (UISystem.IsUIExist<PlayerDateUI>())
            {
                UISystem.GetUI<PlayerDateUI>().SetTeamInfo(false);
            }
        }
        else
        {
            UISystem.GetUI<PlayerDateUI>().SetTeamInfo(true);
            UISystem.GetUI<PlayerDateUI>().SetTeamDes(PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count);
        }
        //退出匹配队伍
        UISystem.DestroyUI<PVPMatchUI>();

        // The method keeps running after this UI is destroyed; the town is shown again, and the
        // state is reset to TS_NONE only if it is still TS_PVP_CHOOSE, so TS_PVP_TEAM stays while
        // a team exists.
        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().Show();
            UISystem.GetUI<TownUI>().SetTownState(true);
        }

        if (ClientMain.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            ClientMain.Instance.ETownState = TownState.TS_NONE;
        }
    }
    //设置兵种
    void ShowArmsInto(GameObject go)
    {
        // Opens arms selection, hides this screen through TownUI and installs the PVP match
        // handler for the choose list.
        UISystem.ShowUI<ArmsIntoUI>();
        UISystem.GetUI<TownUI>().ShowPVPMatchUI(false);
        ArmsIntoUIData.Instance.SetChooseListHandler(PVPMatchChooseListHandler.Instance);
    }
    /// <summary>
    /// 队长踢出队员
    /// </summary>
    public void TickPlayerFromTeam(GameObject go)
    {
        // The kick button's parent is the slot root, whose name maps to the account id; the tip
        // wraps the player name in NGUI color tags. The exit type and the clicked button go into
        // static fields of PVPTickExitConfig before the panel is opened.
        Transform trPlayer = go.transform.parent;

        PVPTickExitConfig.gExitType = PVPTickExitConfig.EXITTEAMTYPE.TICK_PLAYER;
        PVPTickExitConfig.gRoot = go;
        // 玩家帐号 ID
        uint playeraccountid = PVPMatchUIDataMgr.Instance.GetTeamPlayerFormTf(trPlayer.name);
        string strTickTips = "[000000]你确定要将[FF0000]" + PVPMatchUIDataMgr.Instance.DictTeamPlayers[playeraccountid].acPlayerName + "[000000]移出队伍吗？";
        m_TickExitConfig.gameObject.SetActive(true);
        m_TickExitConfig.init(strTickTips, playeraccountid);
    }

    /// <summary>
    /// 队员退出队伍
    /// </summary>
    void ExitFromTeam(GameObject go)
    {
        // Uses the same panel as a kick, but with EXIT_PLAYER and account id 0 because the local
        // player is the one leaving.
        Transform trPlayer = go.transform.parent;
        PVPTickExitConfig.gExitType = PVPTickExitConfig.EXITTEAMTYPE.EXIT_PLAYER;
        PVPTickExitConfig.gRoot = go;
        string strTickTips = "[000000]你确定要退出队伍吗？";
        m_TickExitConfig.gameObject.SetActive(true);
        m_TickExitConfig.init(strTickTips, 0);
    }

    /// <summary>
    /// 队员退出队伍
    /// </summary>
    public void ExitFromTeam()
    {
        // Sends the team cancel, hides the match screen and empties both team collections;
        // SwithPVP(null) is called only when the game state is not GS_PVP.
        Protocol.PVPMatchNetWork.Instance.SendTeamCancel();
        //退出匹配队伍
        UISystem.GetUI<TownUI>().ShowPVPMatchUI(false);

        PVPMatchUIDataMgr.Instance.DictTeamPlayers.Clear();
        PVPMatchUIDataMgr.Instance.MParaGraphs.Clear();
        if (ClientMain.Instance.EGameState != GameState.GS_PVP)
        {
            //结算界面返回不用再次初始化
            UISystem.GetUI<TownUI>().SwithPVP(null);
        }
    }

    /// <summary>
    /// 规则UI关闭
    /// </summary>
    /// <param name="go"></param>
    private void ClosePvpRuleUI(GameObject go)
    {
        m_pvpRule.SetActive(false);
    }
    /// <summary>
    /// 规则2无规则玩法
    /// </summary>
    /// <param name="go"></param>
    private void ClosePvpRule2UI(GameObject go)
    {
        m_pvpRule2.SetActive(false);
    }

    /// <summary>
    /// 显示规则UI
    /// </summary>
    /// <param name="go"></param>
    private void ShowPVPRuleUI(GameObject go)
    {
        //BUG14334
        if (PVPMatchUIDataMgr.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle)
        {
            // Picks the rule panel by battle type: BalanceBattle opens PVPRule and any other type
            // PVPRule2.
            m_pvpRule.SetActive(true);
        }
        else
        {
            m_pvpRule2.SetActive(true);
        }
    }

    /// <summary>
    /// 显示PvP加成
    /// </summary>
    /// <param name="go"></param>
    private void ShowPVPHelpUI(GameObject go)
    {
        UISystem.ShowUI<PVPRankHelp>();
    }

    /// <summary>
    /// 显示Pvp比赛详情
    /// </summary>
    /// <param name="go"></param>
    private void ShowPvpRaceRecordUI(GameObject go)
    {
        UISystem.ShowUI<PvpRaceRecordUI>();
    }

    #region TeamPlayer

    /// <summary>
    /// 初始化队伍兵种和英雄
    /// </summary>
    void InitArmsIntoAndHero()
    {
        #region (联合BUG#14169)修复: 
        // A zero hero id falls back to the first KUnitTableInfo row, and a zero BalPvpHeroID then
        // copies that hero id.
        if (GameUIDataMgr.Instance.HeroInfo.HeroID == 0)
        {
            GameUIDataMgr.Instance.SetHeroTypeID((uint)KUnitTableInfo.At(0).uID);
        }

        if (PVPMatchUIDataMgr.Instance.BalPvpHeroID == 0)
        {
            //发送的时候,防止出错 2016.9.1
            PVPMatchUIDataMgr.Instance.BalPvpHeroID = GameUIDataMgr.Instance.HeroInfo.HeroID;
        } 
        #endregion


        //队伍兵种
        if (PVPMatchUIDataMgr.Instance.SelectArmsList.Count > 0)
        {//当队伍兵种初始化一次以后
            // The team arms list is copied from ArmsDataMgr only while empty; e.g. a selection [3,
            // 7, 9] is copied on the first call, and later changes in ArmsDataMgr are not picked
            // up here.
            return;
        }
        //玩家兵种信息
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count; i++)
        {
            int armsID = Singleton<ArmsDataMgr>.Instance.SelectArmsList[i];
            PVPMatchUIDataMgr.Instance.SelectArmsList.Add(armsID);
        }
    }
    /// <summary>
    /// 设置当前客户端玩家的信息
    /// </summary>
    /// <param name="PlayerRootName">玩家空间</param>
    public void SetLocalPlayerProp(string PlayerRootName, bool bPrepareState = false)
    {
        // Missing hero and magic are filled from the first owned hero and the first owned magic
        // before the local TeamPlayerInfo is built.
        Transform trPlayerRoot = transform.FindChild(PlayerRootName);
        int heroID = 0;
        uint magicID = 0;

        if (Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID == 0
            && Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0) != null)
        {
            //英雄
            Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID =
                (uint)KHeroTableInfo.Get((int)Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0).HeroID).iHeroID;

        }

        if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID == 0
            && Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0)
        {
            Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0));
        }
        magicID = Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID;

        //当前带入的兵种数量
        Singleton<ArmsDataMgr>.Instance.SetNeedCardNum();
        // SetNeedCardNum has just run, so NeedCardNum, passed below as UnlockCard, is current when
        // the card sprites are drawn.
        TeamPlayerInfo tPlayerInfo = new TeamPlayerInfo();
        //当是非数值竞技模式时
        if (!PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            // Normal mode uses ArmsDataMgr's selection and the global hero; IsArmsBalPVP uses the
            // PVP copy of the list and BalPvpHeroID.
            tPlayerInfo.iArmysArray = Singleton<ArmsDataMgr>.Instance.SelectArmsList;
            heroID = (int)Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID;
        }
        else
        {
            tPlayerInfo.iArmysArray = PVPMatchUIDataMgr.Instance.SelectArmsList;
            heroID = (int)PVPMatchUIDataMgr.Instance.BalPvpHeroID;
        }
        tPlayerInfo.acPlayerName = Singleton<CharacterDataMgr>.Instance.GetName();
        tPlayerInfo.kHero = heroID;
        tPlayerInfo.uMagicID = magicID;
        tPlayerInfo.iMagicLevel = Singleton<GameUIDataMgr>.Instance.MagicData.iLevel;
        tPlayerInfo.PrepareState = bPrepareState;
        // SetPlayerProp sets m_QuitTeam and m_TickPlayer to this slot's buttons, which the lines
        // after it rely on.
        SetPlayerProp(PlayerRootName, tPlayerInfo, Singleton<ArmsDataMgr>.Instance.NeedCardNum);

        //存储本地玩家信息
        if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.ContainsKey(Singleton<CharacterDataMgr>.Instance.GetAccountID()))
        {
            //玩家英雄ID
            PVPMatchUIDataMgr.Instance.DictTeamPlayers[Singleton<CharacterDataMgr>.Instance.GetAccountID()].kHero = heroID;

            //英雄技能ID
            PVPMatchUIDataMgr.Instance.DictTeamPlayers[Singleton<CharacterDataMgr>.Instance.GetAccountID()].uMagicID = magicID;

            //玩家名
            PVPMatchUIDataMgr.Instance.DictTeamPlayers[Singleton<CharacterDataMgr>.Instance.GetAccountID()].acPlayerName = Singleton<CharacterDataMgr>.Instance.GetName();

            //玩家兵种数组
            PVPMatchUIDataMgr.Instance.DictTeamPlayers[Singleton<CharacterDataMgr>.Instance.GetAccountID()].iArmysArray = tPlayerInfo.iArmysArray;
        }

        // The leave button shows only when teamed, which ReBuild marks by setting the town state
        // to TS_PVP_TEAM.
        if (ClientMain.Instance.ETownState == TownState.TS_PVP_TEAM)
        {   
            m_QuitTeam.SetActive(true);
        }

        // The leave listener is attached whether or not the button was made visible above.
        UIEventListener.Get(m_QuitTeam.gameObject).onClick = ExitFromTeam;
        // Hidden because SetPlayerProp shows the kick button on every named slot when the local
        // player is captain, the captain's own slot included.
        if (m_TickPlayer != null)
        {
            m_TickPlayer.SetActive(false);
        }
        // Always captain buttons here; ReBuild corrects this for a member afterward.
        SetBtnState(true);

        ReadyStatus(bPrepareState);
    }

    /// <summary>
    /// 设置踢出状态
    /// </summary>
    /// <param name="_bState">true 显示踢出按钮</param>
    public void SetPlayerTickState(Transform PlayerRoot, bool _bState)
    {
        // Points the shared m_TickPlayer at this slot's Kickout; the click listener is attached
        // only when showing.
        m_TickPlayer = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "Kickout");
        if (m_TickPlayer != null)
        {
            m_TickPlayer.SetActive(_bState);
        }

        if (_bState)
        {
            UIEventListener.Get(m_TickPlayer).onClick = TickPlayerFromTeam;
        }
    }
    /// <summary>
    /// 设置未知模型状态
    /// </summary>
    /// <param name="PlayerRoot">玩家根节点</param>
    /// <param name="bShow">显示未知信息状态</param>
    public void SetPlayerMateState(Transform PlayerRoot, bool bShow, bool bSkill, bool bIcon = true)
    {
        // bShow toggles the invite label and only the AddMate sprite's enabled flag; bIcon sets
        // the icon's active state.
        GameObject trInviteLabel = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "InviteLabel");
        GameObject trAddMate = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "AddMate");
        PlayerIcon = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "PlayerIcon");
        PlayerIcon.SetActive(bIcon);
        if (trInviteLabel != null)
        {
            trInviteLabel.SetActive(bShow);
        }
        if (trAddMate != null)
        {
            trAddMate.GetComponent<UISprite>().enabled = bShow;
        }
    }

    public void setPlayerBarrackModing(Transform PlayerRoot, bool bShow)
    {
        GameObject rootPivot = null;
        // Does nothing when the slot has no BarrackModing child.
        rootPivot = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "BarrackModing");
        if (rootPivot != null)
        {
            rootPivot.SetActive(bShow);
        }
    }

    /// <summary>
    /// 设置准备状态
    /// </summary>
    /// <param name="PlayerRoot">玩家根节点</param>
    /// <param name="bPrepare">为准备状态</param>
    public void SetPlayerReadyState(Transform PlayerRoot, bool bPrepare, bool bShow = true)
    {
        //队长是不需要知道准备状态
        if (PlayerRoot.name == PVPMatchUIDataMgr.Instance.TeamMatePlayer[0])
        {
            return;
        }
        // For non-captain slots the label's visibility follows bShow; the text is white when ready
        // and red otherwise.
        m_PreState = UISystem.FindChildInGameObject(PlayerRoot.gameObject, "ReadyState").GetComponent<UILabel>();
        if (m_PreState != null)
        {
            m_PreState.gameObject.SetActive(bShow);

            if (bPrepare)
            {
                m_PreState.text = "已准备";
                m_PreState.color = Color.white;
            }
            else
            {
                m_PreState.text = "未准备";
                m_PreState.color = Color.red;
            }
        }
    }
    /// <summary>
    /// 设置战斗按钮状态根据触发的玩家位置 true 队长 else 队员
    /// </summary>
    public void SetBtnState(bool _LeaderState)
    {
        // Captain: 1V1 on, Ready off, 3V3 left as it is; member: both match buttons off and Ready
        // on.
        if (_LeaderState)
        {
            m_PVP1V1.gameObject.SetActive(true);
            m_BTN_Ready.gameObject.SetActive(false);
        }
        else
        {
            m_PVP1V1.gameObject.SetActive(false);
            m_PVP3V3.gameObject.SetActive(false);
            m_BTN_Ready.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 设置战斗按钮状态根据是否加入战队
    /// </summary>
    public void SetPVPBtnState(bool bV1V2nable, bool bRank = false)
    {
        // true (teamed) hides 1V1, shows the identity marker and puts 3V3 at the second of two
        // fixed x positions, keeping y and z; bRank toggles the team rank block.
        if (!bV1V2nable)
        {
            m_PVP3V3.transform.localPosition = new Vector3(342.6963f, m_PVP3V3.transform.localPosition.y, m_PVP3V3.transform.localPosition.z);
        }
        else
        {
            m_PVP3V3.transform.localPosition = new Vector3(257.1963f, m_PVP3V3.transform.localPosition.y, m_PVP3V3.transform.localPosition.z);
        }
        m_PVP1V1.gameObject.SetActive(!bV1V2nable);
        m_Rankcount.SetActive(bRank);
        PlayerIdentity.SetActive(bV1V2nable);
    }
    void ClickReady(GameObject go)
    {
        // Readying needs the selected arms count to equal NeedCardNum; e.g. with 4 of 5 selected a
        // tip is shown and bReady stays false. Cancelling needs no check, and on either success
        // bReady is flipped and the button redrawn.
        if (!bReady)
        {
            if (Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count == Singleton<ArmsDataMgr>.Instance.NeedCardNum)
            {
                Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamReady(Singleton<ClientMain>.Instance.PrepareClientRaceData());
            }
            else
            {
                TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");
                return;
            }
        }
        else
        {
            Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamReadyCancel();
        }
        bReady = !bReady;
        ReadyStatus(bReady);
    }
    /// <summary>
    /// 显示准备状态
    /// </summary>
    /// <param name="bPrepare">Bprepare.</param>
    public void ReadyStatus(bool bPrepare)
    {
        //队伍人数为一时刻返回不换状态
        if (PVPMatchUIDataMgr.Instance.DictTeamPlayers.Count < 2) return;

        if (bPrepare)
        {
            // Both spriteName and normalSprite are set, so the button keeps its new look when NGUI
            // restores the normal state after hover or press.
            m_BTN_Ready.GetComponent<UISprite>().spriteName = "button_huang1_n";
            m_BTN_Ready.normalSprite = "button_huang1_n";
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().text = "取消准备";
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.5f, 0.37f, 0.02f);
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().spacingX = 0;
            bReady = true;
        }
        else
        {
            m_BTN_Ready.GetComponent<UISprite>().spriteName = "button_blue1_n";
            m_BTN_Ready.normalSprite = "button_blue1_n";
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().text = "准备";
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0f, 0.46f, 0.61f);
            m_BTN_Ready.transform.FindChild("Label").GetComponent<UILabel>().spacingX = 10;
            bReady = false;
        }
    }
    /// <summary>
    /// 3v3匹配Btn响应事件
    /// </summary>
    /// <param name="go"></param>
    /// 
    void ClickPVP3V3(GameObject go)
    {
        // Shows a not-open tip and starts no match.
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }
    /// <summary>
    /// 1V1匹配Btn响应事件
    /// </summary>
    /// <param name="go"></param>
    void ClickPVP1V1(GameObject go)
    {
        // Only with a full card set: PVPType follows the battle type (BalanceBattle to PVPST_1V1,
        // otherwise NOBAL_PVPST_1V1), the town state is set to TS_PVP_CHOOSE and SendSartGame is
        // called; otherwise a tip is shown. FinishCompetive runs in either case.
        if (Singleton<ArmsDataMgr>.Instance.IsCardFull())
        {
            if (PVPMatchUIDataMgr.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle)
            {
                Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_1V1;
            }
            else
            {
                Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1;
            }

            ClientMain.Instance.ETownState = TownState.TS_PVP_CHOOSE;
            ClientMain.Instance.SendSartGame();

        }
        else
        {
            TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");
        }
        CompetiveGuideMgr.FinishCompetive();
    }
    /// <summary>
    /// 显示玩家加成
    /// </summary>
    void ShowPlayerAddUI(GameObject go)
    {
        // playerAddUI is public and not looked up in Initialization, so it must already be
        // assigned when an AddMate button is clicked.
        playerAddUI.init();
        playerAddUI.SetVisable(true);
    }
    /// <summary>
    /// 设置战队积分
    /// </summary>
    /// <param name="winPt">Win pt.</param>
    private void SetTeamWinPt(int winPt)
    {
        m_TeamWinNum.text = winPt.ToString();
    }
    /// <summary>
    /// 关闭当前细节界面
    /// </summary>
    public void CancelCurPanel()
    {
        UISystem.DestroyUI<TreasureUI>();
    }

    public void OnQueryPvpDoubleTime(int iTime)
    {
        // Reply to the double-time query sent at the end of Initialization; a positive time shows
        // the buff effect, and this method only ever turns it on.
        if (iTime > 0)
        {
            m_BuffEffect.gameObject.SetActive(true);
        }
    }
    #endregion

    #endregion UIBase
    #endregion
}
