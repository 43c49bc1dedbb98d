/*
 * Drives the town hub screen. Initialization finds the child buttons, gives each a click sound and
 * wires its click to a handler; many handlers first compare the character level with a threshold
 * from global table row 0, and some also ask PvpMatchMgr.JudgeCanEnter, before opening another UI.
 * Show refreshes lock visuals, hints and town effects, and copies the content's current Z angle
 * into both the target and the current angle. InputUpdate turns a press on the background or a
 * building into a rotation around the screen's bottom centre and snaps the release to a 60-degree
 * step. ChangeTownRotation eases the angle toward the target on each call and stores it in
 * TownDataMgr.
 */
using System;


using UnityEngine;
using DG.Tweening;
using Logic;

public class TownUI : UIBase {

    /// <summary>
    /// Multiplier on each drag's pointer-angle delta before it is added to m_fTargetEulerAngleZ.
    /// </summary>
    float iDragSpeed= 1f;
    /// <summary>
    /// Holds the latest pointer angle from GetEuler, refreshed on each drag sample and on release.
    /// </summary>
    float fTargetEuler = 90;
    /// <summary>
    /// Degrees per second that ChangeTownRotation moves the current angle. InputUpdate sets it to
    /// 36000 while dragging and recomputes it on release so a snap lasts 0.2 s.
    /// </summary>
    float fTweenSpeed = 0.4f;
    /// <summary>
    /// Fraction of the remaining gap that CalculationTime closes on each loop step.
    /// </summary>
    float fAccStart = 0.08f;
    float fAccEnd = 0.08f;

    /// <summary>
    /// Found as "Btn_Mascot" and initialized in Initialization. Breath forwards to it on each call.
    /// </summary>
    MascotOperation m_Mascot;
    private UIButton Btn_SignIn;
    //修改箱子类型，变更为新的pvp入口
    private UIButton Btn_NewPvp;
    private UIButton Btn_BossEvent;
    private UIButton Btn_GuildEvent;
    private UIButton Btn_Guild;
    //时空之镜
    private UIButton Btn_Lab;
    private UIButton m_Adventure;
    private UIButton m_WorldBoss;
    private UIButton m_Barracks;
    private UISprite m_BarracksHint;
    private UIButton m_Hero;
    private UIButton m_Magic;
    private UIButton m_Battle_Btn;
    private UIButton m_PVP_Btn;
    private UIButton m_BuddySystem_Btn;
    private UIButton m_LuckDraw_Btn;
    private UIButton m_MailSystem;
    private UIButton m_pvpBattleRank;
    private UIButton m_PvpShopBtn;
    private UIButton m_FirstBuyBtn;
    private UIButton m_EatChickenBtn;
    private UIButton m_VIPBtn;

    /// <summary>
    /// The Z Euler angle of this object is what dragging rotates. It is restored from
    /// TownDataMgr.FTownMapEulerAngles and written back there after each tween step.
    /// </summary>
    private GameObject m_DragRotation;	//主玩法画面
    /// <summary>
    /// Background "collider" child; a press on it starts a drag in the same way as a press on a
    /// building button.
    /// </summary>
    private GameObject m_bgCollder;

    private UILabel m_WorldBossCD;
    private UILabel m_WorldBossName;
    private GameObject m_Sign;
    /// <summary>
    /// Set by an accepted press and cleared on release. While it is true, each InputUpdate adds the
    /// pointer's angular motion to the target angle.
    /// </summary>
    private bool bScenceStartDrag;
    private Vector3 vcOffset;
    /// <summary>
    /// Pointer angle at press time. On release its difference from the current pointer angle picks
    /// the snap direction and the snap thresholds.
    /// </summary>
    float fStartEulerMouse;
    /// <summary>
    /// Content Z angle at press time.
    /// </summary>
    float fStartEuler;

    UIButton m_Btn_Achievement;
    UISprite m_AchievementHint;
    UISprite m_MailHint;
    UIButton m_Btn_ActivityUI;
    UIButton m_Btn_OnlineActivityUI;
    GameObject m_GameGuidSystemHint;
    UIButton m_Btn_ItemSys;
    UIButton m_GameGuideSystem;
    GameObject m_LuckDrawSign;
    GameObject m_SignInSign;
    GameObject m_ReceiveItemSign;
    ShowNewContent m_ShowNewContent;
    UIButton m_Btn_expedition;
    GameObject m_HeroHint;
    GameObject m_BarrackHint;
    GameObject m_AllEffect;
    GameObject m_ActivityHint;
    UILabel m_OnlineActivityLabel;
    /// <summary>
    /// OccupySchedule component on the same object as Btn_BossEvent, initialized as the last step
    /// of Initialization.
    /// </summary>
    public OccupySchedule kOccupySchedule;

    /// <summary>
    /// Starts true and is cleared when the item, achievement or magic UI is opened.
    /// </summary>
    bool m_bPlayUpgradeTween = true;

    public ShowNewContent ShowNewContent
    {
        get { return m_ShowNewContent; }
        set { m_ShowNewContent = value; }
    }
    /// <summary>
    /// Valid only after Initialization has found the button; before that the access throws a
    /// NullReferenceException.
    /// </summary>
    public Transform ItemSysTransfrom
    {
        get { return m_Btn_ItemSys.transform; }
    }
    public Transform OnlineActivityTransform
    {
        get { return m_Btn_OnlineActivityUI.transform; }
    }


    public static string GetUIName_Impl()
    {
        return "TownUI/TownUI";
    }

    /// <summary>
    /// The arguments are ignored; all setup happens in Initialization.
    /// </summary>
    public override void FirstInit(params System.Object[] arg)
    {
        Initialization();
    }

    public override void Show()
    {
        base.Show();

        // Restarts the town background music on every Show, not just the first one.
        AudioManager.instance.PlayBKSound("BackGround", true);

        // Refreshes level-lock visuals, because the character may have leveled up while another
        // screen was open.
        UpdateFunction();

        // Re-enables the TownEffect child, which the navigation handlers switch off when they open
        // full-screen systems.
        SetTownState(true);

        BarrackEventMgr.OpenBingYingWnd();
        LuckDrawEventMgr.ClickLuckDrawBtn();
        HeroEquipEventMgr.ClickTownHeroBtn();
        LevelEventMgr.ClickZhengJiuShiJieBtn();
        SystemGuideEventMgr.DoSysGuideEvent();
        ChangeNameGuideMgr.BeginChangeNameStory();

        SetSystemBtnHighlight();
        SetHint();
        SignInSign();

        // Makes the target equal the current angle, so ChangeTownRotation has nothing left to
        // tween and does not spin toward a stale target from an earlier visit.
        m_fTargetEulerAngleZ = m_DragRotation.transform.localEulerAngles.z;
        m_fCurrEulerAngleZ = m_fTargetEulerAngleZ;

        UISystem.ShowUI<PlayerDateUI>();
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_TOWN);

