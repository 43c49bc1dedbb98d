/*
 * Shows a unit's rank-up page: current and next rank stats, frame colours, the skill the next rank
 * unlocks, the materials and gold it costs, and the buttons that request the rank-up. InitInfo is
 * the entry point: it resolves the unit's rank into m_Level and sets bIsMaxLevel, and each helper
 * then reads those two fields with the unit star table rows for m_Level and m_Level + 1. Both
 * upgrade buttons run the same local checks before sending a request. The page redraws when an
 * UpdateUnitRank message names the shown unit. Initialization must run before InitInfo, and
 * GoOnDestory removes the listeners it adds.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.StaticData;
using Protocol;
using System.Collections.Generic;
using Table;
using Client;

public class DegreeElevationUI : CardInfoPageUI
{
    /// <summary>
    /// Pool of material slots cloned from m_kItemslot; InitUnlockItem reuses entries by index and
    /// only ever grows the list, hiding the slots it does not need.
    /// </summary>
    List<ItemslotInfo> ltUpgradeItem = new List<ItemslotInfo>();
    /// <summary>
    /// Maps each material item ID to its required count for the current rank. InitUnlockItem
    /// rebuilds it, and HasEnoughItem and the slot count labels read it.
    /// </summary>
    Dictionary<uint, int> m_ItemIdWithNum = new Dictionary<uint, int>();
    UIGrid m_UnlockIconRootGrid;
    /// <summary>
    /// Hidden template for material slots, taken from the shared ItemslotInfo UI in Initialization.
    /// </summary>
    GameObject m_kItemslot;
    /// <summary>
    /// InitInfo overwrites both the unit and its rank, so these starting values only count if
    /// something reads them before the first InitInfo call.
    /// </summary>
    int m_ID = 5010;
    public int m_Level = 2;
    GameObject m_UnlockMaterialRoot;
    GameObject m_UnlockRoot;
    GameObject m_TechnologyBG;

    UILabel m_AttackLabel;

    UILabel m_NextAttackLabel;

    UILabel m_HpLabel;

    UILabel m_NextHpLabel;

    UILabel m_UnlockNeedGoldLabel;

    UILabel m_UnlocklSkillNameLabel;

    UISprite m_UnlockSkillIcon;

    UILabel m_UnlockSkillLabel;

    UISprite m_UnitSkillBG;

    UIButton m_UnitSkillBtn;


    UISprite m_NextLockBG;
    UILabel m_NextLevelLabel;
    UISprite m_CurrentLockBG;
    UILabel m_CurrentLevelLabel;
    UISprite m_CurrentSpIcon;
    UISprite m_NextSpIcon;
    GameObject m_OpenTitleLabel;

    UIButton m_UnlockBtn;
    UIButton m_AtuoUnlockBtn;  //加速
    UILabel m_NextUnlockSkill;
  

    /// <summary>
    /// True when m_Level has no next row in the star table. JudgeIsMaxLevelOrLearn sets it, and the
    /// helpers check it before reading the row for m_Level + 1.
    /// </summary>
    bool bIsMaxLevel;

    /// <summary>
    /// Skill, colour and colour level of the next rank, kept for ShowSkillInfo. Only the
    /// SetUnlockSkillInfo branch for a non-max rank below m_OpenLevel assigns them.
    /// </summary>
    int m_UnlockSkillID;
    int m_Color;
    int m_ColorLevel;
    /// <summary>
    /// Rank limit read from the global table. At or above it, the page shows the open title instead
    /// of material costs and the skill unlock.
    /// </summary>
    public int m_OpenLevel;


    /// <summary>
    /// Guide highlight objects looked up in the parent. They start hidden; ShowGuideBG shows them
    /// and HideGuideBg hides them again.
    /// </summary>
    GameObject m_GaoDunBingGo;
    GameObject m_DogGo;
    GameObject m_TuTuBingGo;

    /// <summary>
    /// Caches child widgets and wires the button handlers and message listeners. It must run before
    /// InitInfo, because the helpers use these fields without null checks.
    /// </summary>
    public override void Initialization()
    {
        base.Initialization();
        m_OpenLevel = KGlobalTableInfo.At(0).iBarrackUnitRankLevel;

        m_UnlockIconRootGrid = FindChild<UIGrid>("UnlockIconRootGrid");
        // The slot UI object only serves as a template to clone, so it is hidden right away.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

        m_AttackLabel = FindChild<UILabel>("AttackLabel");

        m_NextAttackLabel = FindChild<UILabel>("NextAttackLabel");

        m_HpLabel = FindChild<UILabel>("HpLabel");

        m_NextHpLabel = FindChild<UILabel>("NextHpLabel");

        m_UnlockNeedGoldLabel = FindChild<UILabel>("UnlockNeedGoldLabel");

        m_UnlockMaterialRoot = FindChild("UnlockMaterialRoot");

        m_TechnologyBG = FindChild("TechnologyBG");

        m_UnlocklSkillNameLabel = FindChild<UILabel>("UnlocklSkillName");

        m_UnlockSkillIcon = FindChild<UISprite>("UnlockSkillIcon");

        m_UnitSkillBG = FindChild<UISprite>("UnitSkillBG");

        m_UnitSkillBtn = FindChild<UIButton>("UnlockSkillIcon");

        m_NextUnlockSkill = FindChild<UILabel>("NextUnlockSkill");
        m_NextUnlockSkill.gameObject.SetActive(false);
        m_UnitSkillBtn.ButtonSound = "UISound/SmallButton";
        // onPress fires on both press and release, so ShowSkillInfo shows the skill introduction
        // while the icon is held and hides it on release.
        UIEventListener.Get(m_UnitSkillBtn.gameObject).onPress = ShowSkillInfo;


        m_UnlockSkillLabel = FindChild<UILabel>("UnlockSkillLabel");


        m_NextLockBG = FindChild<UISprite>("NextLockBG");
        m_NextLevelLabel = FindChild<UILabel>("NextLevelLabel");
        m_CurrentLockBG = FindChild<UISprite>("CurrentLockBG");
        m_CurrentLevelLabel = FindChild<UILabel>("CurrentLevelLabel");
        m_CurrentSpIcon = FindChild<UISprite>("CurrentSpIcon");
        m_NextSpIcon = FindChild<UISprite>("NextSpIcon");

        m_UnlockBtn = FindChild<UIButton>("UnlockBtn");

        m_UnlockRoot = FindChild("UnlockRoot");

        m_OpenTitleLabel = FindChild("OpenTitleLabel");

        m_UnlockBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_UnlockBtn.gameObject).onClick = ClickUpgrade;
       
        m_GaoDunBingGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB03");
        m_DogGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB09");
        m_TuTuBingGo = UISystem.FindChildInGameObject(this.transform.parent.gameObject, "Guide_UB18");

        m_GaoDunBingGo.gameObject.SetActive(false);
        m_DogGo.gameObject.SetActive(false);
        m_TuTuBingGo.gameObject.SetActive(false);

        m_AtuoUnlockBtn = FindChild<UIButton>("AtuoUnlockBtn");
        m_AtuoUnlockBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_AtuoUnlockBtn.gameObject).onClick = ClickAutoUpgrade;
      
        // These listeners stay registered until GoOnDestory removes them.
        Messenger.AddListener<int>("UpdateUnitRank", UpdateInfo);
        Messenger.AddListener("HideGuideBg", HideGuideBg);
    }

    /// <summary>
    /// Removes exactly the two listeners Initialization added; until it runs, the messenger keeps
    /// calling into this page.
    /// </summary>
    public void GoOnDestory()
    {
        Messenger.RemoveListener<int>("UpdateUnitRank", UpdateInfo);
        Messenger.RemoveListener("HideGuideBg", HideGuideBg);
    }


    public void HideGuideBg()
    {
        m_DogGo.gameObject.SetActive(false);
        m_GaoDunBingGo.gameObject.SetActive(false);
        m_TuTuBingGo.gameObject.SetActive(false);
    }


    /// <summary>
    /// Guide highlights refresh on every rank update, but the page only redraws when the update is
    /// for the unit it shows.
    /// </summary>
    void UpdateInfo(int UnitID)
    {
        ShowGuideBG();

        if (UnitID == m_ID)
        {
            InitInfo(m_ID);
        }
    }


    /// <summary>
    /// Does nothing unless the guide manager reports the guide background as shown. It then picks a
    /// highlight by the unit's string ID: UB06 and UB07 both show m_DogGo, and UG34 shows
    /// m_TuTuBingGo. Any other ID leaves the objects as they were but still calls ShowUnlockDescBg.
    /// </summary>
    void ShowGuideBG()
    {
        if (!GuideManager.Instance.IsGuideBGShow())
        {
            return;
        }

        if (BeSupport.IDIntToStr(m_ID) == "UB06")
        {
            m_DogGo.gameObject.SetActive(true);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(false);
        }
        else if (BeSupport.IDIntToStr(m_ID) == "UB07")
        {
            m_DogGo.gameObject.SetActive(true);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(false);
        }
        else if (BeSupport.IDIntToStr(m_ID) == "UG34")
        {
            m_DogGo.gameObject.SetActive(false);
            m_GaoDunBingGo.gameObject.SetActive(false);
            m_TuTuBingGo.gameObject.SetActive(true);
        }

        BarrackEventMgr.ShowUnlockDescBg();
    }


    /// <summary>
    /// Order matters here. JudgeIsMaxLevelOrLearn runs before the helpers because they branch on
    /// bIsMaxLevel. The PVP check runs last so it can hide m_UnlockRoot after SetUpgradeBtnState
    /// may have shown it.
    /// </summary>
    public void InitInfo(int UnitID)
    {
        m_ID = UnitID;

        // An owned unit uses its stored rank and falls back to the table's initial rank when the
        // store returns 0. An unowned unit always shows the initial rank.
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_ID))
        {
            m_Level = Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)UnitID);

            if (m_Level == 0)
            {
                m_Level = KUnitTableInfo.Get(UnitID).iInitRank;
            }
        }
        else
        {
            m_Level = KUnitTableInfo.Get(UnitID).iInitRank;
        }


        // Both portraits use the same unit icon; only their frames differ by rank colour.
        m_CurrentSpIcon.spriteName = KUnitTableInfo.Get(m_ID).sIcon;

        m_NextSpIcon.spriteName = KUnitTableInfo.Get(m_ID).sIcon;

        JudgeIsMaxLevelOrLearn();

        InitUnlockItem();

        SetLabel();

        SetUpgradeBtnState();

        SetUnlockSkillInfo();

        SetUnitColor();

        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_CHOOSE)
        {
            m_UnlockRoot.SetActive(false);
        }
      
    }

    /// <summary>
    /// Uses the next-rank skill and colour cached by SetUnlockSkillInfo.
    /// </summary>
    void ShowSkillInfo(GameObject go, bool bShow)
    {
        if (bShow)
        {
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.ShowUnitSkillIntroduce(m_UnlockSkillID, m_ColorLevel, GameDefine.GetColorByColorLevel(m_Color));
        }
        else
        {
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.HideUnitSkillIntroduce();
        }
    }


    /// <summary>
    /// Builds a frame sprite name from the skill or icon background prefix, the colour name for the
    /// given value, and the _n suffix.
    /// </summary>
    string GetSpriteName(int iColorLevel, bool bIsSkillIcon =false )
    {
        string str;

        if (bIsSkillIcon)
        {
            str = GameDefine.BARRACK_SKILLBG + GameDefine.GetColorByColorLevel(iColorLevel) + "_n";
        }
        else
        {
            str = GameDefine.BARRACK_ICONBG + GameDefine.GetColorByColorLevel(iColorLevel) + "_n";
        }

        return str;
    }

    void SetLabelColor(UILabel TempLabel,int iColorLevel)
    {
        if(TempLabel != null)
        {
        }
    }

    /// <summary>
    /// Colour level 1 hides the rank label, and a higher level shows it as a plus offset, so colour
    /// level 3 gives +2. At max rank the method stops after the current frame and leaves the next
    /// frame and label as they were.
    /// </summary>
    void SetUnitColor()
    {
        int ColorLevel;
        int Color;


        ColorLevel = KUnitStarTable.Get(m_ID, m_Level).iColorLevel;
        Color = KUnitStarTable.Get(m_ID, m_Level).iColor;

        if (ColorLevel != 1)
        {
            m_CurrentLevelLabel.gameObject.SetActive(true);
            m_CurrentLevelLabel.text = "+" +(ColorLevel -1);
            SetLabelColor(m_CurrentLevelLabel, Color);
        }
        else
        {
            m_CurrentLevelLabel.gameObject.SetActive(false);
        }

        m_CurrentLockBG.spriteName = GetSpriteName(Color);

        if (bIsMaxLevel)
        {
            return;
        }
        else
        {
            ColorLevel = KUnitStarTable.Get(m_ID, m_Level + 1).iColorLevel;
            Color = KUnitStarTable.Get(m_ID, m_Level + 1).iColor;
        }

        if(ColorLevel != 1)
        {
            m_NextLevelLabel.gameObject.SetActive(true);
            m_NextLevelLabel.text = "+" + (ColorLevel - 1);
            SetLabelColor(m_NextLevelLabel, Color);
        }
        else
        {
            m_NextLevelLabel.gameObject.SetActive(false);
        }

        m_NextLockBG.spriteName = GameDefine.BARRACK_ICONBG + GameDefine.GetColorByColorLevel(Color) + "_n";
    }

    /// <summary>
    /// At max rank it hides the skill panel and shows the next-skill label. Otherwise, below
    /// m_OpenLevel, it caches the next rank's skill and colour, and a nonzero skill fills the skill
    /// panel. A skill of 0, or a rank at the open limit, hides the panel and lets SetNextLabel fill
    /// the text instead.
    /// </summary>
    void SetUnlockSkillInfo()
    {
        if (bIsMaxLevel)
        {
            m_TechnologyBG.SetActive(false);
            m_NextUnlockSkill.gameObject.SetActive(true);
        }
        else
        {
            m_NextUnlockSkill.gameObject.SetActive(false);
            if (m_OpenLevel > m_Level)
            {
                m_UnlockSkillID = KUnitStarTable.Get(m_ID, m_Level + 1).iSkillID;
                m_Color = KUnitStarTable.Get(m_ID, m_Level + 1).iColor;
                m_ColorLevel = KUnitStarTable.Get(m_ID, m_Level + 1).iColorLevel;

                if (m_UnlockSkillID != 0)
                {
                    m_TechnologyBG.SetActive(true);
                    m_UnitSkillBtn.normalSprite = KSkillTableInfo.Get(m_UnlockSkillID).sSkillIcon;
                    m_UnlocklSkillNameLabel.text = KSkillTableInfo.Get(m_UnlockSkillID).sSkillName;

                    int ColorLevel;
                    int Color;

                    ColorLevel = KUnitStarTable.Get(m_ID, m_Level + 1).iColorLevel;
                    Color = KUnitStarTable.Get(m_ID, m_Level + 1).iColor;

                    if (ColorLevel != 1)
                    {
                        m_UnlockSkillLabel.gameObject.SetActive(true);
                        m_UnlockSkillLabel.text = "+" + (ColorLevel - 1);
                        SetLabelColor(m_UnlockSkillLabel, Color);

                    }
                    else
                    {
                        m_UnlockSkillLabel.gameObject.SetActive(false);
                    }
                    

                    // The skill frame uses the skill background prefix, unlike the unit frames.
                    m_UnitSkillBG.spriteName = GetSpriteName(Color, true);

                }
                else
                {
                    m_TechnologyBG.SetActive(false);
                    SetNextLabel();
                }
            }
            else
            {
                m_TechnologyBG.SetActive(false);
                SetNextLabel();
            }
        }

    }

    /// <summary>
    /// Only ranks 3 and 4 get the fixed hint text. Any other rank leaves the label visible but
    /// empty.
    /// </summary>
    void SetNextLabel()
    {
        m_NextUnlockSkill.gameObject.SetActive(true);

        string szInfo = string.Empty;
        if (m_Level < 5 && m_Level >=3)
        {
            szInfo = "紫色品阶解锁新技能";
        }

        m_NextUnlockSkill.text = szInfo;
    }

    /// <summary>
    /// Returns true when the owned count of every required item reaches its required count. An
    /// empty requirement map returns true.
    /// </summary>
    bool HasEnoughItem()
    {
        foreach (uint iKey in m_ItemIdWithNum.Keys)
        {
            if (ItemDataManager.GetItemNumFromIID(iKey) < m_ItemIdWithNum[iKey])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shows each multiplier as the buff value plus 100 percent. A buff value of 20 gives 20 + 100
    /// = 120 and then the text 120%, because the integer addition runs before the string
    /// concatenation.
    /// </summary>
    void SetLabel()
    {
        m_AttackLabel.text = KBufferTableInfo.Get((int)KUnitStarTable.Get(m_ID, m_Level).uBuffID1).iBufferDamage + 100 + "%";

        m_HpLabel.text = KBufferTableInfo.Get((int)KUnitStarTable.Get(m_ID, m_Level).uBuffID2).iBufferDamage + 100 + "%";

        if (bIsMaxLevel)
        {
            m_NextAttackLabel.gameObject.SetActive(false);

            m_NextHpLabel.gameObject.SetActive(false);

        }
        else
        {
            m_NextAttackLabel.gameObject.SetActive(true);

            m_NextHpLabel.gameObject.SetActive(true);

            m_NextAttackLabel.text = KBufferTableInfo.Get((int)KUnitStarTable.Get(m_ID, m_Level + 1).uBuffID1).iBufferDamage + 100 + "%";

            m_NextHpLabel.text = KBufferTableInfo.Get((int)KUnitStarTable.Get(m_ID, m_Level + 1).uBuffID2).iBufferDamage + 100 + "%";
        }


       
    }

    /// <summary>
    /// Has three states. Max rank hides the whole unlock area. Below m_OpenLevel it shows the
    /// materials and the current rank's gold cost. At or above m_OpenLevel it shows the open title
    /// and hides the materials.
    /// </summary>
    void SetUpgradeBtnState()
    {

        if (bIsMaxLevel)
        {
            m_UnlockRoot.SetActive(false);
        }
        else if (m_OpenLevel > m_Level)
        {
            m_UnlockRoot.SetActive(true);

            m_UnlockMaterialRoot.SetActive(true);

            m_UnlockNeedGoldLabel.text = KUnitStarTable.Get(m_ID, m_Level).iNeedGold.ToString();

            m_OpenTitleLabel.SetActive(false);
        }
        else
        {
            m_UnlockRoot.SetActive(true);

            m_OpenTitleLabel.SetActive(true);

            m_UnlockMaterialRoot.SetActive(false);
        }

    }

    /// <summary>
    /// Fills the material slots from up to four item columns of the current rank's row. A column
    /// with item ID 0 is skipped, and Dictionary.Add throws if two columns name the same item.
    /// </summary>
    void InitUnlockItem()
    {
        if (!bIsMaxLevel)
        {
            m_UnlockIconRootGrid.gameObject.SetActive(true);
            m_ItemIdWithNum.Clear();

            if (KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID != 0)
            {
                m_ItemIdWithNum.Add(KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID, KUnitStarTable.Get(m_ID, m_Level).iUnlockItemNum);
            }

            if (KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID1 != 0)
            {
                m_ItemIdWithNum.Add(KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID1, KUnitStarTable.Get(m_ID, m_Level).iUnlockItemNum1);
            }

            if (KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID2 != 0)
            {
                m_ItemIdWithNum.Add(KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID2, KUnitStarTable.Get(m_ID, m_Level).iUnlockItemNum2);
            }

            if (KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID3 != 0)
            {
                m_ItemIdWithNum.Add(KUnitStarTable.Get(m_ID, m_Level).uUnlockItemID3, KUnitStarTable.Get(m_ID, m_Level).iUnlockItemNum3);
            }

            int count = 0;
            foreach (uint iKey in m_ItemIdWithNum.Keys)
            {
                // An entry that needs 0 items gets no slot. For example, three shown items with a
                // pool of four fill slots 0 to 2, and the loop below hides slot 3.
                if (m_ItemIdWithNum[iKey] == 0)
                {
                    continue;
                }

                // Clones a new slot only when the pool has none at this index. The half scale and
                // the grid's layer fit the clone to the grid.
                if (count >= ltUpgradeItem.Count)
                {
                    GameObject kNewItem = GameObject.Instantiate(m_kItemslot) as GameObject;
                    kNewItem.SetActive(true);
                    kNewItem.transform.parent = m_UnlockIconRootGrid.transform;
                    kNewItem.transform.localPosition = Vector3.zero;
                    kNewItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

                    kNewItem.name = "ItenGood" + count;
                    ltUpgradeItem.Add(kNewItem.GetComponent<ItemslotInfo>());
                    NGUITools.SetLayer(kNewItem, m_UnlockIconRootGrid.gameObject.layer);
                }
                ltUpgradeItem[count].gameObject.SetActive(true);
                ltUpgradeItem[count].ONClick = OnShowGetWay;
                ltUpgradeItem[count].SetItemAttribute(iKey, true);
                String TempItemName = ltUpgradeItem[count].ItemName;
                ltUpgradeItem[count].SetItemTipDes(TempItemName, true);
                ltUpgradeItem[count].SetItemTipDesFontSize(23);
                ltUpgradeItem[count].SetTipsShow(false);

                // The label shows owned over required, for example 3/5.
                ltUpgradeItem[count].NumLabel = ItemDataManager.GetItemNumFromIID(iKey) + "/" + m_ItemIdWithNum[iKey].ToString();
                ltUpgradeItem[count].SetNumLabelFontSize(30);
                ltUpgradeItem[count].SetnumLabelActive(true);

                count++;
            }

            for (int i = count; i < ltUpgradeItem.Count; i++)
            {
                ltUpgradeItem[i].gameObject.SetActive(false);
            }

            // Lays the visible slots out again, since the active set may have changed.
            m_UnlockIconRootGrid.Reposition();
        }
        else
        {
            m_UnlockIconRootGrid.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// A unit with N star rows counts as max rank once m_Level reaches N. With 10 rows, level 9 is
    /// not max, and its next rank reads row 10.
    /// </summary>
    void JudgeIsMaxLevelOrLearn()
    {
        if (m_Level >= KUnitStarTable.Get(m_ID).Count)
        {
            bIsMaxLevel = true;
        }
        else
        {
            bIsMaxLevel = false;
        }
    }

    /// <summary>
    /// The clicked object sits two levels below the slot, so the slot's ItemslotInfo is found on
    /// the grandparent. Its UID opens the barracks get-way view.
    /// </summary>
    void OnShowGetWay(GameObject go)
    {
        if (go.transform.parent.parent.GetComponent<ItemslotInfo>() != null)
        {
            uint m_Uid = go.transform.parent.parent.GetComponent<ItemslotInfo>().UID;
            UISystem.GetUI<BarracksUI>().ShowGetWay(m_Uid);
        }
    }

    /// <summary>
    /// Checks run in order: ownership, materials, gold, then unit level. The first failure shows a
    /// tip or the top-up dialog, and no request is sent. The page does not change its own state
    /// here; it redraws when an UpdateUnitRank message for this unit arrives.
    /// </summary>
    void ClickUpgrade(GameObject go)
    {
        if (!Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_ID))
        {
            TextTip.Instance.ShowTextTips("还未拥有该兵种！");
            return;
        }

        if (!HasEnoughItem())
        {
            TextTip.Instance.ShowTextTips("升阶材料不足！");
            return;
        }

        if (KUnitStarTable.Get(m_ID, m_Level).iNeedGold > Singleton<CharacterDataMgr>.Instance.GetGold())
        {
            UISystem.ShowUI<TopUpTips>();

            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");

            return;
        }

        if (KUnitStarTable.Get(m_ID, m_Level).iNeedLevel > Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_ID))
        {
            TextTip.Instance.ShowTextTips(string.Format("当前提升品阶，需要{0}达到{1}级",KUnitTableInfo.Get(m_ID).sName, KUnitStarTable.Get(m_ID, m_Level).iNeedLevel ));
            return;
        }

        Singleton<BarrackNetWork>.Instance.SendUnitRankUp((uint) m_ID);
    }

    /// <summary>
    /// Runs the same checks in the same order as ClickUpgrade, but sends the speed rank-up request
    /// instead.
    /// </summary>
    void ClickAutoUpgrade(GameObject go)
    {
        if (!Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(m_ID))
        {
            TextTip.Instance.ShowTextTips("还未拥有该兵种！");
            return;
        }

        if (!HasEnoughItem())
        {
            TextTip.Instance.ShowTextTips("升阶材料不足！");
            return;
        }

        if (KUnitStarTable.Get(m_ID, m_Level).iNeedGold > Singleton<CharacterDataMgr>.Instance.GetGold())
        {
            UISystem.ShowUI<TopUpTips>();

            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");

            return;
        }

        if (KUnitStarTable.Get(m_ID, m_Level).iNeedLevel > Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)m_ID))
        {
            TextTip.Instance.ShowTextTips(string.Format("当前提升品阶，需要{0}达到{1}级", KUnitTableInfo.Get(m_ID).sName, KUnitStarTable.Get(m_ID, m_Level).iNeedLevel));
            return;
        }


        

        Singleton<BarrackNetWork>.Instance.SendUintRankUpSpeed((uint)m_ID);
    }
}
