/*
 * Starts the client, runs its per-frame update and builds the start and end messages for battles.
 * Init keeps the scene and camera roots alive across scene loads, wires the logic core BeMain to
 * the client managers, initialises the manager singletons and then shows the login screens. Breath
 * advances GeTimer and reads input. It then updates networking and UI, and it updates battle logic
 * and rendering only while the UI is in the game state. SendSartGame chooses a PVE, PVP or
 * expedition request from ETownState and sets EGameState. PrepareClientRaceData and OnGameOver
 * later read EGameState to pick army lists and result codes. ClientUIComponents forwards calls
 * from the logic side to the battle UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Logic;
using Table;
using DG.Tweening;
using Client;
/// <summary>
/// ClientMain 客户端进入入口
/// </summary>
public class ClientMain : Singleton<ClientMain>
{
    /// <summary>
    /// Found under the UI root as "LbNetMsg" in InitBaseData. SetDebugText writes through it, so
    /// SetDebugText must not run before InitBaseData.
    /// </summary>
    private UILabel lbDebegText;
    public UIMain m_UIMain;
    /// <summary>
    /// Logic core, created in InitBaseData and recreated by StartGame when null, each time with the
    /// same client-side managers injected.
    /// </summary>
    public BeMain m_mLogic;
    /// <summary>
    /// Written by SendSartGame, and set to GS_TOWN by the ETownState setter. Read by
    /// PrepareClientRaceData and OnGameOver to choose the army source and the result encoding.
    /// </summary>
    private GameState eGameState;
    private TownState eTownState;
    public bool IsChallenge;
    private GameObject m_SceneRoot;
    private GameObject m_MainCameraRoot;
    public Enum_Challenge ChallengeType;
    private bool m_bAppcationPause;
    private int iCurCountTime;
    private int iUpdaeTime;

    public bool BAppcationPause
    {
        get
        {
            return m_bAppcationPause;
        }
        set
        {
            m_bAppcationPause = value;
        }
    }

    public UILabel LbDebegText
    {
        get
        {
            return lbDebegText;
        }
    }

    public int ICurCountTime
    {
        get
        {
            return iCurCountTime;
        }
        set
        {
            iCurCountTime = value;
        }
    }

    public GameObject GoSceneRoot
    {
        get
        {
            return m_SceneRoot;
        }
    }

    public void InitBaseData()
    {
        // Both roots are found by name and marked DontDestroyOnLoad, so they and their
        // AudioManager and CameraManager components, which Init fetches later, survive scene
        // loads.
        m_SceneRoot = GameObject.Find("SceneRoot");
        m_MainCameraRoot = GameObject.Find("MCamera");
        UnityEngine.Object.DontDestroyOnLoad(m_SceneRoot);
        UnityEngine.Object.DontDestroyOnLoad(m_MainCameraRoot);
        // The label must be found before SetDebugText, which writes the platform name into it on
        // the next line.
        lbDebegText = UISystem.FindChildInGameObject<UILabel>(UISystem.UIRootGameObject, "LbNetMsg");
        SetDebugText(Application.platform.ToString());
        m_UIMain = UISystem.UIRootGameObject.GetComponent<UIMain>();
        // BeMain receives itself as logic main, plus the Ge singletons, UIInteractiveEx and a new
        // ClientUIComponents, through which logic code reaches rendering, effects, units and the
        // battle UI.
        m_mLogic = new BeMain();
        m_mLogic.SetLogicMain(m_mLogic);
        m_mLogic.SetClientMain(GeMain.Instance);
        m_mLogic.SetClientEffectMgr(GeEffectMgr.Instance);
        m_mLogic.SetClientUnitMgr(GeUnitMgr.Instance);
        m_mLogic.SetClientUIInteractiveEx(UIInteractiveEx.Instance);
        m_mLogic.SetClientUIComponents(new ClientUIComponents());
        Singleton<LuaMain>.Instance.Init();
    }

    public void Init()
    {
        // InitBaseData must run first because later steps fetch components from m_SceneRoot and
        // m_MainCameraRoot, which it assigns. GoToLogin runs last, after every manager is
        // initialised.
        InitBaseData();
        Singleton<LoginSystem>.Instance.Init();
        CameraControlMgr.Instance.Initialization();
        m_SceneRoot.GetComponent<AudioManager>().Initialization();
        DataManager.Instance.Initialization();
        UIMain.Instance.Initialization();
        GuideManager.Instance.InitTable();
        ItemDataManager.initDetailDesc();
        SingletonBehaviourGO<LoadRealization>.Instance.Init();
        m_MainCameraRoot.GetComponent<CameraManager>().Init();
        UIModelMgr.Instance.Init();
        ShopDataMgr.Instance.Init();
        GoToLogin();
    }

    public void GoToLogin()
    {
        // Sets the login layout. The message box, speech and guide windows are hidden, and the
        // loading screen is shown, hidden again and has its logo turned off. The login UI, general
        // board and notice marquee are shown.
        UISystem.GetUI<MessageBoxUI>().Hide();
        UISystem.ShowUI<LoadingUI>();
        UISystem.GetUI<LoadingUI>().Hide();
        UISystem.GetUI<LoadingUI>().SetLogoVisible(false);
        UISystem.ShowUI<LogInUI>();
        UISystem.ShowUI<NewGeneralBoard>();
        UISystem.GetUI<UISpeak>().Hide();
        UISystem.GetUI<NewGuideUI>().Hide();
        UISystem.ShowUI<UINoticeMarquee>();
    }

    public void Breath()
    {
        // The timer and input advance on every call. Everything after the GetCanUpdate check is
        // skipped on frames the timer rejects, so input handling is not throttled with the rest.
        GeTimer.Instance.UpdateTime(Time.deltaTime);
        InputUpde(GeTimer.Instance.GetDeltaTime);
        if (!GeTimer.Instance.GetCanUpdate())
        {
            return;
        }
        GeTimer.Instance.UpdateFps();
        FighterSoundMgr.Instance.Update();
        NetWork.Instance.Update();
        // Battle steps run only in the game UI state and in this order: queued outgoing race
        // commands, queued incoming ones, logic, camera follow, then render, so the view draws the
        // state the logic just produced.
        if (UIMain.Instance.EUIState == UIMain.UIState.US_GAME)
        {
            GeMain.Instance.UpdateDelaySendRaceCmd(GeTimer.Instance.GetDeltaTime);
            GeMain.Instance.UpdateDelayRecvRaceCmd(GeTimer.Instance.GetDeltaTime);
            GeMain.Instance.UpdateLogic(GeTimer.Instance.GetDeltaTime);
            LevelCameraFollow.Instance.CameraFollowUpdate(GeTimer.Instance.GetDeltaTime);
            GeMain.Instance.UpdateRender(GeTimer.Instance.GetDeltaTime);
        }
        Singleton<NetWorkTimeDelay>.Instance.Breath();
        GuideManager.Instance.Breath();
        if (FighterView.Instance.GameUIInstance != null)
        {
            FighterView.Instance.GameUIInstance.GUpdate(GeTimer.Instance.GetDeltaTime);
        }
        // PVP matching only ticks while the player data UI exists and its PVP panel is active.
        if (UISystem.IsUIExist<PlayerDateUI>() && UISystem.GetUI<PlayerDateUI>().PvpInfo.activeSelf)
        {
            PvpMatchMgr.Instance.GUpdate(GeTimer.Instance.GetDeltaTime);
        }
        UnitPopMGR.Instance.Update();
        LuckDrawMgr.Instance.UpdateShowHint();
        UISystem.Breath();
        SingletonBehaviourGO<UpdateUI>.Instance.Breath();
        Singleton<LuaMain>.Instance.Update();
    }

    private void SoureExit()
    {
        Application.Quit();
    }

    //临时方案，用Shift+Q~R切换服务器IP
    private void SetNetIP()
    {
        // State不等于输入账户时，直接返回不处理
        if (UIMain.Instance.EUIState != UIMain.UIState.US_LOGIN)
        {
            return;
        }

        // Acts only on the login screen. Holding Left Shift while releasing Q, W, E or R selects
        // one of four IPLIST entries, checked in that order so one frame switches at most once.
        // The old value is captured first so IPChangeBox can compare against it, and the log
        // records the address that was in use before the switch.
        string ip_Pre = NetSend.Instance.IPCurrent.ToString();
        if (Input.GetKeyUp(KeyCode.Q) && Input.GetKey(KeyCode.LeftShift))
        {
            NetSend.Instance.IPCurrent = IPLIST.IP_TEST;
            IPChangeBox(ip_Pre);
            Log.Debug("服务器IP切换：" + ip_Pre);
        }
        else if (Input.GetKeyUp(KeyCode.W) && Input.GetKey(KeyCode.LeftShift))
        {
            NetSend.Instance.IPCurrent = IPLIST.IP_PRIVAVIA;
            IPChangeBox(ip_Pre);
            Log.Debug("服务器IP切换：" + ip_Pre);
        }
        else if (Input.GetKeyUp(KeyCode.E) && Input.GetKey(KeyCode.LeftShift))
        {
            NetSend.Instance.IPCurrent = IPLIST.IP_PAD;
            IPChangeBox(ip_Pre);
            Log.Debug("服务器IP切换：" + ip_Pre);
        }
        else if (Input.GetKeyUp(KeyCode.R) && Input.GetKey(KeyCode.LeftShift))
        {
            NetSend.Instance.IPCurrent = IPLIST.IP_IXRENIA;
            IPChangeBox(ip_Pre);
            Log.Debug("服务器IP切换：" + ip_Pre);
        }
    }
    //切换后IP未变时提示玩家
    private void IPChangeBox(string ip_Pre)
    {
        // Compares the string form of the new IPCurrent with the captured one. When they match,
        // for example Shift+Q while already on IP_TEST, a SAME_IP notice is shown.
        if (ip_Pre == NetSend.Instance.IPCurrent.ToString())
        {
            SysNoticeMgr.DoNotice(SysNotice.SAME_IP, null, false);
            return ;            
        }
    }
    private void ChangeServer()
    {
    }

    public GameObject ScCamera
    {
        get
        {
            // Pass-through to CameraManager, so it is valid only once that manager instance
            // exists.
            return CameraManager.Instance.goScCamera;
        }
    }
    private void InputUpde(int iDealTime)
    {
        // Town UI input is forwarded in every state except login, but not while the guide process
        // is running.
        if (UIMain.Instance.EUIState != UIMain.UIState.US_LOGIN)
        {
            // 新手引导过程中，不做摇杆操作
            if (UISystem.IsUIExist<TownUI>())
            {
                if (!GuideManager.Instance.IsInGuideProcess())
                {
                    UISystem.GetUI<TownUI>().InputUpdate();
                }
            }
        }
        SetNetIP();
        // Escape is ignored while a guide window or speech bubble is active. Otherwise, when the
        // SDK manager's OnQuit returns false, an OK/No exit notice is shown, and its confirm
        // callback quits through SoureExit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if ((UISystem.IsUIExist<NewGuideUI>() && UISystem.GetUI<NewGuideUI>().IsGuideActive()) ||
                (UISystem.IsUIExist<UISpeak>() && UISystem.GetUI<UISpeak>().IsSpeakActive()))
            {
                // 引导过程对话等，因为要屏蔽掉快捷方式，而这个窗口打开一般只是因为快捷方式，所以需要屏蔽
            }
            else if (!SDKManager.Instance.OnQuit())
            {
                SysNoticeMgr.DoExitNotice(SysNotice.OK_OR_NO, SoureExit, null, false);
            }
        }
		// Level chooser map scaling is polled on every frame while that UI exists.
		if (UISystem.IsUIExist<LevelChooseUI> ()) {
			UISystem.GetUI<LevelChooseUI> ().PveMapUI.MovileScale ();
		}
        // 引导第5步完成后，才可以拖拽相机
        if (!GuideManager.Instance.GetStepDone(5))
        {
            return;
        }

        // Camera drag is reached only once guide step 5 is done. The IP switch, Escape and
        // map-scale handling above still run before that.
        CameraControlMgr.Instance.CameraDragUpdate(iDealTime);
    }
    /// <summary>
    /// 进度状态
    /// </summary>
    public GameState EGameState
    {
        get
        {
            return eGameState;
        }
        set
        {
            eGameState = value;
        }
    }
    /// <summary>
    /// Because this setter resets EGameState to GS_TOWN, any caller that needs a battle state, such
    /// as SendSartGame, must set EGameState after setting ETownState.
    /// </summary>
    public TownState ETownState
    {
        set
        {
            // Setting a town state always forces the game state to GS_TOWN.
            EGameState = GameState.GS_TOWN;
            eTownState = value;
        }
        get
        {
            return eTownState;
        }
    }
    public void StartGame(GameObject go = null)
    {
        // GeMain is notified first. BeMain is then rebuilt if missing, with the same wiring as
        // InitBaseData but without the Lua init, and GameBegin runs before the music and the game
        // UI.
        GeMain.Instance.OnStartGame();

        if (m_mLogic == null)
        {
            m_mLogic = new BeMain();
            m_mLogic.SetLogicMain(m_mLogic);
            m_mLogic.SetClientMain(GeMain.Instance);
            m_mLogic.SetClientEffectMgr(GeEffectMgr.Instance);
            m_mLogic.SetClientUnitMgr(GeUnitMgr.Instance);
            m_mLogic.SetClientUIInteractiveEx(UIInteractiveEx.Instance);
            m_mLogic.SetClientUIComponents(new ClientUIComponents());
        }


        m_mLogic.GameBegin();
        // Level IDs above 2 are barrier IDs, and their map is found through the barrier's uMapID.
        // IDs of 2 and below are used directly as map IDs. For level 7 the music comes from the
        // map named by barrier 7; for level 1 it comes from map 1. A missing barrier or map skips
        // PlayBKSound.
        int iLevelID = LevelDataMgr.Instance.ICurLevelID;
        if(iLevelID > 2)
        {
            Table.Barrier barrier = StaticData.KBarrierTableInfo.Get((uint)iLevelID);
            if(null != barrier)
            {
                Table.Map map = StaticData.KMapTableInfo.Get((int)barrier.uMapID);
                if (null != map)
                {
                    string mapMusic = map.sMapMusic;
                    AudioManager.instance.PlayBKSound(mapMusic, true);
                }
            }
        }
        else
        {
            Table.Map map = StaticData.KMapTableInfo.Get(iLevelID);
            if (null != map)
            {
                string mapMusic = map.sMapMusic;
                AudioManager.instance.PlayBKSound(mapMusic, true);
            }
        }

        FighterView.Instance.ShowGameUI();
    }

    /// <summary>
    /// Send竞技场初始化数据
    /// </summary>
    internal SeGameInit PrepareClientRaceData()
    {
        // Builds the local player's start data. Army slots 0 to 2 are filled from the chosen list,
        // and slots past its end get -1, so a list [101, 205] gives [101, 205, -1]. Expedition
        // uses ExpeditionMgr's selection, the balanced PVP modes use PVPMatchUIDataMgr's, and
        // anything else uses ArmsDataMgr's.
        SeGameInit clientInfo = new SeGameInit();

        List<int> kSelectArmyList = null;

        // 埃克的大舞台使用远征兵种
        if (Singleton<ClientMain>.Instance.eGameState == GameState.GS_EXPEDION)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i < ExpeditionMgr.Instance.SelectArmsList.Count)
                {
                    clientInfo.iArmy[i] = ExpeditionMgr.Instance.SelectArmsList[i];
                }
                else
                {
                    clientInfo.iArmy[i] = -1;
                }
            }
        }
        else
        {
            // pvp或竞技场
            if (PVPMatchUIDataMgr.Instance.IsArmsBalPVP || PVPMatchUIDataMgr.Instance.IsPVPBanlance)
            {
                kSelectArmyList = PVPMatchUIDataMgr.Instance.SelectArmsList;
            }
            else
            {
                kSelectArmyList = ArmsDataMgr.Instance.SelectArmsList;
            }

            for (int i = 0; i < 3; i++)
            {
                if (i < kSelectArmyList.Count)
                {
                    clientInfo.iArmy[i] = kSelectArmyList[i];
                }
                else
                {
                    clientInfo.iArmy[i] = -1;
                }
            }
        }
       

        //英雄
        if (GameUIDataMgr.Instance.HeroInfo.HeroID == 0)
        {
            // A hero ID of 0 is replaced by the first unit table entry's ID and written back into
            // HeroInfo, so later readers see it too.
            GameUIDataMgr.Instance.HeroInfo.HeroID = (uint)StaticData.KUnitTableInfo.At(0).uID;
        }
        // In arms-balanced PVP the hero comes from BalPvpHeroID. While that is still 0 it is first
        // set to the player's current hero, and it keeps that value afterwards.
        if (PVPMatchUIDataMgr.Instance.IsArmsBalPVP)
        {
            if (PVPMatchUIDataMgr.Instance.BalPvpHeroID == 0)
            {
                PVPMatchUIDataMgr.Instance.BalPvpHeroID = GameUIDataMgr.Instance.HeroInfo.HeroID;
            }
            clientInfo.kHero.uHeroTypeID = PVPMatchUIDataMgr.Instance.BalPvpHeroID;
        }
        else
        {
            clientInfo.kHero.uHeroTypeID = GameUIDataMgr.Instance.HeroInfo.HeroID;
        }
        //魔法
        clientInfo.uMagicID = GameUIDataMgr.Instance.MagicData.uMagicID;
        //超级士兵
        clientInfo.uSuperID = GameUIDataMgr.Instance.SuperData.uUintID;
        clientInfo.uFriendID = 0;
        return clientInfo;
    }


    // 进游戏之前，增加的属性等数据，方便服务端记录录像回放用
    internal SeGamePlayerInfo PrepareRaceData()
    {
        // Wraps PrepareClientRaceData with player type 1, the local PVP ID and extra data for
        // replay. For each army slot j, the level, feature and rank come from PlayerUnitDataMgr
        // using the army ID in slot j.
        SeGamePlayerInfo playerInfo = new SeGamePlayerInfo();
        playerInfo.iPlayerType = 1;
        playerInfo.uPlayerID = GeMain.Instance.iPvpLocalID;
        playerInfo.kInitData = PrepareClientRaceData();
        for (int j = 0; j < playerInfo.kInitData.iArmy.Length; j++)
        {

            playerInfo.kAddedData.iArmyLevel[j] = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)playerInfo.kInitData.iArmy[j]);
            playerInfo.kAddedData.iArmyFeatures[j] = Singleton<PlayerUnitDataMgr>.Instance.GetUnitFeature((uint)playerInfo.kInitData.iArmy[j]);
            playerInfo.kAddedData.iArmyRank[j] = Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)playerInfo.kInitData.iArmy[j]);
        }
        // Each prop ID lands at the same index as its skill. A zero skill or one missing from the
        // table leaves that entry unset, while iPropCnt still counts the full Skills length.
        for (int j = 0; j < GameUIDataMgr.Instance.HeroInfo.Skills.Length; j++)
        {
            uint skill = GameUIDataMgr.Instance.HeroInfo.Skills[j];
            if (skill != 0)
            {
                Table.HeroEquip tab = StaticData.KHeroEquipTableInfo.Get(skill);
                if (tab != null)
                {
                    playerInfo.kAddedData.auPropID[j] = tab.uPropID;
                }
            }
        }

        playerInfo.kAddedData.iLevel = CharacterDataMgr.Instance.GetLevel();
        playerInfo.kAddedData.iPropCnt = GameUIDataMgr.Instance.HeroInfo.Skills.Length;
        playerInfo.kAddedData.iMagicLevel = CharacterMagicMgr.Instance.GetMagicLevelByID(playerInfo.kInitData.uMagicID);
        playerInfo.kAddedData.acPlayerName = CharacterDataMgr.Instance.GetName();
        // HeroInfo.Level is refreshed from CharacterHeroMgr for the hero in kInitData before being
        // copied, so the sent level matches the owned hero's data.
        if (GameUIDataMgr.Instance.HeroInfo.Level != CharacterHeroMgr.Instance.GetPlayerHeroByID(playerInfo.kInitData.kHero.uHeroTypeID).Level)
        {
            GameUIDataMgr.Instance.HeroInfo.Level = CharacterHeroMgr.Instance.GetPlayerHeroByID(playerInfo.kInitData.kHero.uHeroTypeID).Level;
        }
        playerInfo.kAddedData.iHeroLevel = GameUIDataMgr.Instance.HeroInfo.Level;
        playerInfo.kAddedData.iSuperLevel = GameUIDataMgr.Instance.SuperData.iLevel;
        // Relation props come from the hero rank table, keyed by HeroInfo.HeroID and then
        // HeroInfo.Rank. The dictionary indexer needs that rank to be present. aiRelationID is a
        // new array sized to the list.
        Dictionary<int, Table.HeroRank> heroRankData = StaticData.KHeroRankTableInfo.Get((int)GameUIDataMgr.Instance.HeroInfo.HeroID);
        List<uint> activePropID = heroRankData[GameUIDataMgr.Instance.HeroInfo.Rank].auRelationPropIDs;
        playerInfo.kAddedData.iRelationCnt = activePropID.Count;
        playerInfo.kAddedData.aiRelationID = new int[playerInfo.kAddedData.iRelationCnt];
        for (int j = 0; j < playerInfo.kAddedData.iRelationCnt; j++)
        {
            playerInfo.kAddedData.aiRelationID[j] = (int)activePropID[j];
        }
        return playerInfo;
    }

    public int GetRandHeroByUnlockDiamond()
    {
        // Picks a hero with probability weighted by iUnlockDiamond. With weights 10, 0 and 30 the
        // total is 40; a draw of 5 stops at the first hero and 25 at the third. The zero-weight
        // hero is never chosen, because the running sum does not grow at its entry. If every
        // weight is 0 the pick is uniform. A draw not below the total falls through and returns 0.
        int iSumUnlockDiamond = 0;
        for (int i = 0; i < StaticData.KHeroTableInfo.GetSize(); i++)
        {
            iSumUnlockDiamond += StaticData.KHeroTableInfo.At(i).iUnlockDiamond;
        }

        if (iSumUnlockDiamond == 0)
        {
            int iRand = Singleton<PvpDataMgr>.Instance.PvpRandom.RandInt(0, StaticData.KHeroTableInfo.GetSize());
            return StaticData.KHeroTableInfo.At(iRand).iHeroID;
        }

        int iNumber = Singleton<PvpDataMgr>.Instance.PvpRandom.RandInt(0, iSumUnlockDiamond + 1);
        int iTempSum = 0;

        for (int i = 0; i < StaticData.KHeroTableInfo.GetSize(); i++)
        {
            iTempSum += StaticData.KHeroTableInfo.At(i).iUnlockDiamond;
            if (iNumber < iTempSum)
            {
                return StaticData.KHeroTableInfo.At(i).iHeroID;
            }
        }

        return 0;
    }

    /// <summary>
    /// Send竞技场初始化数据
    /// </summary>
    internal SeGameInit PrepareClientRaceDataForAI(int iRobotId)
    {
        // Returns null when the robot ID is not in the table. Army types are copied in order from
        // the robot row, and a type of 0 becomes -1, the same empty marker PrepareClientRaceData
        // uses. The super unit is the local player's, not the robot's.
        Robot robot = StaticData.KRobotInfo.Get(iRobotId);
        if (null == robot)
        {
            return null;
        }

        SeGameInit clientInfo = new SeGameInit();

        int iIndex = 0;
        clientInfo.iArmy[iIndex++] = robot.uArmyType1;
        clientInfo.iArmy[iIndex++] = robot.uArmyType2;
        clientInfo.iArmy[iIndex++] = robot.uArmyType3;
        for (int i = 0; i < 3; i++)
        {
            if (clientInfo.iArmy[i] == 0)
            {
                clientInfo.iArmy[i] = -1;
            }
        }

        //英雄
        clientInfo.kHero.uHeroTypeID = (uint)robot.uHeroID;
        //魔法
        clientInfo.uMagicID = robot.uMagiceID;
        //超级士兵
        clientInfo.uSuperID = GameUIDataMgr.Instance.SuperData.uUintID;

        return clientInfo;
    }

    // 进游戏之前，增加的属性等数据，方便服务端记录录像回放用
    internal SeGamePlayerInfo PrepareRaceDataForAI(int iRobotId, int iPlayerArmyAvgLv)
    {
        // Uses player type 2 and the robot ID as the player ID, and fills the start data from the
        // robot table.
        SeGamePlayerInfo playerInfo = new SeGamePlayerInfo();
        playerInfo.iPlayerType = 2;
        playerInfo.uPlayerID = (uint)iRobotId;
        playerInfo.kInitData = PrepareClientRaceDataForAI(iRobotId);
        for (int j = 0; j < playerInfo.kInitData.iArmy.Length; j++)
        {
            // Each army level is iPlayerArmyAvgLv plus a PvpRandom RandInt(-3, 3) offset, floored
            // at 0, so an average of 2 with an offset of -3 gives max(-1, 0) = 0. Feature and rank
            // are fixed at 2 and 1.
            playerInfo.kAddedData.iArmyLevel[j] = Math.Max(iPlayerArmyAvgLv + Singleton<PvpDataMgr>.Instance.PvpRandom.RandInt(-3, 3), 0);
            playerInfo.kAddedData.iArmyFeatures[j] = 2;
            playerInfo.kAddedData.iArmyRank[j] = 1;
        }

        // The robot reports the local character's level, magic level 1 and a fixed name.
        playerInfo.kAddedData.iLevel = CharacterDataMgr.Instance.GetLevel();
        playerInfo.kAddedData.iMagicLevel = 1;
        playerInfo.kAddedData.acPlayerName = "电脑AI";
        return playerInfo;
    }
    // 发送请求开始游戏
    public void SendSartGame()
    {
        // GeMain is reset before any branch is taken. The branch is chosen from ETownState, and
        // each branch sets EGameState for the battle it starts.
        GeMain.Instance.Reset();
        // Guide levels start the barrier without the attempt check. Other barriers need
        // bBarrierCanStart(id, 1); when that fails a tip is shown and the method returns before
        // the persistence write and pool cleanup. On success EGameState becomes GS_PVE and a
        // PVE-start wait opens.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVE_CHOOSE)
        {
            uint uBarrierId = StaticData.KBarrierTableInfo.Get((uint)LevelDataMgr.Instance.ICurLevelID).uID;
            if (GuideManager.Instance.IsInGuideLevel())
            {
                LevelNetWork.Instance.SendSeCl_StartPVEGame(uBarrierId);
            }
            else if(MopUpDataMgr.Instance.bBarrierCanStart(uBarrierId, 1))
            {
                LevelNetWork.Instance.SendSeCl_StartPVEGame(uBarrierId);
            }
            else
            {
                TextTip.Instance.ShowTextTips("当前关卡剩余挑战次数不足，请等待次日刷新！！");
                return;
            }

            Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVE;
            UISystem.GetUI<WaitUI>().OpenWait(WaitUI.WaitType.WAIT_PVESTART, 60f);
        }
        else if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE ||
            Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_TEAM)
        {
            // ICurLevelID is set to the PVPType value and ArmsIntoUI is destroyed. The
            // join-matching request is sent only if StartMatch accepts; a rejection returns early,
            // as the PVE failure does.
            Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVP;
            Singleton<ClientMain>.Instance.m_UIMain.PvPButtonOnClick(null);

			Singleton<LevelDataMgr>.Instance.ICurLevelID = (int)Singleton<LevelDataMgr>.Instance.PVPType;
            UISystem.DestroyUI<ArmsIntoUI>();
            if (!PvpMatchMgr.Instance.StartMatch(Singleton<LevelDataMgr>.Instance.PVPType))
            {
                return;
            }

            SeCL_JoinMatching joinMatch = new SeCL_JoinMatching();
            joinMatch.uMatchID = (uint)Singleton<LevelDataMgr>.Instance.PVPType;
            joinMatch.kInitData = PrepareClientRaceData();
            NetWork.Instance.SendProtocol(joinMatch);
            PVPCmdDelay.Instance.JoinMatch();
        }
        // 埃克大舞台
        else if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)
        {
            // Expedition sends its current level map ID together with freshly built start data,
            // then sets GS_EXPEDION and opens the same wait as PVE.
            uint uCurrentLevelID = ExpeditionMgr.Instance.UCurrentLevelMapID;
            ExpeditionNetwork.Instance.SendStartGame(uCurrentLevelID, PrepareClientRaceData());
            Singleton<ClientMain>.Instance.EGameState = GameState.GS_EXPEDION;
            UISystem.GetUI<WaitUI>().OpenWait(WaitUI.WaitType.WAIT_PVESTART, 60f);
        }

        // Reached by every town state that did not return early, including states that match no
        // branch.
        Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_Arms);

        PoolManagerHG.RemoveAllObj();
    }

    public void EnterSecondLearnMap()
    {
        // Sets up the second teaching level. Cards and hero hits are disabled and frame triggers
        // are cleared before guide trigger 4 is added. The first owned hero is copied into
        // GameUIDataMgr, and the level ID and TS_PVE_CHOOSE are set. All UI is then cleared and
        // SendSartGame is called, which takes its PVE branch.
        BarrackEventMgr.FinishSecondLevel();
        GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);
        GeFrameTrigger.Instance.ClearFrameTrigger();

        GuideVariable.SetHeroState(Enum_HeroHitState.Enum_HeroUnEnable);
        GuideManager.Instance.AddFrameTrigger(4);
        
        if (Singleton<CharacterHeroMgr>.Instance.GetHeroCnt() > 0)
        {
            Singleton<GameUIDataMgr>.Instance.SetHeroInfo(Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0));
        }
        else
        {
            Log.Debug("新手关卡数据怎么会没有英雄呢");
        }

        Singleton<ArmsDataMgr>.Instance.SetSecondGuideInfo();
        Singleton<LevelDataMgr>.Instance.ICurLevelID = GameDefine.SECONDTEACHID;
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVE_CHOOSE;
        GeMain.Instance.eGameSubState = GeMain.GameSubState.GS_TEACH;
        UISystem.ClearAllUI();
        Singleton<ClientMain>.Instance.SendSartGame();
    }

    // 新手关卡直接开始
    public void NewPlayerLearMap()
    {
        // Follows the same sequence as EnterSecondLearnMap, but adds guide trigger 1, clears
        // ArmsDataMgr data, and skips FinishSecondLevel and SetSecondGuideInfo.
        GeFrameTrigger.Instance.ClearFrameTrigger();

        Singleton<ArmsDataMgr>.Instance.ClearData();

        GuideVariable.SetCardState(Enum_CardState.Enum_CardUnEnable);
        GuideVariable.SetHeroState(Enum_HeroHitState.Enum_HeroUnEnable);

        GuideManager.Instance.AddFrameTrigger(1);
        
        // 设置英雄
        if (Singleton<CharacterHeroMgr>.Instance.GetHeroCnt() > 0)
        {
            Singleton<GameUIDataMgr>.Instance.SetHeroInfo(Singleton<CharacterHeroMgr>.Instance.GetHeroDataByIndex(0));
        }
        else
        {
            Log.Debug("新手关卡数据怎么会没有英雄呢");
        }

        Singleton<LevelDataMgr>.Instance.ICurLevelID = GameDefine.ILEVELTEACHID;
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVE_CHOOSE;
        GeMain.Instance.eGameSubState = GeMain.GameSubState.GS_TEACH;
        UISystem.ClearAllUI();
        Singleton<ClientMain>.Instance.SendSartGame();
    }

    // 教学关卡完成后，切换到其它界面
    private void TeachLevelLoadOK()
    {
        // Unregisters itself on the first level-load callback, so the main UI's StartGame runs
        // once per registration.
        if (m_UIMain != null)
        {
            m_UIMain.StartGame();
        }
        DelegateM.RemoveLevelLoadOK(TeachLevelLoadOK);
    }

    public void ReturnPVPorPVE()
    {
        UISystem.ShowUI<LevelChooseUI>();
    }

    public void Send()
    {
        // Sends an SeCL_StartBarrier and a reward protocol with fixed arguments for every barrier
        // in the table. It then repeats the same pair for each ID collected in kLevelList, so each
        // barrier is sent twice, each time with freshly built start data.
        List<uint> kLevelList = new List<uint>();
        for (int i = 0; i < StaticData.KBarrierTableInfo.GetSize(); i++)
        {
            kLevelList.Add(StaticData.KBarrierTableInfo.At(i).uID);
            uint uBarrierID = StaticData.KBarrierTableInfo.At(i).uID;
            SeCL_StartBarrier startBarrier = new SeCL_StartBarrier();
            startBarrier.uBarrierID = uBarrierID;
            startBarrier.kInitData = Singleton<ClientMain>.Instance.PrepareClientRaceData();
            NetWork.Instance.SendProtocol(startBarrier);
            NetSend.Instance.SendRewardProtocol(1, GeMain.Instance.iPvpLocalID, 7, uBarrierID, 0);
        }

        for (int i = 0; i < kLevelList.Count; i++)
        {
            SeCL_StartBarrier startBarrier = new SeCL_StartBarrier();
            startBarrier.uBarrierID = kLevelList[i];
            startBarrier.kInitData = Singleton<ClientMain>.Instance.PrepareClientRaceData();
            NetWork.Instance.SendProtocol(startBarrier);
            NetSend.Instance.SendRewardProtocol(1, GeMain.Instance.iPvpLocalID, 7, kLevelList[i], 0);
        }
    }

    public void SetDebugText(string txt)
    {
        LbDebegText.text = txt;
    }

    public void PrePVPGameStart()
    {
        // PVPGameStart removes itself on its first call, so each PrePVPGameStart yields one
        // OnLoadEnd on the next level load.
        DelegateM.AddLevelLoadOK(PVPGameStart);
    }
    private void PVPGameStart()
    {
        DelegateM.RemoveLevelLoadOK(PVPGameStart);

        PVPLoading.Instance.OnLoadEnd();
    }

    public Vector2 ScreenPointRayWorld(float x, float y)
    {
        // Casts a ray from the main camera. The returned x is the ray point at a distance equal to
        // the scene camera's local y, and the returned z is the actual hit point. With no collider
        // hit the result is (0, 0), which looks the same as a real hit at the origin.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));

        RaycastHit hit;
        float iZ = CameraManager.Instance.goScCamera
            .gameObject.transform.localPosition.y;
        if (Physics.Raycast(ray, out hit))
        {
            return new Vector2(ray.GetPoint(iZ).x, ray.GetPoint(hit.distance).z);
        }

        return new Vector2(0, 0);
    }

    public void SetAllGameButtonCantClick(bool bCanClick)
    {
        // The argument is passed through unchanged, so true enables the game buttons. Does nothing
        // when no game UI exists.
        if (FighterView.Instance.GameUIInstance != null)
        {
            FighterView.Instance.GameUIInstance.bGameButtonCanClick = bCanClick;
        }
    }

    // 游戏结束
    public void GameOver(int iWinCamp)
    {
        // A win means iWinCamp equals the local player's camp. The result is written only when it
        // is not already GameSurrender, so a surrender is kept over the final outcome.
        if (iWinCamp == BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
        {
            if (LevelDataMgr.Instance.CurrentResultType != GAMERESULT.GameSurrender)
            {
                LevelDataMgr.Instance.CurrentResultType = GAMERESULT.GameWin;
            }
        }
        else
        {
            if (LevelDataMgr.Instance.CurrentResultType != GAMERESULT.GameSurrender)
            {
                LevelDataMgr.Instance.CurrentResultType = GAMERESULT.GameFailed;
            }
        }
    }

    public void OnGameOver(int iWinCamp)
    {
        // After GameOver and the hero skill count are sent, PVP sends either a give-up request or
        // an award request with a PVP-end wait. Every other mode resets magic and sends a reward
        // protocol whose result value depends on the mode.
        GameOver(iWinCamp);

        NetSend.Instance.SendHeroSkillUseTimes(
        BeMain.KLogicMain.ICurPlayerHeroSkillUseTimes);

        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
        {
            if ( LevelDataMgr.Instance.CurrentResultType == GAMERESULT.GameSurrender )
            {
                NetSend.Instance.SeCL_GiveUPGame();
            }
            else
            {
                NetSend.Instance.SendPVPGameAward(iWinCamp);
                UISystem.GetUI<WaitUI>().OpenWait(WaitUI.WaitType.WAIT_PVPEND, 60f);
            }
        }
        else
        {
            UIData.Instance.ResetMaigic();

            // 计算结果
            int iResult = 0;
            // A PVE win sets bit k for each IGetStar[k] equal to -1, so [-1, 3, -1] gives 1 | 4 =
            // 5; a loss gives 0. World boss sends IGetStar[0] unchanged. Other modes send 1 for a
            // win, -1 when iWinCamp is -1, and 0 otherwise.
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVE)
            {
                if (iWinCamp == BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
                {
                    if (GeMain.Instance.IGetStar[0] == -1)
                    {
                        iResult |= 1 << 0;
                    }
                    if (GeMain.Instance.IGetStar[1] == -1)
                    {
                        iResult |= 1 << 1;
                    }
                    if (GeMain.Instance.IGetStar[2] == -1)
                    {
                        iResult |= 1 << 2;
                    }
                }
                else
                {
                    iResult = 0;
                }
            }
            else if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_WORLDBOSS)
            {
                iResult = GeMain.Instance.IGetStar[0];
            }
            else
            {
                if (iWinCamp == BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
                {
                    iResult = 1;
                }
                else if (iWinCamp == -1) //平局
                {
                    iResult = -1;
                }
                else
                {
                    iResult = 0;
                }
            }
            // The same result is stored for the result UI. The level ID is the expedition map ID
            // in expedition mode and ICurLevelID otherwise, and the gold comes from the logic for
            // the local player index.
            BattleResultUITreasure.m_BattleResult = iResult;
            uint uLevelID = 0;
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_EXPEDION)
            {
                uLevelID = ExpeditionMgr.Instance.UCurrentLevelMapID;
            }
            else
            {
                uLevelID = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
            }
            int gold = BeMain.KLogicMain.GetAwardGold(GeMain.Instance.iPvPLocalIndex);
            NetSend.Instance.SendRewardProtocol(1, GeMain.Instance.iPvpLocalID, iResult, uLevelID, gold);
        }
    }
    // 游戏逻辑和UI之间 交互
    public class ClientUIComponents : IClientUIComponents
    {
        /// <summary>
        /// Adapter that BeMain receives in InitBaseData and StartGame. Each method forwards to
        /// FighterView's game UI, and the call is dropped when no game UI instance exists.
        /// </summary>
        public ClientUIComponents()
        {

        }
        // 更新 带兵量等
        public void UpdateUnitNum(int index, int nNum)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.UpdateUnitNum(index,nNum);
            }
        }

        // 更新 掉落物品 
        public void CreateDropModel(int iUnitTypeID, int iPlayerIndex)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.CreateDropModel(iUnitTypeID, iPlayerIndex);
            }
        }

        // 收兵币
        public void ShowGoldTween(int index)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.ShowGoldTween(index);
            }
        }

        // 显示兵币数
        public void SetGold()
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.SetGold();
            }
        }

        // 显示兵币动作
        public void AddGoldAction(int iNum, int iIndex, long iID, Logic.BeUnit kUnit, Logic.BeUnit kKillerUnit)
        {
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.AddGoldAction(iNum, iIndex, iID,kUnit,kKillerUnit);
            }
        }

        public void SetGoTaskActive(bool bShow)
        {            
            if (FighterView.Instance.GameUIInstance != null)
            {
                FighterView.Instance.GameUIInstance.SetGoTaskActive(bShow);
            }
        }
    }
}
