/*
 * Shows a reward-preview popup and keeps a stack of full-screen UIs that hide one another.
 * TreasureCheatUI turns either a random-library table or a supplied dictionary into item IDs with
 * counts. It sets its title from the barrier's chest state and clones one item slot per entry into
 * a grid. FirstInit must run Initialization before either Init overload, because Init uses the
 * label, template and grid found there. CurFullMutexUIMar keeps two static name lists: a registry
 * of names that take part, and an ordered list whose last entry is the visible top. Opening a
 * registered UI hides the previous top, and removing one reshows the new top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Logic;

public class TreasureCheatUI : UIBase
{
    UIButton m_SureBtn;
    GameObject m_MaskingBG;
    GameObject m_kItemslot;
    
    UIGrid m_GoodShowGrid;

    UILabel m_TitleLabel;
    /// <summary>
    /// Keys decide which slots InitItem creates. Values become the count label when nonzero. The
    /// dictionary overload stores the caller's instance itself, since Dictionary is a reference
    /// type.
    /// </summary>
    Dictionary<uint, int> m_ItemIDWithCount = new Dictionary<uint, int>();
    /// <summary>
    /// Stays 0 when Init is called without a barrier ID. SetLabelState reads it to choose the
    /// title.
    /// </summary>
    uint m_BarrierID;

    public static string GetUIName_Impl()
    {
        return "TreasureCheatUI";
    }
    public override void FirstInit(params System.Object[] arg)
    {
        Initialization();
    }
    public override void Show()
    {
        base.Show();
        ShowBlur();
    }

    /// <summary>
    /// Shared by the confirm button and the mask background, so a click on either destroys the
    /// popup.
    /// </summary>
    void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<TreasureCheatUI>();
    }

    public override void Initialization()
    {
        base.Initialization();
        m_SureBtn = FindChild<UIButton>("SureBtn");
        m_SureBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_SureBtn.gameObject).onClick = CloseUI;

        m_MaskingBG = FindChild("MaskingBG");
        UIEventListener.Get(m_MaskingBG).onClick = CloseUI;

        m_TitleLabel = FindChild<UILabel>("TitleLabel");

        // The ItemslotInfo UI object serves only as a template. It is deactivated so it never
        // shows itself, and InitItem activates its clones.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);
        m_GoodShowGrid = FindChild<UIGrid>("GoodShowGrid");
    }

    public void Init(uint RanLibID, uint uBarrierID = 0)
    {
        m_BarrierID = uBarrierID;
        SetLabelState();

        InitItemLib(RanLibID);

        InitItem();
    }

    public void Init(Dictionary<uint,int> ItemIDWithCount, uint uBarrierID = 0)
    {
        m_BarrierID = uBarrierID;
        m_ItemIDWithCount = ItemIDWithCount;

        SetLabelState();
        InitItem();
    }
    /// <summary>
    /// Reads each row of the library. A row is skipped when its count is 0 or its item ID is
    /// already present, so the first row for an ID wins. Example: rows (5,2), (5,3), (7,0) give
    /// {5:2}.
    /// </summary>
    void InitItemLib(uint uRanLibID)
    {

        int number = StaticData.KRandlibInfo.Get(uRanLibID).Count;
        for (int i = 0; i < number; i++)
        {
            uint itemID = (uint)StaticData.KRandlibInfo.Get(uRanLibID, i).uItemID;
            int itemcount = StaticData.KRandlibInfo.Get(uRanLibID, i).iItemCount;
            if (itemcount == 0 || m_ItemIDWithCount.ContainsKey(itemID))
            {
                continue;
            }
            m_ItemIDWithCount.Add(itemID, itemcount);
        }
    }

    /// <summary>
    /// Picks between two fixed title texts depending on ExpeditionMgr.GetTreasureChest for
    /// m_BarrierID.
    /// </summary>
    void SetLabelState()
    {
        if (ExpeditionMgr.Instance.GetTreasureChest(m_BarrierID))
        {
            m_TitleLabel.text = "获得奖励";
        }
        else
        {
            m_TitleLabel.text = "通关可获得奖励";
        }
    }

    /// <summary>
    /// Makes one slot per dictionary key. Each clone is parented to the grid, its transform is
    /// reset, and the grid is repositioned so every new slot takes its place in the layout.
    /// </summary>
    void InitItem()
    {
        foreach (uint ItemId in m_ItemIDWithCount.Keys)
        {
            GameObject kId = (GameObject)GameObject.Instantiate(m_kItemslot);
            kId.transform.parent = m_GoodShowGrid.transform;
            kId.transform.localPosition = Vector3.zero;
            kId.transform.localScale = Vector3.one;
            kId.name = "RewardGood";
            kId.SetActive(true);
            m_GoodShowGrid.Reposition();
            ItemslotInfo kScript = kId.GetComponent<ItemslotInfo>();
            // Copies the grid's layer onto the clone and its children so the slot renders with the
            // rest of the grid.
            NGUITools.SetLayer(kId, m_GoodShowGrid.gameObject.layer);
            kScript.SetItemAttribute(ItemId, true);

            // ItemName is read only after SetItemAttribute has filled it, so these two steps must
            // stay in this order.
            string DesName = kScript.ItemName;
            kScript.SetItemTipDes(DesName, true);

            // A zero count is possible through the dictionary overload, since InitItemLib already
            // drops zeros. Such a slot keeps its number label hidden.
            if (m_ItemIDWithCount[ItemId] != 0)
            {
                kScript.NumLabel = m_ItemIDWithCount[ItemId].ToString();
                kScript.SetnumLabelActive(true);
            }
        }
    }
}


public class CurFullMutexUIMar : Singleton<CurFullMutexUIMar>
{
    /// <summary>
    /// Ordered stack of open full-screen UIs. The last element is the one shown.
    /// </summary>
    private static List<string> m_CurFullMutexList = new List<string>();
    /// <summary>
    /// Registry of UI names that take part. Names not in it are ignored by AddFullMutexUI and
    /// RemoveFullMutexUI.
    /// </summary>
    private static List<string> m_AllFullMutexList = new List<string>();

    /// <summary>
    /// Registers up to eight UI types. A type is left out when GetUIName&lt;T&gt; returns null.
    /// </summary>
    public static void Init()
    {
        InitAllFullMutexList();
    }

    public static void ClearList()
    {
        m_CurFullMutexList.Clear();
    }

    private static void InitAllFullMutexList()
    {
        AddUIName<LevelChooseUI>();
        AddUIName<ExpeditionUI>();
        AddUIName<TownUI>();
        AddUIName<BarracksUI>();
        AddUIName<WorldBossUI>();
        AddUIName<PVPMatchUI>();
        AddUIName<HeroSystemUI>();
        AddUIName<LuckDraw>();
    }

    /// <summary>
    /// Reports whether any names are registered, not whether one of them is open.
    /// </summary>
    public bool UIIsExist()
    {
        if (m_AllFullMutexList.Count == 0)
            return false;
        return true;
    }

    
    public void ClearData()
    {
        m_CurFullMutexList.Clear();
    }

    private static void AddUIName(string name)
    {
        m_AllFullMutexList.Add(name);
    }

    private static void AddUIName<T>() where T : UIBase
    {
        string name = UIBase.GetUIName<T>();
        if (name != null)
        {
            m_AllFullMutexList.Add(name);
        }
    }

    /// <summary>
    /// For an already listed name, moves it to the top without hiding anything. Otherwise hides the
    /// current top, if it still exists, and pushes the new name. Example: [TownUI] plus BarracksUI
    /// calls TownUI.MutexHide and gives [TownUI, BarracksUI].
    /// </summary>
    public static void AddFullMutexUI(UIBase ui)
    {
        string uiName = ui.GetUIName();
        if (m_AllFullMutexList.Contains(uiName))
        {
            if (m_CurFullMutexList.Contains(uiName))
            {
                m_CurFullMutexList.Remove(uiName);
                m_CurFullMutexList.Add(uiName);

                Log.Debug(string.Format("ui {0} add to uisystem again", uiName));
            }
            else
            {
                if (m_CurFullMutexList.Count > 0)
                {
                    string lastName = m_CurFullMutexList[m_CurFullMutexList.Count - 1];
                    if (UISystem.IsUIExist(lastName))
                    {
                        UISystem.GetUIByName(lastName).MutexHide();
                    }
                }
                m_CurFullMutexList.Add(uiName);
            }
        }
    }

    /// <summary>
    /// Removes the name from wherever it sits, then reveals the last remaining entry. That entry
    /// gets MutexShow if it exists, or is created again through ShowUI by name. Example: removing
    /// BarracksUI from [TownUI, BarracksUI] shows TownUI.
    /// </summary>
    public static void RemoveFullMutexUI(UIBase ui)
    {
        if (ui == null)
        {
            Log.Error("ui is null!!!");
            return;
        }
        string uiName = ui.GetUIName();
        if (m_AllFullMutexList.Contains(uiName))
        {
            if (m_CurFullMutexList.Contains(uiName))
            {
                m_CurFullMutexList.Remove(uiName);
                if (m_CurFullMutexList.Count > 0)
                {
                    string lastName = m_CurFullMutexList[m_CurFullMutexList.Count - 1];
                    if (UISystem.IsUIExist(lastName))
                    {
                        UISystem.GetUIByName(lastName).MutexShow();
                    }
                    else 
                    {
                        UISystem.ShowUI(lastName);
                    }
                }
            }
            else
                Log.Debug(string.Format("ui {0} is not exist at m_CurMutexList", uiName));
        }
    }

}
