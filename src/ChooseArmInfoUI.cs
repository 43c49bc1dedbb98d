/*
 * Displays one troop unit's detail window in the barracks, with its stats, upgrade costs, rank
 * stars, model and seven switchable sub-pages, and sends upgrade requests for it. SetUnitTypeID is
 * the entry point: it reads the unit's level and rank from PlayerUnitDataMgr, then refreshes
 * labels, model, race icon and every sub-panel. Level-up notices arriving through Messenger are
 * queued in ltUnitLevel, and Breath replays them about once per second with a gain tween and
 * effect. Init must run before any other call, and GoOnDestroy must run before teardown, so that
 * the three Messenger listeners it registers are removed.
 */
using UnityEngine;
using System.Collections.Generic;
using Table;
using Logic;
using static Logic.StaticData;
using Client;
using Protocol;
using DG.Tweening;

/// <summary>
/// Owns every child panel found in Init and coordinates them; fields set in Init are null until
/// Initialization has run.
/// </summary>
public class ChooseArmInfoUI : UIBase
{
    //------控制显示界面的布阵上阵------------------------------
    public GameObject m_LightTmp;
    /// <summary>
    /// Id of the unit shown; every table lookup in this class is keyed by it, so it must be set
    /// through SetUnitTypeID before the stat methods run.
    /// </summary>
    private int m_iUnitID;   //当前显示的兵种的Id
    private UILabel m_AttackLabel;//本级别攻击力
    private UILabel m_MoveLabel;//本级别移动力 
    private UILabel m_HPLabel;//本级别生命力
    private UILabel m_AttackAddLabel;//当前兵种与下个兵种的攻击力差值
    private UILabel m_HpAddLabel;//当前兵种与下个兵种的生命值差值
    private UILabel m_AttackCDLabel;//攻击速度
    private UILabel NeedGoldLabel;
    private UILabel NeedMatLabel;
    public UILabel UpdateTimeLabel;
    private string timeLabel;
    private UILabel UnitNameLabel;
    public UILabel UnitLevelLabel;
    public UILabel lbUpdateTime;
    private UILabel NeedGemLabel;
    private GameObject m_MaskBg;
    private UILabel m_NextAttackLabel;//下个等将的攻击值
    private UILabel m_NextHpLabel;//下个等将的生命值
    public UISprite m_Race;
    private GameObject m_GetWayBtn;
    private BarracksGetWay m_GetWay;
    private TechnologyUI m_Technology;
    private RelationShip m_Relationship;
    private UpgradeKernel m_UpgradeKernel;
    private DegreeElevationUI m_DegreeElevationUI;
    private UnitSkillIntroduceUI m_UnitSkillIntroduceUI;
    private GameObject m_RankRoot;
    /// <summary>
    /// Star objects RankLevel0 to RankLevel5, in order; SetRankLevelStar lights a prefix of this
    /// list.
    /// </summary>
    private List<GameObject> m_RankLevelSprite = new List<GameObject>();
    private UIButton m_AutoUpgradeBtn;
    /// <summary>
    /// Number of star objects looked up in Init, so it must match the RankLevelN children that
    /// exist under the window.
    /// </summary>
    private int MaxRankLevel = 6;
    private enum ToggleType
    {         
        UpgradeToggl = 0,
        TechnologyToggle = 1,
        RelationshipToggle = 2,
        GetWayToggle = 3,
        UnitBaseInfoToggle = 4,
    }
   
    /// <summary>
    /// Index i holds the toggle whose object name ends in digit i+1; BtnPage_OnClick relies on that
    /// suffix to pick the page.
    /// </summary>
    private UIToggle[] m_BtnPage = new UIToggle[7];
    /// <summary>
    /// Page slots are indexed the same way as m_BtnPage and ToggleType, so toggle N+1 shows
    /// m_Pages[N]; a missing page stays null and is skipped by ToggleToPage.
    /// </summary>
    private CardInfoPageUI[] m_Pages = new CardInfoPageUI[7];
    /// <summary>
    /// 当前页面的索引
    /// </summary>
    private int m_iCurPageIdx = 0;
    private GameObject m_CurModel;
    private GameObject CardModelLink;
    private UIButton GoldUpdate;
    private GameObject goGoldUpdate;
    public ParticleSystem LevelUpgradeEff;
    public GameObject TweenLevelUp;

    /// <summary>
    /// FIFO of levels reported by UpdateUnitLevel that Breath has not yet animated; several quick
    /// upgrades each get their own one-second display step.
    /// </summary>
    private List<int> ltUnitLevel = new List<int>();
    private UnitBastInfo m_UnitBastInfo;
    private TweenPosition m_AttackTween;
    private TweenPosition m_CurAttTween;
    private TweenPosition m_CurHpTween;
    private TweenPosition m_HpTween;
    private GameObject m_FeatureHint;

    private int iUnitLevel;   //兵种的等级水平
    private int CostTime;
    private int iDay;
    private int iHour;
    private int iMinute;
    private int iSecond;
    private bool bNeedSetBarrackColor;
    private UILabel m_SuiPianLabel;
    private UISlider m_SuiPianSlider;
    /// <summary>
    /// Exposed through BShowUpgradeHint for other code to set; the shown methods do not read it.
    /// </summary>
    private bool bShowUpgradeHint = true; //是否播放升级成功特效
    public int IUnitID
    {
        get { return m_iUnitID; }
    }

