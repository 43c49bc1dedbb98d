/*
 * Drives the hero equipment upgrade panel for the slot chosen by m_curIndex, whose table ID it
 * reads from HeroSystemUI.HeroData.Skills. It shows the current HeroEquip entry's stats beside
 * those of the entry its uNextID points to, lists up to four cost materials with owned/required
 * counts, and sends upgrade requests. Button clicks are wired in Awake; the upgrade button runs
 * gold, level and material checks before EquipUpLevelReal sends the request, while the one-key
 * button sends its own request after rank and gold checks. On the "UpdateHeroSystemUI" message,
 * floating "+N" labels are built from the cached m_Cur* stats before the redraw re-caches them.
 * Clicking a material slot swaps this panel for HeroGetWayUI, whose close button swaps back.
 */
using UnityEngine;

#region
/*
  英雄装备 更新界面
 * */
#endregion
public class HeroEquipmentUI : MonoBehaviour
{

    public UIButton m_upLevelBtn;
    public UIButton m_oneKeyBtn;
    public UILabel m_upBtnLabel;

    public UIButton m_noticeSureBtn;
    public UIButton m_noticeCanelBtn;
    public UIButton m_noNoticeBtn;
    public UIButton m_noticeCloseBtn;
    public GameObject m_noticeObj;
    public UISprite m_noNoticeSp;

    public UILabel m_tipsLabel;


    public GameObject m_MaterialRoot;

    public UISprite m_spEquipIcon;
    public UILabel m_equipName;
    public UILabel m_equipLevel;
    public UILabel m_MaxTipLabel;

    public UILabel m_RankLabel;
    public UILabel m_GoldLabel;
    public UILabel m_hpLabel;
    public UILabel m_attackLabel;
    public UILabel m_hpAddLabel;
    public UILabel m_attackAddLabel;
    public UILabel m_attackCDLabel;
    public UILabel m_NextAttackCDLabel;
    public UILabel m_ReliveLabel;
    public UILabel m_NextReliveLabel;

    public UILabel m_NextHpLabel;
    public UILabel m_NextAttackLabel;


    public UISprite m_cailiaosp1;
    public UISprite m_cailiaosp2;
    public UISprite m_cailiaosp3;
    public UISprite m_cailiaosp4;
    public UILabel m_cailiaolb1;
    public UILabel m_cailiaolb2;
    public UILabel m_cailiaolb3;
    public UILabel m_cailiaolb4;
    public GameObject m_getWayObj;

    public GameObject m_cailiaoBtn1;
    public GameObject m_cailiaoBtn2;
    public GameObject m_cailiaoBtn3;
    public GameObject m_cailiaoBtn4;


    /// <summary>
    /// Recomputed by UpdateMaterialInfo: true only when every configured material slot has enough
    /// items, and it stays true when no slot is configured. EquipUpLevel reads it to allow a rank
    /// step, and EquipUpLevelReal sends its negation to the server.
    /// </summary>
    private bool m_isCaiLiaoEnough = false;
    /// <summary>
    /// Every lookup reads heroInfo.Skills[m_curIndex], so this must stay a valid index into that
    /// array.
    /// </summary>
    private int m_curIndex = 0; // 当前装备索引

    /// <summary>
    /// UpdateLabelTween subtracts these from the freshly loaded stats to build the "+N" texts, so
    /// it must read them before UpdateMainEquipInfo overwrites them.
    /// </summary>
    private int m_CurHpNum = 0;        // 刷新装备信息时记录下当前装备上的属性值
    private int m_CurAttackNum = 0;
    private int m_CurAttackCD = 0;
    private int m_CurReliveTime = 0;

    private int EquipNum = 4;


    /// <summary>
    /// Tweens added at runtime on top of the template tweens already on the add labels; the hp one
    /// is destroyed and replaced on each update.
    /// </summary>
    TweenPosition m_CurAttTween;
    TweenPosition m_CurHpTween;


    /// <summary>
    /// Wires every button and subscribes to the refresh message; OnDestroy removes that
    /// subscription so the messenger stops calling into this object after it is gone. The source
    /// panel gets OnClickCloseGetWayUI as its close handler.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(m_upLevelBtn.gameObject).onClick = EquipUpLevel;
        UIEventListener.Get(m_oneKeyBtn.gameObject).onClick = OnClickOneyKeyBtn;

