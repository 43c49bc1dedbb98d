/*
 * Drives the button for a single player skill. Initialization finds the child widgets and
 * subscribes to the use-magic delegate. It then loads the current magic through SetMaigc, which
 * reads its table rows and creates a MgicalRealization subclass by reflection, and starts the
 * button disabled. GUpdate does nothing until bCanStartState is set; after that it adds up elapsed
 * time and runs one step per 30 units. Each step moves a freshly used skill into Calculate,
 * redraws the duration and CD fill bars and the tip, lets magicCurrent run, and re-checks the
 * button state, the enable flag and the remaining-use label against the logic singleton. OnDestroy
 * removes the delegate subscription.
 */
using System;
using Logic;
using static Logic.BeMain;
using ClientUI;
using UnityEngine;

public class BureauSkill : UIBase
{
    #region attribute
    /// <summary>
    /// Game time at which the Calculate state began; it is the zero point of the duration bar.
    /// </summary>
    private int iDurationStartTime;
    /// <summary>
    /// Taken from the skill row's iSkillEnterCdTime in SetMaigc and used as the divisor of the
    /// duration bar.
    /// </summary>
    private int iDurationTime;
    /// <summary>
    /// Total CD length stored by SetCD and used as the divisor of the CD overlay fill.
    /// </summary>
    private int iCDTime;
    /// <summary>
    /// Elapsed time carried between GUpdate calls; 30 is taken off for each logic step that runs.
    /// </summary>
    private int iUpdaeTime;
    private UIButton m_MagicBtn;
    private UISprite m_spDurationBar;
    private UISprite m_spIcon;
    private UISprite m_spCd;
    private GameObject m_goDuration;
    GameObject goCancelBtn;
    GameObject m_MagicalEffect;
    UILabel m_MagicNumLb;
    AudioUIPlay asAudio;
    AudioSource m_SkillAudio;
    #endregion

    #region policy
    /// <summary>
    /// Behaviour object for the current magic, created in SetMgicalRealization; it stays null while
    /// no nonzero magic ID has been set.
    /// </summary>
    ClientUI.MgicalRealization magicCurrent = null;
    /// <summary>
    /// 局长技能状态
    /// </summary>
    Enum_MagicState m_MagicState;
    /// <summary>
    /// Gates all of GUpdate; it is changed only through the bCanStartState property.
    /// </summary>
    bool m_bCanStartState = false;
    /// <summary>
    /// 局长技能开始时间
    /// </summary>
    /// 
    int iMagicStartTime = -1;
    PlayerMagicData m_CurMagicData;
    Table.Magical m_MagicalTable;
    Table.Skill m_MagicalSkillTable;
    /// <summary>
    /// Starts as true so that the SetMagicEnabled(false) call in Initialization passes the equality
    /// check and really runs the disable path.
    /// </summary>
    bool bMagicEnabled = true;
    #endregion

    public bool bCanStartState
    {
        get { return m_bCanStartState; }
        set { m_bCanStartState = value; }
    }

    public ClientUI.MgicalRealization MagicCurrent
    {
        get
        {
            return magicCurrent;
        }
    }

    protected override void Init()
    {
        m_MagicBtn = this.gameObject.GetComponent<UIButton>();
        m_MagicNumLb = UISystem.FindChild<UILabel>(this.gameObject, "MagicNum");
        goCancelBtn = UISystem.FindChild(this.gameObject, "Btn_CloseMagic").gameObject;
        m_MagicalEffect = UISystem.FindChild(this.gameObject, "Eff/FX_UIlsaoguang").gameObject;
        m_goDuration = UISystem.FindChild(this.gameObject, "Goduration").gameObject;
        m_spCd = UISystem.FindChild<UISprite>(this.gameObject, "ICon/SpCD");
        m_spIcon = UISystem.FindChild<UISprite>(this.gameObject, "ICon/skill");
        m_spDurationBar = UISystem.FindChild<UISprite>(this.gameObject, "Goduration/SpdurationBar");
        // Press and click on the cancel button are handed straight to magicCurrent.
        UIEventListener.Get(this.goCancelBtn).onClick = DoCancelClick;
        UIEventListener.Get(this.goCancelBtn).onPress = DoCancelPress;


        // Both audio components are added at runtime: asAudio plays when the skill becomes
        // enabled, and m_SkillAudio is handed to magicCurrent as its sound source.
        asAudio = this.gameObject.AddComponent<AudioUIPlay>();
        asAudio.AddClip("UISound/Icon");

        m_SkillAudio = this.gameObject.AddComponent<AudioSource>();
    }

