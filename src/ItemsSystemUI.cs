/*
 * Drives the bag window: it fills a grid of item slots from one of the item data manager's
 * category dictionaries, keeps a map from item GUID to slot, and opens an info panel when a slot
 * is tapped. A category switch clears the slots, trims the grid back to its base size, fills the
 * base slots in order, creates extra slots for the overflow and pads the last row, then rebuilds
 * the GUID map from the grid's children. The sell and use dialogs call InstantiateSlot,
 * DeleteRedundantSlot and CloseSlotInfo after an item runs out, and index m_ItemSlotArray by the
 * current slot ID. FirstInit must run first, since it hides the template slot and then calls
 * Initialization.
 */
using System.Collections;
using System.Collections.Generic;
using static Logic.StaticData;
using UnityEngine;

/// <summary>
/// Bag grid with 16 fixed slots in rows of 4. Extra slots are created past 16 and removed when a
/// category changes.
/// </summary>
public class ItemsSystemUI : UIBase
{
    /// <summary>
    /// Template slot that InstantiateSlot clones; FirstInit takes it from the ItemslotInfo UI and
    /// hides it, so only the copies appear in the grid.
    /// </summary>
    private GameObject m_kItemslot;
    public Transform GridPanel;
    private UIButton m_Close_btn;
    private GameObject waitUI;
    private int SLOTNUM = 16;
    private int COLNUM = 4;
    /// <summary>
    /// Snapshot of the grid's slot components, taken again from GridPanel's children in
    /// InitAllSlot, AddToslotArray and DeleteRedundantSlot, so it does not track slots created or
    /// destroyed in between.
    /// </summary>
    private ItemslotInfo[] m_ItemArray;
    private UIPanel scrollpanel;
    private Vector3 ogrinVec3;
    private UIScrollView _scrollView;
    public static TweenRotation m_ItemInfoPanel_Tr = null;
    /// <summary>
    /// Only nonzero GUIDs are keys. Callers index it with ItemInfoTips.CurrentSlotID, so that ID
    /// must be a GUID present here or the dictionary lookup throws.
    /// </summary>
    public  Dictionary<ulong, ItemslotInfo> m_ItemSlotArray = new Dictionary<ulong, ItemslotInfo>();
    public string currentCatalog = "ALLItems";
    private static Dictionary<string, int> ny;

    public static string GetUIName_Impl()
    {
        return "TownUI/ItemSystemUI";
    }
    public override void FirstInit(params object[] arg)
    {
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);
        
