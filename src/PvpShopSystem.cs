/*
 * Builds and runs the PVP shop panel. It reads the goods, refresh count and dragon currency from
 * PvpShopMgr, creates one grid entry per goods item from a template, and sends a refresh request
 * after a confirmation dialog. FirstInit runs Initialization once, which finds the widgets before
 * filling the labels and goods and finally sets the manager flag that lets refresh clicks through.
 * Entries are kept by goods ID so ChangeBuyState can mark one as bought, and InitPvpGood can be
 * called again to rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class PvpShopSystem : UIBase
{
    private GameObject m_kGoodTemplate;
    private GameObject m_kItemslot;
    private UILabel m_RefreshPriceLb;
    private UILabel m_DragonNumlb;
    private UILabel m_RefreshTimeslb;
    private UIButton m_CloseBtn;
    private UIButton m_RefreshBtn;
    private UIGrid m_GoodGrid;

    /// <summary>
    /// Goods ID to its grid entry; filled by CreateSingleGood and emptied only by
    /// DestroyPvpGoodGridObj.
    /// </summary>
    private Dictionary<uint,GameObject> m_PvpGooodDic = new Dictionary<uint,GameObject>();
    public static string GetUIName_Impl()
    {
        return "TownUI/PvpShop";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    //打开时，开始模糊背景
    public override void Show()
    {
        base.Show();
        ShowBlur();
    }

    protected override void Init()
    {
        m_kGoodTemplate = FindChild("PvpGoodTemplate");

        m_CloseBtn = FindChild<UIButton>("Btn_Close");
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseUI;
        UIEventListener.Get(FindChild("MaskingBG")).onClick = CloseUI;
        m_CloseBtn.ButtonSound = "UISound/SmallButton";

        m_RefreshBtn = FindChild<UIButton>("RefreshBtn");
        UIEventListener.Get(m_RefreshBtn.gameObject).onClick = RefreshGood;
        m_RefreshBtn.ButtonSound = "UISound/SmallButton";

        m_RefreshPriceLb = FindChild<UILabel>("RefreshGoodDes");
        m_DragonNumlb = FindChild<UILabel>("DragonNum");
        m_RefreshTimeslb = FindChild<UILabel>("RefreshTimes");

        m_GoodGrid = FindChild<UIGrid>("GoodGrid");

        // The item-detail popup is hidden here and the same object is handed to every goods entry.
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

    }

    public override void Initialization()
    {
        Init();
        PvpShopMgr.Instance.SetDrangonItemID();
        SetRefreshTimeslb();
        SetDragonNum();
        InitPvpGood();
        // Refresh clicks are ignored until this flag is true, and it is set only after the labels
        // and goods are in place.
        PvpShopMgr.Instance.bCanOperator = true;
    }

    public void SetDragonNum()
    {
        m_DragonNumlb.text = PvpShopMgr.Instance.GetDragonNum().ToString();
    }

    public void SetRefreshTimeslb()
    {
        // Shows refreshes left out of 5: with RefreshTimes at 2 the label reads (3/5).
        m_RefreshTimeslb.text = "(" + (5 - PvpShopMgr.Instance.RefreshTimes) + "/5)";
    }

    private void RefreshGood(GameObject go)
    {
        if (!PvpShopMgr.Instance.bCanOperator)
        {
            return;
        }

        // Checks run in order: the daily limit of 5 first, then the manager's CanRefresh, and only
        // then the cost confirmation dialog.
        if (PvpShopMgr.Instance.RefreshTimes >= 5)
        {
            TextTip.Instance.ShowTextTips("今日已没有刷新次数");
            return;
        }
        else if (!PvpShopMgr.Instance.CanRefresh())
        {
            Table.Info Info = Logic.StaticData.KInfoTable.Get(48);           
            TextTip.Instance.ShowTextTips(Info.sText);
            return;
        }
        UISystem.ShowUI<TopUpTips>();
        UISystem.GetUI<TopUpTips>().SetLabel("是否消耗" + PvpShopMgr.Instance.GetRefreshNum() + "龙币刷新商品", RefreshSureClick, null, "好的", "不了");
    }


    private void RefreshSureClick()
    {
        // Checked again on confirm because state can change while the dialog is open; the request
        // is sent only if the check still passes.
        if (!PvpShopMgr.Instance.CanRefresh())
        {
            Table.Info Info = Logic.StaticData.KInfoTable.Get(48);
            TextTip.Instance.ShowTextTips(Info.sText);
            return;
        }
        PvpShopNetwork.Instance.SendRefreshData();
    }


    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<PvpShopSystem>();
    }

    public void InitPvpGood()
    {
        // Old entries are cleared first, so calling this again does not duplicate goods.
        DestroyPvpGoodGridObj();
        foreach(KeyValuePair<uint, PvpGoodInfo> temp in PvpShopMgr.Instance.PvpGoodInfoDic)
        {
            CreateSingleGood(temp.Value.m_uPvpGoodID);
        }
    }

    private void CreateSingleGood(uint uPvpGoodID)
    {
        GameObject SingleGood = Object.Instantiate(m_kGoodTemplate) as GameObject;
        SingleGood.SetActive(true);
        if (SingleGood != null)
        {
            // Local position and scale are reset after parenting so the copy starts at the grid
            // origin at unit size before Reposition lays it out.
            SingleGood.transform.parent = m_GoodGrid.gameObject.transform;
            SingleGood.transform.localPosition = Vector3.zero;
            SingleGood.transform.localScale = Vector3.one;
            SingleGood.name = "PvpGood";
            m_GoodGrid.Reposition();

            // A template without a PvpShopGood gets one added, so every entry has the component
            // that ChangeBuyState looks up.
            PvpShopGood mPvpShopGood = SingleGood.GetComponent<PvpShopGood>();
            if (mPvpShopGood == null)
            {
                mPvpShopGood = SingleGood.AddComponent<PvpShopGood>();
            }
            mPvpShopGood.Initialization();
            mPvpShopGood.SetPvpGoodInfo(uPvpGoodID,m_kItemslot);
        }
        // Dictionary.Add throws if the same goods ID is created twice without a rebuild in
        // between.
        m_PvpGooodDic.Add(uPvpGoodID, SingleGood);
    }
    private void DestroyPvpGoodGridObj()
    {
        foreach (KeyValuePair<uint, GameObject> temp in m_PvpGooodDic)
        {
            // DestroyImmediate removes the entries at once, so they are gone before new entries
            // are added and the grid repositions in the same frame.
            Object.DestroyImmediate(temp.Value);
        }
        m_PvpGooodDic.Clear();
    }


    public void ChangeBuyState(uint uPvpGoodID)
    {
        // Unknown IDs are logged and ignored; otherwise the entry's price label is replaced with
        // the bought text.
        if (!m_PvpGooodDic.ContainsKey(uPvpGoodID))
        {
            Log.Debug("改变状态有问题");
            return;
        }
        PvpShopGood mPvpShopGood = m_PvpGooodDic[uPvpGoodID].GetComponent<PvpShopGood>();
        if (mPvpShopGood == null)
        {
            Log.Debug("PvpShopGood有问题");
            return;
        }
        mPvpShopGood.SetNeedCurrencyLb("已购买");
    }
}