    public bool BShowUpgradeHint
    {
        get
        {
            return bShowUpgradeHint;
        }
        set
        {
            bShowUpgradeHint = value;
        }
    }
    /// <summary>
    /// 指定兵的位置
    /// </summary>
    private Vector3 vcLoadModPos = new Vector3(-1.4f,-0.76f,11.27f);
    void Awake()
    {
    }
    /// <summary>
    /// Seconds since the last queued level was shown; starting at 1 lets Breath show the first
    /// queued level on its very next call without waiting.
    /// </summary>
    private float time = 1f;

    /// <summary>
    /// Counterpart of Init: releases the loaded model and sub-panels and unregisters the three
    /// Messenger handlers added there, so no broadcast reaches this window after it is gone.
    /// </summary>
    public void GoOnDestroy()
    {
        SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();

        m_DegreeElevationUI.GoOnDestory();
        m_Technology.GoOnDestroy();
        m_UnitBastInfo.GoOnDestroy();
        Messenger.RemoveListener<int>("UpdateUnitLevel", UpdateUnitLevel);
        Messenger.RemoveListener<int>("UnLockUnitFeature", UnLockUnitFeature);
        Messenger.RemoveListener<int>("UpdateUnitRank", UpdateUnitRank);
    }

    /// <summary>
    /// 突破兵种等级上限后刷新界面
    /// </summary>
    /// <param name="ID"></param>
    void UpdateUnitRank(int ID)
    {
        // Plays the level-up effect, redraws labels with the current level so the new rank
        // multiplier applies, then relights stars from the star table's colour for the new rank.
        ShowLevelUpgradeEff();
        SetAllLabel(iUnitLevel);
        SetRankLevelStar(KUnitStarTable.Get(m_iUnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_iUnitID)).iColor);
    }

    /// <summary>
    /// 升级时兵种得到REFRESH
    /// </summary>
    /// <param name="id"></param>
    public void UpdateUnitLevel(int id)
    {
        // Notices for other units are ignored; only the shown unit's new level is queued.
        if(m_iUnitID!=id)
        {
            return;
        }
        iUnitLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);
        ltUnitLevel.Add(iUnitLevel);
    }
    /// <summary>
    /// Called each frame by the UI system; drains ltUnitLevel one entry per second so a burst of
    /// upgrades plays back step by step.
    /// </summary>
    public override void Breath()
    {        
        if (ltUnitLevel.Count > 0)
        {
            // Accumulates frame time until a full second has passed since the previous entry was
            // shown.
            if (time < 1f)
            {
                time += Time.deltaTime;
            }
            else
            {
                time = 0f;
                UpdateUnit(ltUnitLevel[0]);
                UpdateLabelTween(ltUnitLevel[0]);
                ShowLevelUpgradeEff();
                // Remove by value drops the first matching element, which is index 0, so the queue
                // stays in arrival order.
                ltUnitLevel.Remove(ltUnitLevel[0]);
            }
            
        }
    }
    public override void Initialization()
    {
        Init();
    }

    /// <summary>
    /// Caches all child widgets and sub-panels by name, wires button handlers, then shows the
    /// base-info page and subscribes to Messenger; GoOnDestroy undoes the subscriptions.
    /// </summary>
    protected override void Init()
    {
        // The level-up banner must start hidden; ShowLevelUpgradeEff turns it on only when an
        // upgrade plays.
        TweenLevelUp.SetActive(false);
        m_GetWay = UISystem.FindChildInGameObject<BarracksGetWay>(gameObject, "GetWay");
        m_Technology = UISystem.FindChildInGameObject<TechnologyUI>(gameObject, "Technology");
        m_Technology.Initialization();
        m_AttackLabel = this.FindChild<UILabel>("UpgradeAttackLabel");
        m_MoveLabel = this.FindChild<UILabel>("UpgradeMoveLabel");
        m_HPLabel = this.FindChild<UILabel>("UpgradeHPLabel");
        m_AttackAddLabel = this.FindChild<UILabel>("UpgradeAttackAddLabel");
        m_HpAddLabel = this.FindChild<UILabel>("UpgradeHPAddLabel");
        m_AttackCDLabel = this.FindChild<UILabel>("UpgradeAttackCDLabel");
        
        
        UnitNameLabel = this.FindChild<UILabel>("NameLabel");
        UnitLevelLabel = this.FindChild<UILabel>("UnitLevel");

        //碎片升级判断
        m_SuiPianLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "UnitItemlabel");
        m_SuiPianSlider = UISystem.FindChildInGameObject<UISlider>(gameObject, "TotlecontSlider");
        goGoldUpdate = UISystem.FindChildInGameObject(gameObject, "GoldUpdate");

        GameObject CloseBtn = UISystem.FindChildInGameObject(gameObject, "CloseBtn");
        UIEventListener.Get(CloseBtn).onClick = OnCloseClick;
        CloseBtn.GetComponent<UIButton>().ButtonSound = "UISound/Close";
        m_AutoUpgradeBtn= this.FindChild<UIButton>("AutoUpgradeBtn");
        m_AutoUpgradeBtn.ButtonSound = "UISound/Icon";
        UIEventListener.Get(m_AutoUpgradeBtn.gameObject).onClick = AutoUpdateClick;

        CardModelLink = UISystem.FindChildInGameObject(gameObject, "UnitModel");
        GoldUpdate = UISystem.FindChildInGameObject<UIButton>(gameObject, "GoldUpdate_btn");
        UIEventListener.Get(GoldUpdate.gameObject).onClick = GoldUpdateClick;
        GoldUpdate.ButtonSound = "UISound/Icon";
        
        m_Relationship = this.FindChild<RelationShip>("Relationship");
        m_UnitBastInfo = this.FindChild<UnitBastInfo>("UnitBastInfo");
        m_UnitBastInfo.Initialization();
        
        m_UnitSkillIntroduceUI = this.FindChild<UnitSkillIntroduceUI>("SkillIntroduce");
        m_UnitSkillIntroduceUI.Initialization();
        m_UpgradeKernel = this.FindChild<UpgradeKernel>("UpgradeKernel");
        m_UpgradeKernel.Initialization();
        m_DegreeElevationUI = this.FindChild<DegreeElevationUI>("DegreeElevationInfo");
        m_DegreeElevationUI.Initialization();

        m_Pages[0] = this.FindChild<CardInfoPageUI>("UnitInfoWnd");
        m_Pages[1] = this.FindChild<CardInfoPageUI>("Technology");
        m_Pages[2] = this.FindChild<CardInfoPageUI>("Relationship");
        m_Pages[3] = this.FindChild<CardInfoPageUI>("GetWay");
        m_Pages[4] = this.FindChild<CardInfoPageUI>("UnitBastInfo");
        m_Pages[5] = this.FindChild<CardInfoPageUI>("DegreeElevationInfo");
        m_Pages[6] = this.FindChild<CardInfoPageUI>("UpgradeKernel");
        m_BtnPage[0] = this.FindChild<UIToggle>("UpgradeToggleBtn1");
        m_BtnPage[1] = this.FindChild<UIToggle>("TechnologyToggleBtn2");
        m_BtnPage[2] = this.FindChild<UIToggle>("RelationshipToggleBtn3");
        m_BtnPage[3] = this.FindChild<UIToggle>("GetWayToggleBtn4");
        m_BtnPage[4] = this.FindChild<UIToggle>("UnitBaseInfoToggleBtn5");
        m_BtnPage[5] = this.FindChild<UIToggle>("DegreeElevationBtn6");
        m_BtnPage[6] = this.FindChild<UIToggle>("KernelToggleBtn7");
        // Every page toggle shares one handler, which decodes the page from the object's name.
        for (int i = 0; i < m_BtnPage.Length; i++)
        {
            UIEventListener.Get(m_BtnPage[i].gameObject).onClick = BtnPage_OnClick;
        }

        // Looks up RankLevel0 to RankLevel5, keeping list order equal to star order.
        for (int i = 0; i < MaxRankLevel; i++)
        {
            GameObject goRankLevelStar = this.FindChild("RankLevel" + i);
            m_RankLevelSprite.Add(goRankLevelStar);
        }
        m_RankRoot = this.FindChild("RankRoot");
       
        NeedGoldLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "NeedGold");
        NeedMatLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "NeedMat");

        m_MaskBg = this.FindChild("BGPanel");
        m_NextHpLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "UpgradeNextHPLabel");
        m_NextAttackLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "UpgradeNextAttackLabel");


        // The tweens already on the gain labels serve only as templates; UpdateLabelTween copies
        // their from, to and duration into fresh components for each upgrade.
        m_AttackTween = m_AttackAddLabel.gameObject.GetComponent<TweenPosition>();
        m_HpTween = m_HpAddLabel.gameObject.GetComponent<TweenPosition>();

        m_HpAddLabel.gameObject.SetActive(false);
        m_AttackAddLabel.gameObject.SetActive(false);

        // The light effect is cloned under the model anchor and reset to its origin and unit scale
        // so it sits on the displayed model.
        GameObject CloneLight = Instantiate(m_LightTmp) as GameObject;  //创建uieffect
        if (CloneLight != null)
        {
            CloneLight.transform.parent = CardModelLink.transform;
            CloneLight.transform.localScale = Vector3.one;
            CloneLight.transform.localPosition = Vector3.zero;
        }

        m_FeatureHint = this.FindChild("FeatureHint");
        m_FeatureHint.SetActive(false);
        m_GetWayBtn = UISystem.FindChildInGameObject(gameObject, "GetTroops");
        UIEventListener.Get(m_GetWayBtn).onClick = OnShowWaySourceWnd;
        // Starts on the base-info page; ClearAutoGradeData inside it is harmless here because the
        // queue is still empty.
        ToggleToPage((int)ToggleType.UnitBaseInfoToggle);
        Messenger.AddListener<int>("UpdateUnitLevel", UpdateUnitLevel);
        Messenger.AddListener<int>("UnLockUnitFeature", UnLockUnitFeature);
        Messenger.AddListener<int>("UpdateUnitRank", UpdateUnitRank);
    }
    /// <summary>
    /// Jumps to the get-way page from the "GetTroops" button shown for locked units.
    /// </summary>
    void OnShowWaySourceWnd(GameObject go)
    {
        ToggleToPage((int)ToggleType.GetWayToggle);
    }
    /// <summary>
    /// 显示兵种获取途径界面
    /// </summary>
    /// <param name="id"></param>
    public void ShowGetWay(uint id)
    {
        ToggleToPage((int)ToggleType.GetWayToggle);
        m_GetWay.ShowGetWay(id);
    }
    /// <summary>
    /// Always resets to the base-info page first, so a reopened window never shows the page from
    /// the last visit.
    /// </summary>
    public void SetVisible(bool bShow)
    {
        ToggleToPage((int)ToggleType.UnitBaseInfoToggle);
        gameObject.SetActive(bShow);
        m_MaskBg.SetActive(bShow);
    }
    /// <summary>
    /// 状态重置
    /// </summary>
    private void RestoreToggle()
    {
        // Puts the base-info toggle on and clears toggles 0 to 3 and 5, so the next opening starts
        // on the base-info page.
        m_BtnPage[(int)ChooseArmInfoUI.ToggleType.UnitBaseInfoToggle].value = true;
        m_BtnPage[(int)ChooseArmInfoUI.ToggleType.UpgradeToggl].value = false;
        m_BtnPage[(int)ChooseArmInfoUI.ToggleType.TechnologyToggle].value = false;
        m_BtnPage[(int)ChooseArmInfoUI.ToggleType.RelationshipToggle].value = false;
        m_BtnPage[(int)ChooseArmInfoUI.ToggleType.GetWayToggle].value = false;
        m_BtnPage[5].value = false;
    }

    void OnCloseClick(GameObject go)
    {
        // In the PVP unit-choosing state, closing leaves the barracks entirely and brings back the
        // PVP match window.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            UISystem.DestroyUI<BarracksUI>();
            UISystem.GetUI<PVPMatchUI>().Show();
        }
        else
        {
            // Outside PVP, resets the toggles, returns to town, unloads the model, stops the
            // upgrade effect and gain labels, and restores the barracks widgets hidden while this
            // window was open.
            RestoreToggle();
            BarrackEventMgr.ReturnBingYingToTown();
            SingletonBehaviourGO<LoadModelMgr>.Instance.DestoryModel();
            if (LevelUpgradeEff.gameObject.activeSelf)
            {
                LevelUpgradeEff.Stop();
                LevelUpgradeEff.gameObject.SetActive(false);
            }
            TweenLevelUp.SetActive(false);
            m_HpAddLabel.gameObject.SetActive(false);
            m_AttackAddLabel.gameObject.SetActive(false);
            Messenger.Broadcast("RemoveHightLight");
            UISystem.GetUI<BarracksUI>().SetEffect(true);
            UISystem.GetUI<BarracksUI>().SetOtherUI(true);
            UISystem.GetUI<BarracksUI>().SetUnitDescVisible(false);
            m_Technology.SetSkillUnlocEffect(false);
        }

    }

    /// <summary>
    /// Both enables input and sets the visual state, so a Disabled state also blocks clicks until
    /// SetUpdateComplate re-enables it.
    /// </summary>
    public void SetUpBtnState(UIButtonColor.State state, bool bEnable)
    {
        GoldUpdate.enabled = bEnable;
        GoldUpdate.SetState(state, true);
    }

    /// <summary>
    /// Refresh for one step replayed from the queue: labels show iLevel, the queued value, while
    /// the base-info panel is given iUnitLevel, which is already the newest level.
    /// </summary>
    private void UpdateUnit(int iLevel)
    {
        SetAllLabel(iLevel);
        m_Technology.InitAllSkill((uint)m_iUnitID);
        // Uses iUnitLevel, not iLevel, so this panel jumps straight to the latest level while the
        // labels step through the queue.
        m_UnitBastInfo.InitLabel(m_iUnitID, iUnitLevel);
        m_UpgradeKernel.InitInfo(m_iUnitID);
        m_DegreeElevationUI.InitInfo(m_iUnitID);
        RefreshArmsInfo();
        SetFeatureHint();
    }

    /// <summary>
    /// Switching pages drops any pending level animations and redraws at once with the latest
    /// level, so stale steps never play over another page.
    /// </summary>
    void ClearAutoGradeData()
    {
        if (ltUnitLevel.Count > 0)
        {
            ltUnitLevel.Clear();
            SetAllLabel(iUnitLevel);
            m_UnitBastInfo.InitLabel(m_iUnitID, iUnitLevel);
        }
    }

    /// <summary>
    /// Main entry for showing a unit; clearing the queue first keeps animations left over from the
    /// previous unit from being replayed on this one.
    /// </summary>
    public void SetUnitTypeID(int iUnitID)
    {
        // Must happen before m_iUnitID changes, since queued levels belong to the old unit.
        ltUnitLevel.Clear();
        m_iUnitID = iUnitID;
        iUnitLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);
        SetAllLabel(iUnitLevel);
        ShowModel();
        SetCard();
        m_UpgradeKernel.InitInfo(iUnitID);
        m_Technology.InitAllSkill((uint)iUnitID);
        m_UnitBastInfo.InitLabel(iUnitID, iUnitLevel);
        m_DegreeElevationUI.InitInfo(m_iUnitID);
        RefreshArmsInfo();
        SetFeatureHint();
    }

    public void ShowUnitSkillIntroduce(int SkillID, int iColorLevel, string color)
    {
        m_UnitSkillIntroduceUI.Show(SkillID, iColorLevel, color);
    }
    public void HideUnitSkillIntroduce()
    {
        m_UnitSkillIntroduceUI.Hide();
    }
    /// <summary>
    /// 如果解锁此兵种下的兵种功能时刷新下
    /// </summary>
    /// <param name="ID"></param>
    void UnLockUnitFeature(int ID)    {
        SetFeatureHint();
    }
    /// <summary>
    /// The hint marker is on only while the guide system lists this unit as having a feature that
    /// can be unlocked.
    /// </summary>
    void SetFeatureHint()
    {
        if (!Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnitFeatures.Contains(m_iUnitID))
        {
            m_FeatureHint.SetActive(false);
        }
        else
        {
            m_FeatureHint.SetActive(true);

        }
    }
    /// <summary>
    /// Lights the first Level stars and hides the rest, capped at the number of star objects; for
    /// example Level 3 lights stars 0 to 2 and hides 3 to 5, and Level 8 lights all six.
    /// </summary>
    void SetRankLevelStar(int Level)
    {
        m_RankRoot.SetActive(true);
        // Caps the count so a level above six cannot index past the list.
        int iCurrentRankShowSprite = (Level > m_RankLevelSprite.Count) ? m_RankLevelSprite.Count : Level;
        for (int i = 0; i < iCurrentRankShowSprite; i++)
        {
            m_RankLevelSprite[i].SetActive(true);
        }
        for (int i = iCurrentRankShowSprite; i < m_RankLevelSprite.Count; i++)
        {
            m_RankLevelSprite[i].SetActive(false);
        }
    }
    void HideRankLevelStar()
    {
        m_RankRoot.SetActive(false);
    }
    /// <summary>
    /// Chooses among three layouts: PVP choosing (stars only, no buttons), unlocked (stars plus
    /// upgrade button), or locked (shard progress and get-way button).
    /// </summary>
    private void RefreshArmsInfo()
    {
        // In PVP choosing the unit can be neither obtained nor upgraded here, so both buttons are
        // hidden whatever the lock state.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            m_GetWayBtn.gameObject.SetActive(false);
            goGoldUpdate.gameObject.SetActive(false);
            SetRankLevelStar(KUnitStarTable.Get(m_iUnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_iUnitID)).iColor);
            return;
        }

        // Unlocked units show rank stars and an upgrade button whose state SetUpgradeButton
        // computes.
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_iUnitID))
        {
            m_GetWayBtn.gameObject.SetActive(false);
            goGoldUpdate.gameObject.SetActive(true);
            SetRankLevelStar(KUnitStarTable.Get(m_iUnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_iUnitID)).iColor);
            SetUpgradeButton();
        }
        else
        {
            Unit unit = KUnitTableInfo.Get(m_iUnitID);
            if (unit==null)
            {
                Log.Error("cant find id " + m_iUnitID + " in unit table");
                return;
            }
            // Locked units show progress toward the shard count needed to unlock: holding 3 of 10
            // shows "3/10" and a slider at 0.3.
            int count = (int)unit.uUnlockItemNum;
            int itemcount = ItemDataManager.GetItemNumFromIID(unit.uUnlockItemID);
            m_SuiPianLabel.text =itemcount+"/"+count ;
            // The float cast avoids integer division, which would leave the slider at 0 until the
            // count is reached.
            m_SuiPianSlider.value = (float)itemcount / count;
            HideRankLevelStar();
            m_GetWayBtn.gameObject.SetActive(true);
            goGoldUpdate.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Floats the attack and HP gained at iLevel over the labels, scaled by the rank buff; a gain
    /// of zero skips its tween and hides that label.
    /// </summary>
    public void UpdateLabelTween(int iLevel)
    {
        if (m_AttackAddLabel == null || m_HpAddLabel == null)
        {
            return;
        }
        // Destroys the previous run's tween so repeated upgrades do not stack components on the
        // label.
        if (m_CurAttTween != null)
        {
            DestroyImmediate(m_CurAttTween);
            m_CurAttTween = null;
        }
        m_AttackAddLabel.gameObject.SetActive(true);
        // Rank multiplier is 1 plus the rank buff's damage percent; a buff of 20 gives 1.2.
        float fEffectRelative = 1f + KBufferTableInfo.Get((int)KUnitStarTable.Get(m_iUnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_iUnitID)).uBuffID1).iBufferDamage / 100f;
        int addAttack = 0;
        // The gain exists only when the table has a row for the previous level, so a level with no
        // previous row shows no gain.
        if (KUnitLevelTableInfo.Get(m_iUnitID, iLevel - 1) != null)
        {
            addAttack = KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iAttackNum - KUnitLevelTableInfo.Get(m_iUnitID, iLevel - 1).iAttackNum;
            addAttack = (int)(addAttack * fEffectRelative);
        }
        // For example attack 150 at this level and 130 at the previous one gives 20, times 1.2
        // gives 24 shown.
        if (addAttack != 0)
        {
            m_AttackAddLabel.text = addAttack.ToString();
            m_CurAttTween = m_AttackAddLabel.gameObject.AddComponent<TweenPosition>();
            m_CurAttTween.from = m_AttackTween.from;
            m_CurAttTween.to = m_AttackTween.to;
            m_CurAttTween.duration = m_AttackTween.duration;
            m_CurAttTween.AddOnFinished(OnFinishAttackTween);
            m_CurAttTween.PlayForward();
        }
        else if (addAttack == 0)
        {
            OnFinishAttackTween();
        }
        if (m_CurHpTween != null)
        {
            DestroyImmediate(m_CurHpTween);
            m_CurHpTween = null;
        }
        int addHp = 0;
        if (KUnitLevelTableInfo.Get(m_iUnitID, iLevel - 1) != null)
        {
            addHp = KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iHp - KUnitLevelTableInfo.Get(m_iUnitID, iLevel - 1).iHp;
            addHp = (int)(addHp * fEffectRelative);
        }
        // Unlike attack, the HP label is activated only when there is a gain to float.
        if (addHp != 0)
        {
            m_HpAddLabel.text = addHp.ToString();
            m_HpAddLabel.gameObject.SetActive(true);
            m_CurHpTween = m_HpAddLabel.gameObject.AddComponent<TweenPosition>();
            m_CurHpTween.from = m_HpTween.from;
            m_CurHpTween.to = m_HpTween.to;
            m_CurHpTween.duration = m_HpTween.duration;
            m_CurHpTween.AddOnFinished(OnFinishHpTween);
            m_CurHpTween.PlayForward();
        }
        else if (addHp == 0)
        {
            OnFinishHpTween();
        }
    }

    void OnFinishHpTween()
    {
        m_HpAddLabel.gameObject.SetActive(false);
    }

    void OnFinishAttackTween()
    {
        m_AttackAddLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the level-up banner's position and alpha tweens from the start, plays a sound, and
    /// restarts the particle effect.
    /// </summary>
    void ShowLevelUpgradeEff()
    {
        if (TweenLevelUp == null)
        {
            TweenLevelUp = this.FindChild("TweenLevelUp");
        }
        TweenLevelUp.SetActive(true);
        TweenLevelUp.GetComponent<TweenPosition>().ResetToBeginning();
        TweenLevelUp.GetComponent<TweenAlpha>().ResetToBeginning();
        TweenLevelUp.GetComponent<TweenPosition>().PlayForward();
        TweenLevelUp.GetComponent<TweenAlpha>().PlayForward();
        // TweenFinish removes itself from onFinished, so each registration here fires once and
        // hides the banner.
        EventDelegate.Add(TweenLevelUp.GetComponent<TweenPosition>().onFinished, TweenFinish);
        AudioUIPlay aup = gameObject.AddComponent<AudioUIPlay>();
        aup.AddClip("UISound/BigButton");
        aup.Play();

        // An already active particle object is switched off and on again so the effect restarts
        // from the beginning rather than continuing.
        if (!LevelUpgradeEff.gameObject.activeSelf)
        {
            LevelUpgradeEff.gameObject.SetActive(true);
            LevelUpgradeEff.Play();
        }
        else
        {
            LevelUpgradeEff.gameObject.SetActive(false);
            LevelUpgradeEff.gameObject.SetActive(true);
            LevelUpgradeEff.Play();
        }
    }

    /// <summary>
    /// Unhooks itself, hides the banner, and snaps it back to the tween's start position for the
    /// next play.
    /// </summary>
    public void TweenFinish()
    {
        EventDelegate.Remove(TweenLevelUp.GetComponent<TweenPosition>().onFinished, TweenFinish);
        TweenLevelUp.SetActive(false);
        TweenLevelUp.transform.localPosition = TweenLevelUp.GetComponent<TweenPosition>().from;
    }

    /// <summary>
    /// Colours the gold and material costs white when affordable and red when not, then sets the
    /// upgrade button from bIsOK.
    /// </summary>
    private void SetUpgradeButton()
    {
        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);

        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_iUnitID))
        {
            bool bIsOK = false;
            // bIsOK becomes true only when the table has at least iUnitLevel rows; otherwise the
            // button is disabled.
            if (KUnitLevelTableInfo.Get(m_iUnitID).Count >= iUnitLevel)
            {
                bIsOK = true;
                int iHaveItemNum = ItemDataManager.GetItemNumFromIID((uint)KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemType);
                if (Singleton<CharacterDataMgr>.Instance.GetGold() < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostGold)
                {
                    NeedGoldLabel.color = Color.red;
                    bIsOK = bIsOK | false;
                }
                else
                {
                    NeedGoldLabel.color = Color.white;
                }

                if (iHaveItemNum < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemNum)
                {
                    NeedMatLabel.color = Color.red;
                    bIsOK = bIsOK | false;
                }
                else
                {
                    NeedMatLabel.color = Color.white;
                }
            }

            // Normal enables the button, Disabled disables it through SetUpBtnState.
            if (bIsOK)
            {
                SetUpBtnState(UIButtonColor.State.Normal, true);
            }
            else
            {
                SetUpBtnState(UIButtonColor.State.Disabled, false);
            }
        }
    }


    /// <summary>
    /// Fills costs, level, speed and range, name, and current and next HP and attack; for unlocked
    /// units both are multiplied by the rank buff.
    /// </summary>
    public void SetAllLabel(int iLevel)
    {
        SetNeedGoldMat();
        SetLevel(iLevel);
        SetBaseAttribute();
        Unit UnitData = KUnitTableInfo.Get(m_iUnitID);
        UnitNameLabel.text = UnitData.sName;
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_iUnitID))
        {
            // Same multiplier as in UpdateLabelTween; at 1.2, HP 500 is shown as 600, cast to int
            // so fractions are dropped.
            float fEffectRelative = 1f + KBufferTableInfo.Get((int)KUnitStarTable.Get(m_iUnitID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)m_iUnitID)).uBuffID1).iBufferDamage / 100f;
            m_HPLabel.text = ((int)(KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iHp * fEffectRelative)).ToString();
            m_AttackLabel.text = ((int)(KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iAttackNum * fEffectRelative)).ToString();
            // Next-level labels appear only while the table has more rows than iLevel; at the last
            // row their parent widgets are hidden.
            if (KUnitLevelTableInfo.Get(m_iUnitID).Count > iLevel)
            {
                m_NextHpLabel.transform.parent.gameObject.SetActive(true);
                m_NextAttackLabel.transform.parent.gameObject.SetActive(true);
                m_NextHpLabel.text = ((int)(KUnitLevelTableInfo.Get(m_iUnitID, iLevel + 1).iHp * fEffectRelative)).ToString();
                m_NextAttackLabel.text = ((int)(KUnitLevelTableInfo.Get(m_iUnitID, iLevel + 1).iAttackNum * fEffectRelative)).ToString();
            }
            else
            {
                m_NextHpLabel.transform.parent.gameObject.SetActive(false);
                m_NextAttackLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            // Locked units show raw table values with no rank multiplier and always fill the
            // next-level labels from row iLevel+1.
            m_HPLabel.text = KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iHp.ToString();
            m_AttackLabel.text = KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iAttackNum.ToString();
            m_NextHpLabel.text = KUnitLevelTableInfo.Get(m_iUnitID, iLevel + 1).iHp.ToString();
            m_NextAttackLabel.text = KUnitLevelTableInfo.Get(m_iUnitID, iLevel + 1).iAttackNum.ToString();
        }   
    }
    

    /// <summary>
    /// Turns attack cooldown and attack distance into readable words for the two labels.
    /// </summary>
    private void SetBaseAttribute()
    {
        int iAttackCd = KUnitTableInfo.Get(m_iUnitID).iAttackCD;
        string BaseAttackCD;
        // Cooldown up to 1000 reads fast, 1001 to 1599 medium, 1600 and above slow; for example
        // 1200 reads medium.
        if (iAttackCd <= 1000)
        {
            BaseAttackCD = "快";
        }
        else if (iAttackCd > 1000 && iAttackCd < 1600)
        {
            BaseAttackCD = "中";
        }
        else
        {
            BaseAttackCD = "慢";
        }
        int iAttackRange = KUnitTableInfo.Get(m_iUnitID).iAttackDis;
        string BaseAttackMove;
        // Distance 100 or less is labelled melee, anything farther ranged; for example 350 reads
        // "350码(远程)".
        if (iAttackRange <= 100)
        {
            BaseAttackMove = iAttackRange + "码(近战)";
        }
        else
        {
            BaseAttackMove = iAttackRange + "码(远程)";
        }
        m_AttackCDLabel.text = BaseAttackCD;
        m_MoveLabel.text = BaseAttackMove; 
    }
    /// <summary>
    /// Shows the gold and material cost of the level row for the unit's current level, or 0 when
    /// that level exceeds the table's row count.
    /// </summary>
    public void SetNeedGoldMat()
    {
        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);
        var val = KUnitLevelTableInfo.Get(m_iUnitID);
        if (val != null)
        {
            // A level within the row count whose row lookup returns null leaves both labels
            // unchanged.
            if (iLevel <= val.Count)
            {
                UnitLevel unitdata = KUnitLevelTableInfo.Get(m_iUnitID, iLevel);
                if (unitdata != null)
                {
                    NeedGoldLabel.text = unitdata.iCostGold.ToString();
                    NeedMatLabel.text = unitdata.iCostItemNum.ToString();
                }
            }
            else
            {
                NeedGoldLabel.text = "0";
                NeedMatLabel.text = "0";
            }
        }
        else
        {
            NeedGoldLabel.text = "0";
            Log.Error(string.Format("ID {0} 不在unitlevel table",BeSupport.IDIntToStr(m_iUnitID)));
        }
    }
    public void SetLevel(int iLevel)
    {
            UnitLevelLabel.text = iLevel.ToString();
    }

    /// <summary>
    /// 加载兵种模型精灵，经常加载一个会跳backup问题
    /// </summary>
    void ShowModel()
    {
        SingletonBehaviourGO<LoadModelMgr>.Instance.ShowModel(UISystem.GetUI<BarracksUI>().gameObject, m_iUnitID, LoadModelMgr.LoadModelUIType.ChooseArmInfoUI,false);
    }

    /// <summary>
    /// Re-enables the gold upgrade button that GoldUpdateClick disabled when it sent a request.
    /// </summary>
    public void SetUpdateComplate()
    {
        SetUpBtnState(UIButtonColor.State.Normal, true);
    }

    /// <summary>
    /// Same checks as GoldUpdateClick, minus the PVP gate and lock check, then sends the speed
    /// level-up request.
    /// </summary>
    void AutoUpdateClick(GameObject go)
    {
        // Costs come from the row for the current level, which holds the price of the next
        // upgrade.
        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);
        int iHaveItemNum = ItemDataManager.GetItemNumFromIID((uint)KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemType);
        //材料不足提示
        if (iHaveItemNum < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemNum)
        {
            TextTip.Instance.ShowTextTips("碎片不足！");
            return;
        }

        //金币不足提示
        if (Singleton<CharacterDataMgr>.Instance.GetGold() < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostGold)
        {
            UISystem.ShowUI<TopUpTips>();
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");
            return;
        }
        //兵种升级要低于或者等于主角等级
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() <= iUnitLevel)
        {
            TextTip.Instance.ShowTextTips("兵种等级不能超过角色等级");
            return;
        }
        // Reached only when there are enough shards and gold and the character level is above the
        // unit level; for example character 10 with unit 9 passes, unit 10 is refused.
        NetSend.Instance.SendSeCL_LevelUpUnitSpeed((uint)m_iUnitID);
    }

    void GoldUpdateClick(GameObject go)
    {
        // The PVP match manager may forbid upgrades at this moment, in which case the click does
        // nothing.
        if(!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.UPGRADE))
        {
            return;
        }
        // Checks in order shards, gold, then character level, showing the first failing tip and
        // stopping.
        int iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_iUnitID);
        int iHaveItemNum = ItemDataManager.GetItemNumFromIID((uint)KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemType);

        //材料不足提示
        if (iHaveItemNum < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemNum)
        {
            TextTip.Instance.ShowTextTips("碎片不足！");
            return;
        }

        //金币不足提示
        if (Singleton<CharacterDataMgr>.Instance.GetGold() < KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostGold)
        {
            UISystem.ShowUI<TopUpTips>();
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");
            return;
        }
        //兵种升级要低于或者等于主角等级
        if (Singleton<CharacterDataMgr>.Instance.GetLevel() <= iUnitLevel)
        {
            TextTip.Instance.ShowTextTips("兵种等级不能超过角色等级");
            return;
        }

        //解锁了的兵种才可以升级
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_iUnitID) && KUnitLevelTableInfo.Get(m_iUnitID).Count >= iUnitLevel)
        {
            if (Singleton<CharacterDataMgr>.Instance.GetGold() >= KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostGold && iHaveItemNum >= KUnitLevelTableInfo.Get(m_iUnitID, iLevel).iCostItemNum)
            {
                // Disabled before sending so a second click cannot send a duplicate request;
                // SetUpdateComplate turns it back on.
                SetUpBtnState(UIButtonColor.State.Disabled, false);

                SeCL_LevelUpUnit unitlevel = new SeCL_LevelUpUnit();
                unitlevel.uUnitID = (uint)m_iUnitID;
                unitlevel.uType = 1;
                NetWork.Instance.SendProtocol(unitlevel);
                Singleton<LevelDataMgr>.Instance.BBarrackGemCanClick = true;
            }
            else
            {
                SetUpBtnState(UIButtonColor.State.Disabled, false);
            }
        }
        Log.Debug("兵种开始升级 " + UnitNameLabel.text);
    }

    /// <summary>
    /// Picks the race icon by unit type 1, 2 or 3; any other type leaves the previous unit's icon
    /// in place.
    /// </summary>
    private void SetCard()
    {
        switch (KUnitTableInfo.Get(m_iUnitID).iUnitType)
        {
            case 1:
                m_Race.spriteName = "button_shouhu_n";
                break;
            case 2:
                m_Race.spriteName = "button_jinwei_n";
                break;
            case 3:
                m_Race.spriteName = "button_yiwang_n";
                break;
        }
    }

    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="iIdx"></param>
    private void ToggleToPage(int iIdx)
    {
        // Shows only the page at iIdx and hides the others, then drops pending upgrade animations
        // through ClearAutoGradeData.
        m_iCurPageIdx = iIdx;
        for (int i = 0; i < m_Pages.Length; ++i)
        {
            if (!m_Pages[i])
                continue;
            m_Pages[i].ShowPage(i == iIdx);
        }

        // Page changes flush the animation queue so labels jump to the current level.
        ClearAutoGradeData();
    }

    /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="go"></param>
    public void BtnPage_OnClick(GameObject go)
    {
        // Takes the last digit of the toggle's name, minus one; "KernelToggleBtn7" gives page 6,
        // so the toggle names must end in 1 to 7.
        int iIdx = int.Parse(go.name.Substring(go.name.Length - 1)) - 1;
        ToggleToPage(iIdx);
    }
}
