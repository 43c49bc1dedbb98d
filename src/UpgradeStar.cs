/*
 * Card page for raising a unit's star level. InitInfo, or a change to the public m_Level, triggers
 * a refresh chain. SetStar draws and clamps the stars, JudgeIsMaxLevelOrLearn sets the flags,
 * SetDesLabel fills the texts and gold cost, InitItem builds the material slots for the next
 * level, and SetUpgradeBtnState shows or hides the button. Each step relies on the flags set
 * before it, and the stored gold cost and material table are what the click handler checks.
 */
using UnityEngine;
using System.Collections.Generic;
public class UpgradeStar : CardInfoPageUI
{
    UILabel m_StarSkill;
    UILabel m_UpgradeStarSkill;
    UILabel m_UpgradeLabel;
    UIButton m_UpgradeStarBtn;
    UILabel m_UpgradeGoldLabel;
    UIGrid m_UpgradeItemGrid;
    public int m_Level;
    int m_ID;
    int m_UpgradeNeedGold = 0;
    bool bIsMaxLevel;
    bool bIsLearn;
    int tempLevel;
    GameObject m_kItemslot;
    /// <summary>
    /// Five sprites, found as Star0 to Star4; their count is also the highest level SetStar allows.
    /// </summary>
    UISprite[] m_Stars = new UISprite[5];
    /// <summary>
    /// Maps each material item ID to its required count for the next level; InitItem fills it and
    /// HasEnoughItem checks it.
    /// </summary>
    Dictionary<uint, int> m_ItemIdWithNum = new Dictionary<uint, int>();
    /// <summary>
    /// Pool of slot objects that is reused by index across refreshes.
    /// </summary>
    private List<ItemslotInfo> ltUpgradeItem = new List<ItemslotInfo>();
    public override void Initialization()
    {
        base.Initialization();
        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i] = this.FindChild<UISprite>("Star" + i);
        }
        m_StarSkill = FindChild<UILabel>("StarSkill");
        m_UpgradeStarSkill = FindChild<UILabel>("UpgradeStarSkill");
        m_UpgradeGoldLabel = FindChild<UILabel>("UpgradeGoldLabel");
        m_UpgradeLabel = FindChild<UILabel>("UpgradeLabel");
        m_UpgradeStarBtn = FindChild<UIButton>("UpgradeStarBtn");
        m_UpgradeItemGrid = FindChild<UIGrid>("UpgradeItemGrid");
        m_UpgradeStarBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_UpgradeStarBtn.gameObject).onClick = ClickUpgradeStar;
        // The shared ItemslotInfo UI serves only as a template to clone, so it is hidden.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);
    }
    void Update()
    {
        // Polls for changes to m_Level made from outside. SetStar may clamp m_Level, for example
        // from 7 to 5, which makes the next frame refresh once more before it settles.
        if (m_Level != tempLevel)
        {
            tempLevel = m_Level;
            SetStar(m_Level);
            JudgeIsMaxLevelOrLearn();
            SetDesLabel();
            InitItem();
            SetUpgradeBtnState();
        }
    }
    void ClickUpgradeStar(GameObject go)
    {
        // Materials are checked before gold, and failing either check shows a message and returns.
        if (!HasEnoughItem())
        {
            TextTip.Instance.ShowTextTips("升级材料不足！");
            return;
        }
        if (m_UpgradeNeedGold > Singleton<CharacterDataMgr>.Instance.GetGold())
        {
            UISystem.ShowUI<TopUpTips>();
            // Opens a dialog whose confirm action is TopUpTips.GoToSavePotUI.
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");
            return;
        }
    }
    public void InitInfo(int ID)
    {
        m_ID = ID;
        // Starts at level 1 and refreshes at once instead of waiting for Update.
        m_Level = 1;
        SetStar(m_Level);
        JudgeIsMaxLevelOrLearn();
        SetDesLabel();
        InitItem();
        SetUpgradeBtnState();
    }
    void SetUpgradeBtnState()
    {
        if (bIsMaxLevel)
        {
            m_UpgradeStarBtn.gameObject.SetActive(false);
        }
        else
        {
            m_UpgradeStarBtn.gameObject.SetActive(true);
        }
    }
    bool HasEnoughItem()
    {
        foreach (uint item in m_ItemIdWithNum.Keys)
        {
            // Any item held in fewer than its required count fails the check, while an empty table
            // passes.
            if (Client.ItemDataManager.GetItemNumFromIID(item) < m_ItemIdWithNum[item])
            {
                return false;
            }
        }
        return true;
    }
    void InitItem()
    {
        if (!bIsMaxLevel)
        {
            m_UpgradeItemGrid.gameObject.SetActive(true);
            m_ItemIdWithNum.Clear();
            // Requirements come from the table row for the next level, m_Level + 1. Each of its
            // four item slots counts only when its ID is nonzero, and a row listing the same ID
            // twice would make Dictionary.Add throw.
            if (Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID != 0)
            {
                m_ItemIdWithNum.Add(Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID, Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).iUnlockItemNum);
            }
            if (Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID1 != 0)
            {
                m_ItemIdWithNum.Add(Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID1, Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).iUnlockItemNum1);
            }
            if (Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID2 != 0)
            {
                m_ItemIdWithNum.Add(Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID2, Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).iUnlockItemNum2);
            }
            if (Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID3 != 0)
            {
                m_ItemIdWithNum.Add(Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).uUnlockItemID3, Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).iUnlockItemNum3);
            }
            int count = 0;
            foreach (uint itemID in m_ItemIdWithNum.Keys)
            {
                // Items with a required count of zero get no slot.
                if (m_ItemIdWithNum[itemID] == 0)
                {
                    continue;
                }
                // A new slot is cloned from the template only when the pool has run out; it is
                // parented under the grid and given the grid's layer.
                if (count >= ltUpgradeItem.Count)
                {
                    GameObject kSlot = Instantiate(m_kItemslot) as GameObject;
                    kSlot.SetActive(true);
                    kSlot.transform.parent = m_UpgradeItemGrid.transform;
                    kSlot.transform.localPosition = Vector3.zero;
                    kSlot.transform.localScale = Vector3.one;
                    kSlot.name = ("ItenGood" + count);
                    ltUpgradeItem.Add(kSlot.GetComponent<ItemslotInfo>());
                    NGUITools.SetLayer(kSlot, m_UpgradeItemGrid.gameObject.layer);
                }
                ltUpgradeItem[count].gameObject.SetActive(true);
                ltUpgradeItem[count].ONClick = OnShowGetWay;
                ltUpgradeItem[count].SetItemAttribute(itemID, true);
				string itesName = ltUpgradeItem[count].ItemName;
				ltUpgradeItem[count].SetItemTipDes(itesName, true);
                ltUpgradeItem[count].SetTipsShow(false);
                if (m_ItemIdWithNum[itemID] != 0)
                {
                    // Shows owned over required, for example "3/10" when 3 are held and 10 are
                    // needed.
                    ltUpgradeItem[count].NumLabel = Client.ItemDataManager.GetItemNumFromIID(itemID) + "/" + m_ItemIdWithNum[itemID].ToString();
                    ltUpgradeItem[count].SetnumLabelActive(true);
                }
                count++;
            }
            // Pooled slots beyond this level's needs are hidden rather than destroyed.
            for (int i = count; i < ltUpgradeItem.Count; i++)
            {
                ltUpgradeItem[i].gameObject.SetActive(false);
            }
            m_UpgradeItemGrid.Reposition();
        }
        else
        {
            m_UpgradeItemGrid.gameObject.SetActive(false);
        }
    }
    void OnShowGetWay(GameObject go)
    {
        // The clicked object sits two levels below the slot's ItemslotInfo, whose UID is passed to
        // BarracksUI to show where the item can be obtained.
        ItemslotInfo info = go.transform.parent.parent.GetComponent<ItemslotInfo>();
        if (info != null)
        {
            uint UID = go.transform.parent.parent.GetComponent<ItemslotInfo>().UID;
            UISystem.GetUI<BarracksUI>().ShowGetWay(UID);
        }
    }
    void SetStar(int iStarLevel)
    {
        // For example, level 3 lights Star0 to Star2 and leaves Star3 and Star4 empty, and
        // anything above 5 is stored back as 5.
        m_Level = iStarLevel > m_Stars.Length ? m_Stars.Length : iStarLevel;
        for (int i = 0; i < m_Level; i++)
        {
            m_Stars[i].spriteName = "icon_star";
        }
        for (int i = m_Level; i < m_Stars.Length; i++)
        {
            m_Stars[i].spriteName = "bottom_star";
        }
    }
    void JudgeIsMaxLevelOrLearn()
    {
        if (m_Level == 0)
        {
            bIsLearn = false;
        }
        else
        {
            bIsLearn = true;
        }
        // The maximum is reached when the level equals or exceeds the number of star rows for this
        // unit, for example level 5 with 5 rows.
        if (m_Level >= Logic.StaticData.KUnitStarTable.Get(m_ID).Count)
        {
            bIsMaxLevel = true;
        }
        else
        {
            bIsMaxLevel = false;
        }
    }
    void SetDesLabel()
    {
        if (bIsLearn)
        {
            m_StarSkill.gameObject.SetActive(true);
            // The current level's effect is shown only once at least one star has been learned.
            m_StarSkill.text = Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level).sEffectDescribe;
        }
        else
        {
            m_StarSkill.gameObject.SetActive(false);
        }
        if (bIsMaxLevel)
        {
            m_UpgradeStarSkill.gameObject.SetActive(false);
            m_UpgradeGoldLabel.gameObject.SetActive(false);
            m_UpgradeLabel.text = "已升到最大等级";
        }
        else
        {
            m_UpgradeLabel.text = "升星效果";
            m_UpgradeStarSkill.gameObject.SetActive(true);
            m_UpgradeGoldLabel.gameObject.SetActive(true);
            m_UpgradeStarSkill.text = Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).sEffectDescribe;
            // Caches the next level's gold cost, which ClickUpgradeStar compares against the
            // player's gold.
            m_UpgradeNeedGold = Logic.StaticData.KUnitStarTable.Get(m_ID, m_Level + 1).iNeedGold;
            m_UpgradeGoldLabel.text = m_UpgradeNeedGold.ToString();
        }
    }
}