        // The continuous-good popup is queued only outside a guide sequence, so it cannot cover
        // the guide.
        if (!GuideManager.Instance.IsInGuideProcess())
        {
            TownCmdMrg.Instance.AddCmd(TownCmdMrg.PriorityEnum.ContinuousGoodUI,
                UpdateUI.Instance.ShowContinuousGoodUI);
        }
    }

    public override void Hide()
    {
        base.Hide();

        // PlayerDateUI is hidden only when it already exists.
        if (UISystem.IsUIExist<PlayerDateUI>()) {
            UISystem.GetUI<PlayerDateUI>().Hide();
        }
    }

    /// <summary>
    /// Order matters here. FunctionMinLevel copies button colors from m_Btn_ItemSys, and
    /// SetSystemBtnHighlight calls UpdateFunction, which needs every gated button, so all the
    /// lookups must come before the call near the end.
    /// </summary>
    public override void Initialization()
    {
        m_Mascot = FindChild<MascotOperation>("Btn_Mascot");
        m_Mascot.Init();
        Btn_NewPvp = FindChild<UIButton>("Btn_NewPvp");
        m_GameGuidSystemHint = FindChild("GameGuideSystemHint");
        m_AllEffect = FindChild("TownEffect");
        Btn_SignIn = FindChild<UIButton>("Btn_SignIn");
        m_Adventure = FindChild<UIButton>("Btn_Adventure");
        Btn_BossEvent = FindChild<UIButton>("Btn_BossEvent");
        Btn_GuildEvent = FindChild<UIButton>("Btn_GuildEvent");
        Btn_Guild = FindChild<UIButton>("Btn_Guild");
        Btn_Lab = FindChild<UIButton>("Btn_Lab");
        m_WorldBoss = FindChild<UIButton>("Btn_BOSS");
        // Transform.Find returns null when a child is missing, so a missing "LB_CD" or "LB_Name"
        // under Btn_BOSS throws here.
        m_WorldBossCD = m_WorldBoss.transform.Find("LB_CD").GetComponent<UILabel>();
        m_WorldBossName = m_WorldBoss.transform.Find("LB_Name").GetComponent<UILabel>();
        m_Barracks = FindChild<UIButton>("Btn_Barracks");
        m_Hero = FindChild<UIButton>("Btn_Hero");
        m_Magic = FindChild<UIButton>("Btn_Magic");
        m_Magic.GetComponent<UISprite>().ResetAndUpdateAnchors();
        m_ActivityHint = FindChild("ActivityHint");

        m_Battle_Btn = FindChild<UIButton>("Btn_Battle");
        m_PVP_Btn = FindChild<UIButton>("Btn_PVP");
        m_pvpBattleRank = UIBase.FindChild<UIButton>(gameObject,"Btn_BattleRank");
        m_DragRotation = FindChild("Sp_TownContent");
        m_bgCollder = FindChild("collider");
        m_DragRotation.GetComponent<UIWidget>().ResetAndUpdateAnchors();

        m_Btn_OnlineActivityUI = FindChild<UIButton>("Btn_OnlineActivityUI");

        m_BuddySystem_Btn = FindChild<UIButton>("Btn_BuddySystem");
        m_BarracksHint = FindChild<UISprite>("BarracksHint");

        m_Btn_ActivityUI = FindChild<UIButton>("Btn_ActivityUI");
        m_Btn_Achievement = FindChild<UIButton>("Btn_Achievement");

        m_AchievementHint = FindChild<UISprite>("AchievementHint");
        m_Btn_ItemSys = FindChild<UIButton>("Btn_ItemSystem");
        // Sign object under the item-system button; ShowReceiveItem toggles it.
        m_ReceiveItemSign = UISystem.FindChildInGameObject(m_Btn_ItemSys.gameObject, "sign");

        m_LuckDraw_Btn = FindChild<UIButton>("Btn_LuckDraw");
        m_MailSystem = FindChild<UIButton>("Btn_MailSystem");
        m_PvpShopBtn = FindChild<UIButton>("Btn_PvpShop");

        m_FirstBuyBtn = FindChild<UIButton>("Btn_FirstBuy");
        m_EatChickenBtn = FindChild<UIButton>("Btn_EatChicken");
        m_VIPBtn = FindChild<UIButton>("Btn_VIP");

        m_MailHint = FindChild<UISprite>("Mailsign");

        m_ShowNewContent = FindChild<ShowNewContent>("Btn_NewConetent");
        m_GameGuideSystem = FindChild<UIButton>("Btn_GameGuideSystem");
        m_Btn_expedition = FindChild < UIButton>("Btn_expedition");

        m_OnlineActivityLabel = FindChild<UILabel>("OnlineLabel");

        m_ShowNewContent.Initialization();
        // Checked only here, so the first-buy button is hidden once any bill diamond is recorded
        // and is not re-evaluated on later Show calls.
        if (Singleton<CharacterDataMgr>.Instance.GetBillDiamond() > 0) {
			m_FirstBuyBtn.gameObject.SetActive(false);
		}

        m_Sign = FindChild("sign");
        m_LuckDrawSign = FindChild("LuckDrawSign");
        m_SignInSign = FindChild("SignInSign");
        // These signs start hidden; SetSignVisiable and SetHint turn them on later when their
        // conditions hold.
        m_Sign.SetActive(false);
        m_HeroHint = FindChild("HeroHint");
        m_HeroHint.SetActive(false);
        m_BarrackHint = FindChild("BarrackHint");
        m_BarrackHint.SetActive(false);

        // Two click sounds are in use: "UISound/Icon" and "UISound/BigButton".
        m_Btn_expedition.ButtonSound = "UISound/Icon";
        m_Hero.ButtonSound = "UISound/Icon";
        m_Barracks.ButtonSound = "UISound/Icon";
        m_GameGuideSystem.ButtonSound = "UISound/Icon";
        m_Adventure.ButtonSound = "UISound/Icon";
        m_WorldBoss.ButtonSound = "UISound/Icon";
        m_Magic.ButtonSound = "UISound/BigButton";
        m_PVP_Btn.ButtonSound = "UISound/Icon";
        m_Btn_ActivityUI.ButtonSound = "UISound/BigButton";
        m_BuddySystem_Btn.ButtonSound = "UISound/BigButton";
        m_Battle_Btn.ButtonSound = "UISound/Icon";
        m_Btn_Achievement.ButtonSound = "UISound/BigButton";
        m_LuckDraw_Btn.ButtonSound = "UISound/Icon";
        m_MailSystem.ButtonSound = "UISound/BigButton";
        m_PvpShopBtn.ButtonSound = "UISound/BigButton";
        m_Btn_ItemSys.ButtonSound = "UISound/BigButton";
        m_FirstBuyBtn.ButtonSound = "UISound/BigButton";
        m_EatChickenBtn.ButtonSound = "UISound/BigButton";
        m_VIPBtn.ButtonSound = "UISound/BigButton";
        m_pvpBattleRank.ButtonSound = "UISound/BigButton";

        Btn_BossEvent.ButtonSound = "UISound/BigButton";
        Btn_GuildEvent.ButtonSound = "UISound/BigButton";
        Btn_Guild.ButtonSound = "UISound/BigButton";

        Btn_SignIn.ButtonSound = "UISound/BigButton";
        Btn_Lab.ButtonSound = "UISound/BigButton";
        Btn_NewPvp.ButtonSound = "UISound/BigButton";
        m_Btn_OnlineActivityUI.ButtonSound = "UISound/BigButton";

        // Btn_BossEvent and Btn_NewPvp both route to ToNewPvp, and Btn_GuildEvent reaches SwithPVP
        // through ToGuildEvent.
        UIEventListener.Get(Btn_BossEvent.gameObject).onClick = ToNewPvp;
        UIEventListener.Get(Btn_GuildEvent.gameObject).onClick = ToGuildEvent;
        UIEventListener.Get(Btn_Guild.gameObject).onClick = ToGuild;
        UIEventListener.Get(Btn_Lab.gameObject).onClick = ToLab;
        UIEventListener.Get(m_Btn_Achievement.gameObject).onClick = SwithAchieventmentUI;
        UIEventListener.Get(m_Btn_ItemSys.gameObject).onClick = SwitchItemSysUI;

        UIEventListener.Get(m_PVP_Btn.gameObject).onClick = SwithPVP;
        UIEventListener.Get(m_Adventure.gameObject).onClick = ToAdventureGo;
        UIEventListener.Get(m_WorldBoss.gameObject).onClick = ToWorldBoss;
        UIEventListener.Get(m_Barracks.gameObject).onClick = ToBarracks;
        UIEventListener.Get(m_Hero.gameObject).onClick = ToHero;
        UIEventListener.Get(m_Magic.gameObject).onClick = ToMagic;
        UIEventListener.Get(m_Battle_Btn.gameObject).onClick = SwitchTreasure;
        UIEventListener.Get(m_BuddySystem_Btn.gameObject).onClick = ToBuddySystem;
        UIEventListener.Get(m_LuckDraw_Btn.gameObject).onClick = ToLuckDraw;
        UIEventListener.Get(m_PvpShopBtn.gameObject).onClick = ToPvpShop;
        UIEventListener.Get(m_MailSystem.gameObject).onClick = ToMailSystem;
        UIEventListener.Get(m_FirstBuyBtn.gameObject).onClick = ShowFirstBuy;
        UIEventListener.Get(m_EatChickenBtn.gameObject).onClick = ShowEatChickenBuy;
        UIEventListener.Get(m_VIPBtn.gameObject).onClick = ShowVip;
        UIEventListener.Get(m_Btn_expedition.gameObject).onClick = ShowExpedition;
        UIEventListener.Get(m_pvpBattleRank.gameObject).onClick = ShowPvpBattleRank;
        UIEventListener.Get(m_GameGuideSystem.gameObject).onClick = ShowGameGudieSystemUI;
        UIEventListener.Get(m_Btn_ActivityUI.gameObject).onClick = ShowActivityUI;
        UIEventListener.Get(m_Btn_OnlineActivityUI.gameObject).onClick = ShowOnlineActivityUI;
        UIEventListener.Get(Btn_SignIn.gameObject).onClick = ToSignInSystem;

        UIEventListener.Get(Btn_NewPvp.gameObject).onClick = ToNewPvp;
        SetAchievementHint();

        // Requests world-boss state from the server; OnWorldBossUpdate formats its label from
        // WorldBossNetwork's fields.
        Protocol.WorldBossNetwork.Instance.ChallengeBossInfoReq();

        SetSystemBtnHighlight();

        // Restores the rotation saved by the last visit before any input arrives.
        m_DragRotation.transform.localEulerAngles = Singleton<TownDataMgr>.Instance.FTownMapEulerAngles;

        // Paired with RemoveListener in OnDestroy; without it the messenger would keep a delegate
        // to a destroyed component.
        Messenger.AddListener("UpdateItem", UpdateItem);

        SetSuperTipVisible();

        kOccupySchedule = FindChild<OccupySchedule>("Btn_BossEvent");

        kOccupySchedule.Initialization();
    }


    void SetSuperTipVisible() {
    }

    void UpdateItem() {
        SetSuperTipVisible();
    }

    void OnOpenSuperUnitWnd(GameObject go) {
        UISystem.ShowUI<SuperUnitUI>();
    }

    /// <summary>
    /// Unity callback that runs when the object is destroyed.
    /// </summary>
    void OnDestroy() {
        Messenger.RemoveListener("UpdateItem", UpdateItem);
    }

    /// <summary>
    /// 世界Boss刷新
    /// </summary>
    public void OnWorldBossUpdate()
    {
        // The countdown is hidden when the boss has no HP left or no time remains. Otherwise the
        // seconds are split into hours and minutes: 5400 s gives 1 hour and 30 minutes, and
        // leftover seconds are dropped.
        if (Protocol.WorldBossNetwork.Instance.iBossHP <= 0 || 
            Protocol.WorldBossNetwork.Instance.GetCurBossLeftTime()==0)
        {
            m_WorldBossCD.gameObject.SetActive(false);
        }else{
            m_WorldBossCD.gameObject.SetActive(true);
            int time = Protocol.WorldBossNetwork.Instance.GetCurBossLeftTime();
            int hour = time / 3600;
            int minute = (time % 3600) / 60;
            m_WorldBossCD.text = "剩余时间: "+hour+"时"+minute+"分";
        }
    }

    public void LuckDrawSign()
    {
        // Null guard, so the method is harmless when the sign child was not found.
        if (m_LuckDrawSign != null)
        {
            m_LuckDrawSign.SetActive(Client.LuckDrawMgr.Instance.ShowHint);
        }
    }

    public void SignInSign()
    {
        if (m_SignInSign != null)
        {
            m_SignInSign.SetActive(LuaCommonMgr.Instance.bCanSignIn);
        }
    }

    public void ShowReceiveItem()
    {
        // The sign tracks whether ItemDataManager reports a receivable item.
        if (Client.ItemDataManager.ExistReceiveItem())
        {
            m_ReceiveItemSign.SetActive(true);
        }
        else
        {
            m_ReceiveItemSign.SetActive(false);
        }
    }

    public bool bPlayUpgradeTween { get { return m_bPlayUpgradeTween; } set { m_bPlayUpgradeTween = value; } }

    /// <summary>
    /// The sign is shown only while BuddySystemUI does not exist; ToBuddySystem hides it again
    /// after opening that UI.
    /// </summary>
    public void SetSignVisiable()
    {
        if (!UISystem.IsUIExist<BuddySystemUI>())
        {
            m_Sign.SetActive(true);
        }
        else if (UISystem.IsUIExist<BuddySystemUI>())
        {
            m_Sign.SetActive(false);
        }
    }

    public void SetAchievementHint()
    {
        // The hint is shown when either the achievement manager or the daily-info manager asks for
        // it.
        if (Singleton<AchievementMgr>.Instance.BNeedShowAchievementHint || Singleton<DailyInfoMgr>.Instance.JudgeNeedShowHint())
        {
            m_AchievementHint.gameObject.SetActive(true);
        }
        else
        {
            m_AchievementHint.gameObject.SetActive(false);
        }
    }

    public void SetMailHint()
    {
        if (MailSystemMgr.Instance.bPicHint)
        {
            m_MailHint.gameObject.SetActive(true);
        }
        else
        {
            m_MailHint.gameObject.SetActive(false);
        }
    }

    public override void Breath()
    {
        base.Breath();
        if (m_Mascot != null)
        {
            m_Mascot.Breath();
        }
        // Starts true. UpdateOnlineTime clears it once the countdown has ended or there is no
        // reward, and ResetbNeedUpdateOnline turns polling back on.
        if (bNeedUpdateOnline)
        {
            UpdateOnlineTime();
        }
    }

    /// <summary>
    /// Locked when the character level is below _needLevel. A needLevel of 0, as for barracks and
    /// hero, leaves the button unlocked at any non-negative level.
    /// </summary>
    void FunctionMinLevel(UIButton _button, int _needLevel)
    {
        Renderer[] Render_Group = _button.gameObject.GetComponentsInChildren<Renderer>();

        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < _needLevel)
        {
            // Buttons without a tweenTarget are grayed through the _GrayPrm float on each child
            // renderer's sharedMaterial: 0.1 when locked, 1 when unlocked. Unity shares that
            // material with every renderer that uses it.
            if (_button.tweenTarget == null)
            {
                for (int i = 0; i < Render_Group.Length; ++i)
                {
                    Render_Group[i].sharedMaterial.SetFloat("_GrayPrm", 0.1f);
                }
            }
            else
            {
                // Buttons with a tweenTarget instead get black colors for every state.
                _button.defaultColor = new Color(0, 0, 0);
                _button.disabledColor = new Color(0, 0, 0);
                _button.hover = new Color(0, 0, 0);
                _button.pressed = new Color(0, 0, 0);
            }

            foreach (UISprite item in _button.gameObject.GetComponentsInChildren<UISprite>())
            {
                item.color = new Color(0, 0, 0);
            }

            //变换文本
            Transform _nameTF = _button.transform.FindChild("Label");
            if (_nameTF != null)
                _nameTF.gameObject.GetComponent<UILabel>().text = _needLevel + "级开放";

        }
        else
        {
            if (_button.tweenTarget == null)
            {
                for (int i = 0; i < Render_Group.Length; ++i)
                {
                    Render_Group[i].sharedMaterial.SetFloat("_GrayPrm", 1f);
                }
            }
            else
            {
                // On unlock the state colors are copied from the item-system button, which acts as
                // the reference style, so m_Btn_ItemSys must be initialized first.
                _button.defaultColor = m_Btn_ItemSys.defaultColor;
                _button.disabledColor = m_Btn_ItemSys.disabledColor;
                _button.hover = m_Btn_ItemSys.hover;
                _button.pressed = m_Btn_ItemSys.pressed;
            }

            foreach (UISprite item in _button.gameObject.GetComponentsInChildren<UISprite>())
            {
                item.color = new Color(255, 255, 255);
            }

            Transform _nameTF = _button.transform.FindChild("Label");
            if (_nameTF != null)
                _nameTF.gameObject.GetComponent<UILabel>().text = string.Empty;
        }
    }
    public void UpdateFunction()
    {
        // Every threshold comes from row 0 of KGlobalTableInfo. Btn_GuildEvent uses iPvpmatch, the
        // same value SwithPVP checks for objects other than Btn_PVP.
        FunctionMinLevel(Btn_BossEvent, StaticData.KGlobalTableInfo.At(0).iBossEventOpenLevel);
        FunctionMinLevel(Btn_Lab, StaticData.KGlobalTableInfo.At(0).iLabOpenLevel);
        FunctionMinLevel(Btn_Guild, StaticData.KGlobalTableInfo.At(0).iGuildOpenLevel);

        FunctionMinLevel(m_Adventure, StaticData.KGlobalTableInfo.At(0).iSaveWorldMinLevel);
        FunctionMinLevel(m_PVP_Btn, StaticData.KGlobalTableInfo.At(0).iMatchMinLevel);
        FunctionMinLevel(m_WorldBoss, StaticData.KGlobalTableInfo.At(0).iWorldBossOpenLevel);
        FunctionMinLevel(m_Barracks, 0);
        FunctionMinLevel(m_Hero, 0);
        FunctionMinLevel(m_Magic, StaticData.KGlobalTableInfo.At(0).iMagicOpenLevel);
        FunctionMinLevel(m_Btn_expedition, StaticData.KGlobalTableInfo.At(0).iExpeditionOpenLevel);
        FunctionMinLevel(Btn_GuildEvent,StaticData.KGlobalTableInfo.At(0).iPvpmatch);
        FunctionMinLevel(m_Battle_Btn, StaticData.KGlobalTableInfo.At(0).iTreasureOpenLevel);
        FunctionMinLevel(m_Btn_Achievement, StaticData.KGlobalTableInfo.At(0).iAchievementTaskOpenLevel);
    }


    /// <summary>
    /// True when the last ChangeTownRotation call made no step. InputUpdate accepts a new press
    /// only while this is true, so a drag cannot start in the middle of a snap.
    /// </summary>
    bool bTownTweenFinish = true;
    void ChangeTownRotation()
    {
        // Assumed finished until a step actually happens below.
        bTownTweenFinish = true;
        Vector3 vc = m_DragRotation.transform.localEulerAngles;

        // Shifts both angles by 360 only when both are past the same bound, which keeps their
        // difference. For example, target 420 and current 415 become 60 and 55.
        if (m_fTargetEulerAngleZ > 360 && m_fCurrEulerAngleZ > 360)
        {
            m_fTargetEulerAngleZ -= 360;
            m_fCurrEulerAngleZ -= 360;
        }
        else if (m_fTargetEulerAngleZ < 0 && m_fCurrEulerAngleZ < 0)
        {
            m_fTargetEulerAngleZ += 360;
            m_fCurrEulerAngleZ += 360;
        }

        if (m_fTargetEulerAngleZ != m_fCurrEulerAngleZ)
        {
            // Moves toward the target by fTweenSpeed * deltaTime and clamps so it never
            // overshoots. With a speed of 300 and a delta time of 0.02, a gap of 60 closes 6
            // degrees per call.
            if (m_fCurrEulerAngleZ > m_fTargetEulerAngleZ)
            {
                m_fCurrEulerAngleZ -= fTweenSpeed * Time.deltaTime;
                if (m_fCurrEulerAngleZ < m_fTargetEulerAngleZ)
                {
                    m_fCurrEulerAngleZ = m_fTargetEulerAngleZ;
                }
            }
            else
            {
                m_fCurrEulerAngleZ += fTweenSpeed * Time.deltaTime;
                if (m_fCurrEulerAngleZ > m_fTargetEulerAngleZ)
                {
                    m_fCurrEulerAngleZ = m_fTargetEulerAngleZ;
                }
            }
            vc.z = m_fCurrEulerAngleZ;
            m_DragRotation.transform.localEulerAngles = vc;
            // Persists every step so the angle survives leaving and reopening the town.
            Singleton<TownDataMgr>.Instance.FTownMapEulerAngles = vc;

            bTownTweenFinish = false;
        }
    }
    /// <summary>
    /// Writes the angle directly without updating m_fTargetEulerAngleZ or m_fCurrEulerAngleZ; if
    /// those two differ, the next ChangeTownRotation step overwrites this angle.
    /// </summary>
    public void SetRotation(Vector3 angle)
    {
        m_DragRotation.transform.localEulerAngles = angle;
        Singleton<TownDataMgr>.Instance.FTownMapEulerAngles = angle;
    }
    void CalculationTime()
    {
        float fEnd = fTargetEuler;
        Vector3 vectorMouse = m_DragRotation.transform.localEulerAngles;
        while (Mathf.Abs(fEnd - vectorMouse.z) > 1)
        {
            float fAdd = (fEnd - vectorMouse.z) * fAccStart;

            vectorMouse.z += fAdd;
        }
    }

    /// <summary>
    /// Pointer angle at the previous drag sample; each sample adds only the motion made since then.
    /// </summary>
    float m_fTempPressEuler;

    /// <summary>
    /// Target Z angle, moved by drags and snapped on release. m_fCurrEulerAngleZ below is eased
    /// toward it.
    /// </summary>
    float m_fTargetEulerAngleZ;
    float m_fCurrEulerAngleZ;
    int m_iClickNum;
    /// <summary>
    /// A press is accepted only when no tween step happened on the last call and the hovered NGUI
    /// object is the background collider or one of the listed building buttons.
    /// </summary>
    public void InputUpdate()
    {
        if (bTownTweenFinish)
        {
            if (Input.GetMouseButtonDown(0))	//触摸移动场景
            {
                GameObject hovered = UICamera.hoveredObject;
                if (hovered == m_bgCollder.gameObject || hovered == m_PVP_Btn.gameObject || hovered == m_Adventure.gameObject || hovered == m_WorldBoss.gameObject
                    || hovered == m_Barracks.gameObject || hovered == m_Hero.gameObject || hovered == m_Magic.gameObject || hovered == m_Battle_Btn.gameObject
                    || hovered == m_LuckDraw_Btn.gameObject || hovered == Btn_Guild.gameObject || hovered == Btn_Lab.gameObject || hovered == m_Btn_expedition.gameObject
                    || hovered == Btn_BossEvent.gameObject || hovered == Btn_GuildEvent.gameObject || hovered == m_Magic.gameObject)
                {
                    bScenceStartDrag = true;
                    fStartEuler = m_DragRotation.transform.localEulerAngles.z;
                    fStartEulerMouse = GetEuler();
                    m_fTempPressEuler = fStartEulerMouse;

                    m_iClickNum++;
                }
            }
        }
        if (Input.GetMouseButtonUp(0) && bScenceStartDrag)
        {
            // Clearing the flag here means the drag block further down does not run during the
            // release call.
            bScenceStartDrag = false;

            //角度调整
            fTweenSpeed = 36000;
            fTargetEuler = GetEuler();
            float fTempEulerAngleZ = m_fTargetEulerAngleZ;
            // Snap step is 60 degrees. For a swipe of at most 60 degrees of pointer travel, the
            // thresholds are 4 and 56, so even a small nudge commits to the next step. Longer
            // swipes use 30 and 30, which rounds to the nearest step.
            int iSpace = 60;
            int iSpace01 = 4;
            int iSpace02 = iSpace - iSpace01;
            if (Mathf.Abs(fTargetEuler - fStartEulerMouse) > iSpace)
            {
                iSpace01 = iSpace / 2;
                iSpace02 = iSpace / 2;

            }
            if (fTargetEuler - fStartEulerMouse > 0)
            {
                // Positive direction: a remainder above iSpace01 rounds up, otherwise down. For
                // example, 125 % 60 = 5 > 4 gives 180. C# % keeps the dividend's sign and (int)
                // truncates toward zero, so -10 gives 0.
                if (m_fTargetEulerAngleZ % iSpace > iSpace01)
                {
                    m_fTargetEulerAngleZ = ((int)(m_fTargetEulerAngleZ / iSpace) + 1) * iSpace;
                }
                else
                {
                    m_fTargetEulerAngleZ = ((int)(m_fTargetEulerAngleZ / iSpace)) * iSpace;
                }
            }
            else
            {
                // Negative direction: a remainder below iSpace02 rounds down, otherwise up. For
                // example, 170 % 60 = 50 < 56 gives 120.
                if (m_fTargetEulerAngleZ % iSpace < iSpace02)
                {
                    m_fTargetEulerAngleZ = ((int)(m_fTargetEulerAngleZ / iSpace)) * iSpace;
                }
                else
                {
                    m_fTargetEulerAngleZ = ((int)(m_fTargetEulerAngleZ / iSpace) + 1) * iSpace;
                }
            }
            if (fTempEulerAngleZ != m_fTargetEulerAngleZ)
            {
                // Speed is chosen so the snap takes 0.2 s: a 30-degree snap gives 150 degrees per
                // second. If the target did not change, the speed keeps the 36000 set during the
                // drag.
                fTweenSpeed = Mathf.Abs(m_fTargetEulerAngleZ - fTempEulerAngleZ) / 0.2f;
            }
        }

        // A press still sets bScenceStartDrag when GuideEventMgr forbids dragging, so the release
        // still snaps; only pointer following is blocked.
        if (bScenceStartDrag && GuideEventMgr.IsTownCanDrag())
        {
            // At 36000 degrees per second, ChangeTownRotation reaches the target on the same call
            // in practice, so the content tracks the pointer.
            fTweenSpeed = 36000;
            fTargetEuler = GetEuler();
            m_fTargetEulerAngleZ += (fTargetEuler - m_fTempPressEuler) * iDragSpeed;
            m_fTempPressEuler = fTargetEuler;
        }



        CalculationTime();
        ChangeTownRotation();
    }

    float GetEuler()
    {
        // Angle of the pointer around the point (Screen.width / 2, 0), with the halving done in
        // integer division. For example, a pointer 100 px right of centre and 100 px up gives
        // atan(1), or 45. The same offset to the left gives -45 + 180 = 135, so results span about
        // -90 to 270.
        float AngleEuler = Utils.RadianToAngle(Mathf.Atan(Input.mousePosition.y / (Input.mousePosition.x - Screen.width / 2)));
        if ((Input.mousePosition.x - Screen.width / 2) < 0)
        {
            AngleEuler = 180 + AngleEuler;
        }
        return AngleEuler;
    }

    public void SetSystemBtnHighlight()
    {
        // Does nothing while the town object is inactive.
        if (!gameObject.activeSelf)
            return;

        UpdateFunction();

        if (Singleton<SystemGuidMgr>.Instance.LtSystemGuid.Count != 0) {
            for (int i = 0; i < Singleton<SystemGuidMgr>.Instance.LtSystemGuid.Count; ++i) {
                GameObject GoTemp = FindChild(Singleton<SystemGuidMgr>.Instance.LtSystemGuid[i]);
                if (GoTemp != null) {
                }
            }
            // The pending LtSystemGuid list is cleared here, so each entry is handled by one call
            // only.
            Singleton<SystemGuidMgr>.Instance.LtSystemGuid.Clear();
        }
    }

    /// <summary>
    /// Destroys the TweenSprite highlight on a clicked button. Null input is ignored, and Unity's
    /// Destroy takes effect at the end of the frame.
    /// </summary>
    void RemoveHighlight(GameObject Go)
    {
        if (Go == null)
            return;

        if (Go.GetComponent<TweenSprite>() != null)
            Destroy(Go.GetComponent<TweenSprite>());
    }

    void SetHint()
    {
        // The barracks hint shows when any unit or unit feature can be unlocked; the hero hint,
        // when any hero can be unlocked or upgraded or any hero equipment upgraded.
        if (Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnit.Count > 0 || Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnitFeatures.Count > 0) {
            m_BarrackHint.SetActive(true);
        } else {
            m_BarrackHint.SetActive(false);
        }

        if (Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockHero.Count > 0 || Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHero.Count > 0
            || Singleton<GameGuideSystemMgr>.Instance.LtCanUpgradeHeroEquipment.Count>0) {
            m_HeroHint.SetActive(true);
        } else {
            m_HeroHint.SetActive(false);
        }
        if (Singleton<GameGuideSystemMgr>.Instance.HasUnlockInfo()) {
            m_GameGuidSystemHint.SetActive(true);
        } else {
            m_GameGuidSystemHint.SetActive(false);
        }
        SetActivityHint();
    }

    public void SetActivityHint()
    {
        // The Lua call returns a hint code. Only 1 shows and only 0 hides, so any other value
        // leaves the hint as it was. Convert.ToInt32 throws if the result cannot be converted.
        int iHint = Convert.ToInt32(LuaUtil.CallMethod("ActivityData.GetHint")[0]);
        if (iHint == 1)
        {
            m_ActivityHint.SetActive(true);
        }
        else if (iHint == 0)
        {
            m_ActivityHint.SetActive(false);
        }
    }

    public void HintActivityHint()
    {
        m_ActivityHint.SetActive(false);
    }

    bool m_CanGoToUI;

    /// <summary>
    /// Resets the flag and then dispatches "Check" + sLink synchronously. A listener that sets
    /// m_CanGoToUI false during that dispatch, as CheckToMagic and CheckToAdventure do on a low
    /// level, vetoes the navigation.
    /// </summary>
    public bool CheckCanGoToUI(string sLink)
    {
        m_CanGoToUI = true;
        EventDispatcher.DispatchEvent(this, "Check" + sLink);
        return m_CanGoToUI;
    }

    void SwitchItemSysUI(GameObject go)
    {
        bPlayUpgradeTween = false;
        UISystem.ShowUI<ItemsSystemUI>();
    }
    void SwithAchieventmentUI(GameObject go)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iAchievementTaskOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
        RemoveHighlight(go);

        UISystem.ShowUI<AchievementUI>();
        bPlayUpgradeTween = false;
    }
    void ToBuddySystem(GameObject go)
    {
        UISystem.ShowUI<BuddySystemUI>();
        m_Sign.SetActive(false);
    }

    void ShowFirstBuy(GameObject go)
    {
        UISystem.ShowUI<FirstBuyUI>();
    }

    void ShowEatChickenBuy(GameObject go)
    {
        UISystem.ShowUI<EatChickenUI>();
    }
    void ShowVip(GameObject go)
    {
        UISystem.ShowUI<VIPUI>();
    }
    void ToLuckDraw(GameObject go)
    {
        // Town effects are switched off before full-screen systems open, and Show switches them
        // back on.
        SetTownState(false);
        UISystem.ShowUI<LuckDraw>();
    }
    void ToPvpShop(GameObject go)
    {
        Protocol.PvpShopNetwork.Instance.QueryPvpShopInfo();
        UISystem.ShowUI<PvpShopSystem>();
    }
    void ToMailSystem(GameObject go)
    {
        Protocol.MailSystemNetwork.Instance.SeCL_MailQuery(0);
        UISystem.ShowUI<MailSystem>();
    }
    void ToNewPvp(GameObject go)
    {
        //跳转到新的pvp
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iBossEventOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
        // Entry also depends on OccupySchedule's static bOn flag. When it is off, the player is
        // shown the schedule's szDes text instead.
        if (OccupySchedule.bOn)
        {
            UISystem.ShowUI<UpgradeGoldPvp>();
        }else
        {
            TextTip.Instance.ShowTextTips(OccupySchedule.szDes);
        }
    }

    void ToSignInSystem(GameObject go)
    {
        LuaUtil.CallMethod("WJZB.ShowSignInSystemUI");
    }

    void ShowPvpBattleRank(GameObject go)
    {
        UISystem.ShowUI<PVPBattleRank>();

        Singleton<PVPRankDataMrg>.Instance.SendQueryCurLeagueInfo(); 
    }

    void ShowGameGudieSystemUI(GameObject go)
    {
        UISystem.ShowUI<GameGuideSystemUI>();
    }

	void ToBarracks(GameObject go)
	{
		SetTownState(false);
        UISystem.ShowUI<BarracksUI>();
    }

    /// <summary>
    /// Opens the barracks already showing the entry for uIndex; unlike ToBarracks, it leaves town
    /// effects on.
    /// </summary>
    void ToBarracksFromID(int uIndex)
    {
        UISystem.ShowUI<BarracksUI>();
        UISystem.GetUI<BarracksUI>().ShowBarrckFromID(uIndex);
    }

    void ToHero(GameObject go)
    {
        SetTownState(false);
        UISystem.ShowUI<HeroSystemUI>();
    }
    void ToHeroFromID(int uIndex)
    {
        UISystem.ShowUI<HeroSystemUI>();
        UISystem.GetUI<HeroSystemUI>().ShowHeroInroFromID(uIndex);
    }

	void CheckToMagic()
	{
		//Magic/War Order
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iMagicOpenLevel;
		if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
		{
			TextTip.Instance.ShowTextTips(iNeedLevel+"级开放");
			m_CanGoToUI = false;
			return;
		}
	}
	void ToMagic(GameObject go)
    {
        RemoveHighlight(go);

        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iMagicOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }

		UISystem.ShowUI<MagicPageUI>();
        bPlayUpgradeTween = false;
	}

    /// <summary>
    /// Leaves the town for normal-map level selection and moves the player head widget to its camp
    /// position.
    /// </summary>
    void ToBattle(GameObject go)
    {
        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_Normal;
        UISystem.ShowUI<LevelChooseUI>();
        UISystem.HideUI<TownUI>();
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
    }
    void ShowExpedition(GameObject go)
    {
        RemoveHighlight(go);
        //入口判断
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < StaticData.KGlobalTableInfo.At(0).iExpeditionOpenLevel)
        {
            TextTip.Instance.ShowTextTips(StaticData.KGlobalTableInfo.At(0).iExpeditionOpenLevel + "级开放");
            return;
        }
        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.Expedition))
        {
            return;
        }
        // Map type is set before ExpeditionUI opens, and TownUI is hidden afterwards.
        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_Expedition;
        UISystem.ShowUI<ExpeditionUI>();
        UISystem.HideUI<TownUI>();
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
    }
    void CheckToAdventure()
	{
		//Save World
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iSaveWorldMinLevel;
		if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
		{
			TextTip.Instance.ShowTextTips(iNeedLevel+"级开放");
			m_CanGoToUI = false;
			return;
		}
	}
    /// <summary>
    /// Sets a jump target battle and Easy difficulty before opening level selection, then hides the
    /// town.
    /// </summary>
    void ToAdventure(int battleId)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iSaveWorldMinLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }

        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.LEVEL))
        {
            return;
        }

        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_Advance;
        LevelChooseUI.m_JumpBattleId = battleId;
        Singleton<LevelChooseMgr>.Instance.MapLevelType = MapLevelType.Easy;
        UISystem.ShowUI<LevelChooseUI>();
        UISystem.HideUI<TownUI>();
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);

    }

    /// <summary>
    /// Same flow as ToAdventure but with the difficult-mode level threshold and
    /// MapLevelType.Difficult; battleID defaults to 0.
    /// </summary>
    void ToDifficultLevelAdventrue(int battleID = 0)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iSaveWorldDifficultOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }

        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.LEVEL))
        {
            return;
        }

        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_Advance;
        LevelChooseUI.m_JumpBattleId = battleID;
        Singleton<LevelChooseMgr>.Instance.MapLevelType = MapLevelType.Difficult;
        UISystem.ShowUI<LevelChooseUI>();
        UISystem.HideUI<TownUI>();
        UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
    }

    /// <summary>
    /// Unlike ToAdventure, this keeps TownUI shown and sets no jump battle or difficulty.
    /// </summary>
    void ToAdventureGo(GameObject go)
    {
        RemoveHighlight(go);

        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iSaveWorldMinLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }

        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.TREASURE))
        {
            return;
        }


        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_Advance;
        UISystem.ShowUI<LevelChooseUI>();
    }

    void ToWorldBoss(GameObject go)
    {
        RemoveHighlight(go);
        //世界boss
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iWorldBossOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
        // With no time left, a uNextID of 0 shows the message that today's invasions are over;
        // otherwise it shows the time until the next boss.
        if (Protocol.WorldBossNetwork.Instance.GetCurBossLeftTime()==0)
        {
            if(Protocol.WorldBossNetwork.Instance.uNextID==0)
            {
                TextTip.Instance.ShowTextTips("今日世界BOSS入侵已经结束，明日将再次开启");
            }else
            {
                TextTip.Instance.ShowTextTips("世界Boss即将入侵，剩余时间："+Protocol.WorldBossNetwork.Instance.GetNextBossTime());
            }
            return;
        }

        //体力检查
        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.WORLDBOSS))
        {
            return;
        }

        Singleton<LevelDataMgr>.Instance.LevelData.MapType = EnumMapType.Map_WorldBoss;
        // Requests the player's world-boss ranking along with opening the boss UI, and records the
        // choose state on ClientMain.
        Singleton<PVPRankDataMrg>.Instance.SendQuerySelfToplist(Protocol.SeToplistType.STT_WORLDBOSS);
        UISystem.ShowUI<WorldBossUI>();

        Singleton<ClientMain>.Instance.ETownState = TownState.TS_WORLDBOSS_CHOOSE;


    }

    void ToSavingPot(GameObject go)
    {
        UISystem.ShowUI<SavingPotUI>();
    }

    public void SwitchTreasure(GameObject go)
    {
        RemoveHighlight(go);

        //宝藏功能入口
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iTreasureOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
        if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.TREASURE))
        {
            return;
        }

        UISystem.ShowUI<TreasureUI>();
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_TREASURE_CHOOSE;

        // Queries the treasure attempt count from the server after TreasureUI opens.
        Singleton<Protocol.TreasureNetWork>.Instance.SendQueryTreasureTimes();
    }

    public void SwithPVP(GameObject go)
    {
        RemoveHighlight(go);

        // A null go keeps level 1 and leaves the battle type unchanged. Btn_PVP forces
        // BalanceBattle; any other object, such as Btn_GuildEvent after ToGuildEvent set
        // NoBalanceBattle, checks iPvpmatch.
        int iNeedLevel = 1;
        if (go != null)
        {
            if (go.name == "Btn_PVP")
            {
                Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType = PVPBattleType.BalanceBattle;
                iNeedLevel = StaticData.KGlobalTableInfo.At(0).iMatchMinLevel;
            }
            else
            {
                iNeedLevel = StaticData.KGlobalTableInfo.At(0).iPvpmatch;
            }
        }
        // 由于Pvp匹配入口增加功能解锁入口，解锁入口位于公会战
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
        // While matching, pressing again only toggles the visibility of the waiting window instead
        // of opening a new match screen.
        if (PvpMatchMgr.Instance.bOnMatching && UISystem.IsUIExist<PVPWaitingUI>())
        {
            if (UISystem.GetUI<PVPWaitingUI>().IsVisible())
                UISystem.HideUI<PVPWaitingUI>();
            else
                UISystem.ShowUI<PVPWaitingUI>();
            return;
        }
        else if (UISystem.IsUIExist<PlayerDateUI>() && UISystem.GetUI<PlayerDateUI>().IsTeamInfoShow() && !UISystem.IsUIExist<PVPMatchUI>())
        {
            ShowPVPMatchUI(true);
            return;
        }

        // The town state switches to TS_PVP_CHOOSE only outside a PVP battle and when the team has
        // fewer than two players.
        if (Singleton<ClientMain>.Instance.EGameState != GameState.GS_PVP && Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count < 2)
        {
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_CHOOSE;
        }
        ShowPVPMatchUI();
        // Effects are switched off for the match screen, but a call with a null go ends with them
        // switched back on.
        SetTownState(false);

        if (go == null)
            SetTownState(true);
    }

    public void ShowActivityUI(GameObject go)
    {
        UISystem.ShowUI("ActivityUI");
    }

    public void ShowOnlineActivityUI(GameObject go)
    {
        // Remaining seconds are the Lua countdown minus ActivityDataMgr's login time. While
        // seconds remain, the UI opens; once they reach zero or below, the gift request is sent.
        int iEndTime = Convert.ToInt32(LuaUtil.CallMethod("ActivityData.GetOnlineCountDownTime")[0]);
        iEndTime = iEndTime - ActivityDataMgr.Instance.GetLoginTime();
        if (iEndTime > 0)
        {
            UISystem.ShowUI("OnlineActivityUI");
        }
        else
        {
            LuaUtil.CallMethod("ActivityNetWork.SendOnlineGiftProtocol");
        }
    }

    /// <summary>
    /// Polling flag that Breath checks; it starts true.
    /// </summary>
    bool bNeedUpdateOnline = true;
    public void ResetbNeedUpdateOnline()
    {
        bNeedUpdateOnline = true;
    }
    void UpdateOnlineTime()
    {
        int iEndTime = Convert.ToInt32(LuaUtil.CallMethod("ActivityData.GetOnlineCountDownTime")[0]);
        iEndTime = iEndTime - ActivityDataMgr.Instance.GetLoginTime();
        // When the countdown has ended, the label shows the claim text and polling stops. When no
        // reward is pending, the label is cleared and polling also stops.
        if (iEndTime <= 0)
        {
            bNeedUpdateOnline = false;
            m_OnlineActivityLabel.text = "点击领奖";
        }
        else
        {
            if (!Convert.ToBoolean(LuaUtil.CallMethod("ActivityData.BHasReward")[0]))
            {
                m_OnlineActivityLabel.text = string.Empty;
                bNeedUpdateOnline = false;
                return;
            }
            // Splits the remaining seconds for display. For example, 3725 s gives 1 h, 2 min and 5
            // s, shown as "01:02:05".
            int iHour = (int)(iEndTime / 3600);
            int iMinutes = (int)((iEndTime - iHour * 3600) / 60);
            int iSecond = (int)((iEndTime - iHour * 3600) % 60);
            m_OnlineActivityLabel.text = string.Format("{0:00}:{1:00}:{2:00}", iHour, iMinutes, iSecond);
        }
    }

    public void ShowPVPMatchUI(bool bShow = true)
    {
        // Does nothing in either direction while the level data's PVP type is PVPST_NEW1V1.
        if (LevelDataMgr.PVPTYPE.PVPST_NEW1V1 == Singleton<LevelDataMgr>.Instance.PVPType)
        {
           return;
        }

        if (bShow)
        {
            // Requests race history for the balanced or unbalanced 1v1 type to match the selected
            // battle type, before the UI opens.
            if (Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType == PVPBattleType.BalanceBattle)
            {
                Singleton<Protocol.PVPMatchNetWork>.Instance.SendPvpRaceHistory(LevelDataMgr.PVPTYPE.PVPST_1V1);
            }
            else
            {
                Singleton<Protocol.PVPMatchNetWork>.Instance.SendPvpRaceHistory(LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1);
            }

            UISystem.ShowUI<PVPMatchUI>();

            
        }
        else
        {
            // Hiding the match screen also restores the town effects.
            UISystem.GetUI<PVPMatchUI>().Hide();
            SetTownState(true);
        }
    }

    public void ShowPVPchallageInvite(bool _state = true)
    {
        if (_state)
        {
            // An existing invite window is reactivated rather than shown again; passing false
            // destroys it.
            if (!UISystem.IsUIExist<PVPChallgeInviteUI>())
            {
                UISystem.ShowUI<PVPChallgeInviteUI>();
            }
            else
            {
                UISystem.GetUI<PVPChallgeInviteUI>().gameObject.SetActive(true);
            }
        }
        else
        {
            UISystem.DestroyUI<PVPChallgeInviteUI>();
        }
    }
    void ToBossEvent(GameObject go)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iBossEventOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
    }
    void ToGuildEvent(GameObject go)
    {
        Singleton<PVPMatchUIDataMgr>.Instance.PVPMathBattleType = PVPBattleType.NoBalanceBattle;
        SwithPVP(go);
    }
    void ToGuild(GameObject go)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iGuildOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
    }

    void ToLab(GameObject go)
    {
        int iNeedLevel = StaticData.KGlobalTableInfo.At(0).iLabOpenLevel;
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() < iNeedLevel)
        {
            TextTip.Instance.ShowTextTips(iNeedLevel + "级开放");
            return;
        }
    }

	/// <summary>
	/// Toggles the TownEffect child that holds the town's effects.
	/// </summary>
	public void SetTownState(bool bState)
	{
		m_AllEffect.gameObject.SetActive(bState);
	}
}
