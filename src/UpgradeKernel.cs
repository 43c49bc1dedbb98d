/*
 * Page for one unit's kernel entries: five buttons each select a fixed kernel table ID, and the
 * page shows that entry's name, level, description, color tint, gold cost and required items.
 * Every selection sets m_uKernelID and then runs SetKernelInfo. JudgeIsMax reads the field rather
 * than the argument, and SetLabel and SetUpgradeBtnState read the flag it sets, so that order
 * matters. Item slots are pooled in ltUpgradeItem and reused across selections. The upgrade button
 * checks account level, materials and gold in that order against the data cached for the selected
 * entry.
 */
using UnityEngine;
using Client;
using System.Collections.Generic;
using Logic;

public class UpgradeKernel : CardInfoPageUI
{
    private UIButton m_LifeBtn;
    private UIButton m_PowerBtn;
    private UIButton m_CritBtn;
    private UIButton m_DodgeBtn;
    private UIButton m_ExclusiveBtn;
    private UIButton m_UpgradeKernelBtn;
    private UILabel m_KernelNameLabel;
    private UILabel m_KernelLevelLabel;
    private UILabel m_KernelDesLabel;
    private UILabel m_UpgradeGoldLabel;
    private UILabel m_UpgradeKernelLabel;

    private UISprite m_KernelIcon;
    private UISprite m_KernelColorIcon;

    private UIGrid m_UpgradeItemGrid;

    /// <summary>
    /// The shared ItemslotInfo object serves only as the clone template; Initialization hides it
    /// and each clone is activated.
    /// </summary>
    private GameObject m_kItemslot;
    private int m_iUnitID;
    private int m_UnitType;
    /// <summary>
    /// Required count per item ID for the selected entry; InitItem rebuilds it and HasEnoughItem
    /// reads it.
    /// </summary>
    private System.Collections.Generic.Dictionary<uint, int> m_ItemIdWithNum = new Dictionary<uint, int>();
    /// <summary>
    /// Replaced by InitInfo and by every button handler before any lookup.
    /// </summary>
    public uint m_uKernelID = 10;
    /// <summary>
    /// Cached by SetLabel; it keeps the previous value when a max-level entry is selected.
    /// </summary>
    private int m_UpgradeNeedGold;

    /// <summary>
    /// Grows to the largest item count seen so far; InitItem hides the surplus slots.
    /// </summary>
    private List<ItemslotInfo> ltUpgradeItem = new List<ItemslotInfo>();

    private bool bIsMaxLevel;

