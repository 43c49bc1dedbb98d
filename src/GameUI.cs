/*
 * Runs the in-battle HUD. Init finds the child panels by hierarchy path, initializes them and
 * registers Messenger listeners. Show then calls Initialization to reset per-match state, fill the
 * three unit cards and load the hero preview model. GUpdate is called each tick with the elapsed
 * time and advances the sub-panels, the countdowns and the turn labels from ClientMain's logic
 * state. The seconds left in a turn come from game time minus the start wait, taken modulo the
 * turn length. Once the logic reports game over, GUpdate only forwards to the optional IGameUIEx
 * and clears the hit-blood bars, and OnDestroy removes the listeners that Init added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Logic;

/// <summary>
/// Public fields such as m_GameHeroUI, kBtnSkill, kGoTaskUI, mUpdateGold, Eff and m_TurnLabel1v1
/// are never looked up by this class. Init and Initialization call methods on them directly, so
/// they must already be assigned before Show runs.
/// </summary>
public class GameUI : UIBase,Logic.IClientUIComponents{
    private FinalTurnInfo m_FinalTurnUI;    //最终回合UI
    public FinalTurnInfo kFinalTurnUI { get { return m_FinalTurnUI; } }

    private OccupyDesUI m_kOccupyDesUI;                 //占地盘的出现提示
    public OccupyDesUI kOccupyDesUI { get { return m_kOccupyDesUI; } }

    private FriendSupportArm m_kFrienSupportArm;        //好友支援
    public FriendSupportArm kFrienSupportArm { get { return m_kFrienSupportArm; } }
 
    private PvpPing m_kPvpPing;                         //PVP双人延迟

    private SuperArm m_kSuperArm;                       //超级兵
    public SuperArm kSuperArm { get { return m_kSuperArm; } }

    /// <summary>
    /// One-shot latch. GUpdate enters the final-turn presentation only while this is false and sets
    /// it to true right after, so the camera and board switch happens once per match.
    /// </summary>
    private bool setFinalTurnCamerPos = false;          //设置摄像头到指定的位置
    public bool SetFinalTurnCamerPos { get { return setFinalTurnCamerPos; } set { setFinalTurnCamerPos = value; } }

    HitBlood m_kHitBlood = null;                        //血条

    public HitBlood kHitBlood { get { return m_kHitBlood; } set { m_kHitBlood = value; } }

    public GameAssistSys m_GameAssistSys;

    UISystemNotice m_UISystemNotice = null;
    public UISystemNotice kUISystemNotice { get { return m_UISystemNotice; } set { m_UISystemNotice = value; } }

    GameSingleInfo m_1V1BoardInfo;
    Game3V3Board m_3V3BoardInfo;
    KillRewardUI m_KillRewardUI;
    GameScience m_GameScienceUI;
    GameBehave m_GameBehaveUI;
    GameGuideUI m_GuideUI;
    public GameGuideUI GuideUI
    {
        get { return m_GuideUI; }
    }

    FlyEffect m_TimeGuide;
    UILabel m_TimeGuideLb;
    FlyEffect m_MoneyGuide;

    public GameObject GoEnvironment { get { return goEnvironment; } set { goEnvironment = value; } }
    public TweenPosition[] FinalBattleTween;
    public GameObject Hero_Go { get { return m_Hero_go; } set { m_Hero_go = value; } }

    public WarUnitCenter m_CreateUnit;
    public WarUnitCenter CreateUnit { get { return m_CreateUnit; } }

    MagicTip m_MagicTip;
    public MagicTip MagicTip { get { return m_MagicTip; } set { m_MagicTip = value; } }
    UILabel lbTurnTimeTop;                //回合数文本
    public UILabel m_TurnLabel1v1;          //回合数文本
    public UpdateGold mUpdateGold;
    public UpdateGold m_UpdateGold { get { return mUpdateGold; } }
    UpgradeGoldUI m_UpgradeGoldUI;

    public GameHeroUI m_GameHeroUI;
    public BureauHero mHero;

    public BureauSkill kBtnSkill;

    UILabel goGoSprite;                   //第一回合出现的go动画

    public GoTaskUI kGoTaskUI;
    public GameObject goGoldTween;

    public UIAtlas atGoldNum;
    public ParticleSystem Eff;

    public UILabel m_kBossDamage;

    UILabel m_lastFattle;                //大战开始动画

    public bool bShowTopBlood = false;

    /// <summary>
    /// Initialization sets this back to true. GUpdate sets it to false once the current turn passes
    /// the maximum turn.
    /// </summary>
    public bool bGameButtonCanClick = true;  //整个游戏过程中是否能点击,为了引导做这样一个变量(游戏结束视为不能点击)

    bool bArmsCardEnabled = true;  //引导过程中可点卡片
    public bool BArmsCardEnabled
    {
        get { return bArmsCardEnabled; }
        set { bArmsCardEnabled = value; }
    }

    /// <summary>
    /// Both starting values of 100 can never equal a countdown value actually passed in (3..1
    /// before the start, 10 or less for the final battle), so the first real value is never skipped
    /// as a duplicate. Init resets them for the same reason.
    /// </summary>
    private int m_iFirstTurnWillBeginTime = 100;    //第一回合倒计时 表现倒计时3.2.1
    private int m_iLastFightWillBeginTime = 100;    //大作战倒计时 表现倒计时3.2.1

    bool bisFirstTrun = true;     //是否第一次进入游戏第一回合

    /// <summary>
    /// Set only by SetMiddleTime and never cleared here. While it is true, UpdateTimerAction shows
    /// the elapsed time as mm:ss in place of the seconds left in the turn.
    /// </summary>
    bool bTimeShow = false;

    /// <summary>
    /// These are templates copied from the TweenRotation components on ExitBtnBG during Init.
    /// OnExitGameBtnClick clones their settings onto ExitPosition each time it is clicked.
    /// </summary>
    List<TweenRotation> m_ExitTween = new List<TweenRotation>();
    UILabel m_LeftTime_lb = null;

    UISprite m_BbackLeft = null;
    UISprite m_BbackRight = null;

    GamePvpBuilding m_PvpBuildInfo;

    UISprite lastFight;

    TurnEnemy m_TurnEnemyUI;
    /// <summary>
    /// Holds the turn whose next-enemy preview is still due. UpdateNextTurnEnemy moves it to the
    /// current turn plus one after showing a preview, so each turn's preview fires at most once.
    /// </summary>
    int iTrun = 0;

    public static string GetUIName_Impl()
    {
        return "GameUI/GameUI";
    }

    private GameObject m_kExit_Btn;
    private GameObject m_ExitTweenGo;
    private GameObject m_Hero_go;
    private TweenPosition m_Animatior = null;
    private bool m_bCartoonEnd = false;
    private bool m_bCurtainEnd = false;
    private bool m_bRewardResult = false;

    private bool m_bStartAssistUpdate = false;

    /// <summary>
    /// Called every GUpdate, including after game over. It does nothing until the game ends, then
    /// plays the SP_TopContainer position tween forward exactly once, because m_bAnimatorPlay stays
    /// true afterwards.
    /// </summary>
    private void UpdateCartoon()
    {
        if (m_Animatior == null)   //1.已经播放过过场动画了 2.动画组件丢失了
            return;

        if (!IsGameOver())
            return;


        if (!m_bAnimatorPlay)
        {
            m_bAnimatorPlay = true;
            m_Animatior.PlayForward();
            return;
        }

    }

    /// <summary>
    /// Only delegates to Init, where all of the setup lives.
    /// </summary>
    [MessengerCallback(Message = "UpdateUnit")]
    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    /// <summary>
    /// The results of most FindChild calls below are used without a null check. These paths and
    /// component types must therefore match the prefab hierarchy, or Init throws partway through
    /// and leaves the later panels uninitialized.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        // The two guide fly effects may be missing. The Show and Hide guide methods check them for
        // null before use.
        m_TimeGuide = UISystem.FindChild<FlyEffect>(gameObject, "SP_TopContainer/Panel/SP_Top/TransForm/Topbg/timeGuide");
        m_TimeGuideLb = UISystem.FindChild<UILabel>(gameObject, "SP_TopContainer/Panel/SP_Top/TransForm/Topbg/timeGuide/timeGuideLabel");
        m_MoneyGuide = UISystem.FindChild<FlyEffect>(gameObject, "GoldTween/moneyGuide");

        //最终回合
        m_FinalTurnUI = UISystem.FindChild<FinalTurnInfo>(gameObject,"SP_TopContainer/Panel/SP_Top/TopFinalInfo");
        m_FinalTurnUI.Initialization();

        //占地盘出现的提示
        m_kOccupyDesUI = UISystem.FindChild<OccupyDesUI>(gameObject, "OccupyDes");
        m_kOccupyDesUI.Initialization();

        //pvp延迟
        m_kPvpPing = UISystem.FindChild<PvpPing>(gameObject, "SP_TopContainer/Panel/TaskPanel/PingLabel");
        m_kPvpPing.Initialization();

        m_kFrienSupportArm = UISystem.FindChild<FriendSupportArm>(gameObject, "BottomContainer/Go_UI_Bottom/FriendArmBtn");
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
        {//pvp没有
            m_kFrienSupportArm.gameObject.SetActive(false);
        }
        else
        {//非pvp没有 now 
            m_kFrienSupportArm.gameObject.SetActive(false);
        }

        m_kFrienSupportArm.Initialization();

        // The bottom container is kept so UpdateICurTurn can hide the whole bottom bar when the
        // final battle starts.
        widget = FindChild<UIWidget>("BottomContainer");
        widget.ResetAndUpdateAnchors();
        m_1V1BoardInfo = UISystem.FindChild<GameSingleInfo>(gameObject, "SP_TopContainer/Panel/Go_PVP1V1");
        m_1V1BoardInfo.Init();

        // HitBlood is added as a new component at runtime, not taken from the prefab. GUpdate
        // refreshes it every tick and clears it after game over.
        m_kHitBlood = gameObject.AddComponent<HitBlood>();
        if (m_kHitBlood != null)
        {
            m_kHitBlood.Init();
        }
        m_GameAssistSys = UISystem.FindChild(gameObject, "AssistTips").gameObject.AddComponent<GameAssistSys>();

        m_GameAssistSys.Init();

        m_UISystemNotice = UISystem.FindChild(gameObject, "GameNoticeUI").gameObject.GetComponent<UISystemNotice>();
        m_UISystemNotice.Initialization();

        m_GameScienceUI = UISystem.FindChild<GameScience>(gameObject, "SciencePanel");
        m_GameScienceUI.GetComponent<UIWidget>().ResetAndUpdateAnchors();
        m_GameScienceUI.Init();
        // Visibility comes from the guide state, but the panel is set non-interactive a few lines
        // below. It becomes usable only when the first-turn GO tween finishes in
        // ShowFirstTurnBegin.
        SetScienceVisible(GuideManager.Instance.IsScienceShow());

        m_GuideUI = UISystem.FindChild<GameGuideUI>(gameObject, "GuideUI");
        m_GuideUI.Init();
        m_GuideUI.gameObject.SetActive(true);

        m_GameScienceUI.SetEnable(false);

        m_UpgradeGoldUI = UISystem.FindChild<UpgradeGoldUI>(gameObject, "SP_TopContainer/Panel/goldPanel/UpgradeGold");
        m_UpgradeGoldUI.Initialization();

        m_3V3BoardInfo = UISystem.FindChild<Game3V3Board>(gameObject, "SP_TopContainer/Panel/Go_PVPPLayer");
        m_3V3BoardInfo.Init();

        m_PvpBuildInfo = UISystem.FindChild<GamePvpBuilding>(gameObject, "SP_TopContainer/Panel/GoPVPBuilding");
        m_PvpBuildInfo.Init();

        m_GameBehaveUI = gameObject.GetComponent<GameBehave>();
        m_GameBehaveUI.Init();

        m_KillRewardUI = UISystem.FindChild<KillRewardUI>(gameObject, "KillRewardsPanel");
        m_KillRewardUI.Init();

        // This top-container tween is the game-over slide that UpdateCartoon plays once.
        m_Animatior = FindChild<TweenPosition>("SP_TopContainer");
        m_CreateUnit = this.FindChild<WarUnitCenter>("ArmsContainer");
        m_CreateUnit.Initialization();


        m_TurnEnemyUI = this.FindChild<TurnEnemy>("TurnEnemy");
        m_TurnEnemyUI.Init();

        m_kBossDamage = this.FindChild<UILabel>("BossDamage");
        m_kBossDamage.gameObject.SetActive(false);
        m_lastFattle = this.FindChild<UILabel>("lastFattle");
        lbTurnTimeTop = this.FindChild<UILabel>("LB_Time_Top");
        lastFight = this.FindChild<UISprite>("lastFight");
        // Resets the duplicate guards so the countdowns animate again if Init runs a second time.
        m_iFirstTurnWillBeginTime = 100;
        m_iLastFightWillBeginTime = 100;

        goGoSprite = this.FindChild<UILabel>("GoSprite");

        // The coin-hit effect starts hidden. PlayEndGoldTween turns it on when a flying coin
        // arrives.
        goldEff = FindChild("FX_UIjinbihit01");
        goldEff.SetActive(false);
        goGold = FindChild("FX_UIjinbi");
        goBgTween = FindChild<TweenAlpha>("BgTween");


        m_ExitTweenGo = FindChild("ExitPosition");
        m_kExit_Btn = FindChild("ExitBtn");
        m_kExit_Btn.GetComponent<AudioUIPlay>().AddClip("UISound/BigButton");

        UIEventListener.Get(m_kExit_Btn).onClick = OnExitGameBtnClick;
        GameObject tweenGo = FindChild("ExitBtnBG");
        TweenRotation[] tweens = tweenGo.GetComponents<TweenRotation>();
        // Keeps every TweenRotation on ExitBtnBG as a template. The click handler rebuilds the
        // exit animation from these, so editing ExitBtnBG's tweens changes that animation.
        for (int i = 0; i < tweens.Length; i++)
        {
            m_ExitTween.Add(tweens[i]);
        }

        // The exit-button background stays hidden until guide step 4 is done, and the hero button
        // further down stays hidden until guide step 1 is done.
        if (!GuideManager.Instance.GetStepDone(4))
        {
            tweenGo.SetActive(false);
        }

        m_Hero_go = FindChild("BtnHero_T");

        if (GuideManager.Instance.GetStepDone(1))
        {
            m_Hero_go.SetActive(true);
        }
        else
            m_Hero_go.SetActive(false);

        m_LeftTime_lb = FindChild<UILabel>("Lb_LeftTime");

        m_MagicTip = FindChild<MagicTip>("Go_MagicTip");
        m_BbackLeft = FindChild<UISprite>("Sp_BuildingLeftBack");
        m_BbackRight = FindChild<UISprite>("Sp_BuildingRightBack");

        m_MagicTip.Initialization();
        m_GameHeroUI.Init();

        // Exactly one of the two boards is left active. SetBattalPlayerName, UpdateSoliderNum and
        // PVPInfoUpdate choose their work by checking activeInHierarchy, so they depend on this
        // choice.
        if (Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_3V3)
        {
            m_1V1BoardInfo.gameObject.SetActive(false);
            m_3V3BoardInfo.gameObject.SetActive(true);
        }
        else
        {
            m_1V1BoardInfo.gameObject.SetActive(true);
            m_3V3BoardInfo.gameObject.SetActive(false);
        }

        // Starts with the gold counter visible and the upgrade-gold panel hidden.
        SetGoldObj(true);

        // OnDestroy removes each of these with the same message name and type arguments. A change
        // to a signature here must be made there as well.
        Messenger.AddListener<int>("UnLockUnit", UpdateUnit);
        Messenger.AddListener("ShowHeroBtn", ShowHeroBtn);
        Messenger.AddListener<int, List<int>>("AddBuilding", AddBuilding);
        Messenger.AddListener<int, long, int>("UpdateBuildUnit", UpdateBuildUnit);

        LevelCameraFollow.Instance.InitCameraFollowData();
    }
    public void ShowMoneyGuide()
    {
        if (m_MoneyGuide != null)
        {
            m_MoneyGuide.Show();
        }
    }
    /// <summary>
    /// Hiding is done by starting the FlyEffect's play rather than by deactivating the object.
    /// </summary>
    public void HideMoneyGuide()
    {
        if (m_MoneyGuide != null)
        {
            m_MoneyGuide.StartPlay();
        }
    }
    public void ShowTimeGuide()
    {
        if (m_TimeGuide != null)
        {
            // Copies the current left-time text, so the guide shows whatever SetLeftTime or
            // UpdateAddTimeLb last wrote.
            m_TimeGuideLb.text = m_LeftTime_lb.text;
            m_TimeGuide.Show();
        }
    }
    public void HideTimeGuide()
    {
        if (m_TimeGuide != null)
        {
            m_TimeGuide.StartPlay();
        }
    }


    /// <summary>
    /// The gold counter and the upgrade-gold panel are mutually exclusive: turning one on turns the
    /// other off.
    /// </summary>
    public void SetGoldObj(bool bState)  //显示加金币效果
    {
        mUpdateGold.gameObject.SetActive(bState);
        m_UpgradeGoldUI.gameObject.SetActive(!bState);
    }

    /// <summary>
    /// Switches the timer label to elapsed mm:ss for the rest of the match. The flag is set to true
    /// whatever the argument is.
    /// </summary>
    public void SetMiddleTime(bool bState)
    {
        bTimeShow = true;
    }
    /// <summary>
    /// Takes milliseconds and writes mm:ss, using the absolute value. For example, 125400 becomes
    /// 125 s, then "02:05". -5000 becomes 5 s, then "00:05". At 100 minutes or more the minutes
    /// field grows to three digits.
    /// </summary>
    public void UpdateAddTimeLb(int i)
    {
        i = i / 1000;
        if (i < 0)
        {
            i = -i;
        }
        m_LeftTime_lb.text = ((i / 60 >= 10) ? (i / 60).ToString() : ("0" + i / 60)) + ":" +
                         ((i % 60 >= 10) ? (i % 60).ToString() : ("0" + i % 60));
    }

    public void SetScienceVisible(bool bShow)  //科技
    {
        if (m_GameScienceUI != null)
        {
            m_GameScienceUI.gameObject.SetActive(bShow);
        }
    }

    /// <summary>
    /// Messenger "ShowHeroBtn" handler. It reveals both the hero button and the hero panel, even if
    /// Init or Initialization hid them.
    /// </summary>
    public void ShowHeroBtn() //英雄显示按钮
    {
        if (m_Hero_go != null)
        {
            m_Hero_go.SetActive(true);
        }
        if (m_GameHeroUI != null)
        {
            m_GameHeroUI.gameObject.SetActive(true);
        }
    }

    public override void Breath()
    {

    }

    void UpdateBatteryAndSignal()
    {
        BatteryAndSignal.Instance.Show();
    }

    public void ShowBatteryAndSignal(int BatteryNum = 100, string szSignal = "")
    {
    }

    /// <summary>
    /// Initialization runs on every Show, not only once, so each showing resets per-match state
    /// such as bGameButtonCanClick and the unit cards.
    /// </summary>
    public override void Show()
    {
        base.Show();
        Initialization();
    }

    public override void Initialization()
    {
        // Clears the shared GameUIData instance before anything below reads game UI data.
        GameUIData.Instance = null;
        kBtnSkill.Initialization();
        InitChooseCard();

        // Looks up the player's stored data for the selected hero. If it is found, that data is
        // copied into GameUIDataMgr. If not, the hero panel is hidden.
        PlayerHeroData pHeroData = Singleton<CharacterHeroMgr>.Instance.GetPlayerHeroByID(Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID);
        if (pHeroData != null)
        {
            Singleton<GameUIDataMgr>.Instance.SetHeroInfo(pHeroData);
        }
        else
        {
            m_GameHeroUI.gameObject.SetActive(false);
        }

        // A hero ID of 0 after the lookup falls back to the type ID of the first row in the unit
        // table.
        if (Singleton<GameUIDataMgr>.Instance.HeroInfo.HeroID == 0)
        {
            Singleton<GameUIDataMgr>.Instance.SetHeroTypeID((uint)Logic.StaticData.KUnitTableInfo.At(0).uID);
        }

        // The preview model is chosen by BeMain's current hero type ID, not by GameUIDataMgr's
        // hero info set above.
        ShowModel();

        //切换UI 状态
        UIMain.Instance.EUIState = global::UIMain.UIState.US_GAME;

        CameraControlMgr.Instance.Initialization();

        // The top label stays empty until the pre-start countdown writes 3, 2, 1 into it.
        lbTurnTimeTop.text = string.Empty;          //只在游戏开始前显示倒计时
        CameraControlMgr.Instance.SetScenceDragEnabled(true);

        bGameButtonCanClick = true;

        SetGoTaskActive(false);
        SetBattalBuiding();
        SetBattalPlayerName();
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
        {
            m_PvpBuildInfo.gameObject.SetActive(false);
        }
        else
        {
            m_PvpBuildInfo.gameObject.SetActive(false);
        }

        CameraManager.Instance.goScCameraBase.SetupDistance(false);

        // Passes the guide's first-phase flag to the logic layer only when that flag is true.
        // Outside the first phase nothing is sent.
        if (GuideManager.Instance.IsInGuideFirstPhase())
        {
            Logic.BeMain.KLogicMain.SetNewGuideState(GuideManager.Instance.IsInGuideFirstPhase());
        }
    }

    /// <summary>
    /// 更新兵种图标
    /// </summary>
    /// <param name="index"></param>
    public void UpdateUnit(int index)
    {
        // A unit type ID of -1 marks an empty card slot. Only slots holding a unit are redrawn,
        // and the same index is passed as both arguments.
        if (BeMain.KLogicMain.KCurPlayerCard[index].iUnitTypeID != -1)
        {
            m_CreateUnit.InitCardArms(index, index, true);
        }
    }

    /// <summary>
    /// Both building handlers only forward to the PVP building panel and do nothing if it was not
    /// found.
    /// </summary>
    public void AddBuilding(int iCamp, List<int> m_TypeID)
    {     
        if (m_PvpBuildInfo != null)
        {
            m_PvpBuildInfo.SetBuildID(iCamp, m_TypeID);
        }
    }
    public void UpdateBuildUnit(int iCamp, long unitID, int typeID)
    {
        if (m_PvpBuildInfo != null)
        {
            m_PvpBuildInfo.UpdateBuidUnitID(iCamp, unitID, typeID);
        }
    }
    public void ShowModel()
    {
        StartCoroutine(LoadModel());
    }

    /// <summary>
    /// The hero's model file comes from the unit table. A missing row or an empty file name skips
    /// the load entirely.
    /// </summary>
    IEnumerator LoadModel()
    {
        var kTable = Logic.StaticData.KUnitTableInfo.Get(BeMain.KLogicMain.iCurHeroTypeID);
        string szModelName = null;
        if (kTable != null)
        {
            szModelName = kTable.sModelFile;
        }

        if (szModelName != null && szModelName != string.Empty)
        {
            UnityObjectWrap m_CurrentModel = null;
            // Retries the load once per frame, yielding until the end of each frame, and has no
            // limit, so the coroutine runs until the loader returns a wrapper.
            while (m_CurrentModel == null)
            {
                if (szModelName != null)
                {
                    m_CurrentModel = ResManager.Instance.lowResMgr.LoadResUnityObjectWrap(szModelName, ResType.RT_CHARACTER);
                }
                else
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            
            if (m_CurrentModel != null)
            {
                // Moves the model onto the ModelTe layer and registers it with CameraManager. It
                // is then placed at local origin at unit scale, turned 180 degrees about Y, and
                // set to loop its stand action.
                NGUITools.SetLayer(m_CurrentModel.m_kGO, LayerMask.NameToLayer("ModelTe"));
                CameraManager.Instance.AddRenderModel(m_CurrentModel.m_kGO);
                m_CurrentModel.m_kTranform.localScale = Vector3.one;
                m_CurrentModel.m_kTranform.localPosition = Vector3.zero;
                m_CurrentModel.m_kTranform.localEulerAngles = new Vector3(0, 180, 0);
                m_CurrentModel.m_kGO.GetComponent<AnimationControl>().PlayAction(UnitActionType.Stand, true);
            }
        }
    }


    /// <summary>
    /// Loads the environment effect only when the current level's barrier row exists and its iRain
    /// is nonzero. The effect is placed under the scene camera's local x and z at height 0.
    /// </summary>
    void CreateRain()
    {
        if (Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID) == null)
        {
            return;
        }

        int a = Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).iRain;
        if (a == 0)
            return;

        goEnvironment = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI("GameUI/Environment", false);
        Vector3 scLocalpos = CameraManager.Instance.goScCamera.transform.localPosition;
        scLocalpos.y = 0;
        goEnvironment.transform.localPosition = scLocalpos;
    }

    /// <summary>
    /// Requires goEnvironment to be loaded already. It recenters the effect under the scene camera
    /// the same way CreateRain does.
    /// </summary>
    public void SetEnvironmentPosition()
    {
        Vector3 scLocalpos = CameraManager.Instance.goScCamera.transform.localPosition;
        scLocalpos.y = 0;
        goEnvironment.transform.localPosition = scLocalpos;
    }

    void SetBattalBuiding()
    {
        // The local player's camp picks the back sprites: camp 0 keeps the left/right order and
        // any other camp swaps the two names.
        int iCamp = BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex);
        if (iCamp == 0)
        {
            m_BbackLeft.spriteName = "line_bingyingb";
            m_BbackRight.spriteName = "line_bingyingr";
        }
        else
        {
            m_BbackRight.spriteName = "line_bingyingb";
            m_BbackLeft.spriteName = "line_bingyingr";
        }

    }

    void SetBattalPlayerName()
    {
        // Each board is filled only if it is active in the hierarchy, so only the board Init
        // selected for the PVP type gets player info.
        if (m_1V1BoardInfo != null && m_1V1BoardInfo.gameObject.activeInHierarchy)
        {
            m_1V1BoardInfo.SetPlayerInfo();
        }

        if (m_3V3BoardInfo != null && m_3V3BoardInfo.gameObject.activeInHierarchy)        
        {
            if (Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_3V3)
            {
                int iCamp = BeMain.KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex);
                int iCampNum = Singleton<PvpDataMgr>.Instance.GetPlayerCount() / 2;

                m_3V3BoardInfo.SetPlayerInfo(iCamp);
            }
        }
    }

    /// <summary>
    /// Hides both score boards and the optional top object. GUpdate calls this once, together with
    /// the final-turn panel's own EnterFinalTurn.
    /// </summary>
    public void EnterFinalTurn()
    {
        m_1V1BoardInfo.gameObject.SetActive(false);
        m_3V3BoardInfo.gameObject.SetActive(false);
        if (m_TopObj != null)
        {
            m_TopObj.gameObject.SetActive(false);
        }
    }

    public GameObject m_JinbiTar;

    public GameObject m_TopObj;

    private IGameUIEx m_kIGameUIEx;
    private bool m_bAnimatorPlay = false;
    private UIWidget widget;

    /// <summary>
    /// The extension receives GUpdate on every tick, including after game over, and is destroyed in
    /// OnDestroy.
    /// </summary>
    public void SetGameUIEx(IGameUIEx kIGameUIEx)
    {
        m_kIGameUIEx = kIGameUIEx;
    }

    /// <summary>
    /// The hero level, science and ping panels tick before the game-over check. Everything after
    /// that check runs only while the match is still live.
    /// </summary>
    public void GUpdate(int iDealTime)
    {
        if (m_GameBehaveUI != null)
        {
            m_GameBehaveUI.UpdateHeroLevel();   //更新并点击学习超兵
        }      

        if (m_GameScienceUI != null)
        {
            m_GameScienceUI.Breath();
        }

        // Assist tips tick only after all three conditions hold: the first-turn GO tween has
        // finished (m_bStartAssistUpdate), guide step 5 is done, and the game is not over.
        if (m_GameAssistSys != null)
        {
            if (m_bStartAssistUpdate)
            {
                if (GuideManager.Instance.GetStepDone(5))
                {
                    if (!IsGameOver())
                        m_GameAssistSys.Breath(iDealTime);
                }
            }
        }

        if (m_kPvpPing != null)
        {     //pvp延迟
            m_kPvpPing.Breath(iDealTime);
        }

        // These two run before the game-over return so the game-over slide in UpdateCartoon can
        // still start.
        ClickUnitTips(iDealTime);
        UpdateCartoon();

        // After game over only the extension ticks and every hit-blood bar is destroyed. Timers,
        // labels and the per-turn panels below stop updating.
        if (IsGameOver())
        {
            if (m_kIGameUIEx != null)
            {
                m_kIGameUIEx.GUpdate(iDealTime);
            }    
            kHitBlood.DestroyAllHitBlood();
            return;
        }
        UpdateTimerAction();
        UpdateICurTurn();
        UpdateSoliderNum();
        PVPInfoUpdate();
        UpdateBatteryAndSignal();
        // Fires on the first tick after the turn counter reaches the maximum turn plus one while
        // the final battle is on. With a maximum of 10 this is turn 11. The latch is then set so
        // this does not repeat.
        if (!SetFinalTurnCamerPos && Singleton<ClientMain>.Instance.m_mLogic.ICurTurn == Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn + 1 && BeMain.KLogicMain.ActGetFinalBattleOn())
        {
            EnterFinalTurn();
            m_FinalTurnUI.EnterFinalTurn();
            SetFinalTurnCamerPos = true;
            LevelCameraFollow.Instance.SetFinalTurnState();
        }

        if (kBtnSkill != null)
        {
            kBtnSkill.GUpdate(iDealTime);
        }

        if (m_kSuperArm != null)
        {
            m_kSuperArm.UpdataMagicCD(iDealTime);
        }

        if(m_UpgradeGoldUI != null)
        {
            m_UpgradeGoldUI.GUpdate();
        }

        if(m_GameHeroUI != null)
        {
            m_GameHeroUI.UpdateHeroInfo();
        }

        // Unit drops tick only while at least one drop is pending.
        if(UnitDrop.Instance.DropUnitDic.Count != 0)
        {
            UnitDrop.Instance.GUpdate(iDealTime);
        }

        // Past the last regular turn all game buttons stop accepting clicks. Initialization turns
        // them back on.
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn > Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn)
        {
            bGameButtonCanClick = false;
        }

        if (m_kIGameUIEx != null)
        {
            m_kIGameUIEx.GUpdate(iDealTime);
        }

        if (m_kHitBlood != null)
            m_kHitBlood.UpdateBlood();
    }

    /// <summary>
    /// Strength and troop points are refreshed only while the 3v3 board is active.
    /// </summary>
    void PVPInfoUpdate()
    {
        if (m_3V3BoardInfo == null || m_3V3BoardInfo.gameObject.activeInHierarchy == false)
            return;

        if (m_3V3BoardInfo != null && m_3V3BoardInfo.gameObject.activeInHierarchy)
        {
            m_3V3BoardInfo.UpdateStrengthInfo();
        }

        m_3V3BoardInfo.UpdateTroopsPoints();
    }

    public void SetGoTaskActive(bool bShow)
    {
        kGoTaskUI.gameObject.SetActive(false);
    }

    public void PlayGoldAction()
    {
        Eff.Play();
    }

    /// <summary>
    /// Needs all three panels. The final-turn strength updates whenever that panel is active, and
    /// the 1v1 board's strength updates only when the 1v1 board is the active one.
    /// </summary>
    void UpdateSoliderNum()
    {
        if (m_3V3BoardInfo == null || m_1V1BoardInfo == null || m_FinalTurnUI == null)
            return;

        if (m_FinalTurnUI.gameObject.activeInHierarchy)
        {
            
            m_FinalTurnUI.SetStrength();
        }
        if (m_1V1BoardInfo.gameObject.activeInHierarchy)
        {
            m_1V1BoardInfo.SetPlayerStrength();
        }
        else if (m_3V3BoardInfo.gameObject.activeInHierarchy)
        {

        }
    }

    public void UpdateUnitNum(int index,int nNum)
    {
        if (m_CreateUnit != null)
        {
            m_CreateUnit.SetArmsNum(index, nNum);
        }
	}

    public void CreateDropModel(int iUnitTypeID, int iPlayerIndex)
    {
        
    }

    public void ShowGoldTween(int index)
    {
        if (m_CreateUnit != null)
        {
            m_CreateUnit.ShowGoldTween(index);
        }
    }

    /// <summary>
    /// Reads the logic's current player money into the gold counter and refreshes the upgrade-gold
    /// description.
    /// </summary>
    public void SetGold()
    {
		mUpdateGold.UpdateShowGold(Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMoney);
		m_UpgradeGoldUI.SetDesLabel();
    }

    /// <summary>
    /// 第一回合开始表现
    /// </summary>
    void ShowFirstTurnBegin(int iTime)
    {
        // iTime is milliseconds since the match start. From one second on, the GO label is forced
        // off on every tick.
        if (iTime >= 1000 && goGoSprite.gameObject.activeSelf == true)
        {
            goGoSprite.gameObject.SetActive(false);
        }

        // The top countdown label being active acts as a one-shot flag. The first tick after the
        // start hides it and plays the burst, and every later tick returns here.
        if (lbTurnTimeTop.gameObject.activeSelf == false) return;

        AudioManager.instance.PlayNoticeSound("zhandoukaishi", false);

        lbTurnTimeTop.gameObject.SetActive(false);
        goGoSprite.gameObject.SetActive(true);

        TweenScale tweenScale = goGoSprite.gameObject.GetComponent<TweenScale>();

        if(!tweenScale)
        {
            tweenScale = goGoSprite.gameObject.AddComponent<TweenScale>();
        }

        // The finish list is cleared before the callback is added again, so repeated plays never
        // stack duplicate callbacks.
        tweenScale.onFinished.Clear();
        tweenScale.to = new Vector3(1, 1, 1);                 
        tweenScale.from = new Vector3(2.5f, 2.5f, 2.5f);
        tweenScale.duration = 0.4f;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();

        // When the 2.5-to-1 scale burst ends, the science panel, assist tips, friend-support
        // button and skill start state are all unlocked. The cards are highlighted only if
        // WarUnitCenter.FirstOnClick is still false.
        EventDelegate.Add(tweenScale.onFinished, () => {
            if (!WarUnitCenter.FirstOnClick && m_CreateUnit != null)
            {
                m_CreateUnit.SetCardLight();
            }

            goGoSprite.gameObject.SetActive(false);
            m_GameScienceUI.SetEnable(true);
            m_bStartAssistUpdate = true;
            m_kFrienSupportArm.SetBtnState(true);
            kBtnSkill.bCanStartState = true;
        });
    }
    
    /// <summary>
    /// 显示最后关卡回合
    /// </summary>
    /// <param name="iTime"></param>
    public void ShowLastFightCountDown(int iTime)
    {
        // Repeated calls with the same second are ignored, so the tween restarts only when the
        // displayed number changes.
        if (iTime == m_iLastFightWillBeginTime)
            return;

        m_iLastFightWillBeginTime = iTime;
        int iShowCircleTime = 10;
        if (iTime > 0)
        {
            // The background track starts once, at exactly 10 seconds left. It is missed if the
            // countdown begins below 10.
            if (iTime == iShowCircleTime)
            {
                AudioManager.instance.PlayBKSound("Droiyan", true);
            }

            m_lastFattle.gameObject.SetActive(true);

            TweenScale tweenScale = m_lastFattle.gameObject.GetComponent<TweenScale>();
            if (!tweenScale)
                tweenScale = m_lastFattle.gameObject.AddComponent<TweenScale>();

            tweenScale.to = new Vector3(1, 1, 1);
            tweenScale.from = new Vector3(1.9f, 1.9f, 1.9f);
            tweenScale.duration = 0.3f;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();

            m_lastFattle.text = iTime.ToString() + "秒后大决战";

        }
    }

    /// <summary>
    /// 大作战表现
    /// </summary>
    void ShowLastFightBegin()
    {
        // Runs only if the countdown label is still active, which ties the banner to a
        // final-battle countdown having been shown. Hiding that label here makes later ticks
        // return early.
        if (m_lastFattle.gameObject.activeSelf == false) return;
        m_lastFattle.gameObject.SetActive(false);
        mUpdateGold.gameObject.SetActive(false);
        m_UpgradeGoldUI.gameObject.SetActive(false);
        goGoldTween.gameObject.SetActive(false);

        lastFight.spriteName = "icon_wenzi_dajuezhan";
        lastFight.MakePixelPerfect();

        // Scales the banner to 0.8 over half a second. SetTipFalse is called by name five seconds
        // later, so renaming that method breaks the Invoke.
        TweenScale ts = TweenScale.Begin(lastFight.gameObject, 0.5f, new Vector3(0.8f, 0.8f, 0.8f));
        lastFight.gameObject.SetActive(true);
        Invoke("SetTipFalse", 5);

        AudioManager.instance.PlayNoticeSound("juezhankaishi", false);
    }

    /// <summary>
    /// 显示第一回合倒计时
    /// </summary>
    void ShowFirstTurnCountDown(int iTime)
    {
        // Same guard as the final-battle countdown: each second's 2.5-to-1 pop plays only once,
        // and the label is tinted red at the bottom.
        if (iTime == m_iFirstTurnWillBeginTime)
            return;

        m_iFirstTurnWillBeginTime = iTime;
        lbTurnTimeTop.gradientBottom = new Color(1f, 0f, 0f);
        TweenScale tweenScale = lbTurnTimeTop.gameObject.GetComponent<TweenScale>();
        if (!tweenScale)
            tweenScale = lbTurnTimeTop.gameObject.AddComponent<TweenScale>();

        tweenScale.to = new Vector3(1, 1, 1);
        tweenScale.from = new Vector3(2.5f, 2.5f, 2.5f);
        tweenScale.duration = 0.4f;
        tweenScale.ResetToBeginning();
        tweenScale.PlayForward();
            
        lbTurnTimeTop.text = iTime.ToString();
    }

    /// <summary>
    /// 时间到点相关更新AI行为
    /// </summary>
    void UpdateTimerAction()
    {
        int iCurTurn = Singleton<ClientMain>.Instance.m_mLogic.ICurTurn;
        int iMaxTurn = BeMain.KLogicMain.ActGetMaxTurn;

        int iGameTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;
        // A negative iStartTime means the match has not started yet. For example, with a 5000 ms
        // start wait and 2600 ms of game time, iStartTime is -2400.
        int iStartTime = iGameTime - Singleton<ClientMain>.Instance.m_mLogic.IStartWaitTime;
        int iTurnTime = Singleton<ClientMain>.Instance.m_mLogic.ITurnTime;

        // ITurnTime must be nonzero because it is used as the modulus. With a 30000 ms turn and
        // iStartTime 47200, the remainder is 17200, giving 12800 ms left, which rounds up to 13 s.
        int iTurnTimeNow = iTurnTime - iStartTime % iTurnTime;    //当前回合还剩余时间
        iTurnTimeNow = Mathf.CeilToInt(iTurnTimeNow / 1000.0f);
        if (iStartTime < 0)
        {
            // Before the start the label shows seconds until the start instead. -2400 ms gives 3,
            // and the 3-2-1 pop plays only while on turn 0 for values 3 to 1.
            iTurnTimeNow = Mathf.CeilToInt(-iStartTime / 1000.0f);
            if (iTurnTimeNow > 0) SetLeftTime(iTurnTimeNow);

            if (iCurTurn == 0 && iTurnTimeNow <= 3 && iTurnTimeNow > 0)
            {
                ShowFirstTurnCountDown(iTurnTimeNow);
            }
        }
        else
        {
            if (lbTurnTimeTop == null)
                return;
            ShowFirstTurnBegin(iStartTime);
            // Past the maximum turn, the final-battle banner plays, the timer shows 0 and the top
            // label reads "00", and nothing else in this method runs.
            if (iCurTurn > iMaxTurn)
            {
                ShowLastFightBegin();
                SetLeftTime(0);
                if (lbTurnTimeTop != null)
                    lbTurnTimeTop.text = "00";
                return;
            }

            // On the last regular turn with the final battle on, the countdown banner runs for the
            // final 10 seconds.
            if (iCurTurn == iMaxTurn && BeMain.KLogicMain.ActGetFinalBattleOn())
            {
                int iShowCircleTime = 10;
                if (iTurnTimeNow <= iShowCircleTime)
                {
                    ShowLastFightCountDown(iTurnTimeNow);
                }
            }

            if (!bTimeShow)
            {
                SetLeftTime(iTurnTimeNow);
            }
            else
            {
                UpdateAddTimeLb(iStartTime);
            }

            // Scene dragging is locked for the last 2 seconds before the final battle.
            // Initialization is what turns it back on.
            if (Singleton<ClientMain>.Instance.m_mLogic.ActGetFinalBattleOn() && iCurTurn == Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn && iTurnTimeNow <= 2)
            {
                CameraControlMgr.Instance.SetScenceDragEnabled(false);
            }
            // 设置下个回合敌人
            UpdateNextTurnEnemy(iTurnTimeNow);
        }
    }

    /// <summary>
    /// The preview fires when exactly 5 whole seconds remain and a next turn exists. For example,
    /// on turn 3 of 10 with iTrun at 3, the preview shows and iTrun becomes 4, so it cannot fire
    /// again until turn 4.
    /// </summary>
    void UpdateNextTurnEnemy(int TurnTimeNow)
    {
        int m_iNextTurnEnemy = 5;
        if (iTrun == Singleton<ClientMain>.Instance.m_mLogic.ICurTurn && Singleton<ClientMain>.Instance.m_mLogic.ICurTurn + 1 <= Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn)
        {
            if (TurnTimeNow == m_iNextTurnEnemy)
            {
                m_TurnEnemyUI.SetNextTurnEnemy(Singleton<ClientMain>.Instance.m_mLogic.ICurTurn);
                iTrun = Singleton<ClientMain>.Instance.m_mLogic.ICurTurn + 1;
            }
        }
        // The 3v3 board receives the preview turn and the seconds left on every tick, whether or
        // not a preview fired.
        if (m_3V3BoardInfo != null)
        {
            m_3V3BoardInfo.UpdateNextTurnEnemy(iTrun, TurnTimeNow);
        }
    }

    void SetLeftTime(int iTime)
    {
        string strTime = iTime.ToString();
        m_LeftTime_lb.text = strTime + "";
    }

    void SetTipFalse()
    {
        m_lastFattle.gameObject.SetActive(false);
        lastFight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every game-over check in this class reads the same flag from ClientMain's logic, so the UI
    /// cannot disagree with itself about game over.
    /// </summary>
    bool IsGameOver()
    {
        return Singleton<ClientMain>.Instance.m_mLogic.BGameOver;
    }

    void UpdateICurTurn()
    {
        if (IsGameOver())
            return;

        // Throughout turn 1 the card highlights are cancelled on every tick, undoing SetCardLight
        // from the GO tween.
        if(Singleton<ClientMain>.Instance.m_mLogic.ICurTurn == 1)
        {
            m_CreateUnit.CancelAllCardLight();
        }

        // Past the maximum turn the label switches to a final-battle or final-round title,
        // depending on whether the final battle is on. The final battle also starts the
        // FinalBattleTween set, hides the bottom bar and disables magic.
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn > BeMain.KLogicMain.ActGetMaxTurn)
        {
            if (Singleton<ClientMain>.Instance.m_mLogic.ActGetFinalBattleOn())
            {
                if (m_GameScienceUI != null)
                {
                    m_GameScienceUI.gameObject.SetActive(false);
                }
                m_TurnLabel1v1.text = "最终决战";

                for (int i = 0; i < FinalBattleTween.Length; i++)
                {
                    FinalBattleTween[i].enabled = true;
                }
                widget.gameObject.SetActive(false);
                kBtnSkill.SetMagicEnabled(false);
            }
            else
            {
                m_TurnLabel1v1.text = "最终回合";
            }
            if (lbTurnTimeTop != null)
                lbTurnTimeTop.gameObject.SetActive(false);
        }
        else
        {
            SetTurnText();
        }
    }

    /// <summary>
    /// Resets the static WarUnitCenter.FirstOnClick, so the next match's GO tween highlights the
    /// cards again. It also destroys the curtain UI and preview model and removes the four
    /// listeners added in Init.
    /// </summary>
    void OnDestroy()
    {
        if (m_kIGameUIEx != null)
        {
            m_kIGameUIEx.Destroy();
            m_kIGameUIEx = null;
        }
        if (kBtnSkill != null) kBtnSkill.OnDestroy();

        WarUnitCenter.FirstOnClick = false;

        UISystem.DestroyUI<CurtainEffect>();

        if (CameraManager.Instance != null)
        {
            CameraManager.Instance.DestroyModel();
        }

        Messenger.RemoveListener<int>("UnLockUnit", UpdateUnit);
        Messenger.RemoveListener("ShowHeroBtn", ShowHeroBtn);
        Messenger.RemoveListener<int, List<int>>("AddBuilding", AddBuilding);
        Messenger.RemoveListener<int, long, int>("UpdateBuildUnit", UpdateBuildUnit);
    }

    /// <summary>
    /// Produces text such as "3/10波" from the current and maximum turns.
    /// </summary>
    void SetTurnText()
    {
        string curTurnStr = Singleton<ClientMain>.Instance.m_mLogic.ICurTurn.ToString();
        string maxTurnStr = BeMain.KLogicMain.ActGetMaxTurn.ToString();
        m_TurnLabel1v1.text = curTurnStr + "/" + maxTurnStr + "波";
    }

    void UpdatePopulation()
    {
    }

    public void InitChooseCard()
    {
        // Always three card slots. A unit type ID of -1 initializes the slot as empty, and index
        // and i are always equal here.
        for (int i = 0; i < 3; i++)
        {
            Singleton<ClientMain>.Instance.SetDebugText("PVPLocalIndex = " + GeMain.Instance.iPvPLocalIndex);
            int index = i;
            if (BeMain.KLogicMain.KCurPlayerCard[index].iUnitTypeID != -1)
            {
                m_CreateUnit.InitCardArms(index, i, true);
            }
            else
            {
                m_CreateUnit.InitCardArms(index, i, false);
            }
        }
    }

    public void DeleteBuildingIcon(long iUnitID)
    {
        if (m_PvpBuildInfo != null)
        {
            m_PvpBuildInfo.DeleteBuildingIcon(iUnitID);
        }
    }

    public void BuildDamage(long iUnitID)
    {
        if (m_PvpBuildInfo != null)
        {
            m_PvpBuildInfo.BulidDamage(iUnitID);
        }
    }

    /// <summary>
    /// Indices outside 0..2 are ignored. The count and maximum are stored in the level's star
    /// table, and only a count of -1 changes the star sprite.
    /// </summary>
    public void SetPlayerGetStar(int iIndex, int iNum, int iMax)
    {
        if (iIndex < 0 || iIndex > 2)
            return;

        Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[iIndex, 0] = iNum;
        Singleton<LevelDataMgr>.Instance.ArrCurentGameStar[iIndex, 1] = iMax;

        if (iNum == -1)
        {
            kGoTaskUI.spStar[iIndex].spriteName = "Icon_star_n";
        }
    }

    void OnExitGameBtnClick(GameObject go)
    {
        // Clicks after game over are ignored.
        if (IsGameOver())
            return;

        // Removes the previous click's rotation tweens right away, so repeated clicks do not stack
        // running tweens. It then adds one fresh tween for each template.
        TweenRotation[] tweens = m_ExitTweenGo.GetComponents<TweenRotation>();
        for (int i = 0; i < tweens.Length;i++)
        {
            DestroyImmediate(tweens[i]);
        }

        for (int i = 0; i < m_ExitTween.Count; i++)
        {
            TweenRotation tween = m_ExitTweenGo.AddComponent<TweenRotation>();
            tween.enabled = true;
            tween.delay = m_ExitTween[i].delay;
            tween.animationCurve = m_ExitTween[i].animationCurve;
            tween.from = m_ExitTween[i].from;
            tween.to = m_ExitTween[i].to;
            tween.duration = m_ExitTween[i].duration;
            tween.PlayForward();
        }
        FighterView.Instance.ShowStopUI();
    }
    #region 加金币动作
    public void AddGoldAction(int iNum, int iIndex, long iID, BeUnit kUnit, BeUnit kKillerUnit)
    {
        // The popup anchors to the unit's "Origin Ref" child and falls back to "OverHead Ref".
        GameObject kObj = GeUnitMgr.Instance.GetUnitObjectByID(iID);
        GameObject Origin = Utils.FindChildInGameObject(kObj, "Origin Ref");

        if (Origin == null)
        {
            Origin = Utils.FindChildInGameObject(kObj,"OverHead Ref");             
        }

        if (kObj == null || Origin == null || UnityEngine.Camera.main == null)
            return;

        // Only gold earned by the local PVP player gets a popup and flying coins.
        if (GeMain.Instance.IPvPIndex != iIndex)
            return;

        
        UISprite Num = NGUITools.AddSprite(this.gameObject, atGoldNum, string.Empty);
        string numStr = string.Empty;
        Num.name = "spcon";
        Num.depth = 5;
        for (int i = 0; i < numStr.Length; i++)
        {
            string tempStr = numStr[i].ToString() == "+" ? "Plus" : numStr[i].ToString();
            UISprite temp = NGUITools.AddSprite(Num.gameObject, atGoldNum, tempStr);
            temp.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            temp.transform.localPosition = new Vector3(0 + temp.width * 0.2f * i, 0, 0);
        }
        
        if (Origin != null)
        {
            // Converts the anchor's world position to the screen, drops it 20 pixels with z
            // cleared, then maps it into UI camera space for the popup.
            Vector3 v3 = UnityEngine.Camera.main.WorldToScreenPoint(Origin.transform.position);
            v3.z = 0;
            v3.y -= 20f;
            Vector3 tempPos = UICamera.currentCamera.ScreenToWorldPoint(v3);

            Num.transform.position = new Vector3(tempPos.x, tempPos.y + 0.1f, tempPos.z);
            Num.transform.localScale = new Vector3(1, 1, 1);
            TweenPosition tweenS = Num.gameObject.AddComponent<TweenPosition>();
            TweenAlpha tweenA = Num.gameObject.AddComponent<TweenAlpha>();


            // The popup rises 50 local units while fading to transparent over one second, then
            // ClientMain's UIMain.TweenEnd runs.
            tweenS.from = new Vector3(Num.transform.localPosition.x,
                                        Num.transform.localPosition.y, 0);
            tweenS.to = new Vector3(Num.transform.localPosition.x,
                                        Num.transform.localPosition.y + 50, 0);
            tweenA.to = 0.0f;
            tweenS.duration = 1;
            tweenA.duration = 1;
            EventDelegate.Add(Num.GetComponent<TweenPosition>().onFinished,
                             Singleton<ClientMain>.Instance.m_UIMain.TweenEnd);

            GoldStartPlay(tempPos, kUnit);
        }
    }

    void GoldStartPlay(Vector3 kPos,BeUnit kUnit)
    {
        if (kUnit == null)
            return;

        // Buildings send eight coins and every other unit race sends three.
        if (kUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
            GoldTweenPlay(kPos, 8);
        else
            GoldTweenPlay(kPos, 3);

    }
    #region 加钱相关
    /// <summary>
    /// 金币转动
    /// </summary>
    /// <param name="kPos"></param>
    void GoldTweenPlay(Vector3 kPos,int iIndex)
    {
        // Each coin is loaded, parented under the gold tween root and placed at the popup point.
        // Its Parabola flies it to m_JinbiTar and calls PlayEndGoldTween on arrival, so the end
        // effect runs once per coin.
        for (int i = 0; i < iIndex; ++i)
        {
            UnityObjectWrap wrap = ResManager.Instance.lowResMgr.LoadResUnityObjectWrap("FX_UIjinbi", ResType.RT_EFFECT);
            if (wrap.m_kGO != null)
            {
                wrap.m_kGO.SetActive(true);
                wrap.m_kGO.transform.parent = goGoldTween.transform;
                wrap.m_kGO.transform.position = kPos;
                wrap.m_kGO.transform.localScale = Vector3.one;
                Parabola parabola = wrap.m_kGO.GetComponentInChildren<Parabola>();
                if (parabola != null)
                {
                    parabola.m_ObjWrap = wrap;
                    parabola.target = m_JinbiTar;
                    parabola.kTweenPalyOK += PlayEndGoldTween;
                    parabola.StartPlay();
                }
            }
        }        
    }
    /// <summary>
    /// 结尾金币相关表现
    /// </summary>
    private void PlayEndGoldTween()
    {
        goldEff.SetActive(true);

        // More than three entries in ltGold shortens the hit particle lifetime to 0.15 s.
        // Otherwise it is 0.2 s.
        if (ltGold.Count > 3)
        {
            goldEff.GetComponent<ParticleSystem>().startLifetime = 0.15f;
            goldEff.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            goldEff.GetComponent<ParticleSystem>().startLifetime = 0.2f;
            goldEff.GetComponent<ParticleSystem>().Play();
        }

        // Restarts the background alpha flash. ResetTA rewinds it once it finishes.
        goBgTween.ResetToBeginning();
        goBgTween.PlayForward();

        EventDelegate.Add(goBgTween.onFinished,ResetTA);
    }

    /// <summary>
    /// Empties the coin list that PlayEndGoldTween counts.
    /// </summary>
    private void DesTemp()
    {
        ltGold.Clear();
    }

    void ResetTA()
    {
        goBgTween.ResetToBeginning();
    }
    #endregion
    #endregion

    GameObject goEnvironment;
    GameObject goldEff;
    TweenAlpha goBgTween;
    GameObject goGold;
    List<GameObject> ltGold = new List<GameObject>();
    int iGold = 0;

    /// <summary>
    /// Unit click tips run only on the Windows player, Windows web player and Windows editor, and
    /// only while a main camera and the GameBehave component exist.
    /// </summary>
    void ClickUnitTips(int iDetlaTime)
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Camera.main == null)
            {
                return;
            }
            if (m_GameBehaveUI == null)
            {
                return;
            }
            m_GameBehaveUI.UpdateUnit(iDetlaTime);
        }
    }

    /// <summary>
    /// Runs the camera path as a coroutine on this component, so it stops if this UI object is
    /// disabled or destroyed.
    /// </summary>
    public void CameraMoveOnGuideStart(List<Vector3> VecLt, List<float> MoveTime, List<float> StayTime)
    {
        StartCoroutine(LevelCameraFollow.Instance.CameraMoveOnGuideStart(VecLt, MoveTime, StayTime));
    }

    #region 连击
    /// <summary>
    /// 连击消息
    /// </summary>
    /// <param name="kUnit">目标</param>
    public void OnContinueKill(BeUnit kUnit)
	{
	}
	#endregion
}