        UIEventListener.Get(m_noticeSureBtn.gameObject).onClick = NoticeSure;
        UIEventListener.Get(m_noticeCanelBtn.gameObject).onClick = NoticeCanel;
        UIEventListener.Get(m_noticeCloseBtn.gameObject).onClick = NoticeCanel;
        UIEventListener.Get(m_noNoticeBtn.gameObject).onClick = ChangeNoticeState;


        UIEventListener.Get(m_cailiaoBtn1.gameObject).onClick = ShowGetWay1;
        UIEventListener.Get(m_cailiaoBtn2.gameObject).onClick = ShowGetWay2;
        UIEventListener.Get(m_cailiaoBtn3.gameObject).onClick = ShowGetWay3;
        UIEventListener.Get(m_cailiaoBtn4.gameObject).onClick = ShowGetWay4;

        Messenger.AddListener("UpdateHeroSystemUI", UpdateEquipInfo);

        m_getWayObj.GetComponent<HeroGetWayUI>().Init(OnClickCloseGetWayUI);
    }

    /// <summary>
    /// Reverses ShowGetWay: hides the source panel and shows this panel again.
    /// </summary>
    private void OnClickCloseGetWayUI(GameObject go)
    {
        m_getWayObj.SetActive(false);
        gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("UpdateHeroSystemUI", UpdateEquipInfo);
    }

    /// <summary>
    /// Order matters: UpdateLabelTween diffs the new stats against the cached m_Cur* values, then
    /// UpdateMainEquipInfo replaces that cache with the new stats and UpdateMaterialInfo recomputes
    /// the material state.
    /// </summary>
    void UpdateEquipInfo()
    {
        UpdateLabelTween();      // 当数据更新时使用tween去修改
        UpdateMainEquipInfo();
        UpdateMaterialInfo();
    }

    /// <summary>
    /// Each EquipOnClickN selects slot N and refreshes only the material section; the stat labels
    /// keep their previous content until UpdateMainEquipInfo runs.
    /// </summary>
    private void EquipOnClick0(GameObject go)
    {
        m_curIndex = 0;
        UpdateMaterialInfo();
    }

    private void EquipOnClick1(GameObject go)
    {
        m_curIndex = 1;
        UpdateMaterialInfo();
    }

    private void EquipOnClick2(GameObject go)
    {
        m_curIndex = 2;
        UpdateMaterialInfo();
    }

    private void EquipOnClick3(GameObject go)
    {
        m_curIndex = 3;
        UpdateMaterialInfo();
    }

    /// <summary>
    /// Sends the request without the gold, level and material checks that EquipUpLevel runs, then
    /// hides the prompt.
    /// </summary>
    void NoticeSure(GameObject go) // 强化成功率提示弹出窗体，确定按钮处理
    {
        EquipUpLevelReal();
        m_noticeObj.SetActive(false);
    }

    /// <summary>
    /// Flips the check sprite's visibility on each click.
    /// </summary>
    void ChangeNoticeState(GameObject go)
    {
        if (m_noNoticeSp.enabled == true)
        {
            m_noNoticeSp.enabled = false;
        }
        else
        {
            m_noNoticeSp.enabled = true;
        }
    }

    void NoticeCanel(GameObject go)
    {
        m_noticeObj.SetActive(false);
    }

    /// <summary>
    /// One-key upgrade: stops with a tip when the entry is at its top (rank 10 or more with uNextID
    /// 0) or the player's gold is below this entry's iCostGold; otherwise asks the server to
    /// upgrade slot m_curIndex of the current hero. Account level and materials are not checked
    /// here.
    /// </summary>
    void OnClickOneyKeyBtn(GameObject go)
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;
        uint heroEquipID = heroInfo.Skills[m_curIndex];
        Table.HeroEquip nextEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);

        if (nextEquip == null)
        {
            return;
        }

        if (nextEquip.iRank >= 10
             && nextEquip.uNextID == 0)
        {
            TextTip.Instance.ShowTextTips("您的装备已经是最高阶了！");
            return;
        }

        if (Singleton<CharacterDataMgr>.Instance.GetGold() < nextEquip.iCostGold)
        {
            TextTip.Instance.ShowTextTips("金币不足！");
            return;
        }

        Singleton<Protocol.HeroNetwork>.Instance.DoOneKeyUpEquipLevel(HeroSystemUI.HeroData.HeroID, m_curIndex);
    }

    /// <summary>
    /// Client-side checks for a single upgrade of the selected slot. Rank 10 or more with uNextID 0
    /// ends with the top-rank tip; below rank 10, the next entry is loaded and its rank picks the
    /// path.
    /// </summary>
    void EquipUpLevel(GameObject go)
    {
        bool isRankUp = true;

        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];
        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);
        if (oldEquip == null)
        {
            return;
        }

        if (oldEquip.iRank >= 10)
        {
            if (oldEquip.uNextID == 0)     // 已经强化满级
            {
                TextTip.Instance.ShowTextTips("您的装备已经是最高阶了！");
                return;
            }
            else
            {
                isRankUp = true;
            }
        }
        else
        {
            // Example: current rank 3 and next rank 4 sets isRankUp false, so gold, account level
            // and materials are all checked; current rank 3 and next rank 3 sets it true, so only
            // gold is checked.
            Table.HeroEquip nextEquip = Logic.StaticData.KHeroEquipTableInfo.Get(oldEquip.uNextID);
            if (oldEquip.iRank < nextEquip.iRank)
            {
                isRankUp = false;
            }
            else
            {
                isRankUp = true;
            }

            // 金币不够直接提示
            if (Singleton<CharacterDataMgr>.Instance.GetGold() < oldEquip.iCostGold)
            {
                // The notice chosen depends on isRankUp; both pass DoOpenDepositMoneyUI as the
                // confirm action, and the method returns without sending anything.
                if (!isRankUp)//非进阶时金币不足 
                {
                    SysNoticeMgr.DoNotice(29, DoOpenDepositMoneyUI, false);
                }
                else //进阶时 金币不足
                {
                    SysNoticeMgr.DoNotice(30, DoOpenDepositMoneyUI, false);
                }
                return;
            }


            if (Singleton<CharacterDataMgr>.Instance.GetGold() < oldEquip.iCostGold)
            {
                TextTip.Instance.ShowTextTips("金币不足！");
                return;
            }
           

            // With isRankUp true the request goes out after the gold check alone.
            if (isRankUp)
            {
                EquipUpLevelReal();
            }
            else
            {
                // Account level against iAccountLevel gates only the isRankUp false path.
                if (Singleton<CharacterDataMgr>.Instance.GetLevel() < oldEquip.iAccountLevel)
                {
                    TextTip.Instance.ShowTextTips("您的账号等级不够！");
                    return;
                }

                // m_isCaiLiaoEnough reflects the last UpdateMaterialInfo run, so it is only as
                // current as the last refresh of the material section.
                if (m_isCaiLiaoEnough)
                {
                    EquipUpLevelReal();

                }
                else
                {
                    TextTip.Instance.ShowTextTips("材料不足！");
                    return;
                }
            }
        }

        // Reached only when no early return fired; these calls step the event manager through
        // weapon, cloth, trouser, ring and hero-star in that order.
        HeroEquipEventMgr.FinishUpWeapon();
        HeroEquipEventMgr.ClickClothBtn();
        HeroEquipEventMgr.FinishUpCloth();
        HeroEquipEventMgr.ClickTrouserBtn();
        HeroEquipEventMgr.FinishUpTrouser();
        HeroEquipEventMgr.ClickRingBtn();
        HeroEquipEventMgr.FinishUpRing();
        HeroEquipEventMgr.ClickHeroStarBtn();
    }

    /// <summary>
    /// Confirm action of the gold notices: destroys the HeroSystemUI window before opening
    /// SavingPotUI and PlayerDateUI.
    /// </summary>
    private void DoOpenDepositMoneyUI()
    {
        UISystem.DestroyUI<HeroSystemUI>();

        UISystem.ShowUI<SavingPotUI>();
        UISystem.ShowUI<PlayerDateUI>();
    }

    /// <summary>
    /// Sends the level-up request for slot m_curIndex; the third argument is the negation of
    /// m_isCaiLiaoEnough, so it is true when materials are short. A HeroID of 0 sends nothing.
    /// </summary>
    void EquipUpLevelReal()
    {
        if (HeroSystemUI.HeroData.HeroID == 0)
        {
            return;
        }
        NetSend.Instance.LevelUpEquip(HeroSystemUI.HeroData.HeroID, m_curIndex, !m_isCaiLiaoEnough);        
    }


    /// <summary>
    /// Re-initialises the panel for the slot already selected.
    /// </summary>
    public void InitEquipmentInfo()
    {
        InitEquipmentInfo(m_curIndex);
    }


    public void Hide()
    {
        m_getWayObj.SetActive(false);
    }

    /// <summary>
    /// Resets the view for slot idx: hides the source panel and both "+N" labels and clears
    /// m_isCaiLiaoEnough before UpdateMaterialInfo recomputes it. No tween plays, but
    /// UpdateMainEquipInfo still re-caches the m_Cur* stats, so the next data update diffs against
    /// this slot.
    /// </summary>
    public void InitEquipmentInfo(int idx)
    {
        m_getWayObj.SetActive(false);
        m_attackAddLabel.gameObject.SetActive(false);
        m_hpAddLabel.gameObject.SetActive(false);
        
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;
        m_isCaiLiaoEnough = false;
        m_curIndex = idx;
        UpdateMainEquipInfo();
        UpdateMaterialInfo();
    }

    /// <summary>
    /// Finish callbacks of the runtime tweens; they hide the floating labels once the movement
    /// ends.
    /// </summary>
    private void OnFinishAttackTween()
    {
        m_attackAddLabel.gameObject.SetActive(false);
    }

    private void OnFinishHpTween()
    {
        m_hpAddLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the floating gain labels. The TweenPosition already on each label serves only as a
    /// template for from, to and duration; a new TweenPosition copies them and plays. Attack,
    /// attack CD and relive differences all write the attack label in that order, so when several
    /// change the last non-zero one is the text shown.
    /// </summary>
    private void UpdateLabelTween()
    {
        TweenPosition hpTween = m_hpAddLabel.GetComponent<TweenPosition>();
        TweenPosition attackTween = m_attackAddLabel.GetComponent<TweenPosition>();

        // Without both template tweens nothing is shown; the m_Cur* cache is still replaced by the
        // redraw that follows.
        if (hpTween == null
            || attackTween == null)
        {
            return;
        }

        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        // 取当前英雄装备的数据
        uint heroEquipID = heroInfo.Skills[m_curIndex];

        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);
        if (oldEquip == null)
        {
            Log.Debug("没有这件装备 " + heroEquipID);
            return;
        }

        uint propID = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID).uPropID;
        Table.Prop prop = Logic.StaticData.KPropTableInfo.Get(propID);
        if (prop == null)
        {
            return;
        }

        // Differences are new minus cached: cached attack 100 and new attack 120 gives "+20"; a
        // zero difference hides the label.
        if (prop.iAttackNum - m_CurAttackNum != 0)
        {
           m_attackAddLabel.text = "+" +( prop.iAttackNum - m_CurAttackNum);
           m_attackAddLabel.gameObject.SetActive(true);
        }
        else
        {
           m_attackAddLabel.gameObject.SetActive(false);
        }

        if (prop.iHp - m_CurHpNum != 0)
        {
            m_hpAddLabel.gameObject.SetActive(true);
        }
        else
        {
            m_hpAddLabel.gameObject.SetActive(false);
        }

        if (prop.iAttackCD - m_CurAttackCD != 0)
        {
            m_attackAddLabel.text = "+" + (prop.iAttackCD - m_CurAttackCD) + "%";
            m_attackAddLabel.gameObject.SetActive(true);
        }

        if (prop.iReliveTime - m_CurReliveTime != 0)
        {
            // Relive time is divided by 10 and shown with one decimal: a difference of 25 gives
            // "-2.5%".
            m_attackAddLabel.text = "-" + string.Format("{0:N1}", (prop.iReliveTime - m_CurReliveTime) / 10.0f) + "%";
            m_attackAddLabel.gameObject.SetActive(true);
        }
     
        // The new attack tween copies the template's start, end and duration and hides the label
        // through OnFinishAttackTween when done.
        m_CurAttTween = m_attackAddLabel.gameObject.AddComponent<TweenPosition>();
        m_CurAttTween.from = attackTween.from;
        m_CurAttTween.to = attackTween.to;
        m_CurAttTween.duration = attackTween.duration;
        m_CurAttTween.AddOnFinished(OnFinishAttackTween);
        m_CurAttTween.PlayForward();


        // The previous hp tween is destroyed at once so the new one is the only runtime-added hp
        // tween on the label.
        if (m_CurHpTween != null)
        {
            DestroyImmediate(m_CurHpTween);
            m_CurHpTween = null;
        }
   
        // The hp text is written even when the difference is 0; in that case the label was already
        // hidden above.
        m_hpAddLabel.text = "+" + (prop.iHp - m_CurHpNum);
        m_CurHpTween = m_hpAddLabel.gameObject.AddComponent<TweenPosition>();
        m_CurHpTween.from = hpTween.from;
        m_CurHpTween.to = hpTween.to;
        m_CurHpTween.duration = hpTween.duration;
        m_CurHpTween.AddOnFinished(OnFinishHpTween);
        m_CurHpTween.PlayForward();

    }


    /// <summary>
    /// Fills icon, name with rank and level from the current entry, and the preview labels from the
    /// entry at uNextID. A stat row is blanked only when both the current and the next value are 0,
    /// so a stat first gained at the next step still shows its current 0.
    /// </summary>
    void UpdateMainEquipInfo()
    {
        Log.Debug("刷新装备 idx: " + m_curIndex);
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];
        
        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);
        if (oldEquip == null)
        {
            Log.Debug("没有这件装备 " + heroEquipID);
            return;
        }

        m_spEquipIcon.spriteName = oldEquip.acIcon;
        m_equipName.text = oldEquip.acName + "   +" + oldEquip.iRank;
        // Shows iEquipLevel over iMaxLevel, e.g. 7/10.
        m_equipLevel.text = "等级 ：" + oldEquip.iEquipLevel + "/" + oldEquip.iMaxLevel;

        uint propID = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID).uPropID;
        Table.Prop prop = Logic.StaticData.KPropTableInfo.Get(propID);
        if (prop == null)
        {
            return;
        }

        // At the top entry only hp and attack are shown; CD, relive and every preview label are
        // cleared, and the cache is still refreshed.
        if (oldEquip.iRank >= 10
                 && oldEquip.uNextID == 0)   // 满级的处理方式
        {
            m_hpLabel.text = "生命  : + " + prop.iHp;
            m_attackLabel.text = "攻击力 : + " + prop.iAttackNum;

            m_NextAttackLabel.text = string.Empty;
            m_NextHpLabel.text = string.Empty;
            m_attackCDLabel.text = string.Empty;
            m_NextAttackCDLabel.text = string.Empty;
            m_ReliveLabel.text = string.Empty;
            m_NextReliveLabel.text = string.Empty;

            m_CurHpNum = prop.iHp;
            m_CurAttackNum = prop.iAttackNum;
            m_CurAttackCD = prop.iAttackCD;
            m_CurReliveTime = prop.iReliveTime;

            return;
        }
    
        // A missing next entry returns before the m_Cur* cache is updated, so the previous values
        // stay cached.
        Table.HeroEquip nextEquip = Logic.StaticData.KHeroEquipTableInfo.Get(oldEquip.uNextID);
        if (nextEquip == null)
        {
            Log.Debug("下一件装备没有找到");
            return;
        }

        uint nextpropID = Logic.StaticData.KHeroEquipTableInfo.Get(oldEquip.uNextID).uPropID;
        Table.Prop nextprop = Logic.StaticData.KPropTableInfo.Get(nextpropID);

        // These cached values are also updated on the max-rank path above before it returns.
        m_CurHpNum = prop.iHp;
        m_CurAttackNum = prop.iAttackNum;
        m_CurAttackCD = prop.iAttackCD;
        m_CurReliveTime = prop.iReliveTime;
        if (prop.iHp == 0 && nextprop.iHp == 0)
        {
            m_hpLabel.text = string.Empty;
        }
        else
        {
            m_hpLabel.text = "生命  : + " + prop.iHp;
        }
        
        if (prop.iAttackNum == 0 && nextprop.iAttackNum == 0)
        {
            m_attackLabel.text = string.Empty;
        }
        else
        {
            m_attackLabel.text = "攻击力 : + " + prop.iAttackNum;
        }
        
        if (prop.iAttackCD == 0 && nextprop.iAttackCD == 0)
        {
            m_attackCDLabel.text = string.Empty;
        }
        else
        {
            m_attackCDLabel.text = "攻击速度: +" + prop.iAttackCD + "%";
        }
        
        if (prop.iReliveTime == 0 && nextprop.iReliveTime == 0)
        {
            m_ReliveLabel.text = string.Empty;
        }
        else
        {
            // Example: iReliveTime 35 shows "-3.5%".
            m_ReliveLabel.text = "复活间隔: -" + string.Format("{0:N1}", prop.iReliveTime / 10.0f) + "%";
        }

        // A higher rank in the next entry labels the preview as after-advance, otherwise as next
        // level; both branches show the same nextprop fields.
        if (oldEquip.iRank < nextEquip.iRank)    // 进阶后属性
        {
            if (prop.iHp == 0 && nextprop.iHp == 0)
            {
                m_NextHpLabel.text = string.Empty;
            }
            else
            {
                m_NextHpLabel.text = "进阶后 : +" + nextprop.iHp;
            }

            if (prop.iAttackNum == 0 && nextprop.iAttackNum == 0)
            {
                m_NextAttackLabel.text = string.Empty;
            }
            else
            {
                m_NextAttackLabel.text = "进阶后 : +" + nextprop.iAttackNum;
            }

            if (prop.iAttackCD == 0 && nextprop.iAttackCD == 0)
            {
                m_NextAttackCDLabel.text = string.Empty;
            }
            else
            {
                m_NextAttackCDLabel.text = "进阶后: +" + nextprop.iAttackCD + "%";
            }

            if (prop.iReliveTime == 0 && nextprop.iReliveTime == 0)
            {
                m_NextReliveLabel.text = string.Empty;
            }
            else
            {
                m_NextReliveLabel.text = "进阶后: -" + string.Format("{0:N1}", nextprop.iReliveTime / 10.0f) + "%";
            }

        }
        else    // 下一级的属性
        {
            if (prop.iHp == 0 && nextprop.iHp == 0)
            {
                m_NextHpLabel.text = string.Empty;
            }
            else
            {
                m_NextHpLabel.text = "下一级 : +" + nextprop.iHp;
            }

            if (prop.iAttackNum == 0 && nextprop.iAttackNum == 0)
            {
                m_NextAttackLabel.text = string.Empty;
            }
            else
            {
                m_NextAttackLabel.text = "下一级 : +" + nextprop.iAttackNum;
            }

            if (prop.iAttackCD == 0 && nextprop.iAttackCD == 0)
            {
                m_NextAttackCDLabel.text = string.Empty;
            }
            else
            {
                m_NextAttackCDLabel.text = "下一级: +" + nextprop.iAttackCD + "%";
            }

            if (prop.iReliveTime == 0 && nextprop.iReliveTime == 0)
            {
                m_NextReliveLabel.text = string.Empty;
            }
            else
            {
                m_NextReliveLabel.text = "下一级: -" + string.Format("{0:N1}", nextprop.iReliveTime / 10.0f) + "%";
            }
        }
    }

    /// <summary>
    /// Configures the cost section and recomputes m_isCaiLiaoEnough. At the top entry it hides the
    /// upgrade button, the materials and the gold row and shows a max tip. Otherwise each of the
    /// four slots is hidden when its item ID or count is 0, and else shows its icon and
    /// owned/required with owned capped at required: owning 7 of a required 5 shows "5/5", owning 3
    /// shows "3/5" and clears the flag.
    /// </summary>
    void UpdateMaterialInfo()
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];
        
        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);
        // Cleared first so only the top-entry path leaves a tip.
        m_MaxTipLabel.text = string.Empty;

        if (oldEquip == null)
        {
            Log.Debug("没有这件装备 " + heroEquipID);
            return;
        }

        if (oldEquip.iRank >= 10 
            && oldEquip.uNextID == 0)   // 满级的处理方式
        {
            m_upLevelBtn.gameObject.SetActive(false);
            m_MaterialRoot.SetActive(false);

            m_MaxTipLabel.text = "当前装备已经升到满级了";

            Transform par = m_GoldLabel.transform.parent;
            par.gameObject.SetActive(false);

            return;
        }

        // Re-shown here because the top-entry path hides the gold row's parent.
        Transform parent = m_GoldLabel.transform.parent;
        parent.gameObject.SetActive(true);

        Table.HeroEquip nextEquip = Logic.StaticData.KHeroEquipTableInfo.Get(oldEquip.uNextID);

        m_upLevelBtn.gameObject.SetActive(true);

        m_isCaiLiaoEnough = true;

        if (oldEquip.uCostItem1ID == 0
            || oldEquip.iCostItem1Num == 0)
        {
            // Both the slot frame, the parent sprite, and the icon are toggled together.
            m_cailiaosp1.transform.parent.GetComponent<UISprite>().enabled = false;
            m_cailiaosp1.enabled = false;
            m_cailiaolb1.text = string.Empty;
        }
        else
        {
            m_cailiaosp1.transform.parent.GetComponent<UISprite>().enabled = true;
            m_cailiaosp1.enabled = true;
            m_cailiaosp1.spriteName = Logic.StaticData.KItemsInfo.Get(oldEquip.uCostItem1ID).acIcon;

            int itemNum = Client.ItemDataManager.GetItemNumFromIID(oldEquip.uCostItem1ID);

            if (itemNum >= oldEquip.iCostItem1Num)
            {
                itemNum = oldEquip.iCostItem1Num;
                m_isCaiLiaoEnough = true;
            }
            else
            {
                m_isCaiLiaoEnough = false;
            }

            m_cailiaolb1.text = itemNum + "/" + oldEquip.iCostItem1Num;
        }

        if (oldEquip.uCostItem2ID == 0
            || oldEquip.iCostItem2Num == 0)
        {
            m_cailiaosp2.transform.parent.GetComponent<UISprite>().enabled = false;
            m_cailiaosp2.enabled = false;
            m_cailiaolb2.text = string.Empty;
        }
        else
        {
            m_cailiaosp2.transform.parent.GetComponent<UISprite>().enabled = true;
            m_cailiaosp2.enabled = true;
            m_cailiaosp2.spriteName = Logic.StaticData.KItemsInfo.Get(oldEquip.uCostItem2ID).acIcon;

            int itemNum = Client.ItemDataManager.GetItemNumFromIID(oldEquip.uCostItem2ID);

            if (itemNum >= oldEquip.iCostItem2Num)
            {
                itemNum = oldEquip.iCostItem2Num;
                // An earlier slot's shortfall is kept; only a shortfall here changes the flag.
                m_isCaiLiaoEnough = m_isCaiLiaoEnough ? true : false;
            }
            else
            {
                m_isCaiLiaoEnough = false;
            }

            m_cailiaolb2.text = itemNum + "/" + oldEquip.iCostItem2Num;
        }

        if (oldEquip.uCostItem3ID == 0
            || oldEquip.iCostItem3Num == 0)
        {
            m_cailiaosp3.transform.parent.GetComponent<UISprite>().enabled = false;
            m_cailiaosp3.enabled = false;
            m_cailiaolb3.text = string.Empty;
        }
        else
        {
            m_cailiaosp3.transform.parent.GetComponent<UISprite>().enabled = true;
            m_cailiaosp3.enabled = true;
            m_cailiaosp3.spriteName = Logic.StaticData.KItemsInfo.Get(oldEquip.uCostItem3ID).acIcon;

            int itemNum = Client.ItemDataManager.GetItemNumFromIID(oldEquip.uCostItem3ID);

            if (itemNum >= oldEquip.iCostItem3Num)
            {
                itemNum = oldEquip.iCostItem3Num;
                m_isCaiLiaoEnough = m_isCaiLiaoEnough ? true : false;
            }
            else
            {
                m_isCaiLiaoEnough = false;
            }

            m_cailiaolb3.text = itemNum + "/" + oldEquip.iCostItem3Num;
        }

        if (oldEquip.uCostItem4ID == 0
            || oldEquip.iCostItem4Num == 0)
        {
            m_cailiaosp4.transform.parent.GetComponent<UISprite>().enabled = false;
            m_cailiaosp4.enabled = false;
            m_cailiaolb4.text = string.Empty;
        }
        else
        {
            m_cailiaosp4.transform.parent.GetComponent<UISprite>().enabled = true;
            m_cailiaosp4.enabled = true;
            m_cailiaosp4.spriteName = Logic.StaticData.KItemsInfo.Get(oldEquip.uCostItem4ID).acIcon;

            int itemNum = Client.ItemDataManager.GetItemNumFromIID(oldEquip.uCostItem4ID);

            if (itemNum >= oldEquip.iCostItem4Num)
            {
                itemNum = oldEquip.iCostItem4Num;
                m_isCaiLiaoEnough = m_isCaiLiaoEnough ? true : false;
            }
            else
            {
                m_isCaiLiaoEnough = false;
            }

            m_cailiaolb4.text = itemNum + "/" + oldEquip.iCostItem4Num;
        }


        // Rank step: hides one-key, shows materials and explains the requirement. When iEquipLevel
        // has reached iMaxLevel the text names the account level, green if the player meets it and
        // red if not; before that it names the item level needed, in red. Otherwise this is a
        // plain level step with one-key shown and materials hidden.
        if (oldEquip.iRank < nextEquip.iRank)
        {
            m_oneKeyBtn.gameObject.SetActive(false);
            m_MaterialRoot.SetActive(true);
            m_upBtnLabel.text = "进阶";
            if (oldEquip.iEquipLevel >= oldEquip.iMaxLevel)
            {
                if (oldEquip.iAccountLevel > Singleton<CharacterDataMgr>.Instance.GetLevel())
                {
                    m_RankLabel.color = GameDefine.COLOR_RED;
                }
                else
                {
                    m_RankLabel.color = GameDefine.COLOR_GREEN;
                }
            	m_RankLabel.text = "玩家账号等级达到"+ oldEquip.iAccountLevel +"级才可进阶";
            }
            else
            {
                m_RankLabel.color = GameDefine.COLOR_RED;
                m_RankLabel.text = "物品达到"+ oldEquip.iMaxLevel +"级才可进阶";
            }
        }
        else   // 强化
        {
            m_oneKeyBtn.gameObject.SetActive(true);
            m_MaterialRoot.SetActive(false);
            m_upBtnLabel.text = "升级";
            m_RankLabel.text = string.Empty;
        }

        // Gold cost turns green when affordable and red otherwise: 500 gold against a cost of 800
        // is red.
        m_GoldLabel.text = "X" + oldEquip.iCostGold;
        if (Singleton<CharacterDataMgr>.Instance.GetGold() >= oldEquip.iCostGold)
        {
            m_GoldLabel.color = GameDefine.COLOR_GREEN;
        }
        else
        {
            m_GoldLabel.color = GameDefine.COLOR_RED;
        }

    }

    void RetuenHeroInfo(GameObject go)
    {
        HeroInfoBtn.instance.OpenPropPanel(go);
    }



    /// <summary>
    /// Each ShowGetWayN opens the sources for material slot N, doing nothing when the entry is
    /// missing, has no next entry, or the slot has no item or count.
    /// </summary>
    void ShowGetWay1(GameObject go)  // 显示材料获取渠道
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];

        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);

        if (oldEquip == null
            || oldEquip.uNextID == 0)
        {
            return;
        }

        if (oldEquip.uCostItem1ID <= 0 || oldEquip.iCostItem1Num <= 0)
        {
            return;
        }

        ShowGetWay(oldEquip.uCostItem1ID);
    }
    void ShowGetWay2(GameObject go)
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];

        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);

        if (oldEquip == null
            || oldEquip.uNextID == 0)
        {
            return;
        }

        if (oldEquip.uCostItem2ID <= 0 || oldEquip.iCostItem2Num <= 0)
        {
            return;
        }

        ShowGetWay(oldEquip.uCostItem2ID);
    }
    void ShowGetWay3(GameObject go)
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];
        
        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);

        if (oldEquip == null
            || oldEquip.uNextID == 0)
        {
            return;
        }

        if (oldEquip.uCostItem3ID <= 0 || oldEquip.iCostItem3Num <= 0)
        {
            return;
        }

        ShowGetWay(oldEquip.uCostItem3ID);
    }
    void ShowGetWay4(GameObject go)
    {
        PlayerHeroData heroInfo = HeroSystemUI.HeroData;

        uint heroEquipID = heroInfo.Skills[m_curIndex];

        Table.HeroEquip oldEquip = Logic.StaticData.KHeroEquipTableInfo.Get(heroEquipID);

        if (oldEquip == null
            || oldEquip.uNextID == 0)
        {
            return;
        }

        if (oldEquip.uCostItem4ID <= 0 || oldEquip.iCostItem4Num <= 0)
        {
            return;
        }

        ShowGetWay(oldEquip.uCostItem4ID);
    }
    /// <summary>
    /// Hides this panel before the source panel fills and shows itself; OnClickCloseGetWayUI swaps
    /// them back.
    /// </summary>
    void ShowGetWay(uint itemId)
    {
        gameObject.SetActive(false);
        m_getWayObj.GetComponent<HeroGetWayUI>().SetItemInfo(itemId);
    }

}