        Initialization();
    }

    public override void Initialization()
    {
        scrollpanel = GridPanel.parent.GetComponent<UIPanel>();
        _scrollView = scrollpanel.gameObject.GetComponent<UIScrollView>();
        ogrinVec3 = GridPanel.parent.localPosition;

        m_Close_btn = UIBase.FindChild<UIButton>(gameObject, "Btn_Close");
        m_Close_btn.ButtonSound = "UISound/Close";
        
        m_ItemInfoPanel_Tr = UIBase.FindChild<TweenRotation>(gameObject, "ItemInfoPanel");

        UIEventListener.Get(m_Close_btn.gameObject).onClick = CloseUI;

        // Starts on the ALL category with toggle label 1 hidden.
        StartCoroutine(ChangeCategoryItems(Client.ItemDataManager.AllItemList));

        SetToggleLabelActive(1);
        // StartCoroutine runs the coroutine up to its first yield at once, so the grid is already
        // built from AllItemList before the categories are initialised here, whereas
        // ChangerCategory initialises them first.
        Client.ItemDataManager.InitItemsCategory();
    }

    private void CloseUI(GameObject go)
    {
        // The window is destroyed first; TownUI is then flagged to play its upgrade tween, but
        // only if it exists.
        UISystem.DestroyUI<ItemsSystemUI>();
        if (UISystem.GetUI<TownUI>() != null)
        {
            UISystem.GetUI<TownUI>().bPlayUpgradeTween = true;
        }
    }

    // 容量：16格，4个显示物品类型按钮
    //切换显示背包物品分类
    IEnumerator ChangeCategoryItems(Dictionary<ulong, PlayerItemData> showItems)
    {
        InitAllSlot();
        if(showItems.Count > 0)
        {
            // The keys are copied into a list so they can be indexed; their order follows the
            // dictionary's enumeration.
            List<ulong> UIDList = new List<ulong>((showItems).Keys);
            int icount = showItems.Count;
            int TempInitCount = 0;
            int dealtTemp = 0;

            for (int i = 0; i < icount; i++)
            {
                uint uid = Client.ItemDataManager.GetItemFromIGUID(UIDList[i]).uItemID;

                if (KItemsInfo.Get(uid) == null)
                {
                    // An item with no table row is skipped without being counted in dealtTemp.
                    continue;
                }
                if (KItemsInfo.Get(uid).iIsShow == 0)
                {
                    // Hidden items are counted so that the padding below is based on shown items.
                    dealtTemp++;
                    continue;
                }

                // The first 16 shown items reuse the base slots in order and each later one gets a
                // new slot. Example: 20 shown items fill all 16 base slots and create 4 more.
                if (TempInitCount < SLOTNUM)
                {
                    ItemslotInfo m_iteminfo = m_ItemArray[TempInitCount];
                    m_iteminfo.SetItemAttribute(uid);
                    m_iteminfo.SetItemExhib(true);
                    m_iteminfo.ONClick = OnShowItem;
                    TempInitCount++;
                }
                else
                {
                    InstantiateSlot(UIDList[i]);
                }
            }

            // Pads the last row with blank slots once past 16. Example: 18 shown items, 18 % 4 =
            // 2, so 2 blanks are added. Skipped items without a table row still count in icount
            // here.
            int reduna = (icount - dealtTemp) % COLNUM;
            // The icount check means a grid that fits in the base slots is never padded. Example:
            // 10 items give 10 % 4 = 2, but 10 is not over 16, so no blanks are added.
            if (reduna != 0 && icount > SLOTNUM)
            {
                for (int i = 0; i < (COLNUM - reduna); i++)
                {
                    InstantiateSlot();
                }
            }
        }
        // Rebuilds the GUID-to-slot map from the grid children after all slots are filled.
        AddToslotArray();
        // All the work happens before this single yield, so the grid is complete when
        // StartCoroutine returns.
        yield return 0;
    }

    public void CloseSlotInfo()
    {
        GameObject open = m_ItemInfoPanel_Tr.gameObject;

        NGUITools.SetActive(open, false);
    }

    private void OnShowItem(GameObject go)
    {
        // Toggle group 25 decides whether tapping a slot opens the info panel or hides it.
        UIToggle toggle = UIToggle.GetActiveToggle(25);
        GameObject open = m_ItemInfoPanel_Tr.gameObject;

        // If no toggle in the group is active, the panel is hidden.
        if (toggle && toggle.value)
        {
            // The rotation tween is restarted from its beginning on every open, so the panel
            // animates in each time.
            m_ItemInfoPanel_Tr.ResetToBeginning();
            m_ItemInfoPanel_Tr.enabled = true;
            open.SetActive(true);

            //将当前点击对象刷数据到显示界面
            open.GetComponent<ItemInfoTips>().SetItemAttrib(ItemInfoTips.CurrentSlotID, m_ItemSlotArray[ItemInfoTips.CurrentSlotID].ItemCount);
        }
        else
        {
            open.SetActive(false);
        }
    }

    /// <summary>
    /// An id of 0 makes an empty slot; any other id is an item GUID.
    /// </summary>
    public void InstantiateSlot(ulong id = 0)
    {
        // The clone is parented to the grid and placed at its local origin with unit scale; the
        // grid's Reposition call then lays it out.
        GameObject gb = Instantiate(m_kItemslot) as GameObject;
        if (gb != null)
        {
            gb.transform.parent = GridPanel;
            gb.transform.localPosition = new Vector3(Vector3.zero.x, Vector3.zero.y, Vector3.zero.z);
            gb.transform.localScale = new Vector3(Vector3.one.x, Vector3.one.y, Vector3.one.z);
            gb.SetActive(true);
            gb.name = "Itemslot";
            ItemslotInfo iteminfo = gb.GetComponent<ItemslotInfo>();

            if (id != 0)
            {
                uint uid = Client.ItemDataManager.GetItemFromIGUID(id).uItemID;
                iteminfo.SetItemAttribute(uid);
                iteminfo.SetItemExhib(true);
            }
            else
            {
                // Empty slots keep GUID 0, so AddToslotArray leaves them out of the map.
                iteminfo.initItemSlot();
            }

            iteminfo.ONClick = OnShowItem;
            // The grid is repositioned after every single slot, including each padding slot.
            GridPanel.GetComponent<UIGrid>().Reposition();
        }
    }

    private void InitAllSlot()
    {
        m_ItemArray = GridPanel.GetComponentsInChildren<ItemslotInfo>();
        for (int i = 0, imax = m_ItemArray.Length; i < imax; i++)
        {
            m_ItemArray[i].initItemSlot();
            m_ItemArray[i].SetNewItemSprite(false);
        }

        // Drops everything past the first 16 slots so a new category starts from the base grid.
        if (m_ItemArray.Length > SLOTNUM)
        {
            // Counts down from the last index to 16, destroying everything past the base slots.
            // Example: 22 slots destroys indices 21 down to 16, six slots. DestroyImmediate lets
            // the next child query already see them gone.
            for (int i = m_ItemArray.Length - 1; i > (SLOTNUM - 1); i--)
            {
                GameObject.DestroyImmediate(m_ItemArray[i].gameObject);
            }
        }
    }
    
    private void AddToslotArray()
    {
        m_ItemArray = GridPanel.GetComponentsInChildren<ItemslotInfo>();
        // The map is rebuilt from scratch, so a GUID whose slot has been destroyed disappears from
        // it.
        m_ItemSlotArray.Clear();
        for (int i = 0, imax = m_ItemArray.Length; i < imax; i++)
        {
            // Blank slots (GUID 0) are left out; for a duplicate GUID the later slot wins.
            if (m_ItemArray[i].GUID != 0 && !m_ItemSlotArray.ContainsKey(m_ItemArray[i].GUID))
            {
                m_ItemSlotArray.Add(m_ItemArray[i].GUID, m_ItemArray[i]);
            }
            else if (m_ItemArray[i].GUID != 0)
            {
                m_ItemSlotArray[m_ItemArray[i].GUID] = m_ItemArray[i];
            }
        }
    }

    public void DeleteRedundantSlot()
    {
        m_ItemArray = GridPanel.GetComponentsInChildren<ItemslotInfo>();
        // Only when the grid has grown past 16 and exactly one row of 4 is blank does it remove
        // those blanks and scroll back by one cell height.
        if (m_ItemArray.Length > SLOTNUM && (m_ItemArray.Length - m_ItemSlotArray.Count) == COLNUM)
        {
            m_ItemArray = GridPanel.GetComponentsInChildren<ItemslotInfo>();

            for (int i = 0, imax = m_ItemArray.Length; i < imax; i++)
            {
                if (m_ItemArray[i].GUID == 0)
                {
                    m_ItemArray[i].DestroyUI();
                }
            }

            // The view is only scrolled back by one cell height when the clip offset is below -75,
            // so a grid near the top is not moved.
            if(_scrollView.panel.clipOffset.y < -75.0f)
            {
                float temp = -(GridPanel.GetComponent<UIGrid>().cellHeight);
                _scrollView.MoveRelative(new Vector3(0.0f, temp, 0.0f));
            }
        }
    }

    //背包物品分类
    public void ChangerCategory(string Category, bool _reset = true)
    {
        // The category lists are rebuilt before the chosen one is read.
        Client.ItemDataManager.InitItemsCategory();
        currentCatalog = Category;
        if (_reset)
        {
            // Passing false keeps the current scroll position while refilling.
            _scrollView.ResetPosition();
        }
        InitAllSlot();
        // A category name other than these four leaves the slots cleared and the toggle labels as
        // they were.
        switch (Category)
        {
            case "ALLItems":         //全部物品分类
                {
                    StartCoroutine(ChangeCategoryItems(Client.ItemDataManager.AllItemList));
                    SetToggleLabelActive(1);
                }
                break;
            case "MateriaItems":     //材料物品
                {
                    StartCoroutine(ChangeCategoryItems(Client.ItemDataManager.MateriaItemList));
                    SetToggleLabelActive(2);
                }
                break;
            case "ConsumlItems":     //消耗物品
                {
                    StartCoroutine(ChangeCategoryItems(Client.ItemDataManager.ConsumlItemlList));
                    SetToggleLabelActive(3);
                }
                break;
            case "SkillItems":       //伙伴技能物品
                {
                    StartCoroutine(ChangeCategoryItems(Client.ItemDataManager.SkillItemList));
                    SetToggleLabelActive(4);
                }
                break;
        }
    }

    public void SetToggleLabelActive(int iNum)
    {
        // The label for the active tab is hidden and the other three are shown; iNum is 1-based.
        for (int i = 1; i <= 4; i++)
        {
            bool bActive = true;
            if (i == iNum)
            {
                bActive = false;
            }
            // Looks up the children infoLab1 to infoLab4 by name.
            FindChild("infoLab" + i).gameObject.SetActive(bActive);
        }
    }

    public override void Show()
    {
        ShowBlur();
        // The template is moved to the Current layer before showing, so slots cloned from it
        // afterwards carry that layer.
        NGUITools.SetLayer(m_kItemslot, LayerMask.NameToLayer("Current"));
        base.Show();
    }
}