    public override void Initialization()
    {
        Init();
        PlayerMagicData magicData = Singleton<GameUIDataMgr>.Instance.MagicData;

        // This subscription is removed again in OnDestroy.
        DelegateMethod.kDelegateOnPlayerUseMagic += OnPlayerUseMagic;

        // SetMaigc must run before SetMagicEnabled, because SetMagicEnabled returns early while
        // magicCurrent is null and its disable path reads m_MagicalSkillTable.
        SetMaigc(magicData);
        SetMagicEnabled(false);
        SetBtnState(false);
        UpdateMagicNum();
    }

    public void SetMaigc(PlayerMagicData kMagicID)
    {
        // The data currently held as MagicData is stored as the previous data before the new data
        // is set as current.
        Singleton<GameUIDataMgr>.Instance.SetPreMagicData(Singleton<GameUIDataMgr>.Instance.MagicData);

        Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(kMagicID);
        // A magic ID of 0 means there is no skill: the object is hidden and the cached tables and
        // magicCurrent are left untouched.
        if (kMagicID.uMagicID != 0)
        {
            gameObject.SetActive(true);
            m_CurMagicData = kMagicID;
            // The magical row is keyed by magic ID and level, and the skill row by that row's
            // iMagicskill.
            m_MagicalTable = StaticData.KMagicalTableInfo.Get(m_CurMagicData.uMagicID, m_CurMagicData.iLevel);
            m_MagicalSkillTable = StaticData.KSkillTableInfo.Get(m_MagicalTable.iMagicskill);
            iDurationTime = m_MagicalSkillTable.iSkillEnterCdTime;
            
            SetMgicalRealization();
            m_spCd.fillAmount = 1;
            m_spIcon.spriteName = m_MagicalTable.sMagicIcon;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 逻辑一个技能代表一个皮肤
    /// 技能流程等数据在data表，及表现也会放不同
    /// </summary>
    void SetMgicalRealization()
    {
        // The class name is built from the ID, so ID 3 looks up "MagicalID3". With throwOnError
        // and ignoreCase both true, GetType throws if no such type exists, so every nonzero ID
        // needs a matching class.
        Type magicalClass = System.Type.GetType("MagicalID" + m_CurMagicData.uMagicID, true, true);
         magicCurrent = System.Activator.CreateInstance(magicalClass) as ClientUI.MgicalRealization;
         // GoGameObject is set before Initialization runs; the sound and cancel-button fields are
         // set after it.
         magicCurrent.GoGameObject = this.gameObject;
        magicCurrent.Initialization(m_CurMagicData);
        magicCurrent.SkillSource = m_SkillAudio;
        magicCurrent.SkillAudioName = m_MagicalSkillTable.sSkillSound;
        magicCurrent.SkillSoundNum = m_MagicalSkillTable.iSoundNum;
        magicCurrent.GoCancelButton = goCancelBtn;
    }

    public void UpdateMagicNum()
    {
        // This holds the limit minus the used count, so with a limit of 3 and 1 use the label
        // reads (2/3).
        int iMagicUsedNum = Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMagicSkillLimit - Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMagicSkillUsedCount;
        int iMagicAllNum = Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMagicSkillLimit;
        if (m_MagicNumLb != null)
        {
            m_MagicNumLb.text = "(" + iMagicUsedNum + "/" + iMagicAllNum + ")";
        }
    }

    public void UpdateMagicSkill()
    {
        if (m_MagicBtn != null)
        {
            // In the final battle the skill is disabled and none of the later checks run.
            if (KLogicMain.IsFinalBattle)
            {
                SetMagicEnabled(false);
                return;
            }
            // Once every use is spent the state becomes Disable and the button is greyed out, but
            // the code still falls through and applies the logic's enable flag.
            if (Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMagicSkillLimit <= Singleton<ClientMain>.Instance.m_mLogic.ICurPlayerMagicSkillUsedCount)
            {
                m_MagicState = Enum_MagicState.Enum_Disable;
                SetBtnState(false);
            }

            SetMagicEnabled(Singleton<ClientMain>.Instance.m_mLogic.BCurPlayerMagicEnable);
        }
    }
    public void UpdateBtnState()
    {
        // Once the turn count passes the maximum, a button still in the Normal state is disabled.
        if (Singleton<ClientMain>.Instance.m_mLogic.ICurTurn > Singleton<ClientMain>.Instance.m_mLogic.ActGetMaxTurn
            && m_MagicBtn.state == UIButtonColor.State.Normal)
        {
            SetBtnState(false);
            return;
        }
    }
    public void SetBtnState(bool bState)
    {
        if (bState)
        {
            m_MagicBtn.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            m_MagicBtn.SetState(UIButtonColor.State.Disabled, true);
        }
    }

    /// <summary>
    /// Every use-magic event plays the skill sound, whatever camp or skill ID it carries.
    /// </summary>
    void OnPlayerUseMagic(int iPlayerCamp, int iMagicSkillTypeID)
    {
        if (magicCurrent != null)
        {
            magicCurrent.PlayMagicSkillSound();
        }
    }

    void DoCancelPress(GameObject go, bool bPress)
    {
        magicCurrent.CancelPress();
    }

    void DoCancelClick(GameObject go)
    {
        magicCurrent.CancelClick();
    }

    void OnPress(bool bPress)
    {
        // Presses are ignored while the skill is disabled.
        if (bMagicEnabled)
        {
            magicCurrent.OnPress(bPress);
        }
    }
    void UpdateMgicalRealization()
    {
        magicCurrent.UseMagic();
    }


    public void GUpdate(int iDealTime)
    {
        if (m_MagicBtn == null || Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID == 0
            || magicCurrent == null)
        {
            return;
        }
        if (!m_bCanStartState)
        {
            return;
        }
        // For example, with 20 units per call the first call stops at 20, and the second reaches
        // 40, runs one step and keeps 10.
        iUpdaeTime += iDealTime;
        //一次表现更新相当于30时间Logic逻辑更新
        if (iUpdaeTime < 30)
        {
            return;
        }
        iUpdaeTime -= 30;

        // UpdateOnUse switches magicCurrent to Calculate, so this branch runs only once per use.
        if(magicCurrent.MagicUsingState == Enum_MagicState.Enum_Useing)
        {
            UpdateOnUse();
        }

        // Both bars are worked out from the logic's game time, not from the step size.
        UpdataMagicDurationTime(30);
        UpdataMagicCD(30);

        SetMagicTip();
        
        UpdateMgicalRealization();


        // Turn limits are checked first, then UpdateMagicSkill may disable the skill, and last the
        // remaining-use label is refreshed.
        UpdateBtnState();
        UpdateMagicSkill();
        UpdateMagicNum();
    }

    public void UpdateOnUse()
    {
        // The duration bar measures from the moment the use is noticed.
        iDurationStartTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;
        magicCurrent.MagicUsingState = Enum_MagicState.Enum_Calculate;
        m_MagicState = Enum_MagicState.Enum_Calculate;
        m_goDuration.SetActive(true);
    }

    public void SetMagicTip()
    {
        if (magicCurrent == null || magicCurrent.GoCancelButton == null) return;
        // The tip is shown while the cancel button or the duration bar is active, and hidden only
        // when both are inactive.
        if (magicCurrent.GoCancelButton.activeSelf
            || m_goDuration.activeSelf)
        {
            FighterView.Instance.GameUIInstance.MagicTip.gameObject.SetActive(true);
            FighterView.Instance.GameUIInstance.MagicTip.SetTipText(m_MagicalTable.sMagictips);
        }
        if(!magicCurrent.GoCancelButton.activeSelf && !m_goDuration.activeSelf)
        {
            FighterView.Instance.GameUIInstance.MagicTip.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置技能的状态，主逻辑预先判断
    /// </summary>
    /// <param name="bEnabled"></param>
    public void SetMagicEnabled(bool bEnabled)
    {
        // Passing the current value does nothing, so repeated calls neither restart the CD nor
        // replay the flash.
        if (magicCurrent == null || bMagicEnabled == bEnabled) return;

        bMagicEnabled = bEnabled;

        magicCurrent.SetMagicEnabled(bEnabled);
        // The CD overlay is visible only while the skill is disabled.
        m_spCd.gameObject.SetActive(!bEnabled);
        m_MagicBtn.GetComponent<UIButton>().enabled = bEnabled;
        m_MagicBtn.GetComponent<UIButton>().isEnabled = bEnabled;
        if (bEnabled)
        {
            iMagicStartTime = -1;
            m_spCd.fillAmount = 0.0f;

            asAudio.Play();
            m_MagicalEffect.SetActive(true);
            // The flash effect is hidden by SetEffectFalse two seconds later.
            this.Invoke("SetEffectFalse", 2f);
        }
        else
        {
            m_goDuration.SetActive(false);
            // The CD covers both table times; for example, a CD of 300 plus an enter time of 100
            // gives 400 units of game time.
            SetCD(m_MagicalSkillTable.iSkillCdTime + m_MagicalSkillTable.iSkillEnterCdTime);
        }
        m_MagicBtn.normalSprite = "framemagic_n";
    }

    public void SetEffectFalse()
    {
        m_MagicalEffect.SetActive(false);
    }
    public void SetCD(int iCDtime)
    {
        m_MagicState = Enum_MagicState.Enum_InCD;
        iMagicStartTime = Singleton<ClientMain>.Instance.m_mLogic.IGameTime;
        iCDTime = iCDtime;
    }

    public void UpdataMagicDurationTime(int iDealTime)
    {
        // The duration bar moves only in the Calculate and Disable states.
        if (m_MagicState == Enum_MagicState.Enum_Calculate || m_MagicState == Enum_MagicState.Enum_Disable)
        {
            // Durations of 0 or 1 leave the bar as it was. With a duration of 100 and 40 units
            // elapsed, the fill is 1 − 40/100 = 0.6.
            if (iDurationTime != 1 && iDurationTime != 0)
            { 
                m_spDurationBar.fillAmount = 1 - (float)(Singleton<ClientMain>.Instance.m_mLogic.IGameTime - iDurationStartTime) / (float)iDurationTime;
            }
        }
    }
    public void UpdataMagicCD(int iDealTime)
    {
        // While disabled the overlay is held full, and it animates only in the InCD state.
        if (m_MagicState == Enum_MagicState.Enum_Disable)
        {
            m_spCd.fillAmount = 1;
            return;
        }
        if (m_MagicState != Enum_MagicState.Enum_InCD)
        {
            return;
        }
        if (iMagicStartTime != -1)
        {
            // With a CD of 400 and 100 units elapsed, the fill is 1 − 100/400 = 0.75.
            m_spCd.fillAmount = 1 - (float)(Singleton<ClientMain>.Instance.m_mLogic.IGameTime - iMagicStartTime) / (float)iCDTime;
        }
        else if (iMagicStartTime >= iCDTime)
        {
            iMagicStartTime = -1;
        }
    }

    public void OnDestroy()
    {
        DelegateMethod.kDelegateOnPlayerUseMagic -= OnPlayerUseMagic;
    }
}