    public override void Initialization()
    {
        m_KernelIcon = FindChild<UISprite>("KernelIcon");
        m_KernelColorIcon = FindChild<UISprite>("KernelColorIcon");
        m_UpgradeItemGrid = FindChild<UIGrid>("UpgradeItemGrid");
        m_KernelNameLabel = FindChild<UILabel>("KernelNameLabel");
        m_KernelLevelLabel = FindChild<UILabel>("KernelLevelLabel");
        m_KernelDesLabel = FindChild<UILabel>("KernelDesLabel");
        m_UpgradeGoldLabel = FindChild<UILabel>("UpgradeGoldLabel");
        m_UpgradeKernelLabel = FindChild<UILabel>("UpgradeKernelLabel");
        m_LifeBtn = FindChild<UIButton>("LifeBtn");
        m_PowerBtn = FindChild<UIButton>("PowerBtn");
        m_CritBtn = FindChild<UIButton>("CritBtn");
        m_DodgeBtn = FindChild<UIButton>("DodgeBtn");
        m_ExclusiveBtn = FindChild<UIButton>("ExclusiveBtn");
        m_UpgradeKernelBtn = FindChild<UIButton>("UpgradeKernelBtn");

        m_LifeBtn.ButtonSound = "UISound/Icon";
        m_PowerBtn.ButtonSound = "UISound/Icon";
        m_CritBtn.ButtonSound = "UISound/Icon";
        m_DodgeBtn.ButtonSound = "UISound/Icon";
        m_ExclusiveBtn.ButtonSound = "UISound/Icon";
        m_UpgradeKernelBtn.ButtonSound = "UISound/Icon";

        UIEventListener.Get(m_LifeBtn.gameObject).onClick = ClickLifeBtn;
        UIEventListener.Get(m_PowerBtn.gameObject).onClick = ClickPowerBtn;
        UIEventListener.Get(m_CritBtn.gameObject).onClick = ClickCritBtn;
        UIEventListener.Get(m_DodgeBtn.gameObject).onClick = ClickDodgeBtn;
        UIEventListener.Get(m_ExclusiveBtn.gameObject).onClick = ClickExclusiveBtn;
        UIEventListener.Get(m_UpgradeKernelBtn.gameObject).onClick = ClickUpgradeBtn;

        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);        
    }

    void OnDestroy()
    {

    }

    public void InitInfo(int iUnitID)
    {
        m_iUnitID = iUnitID;
        m_UnitType = StaticData.KUnitTableInfo.Get(iUnitID).iUnitType;
        // A fresh InitInfo always starts on the entry the life button selects.
        m_uKernelID = 50;
        SetKernelInfo(m_uKernelID);
    }

    private void JudgeIsMax()
    {
        // An entry with uNextID 0 has no next step and counts as max level.
        if (StaticData.KUnitKernelTable.Get(m_uKernelID).uNextID == 0)
        {
            bIsMaxLevel = true;
        }
        else
        {
            bIsMaxLevel = false;
        }
    }


    private bool HasEnoughItem()
    {
        // An empty requirement map returns true; any item owned below its required count returns
        // false.
        foreach (uint uKey in m_ItemIdWithNum.Keys)
        {
            if (Client.ItemDataManager.GetItemNumFromIID(uKey) < m_ItemIdWithNum[uKey])
                return false;
        }
        return true;
    }

    private void ClickUpgradeBtn(GameObject go)
    {
        // The first failing check shows its prompt and returns, so later checks do not run.
        if (StaticData.KUnitKernelTable.Get(m_uKernelID).iAccountLevel > Singleton<CharacterDataMgr>.Instance.GetLevel())
        {
            TextTip.Instance.ShowTextTips("账号等级达到" + StaticData.KUnitKernelTable.Get(m_uKernelID).iAccountLevel + "级才可进阶！");
            return;
        }
        if (!HasEnoughItem())
        {
            TextTip.Instance.ShowTextTips("升级材料不足！");
            return;
        }
        if (m_UpgradeNeedGold > Singleton<CharacterDataMgr>.Instance.GetGold())
        {
            // A lack of gold opens the top-up prompt and passes it TopUpTips' own GoToSavePotUI
            // handler.
            UISystem.ShowUI<TopUpTips>();
            UISystem.GetUI<TopUpTips>().SetLabel(TopUpTipsDes.szLackGold, UISystem.GetUI<TopUpTips>().GoToSavePotUI, null, "好的", "不了");
            return;
        }
    }

    private void ClickLifeBtn(GameObject go)
    {
        // Each handler stores its fixed ID in the field before calling SetKernelInfo, because
        // JudgeIsMax reads the field.
        m_uKernelID = 50;
        SetKernelInfo(m_uKernelID);
    }

    private void ClickPowerBtn(GameObject go)
    {
        m_uKernelID = 65;
        SetKernelInfo(m_uKernelID);
    }

    private void ClickCritBtn(GameObject go)
    {
        m_uKernelID = 130;
        SetKernelInfo(m_uKernelID);
    }

    private void ClickDodgeBtn(GameObject go)
    {
        m_uKernelID = 182;
        SetKernelInfo(m_uKernelID);
    }

    private void ClickExclusiveBtn(GameObject go)
    {
        m_uKernelID = 222;
        SetKernelInfo(m_uKernelID);
    }

    private void SetKernelInfo(uint uKernelID)
    {
        // Runs first because SetLabel and SetUpgradeBtnState read the flag it sets.
        JudgeIsMax();
        SetLabel(uKernelID);
        InitItem(uKernelID);
        SetIcon(uKernelID);
        SetUpgradeBtnState();
    }

    private void SetIcon(uint uKernelID)
    {
        m_KernelIcon.spriteName = StaticData.KUnitKernelTable.Get(uKernelID).acIcon;

        // Values 1 to 5 pick a tint; any other value keeps the previous tint.
        switch (StaticData.KUnitKernelTable.Get(uKernelID).uColor)
        {
            case 1:
                m_KernelColorIcon.color = Color.white;
                break;
            case 2:
                m_KernelColorIcon.color = Color.green;
                break;
            case 3:
                m_KernelColorIcon.color = Color.blue;
                break;
            case 4:
                m_KernelColorIcon.color = Color.red;
                break;
            case 5:
                m_KernelColorIcon.color = Color.yellow;
                break;
        }
    }

    private void SetUpgradeBtnState()
    {
        if (bIsMaxLevel)
        {
            m_UpgradeKernelBtn.gameObject.SetActive(false);
        }
        else
        {
            m_UpgradeKernelBtn.gameObject.SetActive(true);
        }
    }

    private void SetLabel(uint uKernelID)
    {
        // The rank is appended to the name, e.g. rank 2 gives name+2, and the level shows current
        // over max.
        m_KernelNameLabel.text = StaticData.KUnitKernelTable.Get(uKernelID).acName + "+"
            + StaticData.KUnitKernelTable.Get(uKernelID).iRank;
        m_KernelLevelLabel.text = "等级：" + StaticData.KUnitKernelTable.Get(uKernelID).iKernelLevel
            + "/" + StaticData.KUnitKernelTable.Get(uKernelID).iMaxLevel;
        m_KernelDesLabel.text = StaticData.KUnitKernelTable.Get(uKernelID).acDesc;
        if (bIsMaxLevel)
        {
            m_UpgradeGoldLabel.gameObject.SetActive(false);
        }
        else
        {
            m_UpgradeGoldLabel.gameObject.SetActive(true);
            m_UpgradeNeedGold = StaticData.KUnitKernelTable.Get(uKernelID).iCostGold;
            m_UpgradeGoldLabel.text = m_UpgradeNeedGold.ToString();
        }
        // At max level the short-circuit skips the next-entry lookup, where uNextID is 0.
        // Otherwise the rank-up text is shown when the next entry's iRank differs, and the
        // level-up text when it matches.
        if (!bIsMaxLevel && StaticData.KUnitKernelTable.Get(uKernelID).iRank 
            != StaticData.KUnitKernelTable.Get(StaticData.KUnitKernelTable.Get(uKernelID).uNextID).iRank)
        {
            m_UpgradeKernelLabel.text = "升阶";
        }
        else
        {
            m_UpgradeKernelLabel.text = "升级";
        }
    }

    private void InitItem(uint uKernelID)
    {
        // Only entries with a next step list materials; a max-level entry hides the grid.
        if (StaticData.KUnitKernelTable.Get(uKernelID).uNextID != 0)
        {
            m_UpgradeItemGrid.gameObject.SetActive(true);
            m_ItemIdWithNum.Clear();

            // Each of the four cost slots is added when its ID is nonzero; two slots with the same
            // ID make Dictionary.Add throw.
            if (StaticData.KUnitKernelTable.Get(uKernelID).uCostItem1ID != 0)
            {
                m_ItemIdWithNum.Add(StaticData.KUnitKernelTable.Get(uKernelID).uCostItem1ID,
                    StaticData.KUnitKernelTable.Get(uKernelID).iCostItem1Num);
            }
            if (StaticData.KUnitKernelTable.Get(uKernelID).uCostItem2ID != 0)
            {
                m_ItemIdWithNum.Add(StaticData.KUnitKernelTable.Get(uKernelID).uCostItem2ID,
                    StaticData.KUnitKernelTable.Get(uKernelID).iCostItem2Num);
            }
            if (StaticData.KUnitKernelTable.Get(uKernelID).uCostItem3ID != 0)
            {
                m_ItemIdWithNum.Add(StaticData.KUnitKernelTable.Get(uKernelID).uCostItem3ID,
                    StaticData.KUnitKernelTable.Get(uKernelID).iCostItem3Num);
            }
            if (StaticData.KUnitKernelTable.Get(uKernelID).uCostItem4ID != 0)
            {
                m_ItemIdWithNum.Add(StaticData.KUnitKernelTable.Get(uKernelID).uCostItem4ID,
                    StaticData.KUnitKernelTable.Get(uKernelID).iCostItem4Num);
            }

            int i = 0; 
            foreach (uint uKey in m_ItemIdWithNum.Keys)
            {
                // Zero counts get no slot and do not advance i, so the shown slots stay contiguous
                // from index 0.
                if (m_ItemIdWithNum[uKey] == 0)
                {
                    continue;
                }
                // A new slot is cloned only when the pool runs out; it is parented to the grid and
                // put on the grid's layer.
                if (i >= ltUpgradeItem.Count)
                {
                    GameObject item = GameObject.Instantiate(m_kItemslot) as GameObject;
                    item.SetActive(true);
                    item.transform.parent = m_UpgradeItemGrid.transform;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    item.name = "ItenGood" + i;
                    ltUpgradeItem.Add(item.GetComponent<ItemslotInfo>());
                    NGUITools.SetLayer(item, m_UpgradeItemGrid.gameObject.layer);
                }
                ltUpgradeItem[i].gameObject.SetActive(true);
                // Clicking a slot opens the source view for that item.
                ltUpgradeItem[i].ONClick = OnShowGetWay;
                ltUpgradeItem[i].SetItemAttribute(uKey, true);
                string name = ltUpgradeItem[i].ItemName;
                ltUpgradeItem[i].SetItemTipDes(name, true);
                ltUpgradeItem[i].SetTipsShow(false);
                if (m_ItemIdWithNum[uKey] != 0)
                {
                    // Shows owned over needed, e.g. 3 owned of 5 needed gives "3/5".
                    ltUpgradeItem[i].NumLabel = Client.ItemDataManager.GetItemNumFromIID(uKey) + "/" + m_ItemIdWithNum[uKey].ToString();
                    ltUpgradeItem[i].SetnumLabelActive(true);
                }
                i++;

            }
            // Hides slots left over from an entry that needed more items.
            for (int iNext = i; iNext < ltUpgradeItem.Count; iNext++)
            {
                ltUpgradeItem[iNext].gameObject.SetActive(false);
            }
            m_UpgradeItemGrid.Reposition();
        }
        else
        {
            m_UpgradeItemGrid.gameObject.SetActive(false);
        }
    }

    private void OnShowGetWay(GameObject go)
    {
        // The clicked object's grandparent must carry the ItemslotInfo; its UID is passed on to
        // BarracksUI.ShowGetWay.
        if (go.transform.parent.parent.GetComponent<ItemslotInfo>() != null)
        {
            uint uID = go.transform.parent.parent.GetComponent<ItemslotInfo>().UID;
            UISystem.GetUI<BarracksUI>().ShowGetWay(uID);
        }
    }
}
