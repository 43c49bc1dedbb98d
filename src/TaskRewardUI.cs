/*
 * A popup that shows what a finished task or activity awarded. The three InitData overloads turn
 * achievement, daily or plain amounts into a five-key dictionary. ShowRewardInfo then fills the
 * gold, power, experience, diamond and prop rows, hides rows with a zero amount and restacks the
 * rest. InitActivityData instead hides that row block and clones the item slot template into the
 * grid for each item. Closing by button or mask reports to AchivementEventMgr and destroys the
 * popup.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;
public class TaskRewardUI : UIBase
{
    /// <summary>
    /// Holds four plain amounts for callers without achievement or daily data; its InitData path
    /// always sets the prop id to 0.
    /// </summary>
    public class TaskData
    {
        public int m_iRewardGold;
        public int m_iRewardDiamond;
        public int m_iRewardExp;
        public int m_iRewardPower;
        public TaskData(int iRewardGold, int iRewardDiamond, int iRewardExp, int iRewardPower)
        {
            m_iRewardGold = iRewardGold;
            m_iRewardDiamond = iRewardDiamond;
            m_iRewardExp = iRewardExp;
            m_iRewardPower = iRewardPower;
        }
    }

    private UIButton m_SureBtn;

    //当最后td没有的时候将下面的Pos做位移
    private List<GameObject> ltAllLabelPos = new List<GameObject>();
    private AchievemnetData m_AchData = new AchievemnetData();
    private DailyTaskData m_DailyData = new DailyTaskData();

    //左上角默认坐标
    private Vector3 LabellPos = new Vector3(-55, 68, 0);

    private UILabel m_RewardTypeTitle;
    private UILabel m_GemLabel;
    private UILabel m_PowerLabel;
    private UILabel m_ExpLabel;
    private UILabel m_GoldLabel;
    private UILabel m_PropLabel;
    private GameObject m_MaskingBg;

    private UIGrid m_RewardGrid;
    /// <summary>
    /// Template taken from the ItemslotInfo UI and hidden; InitItem clones it and activates only
    /// the clones.
    /// </summary>
    private GameObject m_kItemslot;
    private GameObject m_RewardRoot;

    //传入的七日成就的数据
    private Dictionary<RewardType, int> m_RewardCountDic = new Dictionary<RewardType, int>();
    //二十一日活动的数据
    private Dictionary<uint, int> m_ItemIDWithCount = new Dictionary<uint,int>();
    public static string GetUIName_Impl()
    {
        return "TownUI/TaskRewardUI";
    }
    /// <summary>
    /// Initialization finds every control that InitData and InitActivityData write to, and it runs
    /// before AchivementEventMgr.ClickOkBtn.
    /// </summary>
    public override void FirstInit(params object[] arg)
    {
        Initialization();
		AchivementEventMgr.ClickOkBtn();
    }

    public override void Initialization()
    {
        m_SureBtn = FindChild<UIButton>("SureBtn");
        m_SureBtn.ButtonSound = "UISound/BigButton";
        // The confirm button and the mask background both close the popup through CloseUI.
        UIEventListener.Get(m_SureBtn.gameObject).onClick = CloseUI;
        m_MaskingBg = FindChild("MaskingBG");
        UIEventListener.Get(m_MaskingBg.gameObject).onClick = CloseUI;
        m_kItemslot = UISystem.GetUI<ItemslotInfo>().gameObject;
        m_kItemslot.SetActive(false);

        m_RewardTypeTitle = FindChild<UILabel>("RewardTypeTitle");
        m_GemLabel = FindChild<UILabel>("GemLabel");
        m_PowerLabel = FindChild<UILabel>("PowerLabel");
        m_ExpLabel = FindChild<UILabel>("ExpLabel");
        m_GoldLabel = FindChild<UILabel>("GoldLabel");
        m_PropLabel = FindChild<UILabel>("PropLabel");
        m_RewardGrid = FindChild<UIGrid>("RewardGrid");
        m_RewardRoot = FindChild("RewardRoot");

        // Layout order is gold, diamond, power, experience, prop. ShowRewardInfo removes hidden
        // rows and ResAllLabelPos stacks the rest in this order. The first four rows use the
        // label's parent object, while the prop row uses the label itself.
        ltAllLabelPos.Add(m_GoldLabel.transform.parent.gameObject);
        ltAllLabelPos.Add(m_GemLabel.transform.parent.gameObject);
        ltAllLabelPos.Add(m_PowerLabel.transform.parent.gameObject);
        ltAllLabelPos.Add(m_ExpLabel.transform.parent.gameObject);
        ltAllLabelPos.Add(m_PropLabel.gameObject);
    }

    public override void Show()
    {
        ShowBlur();
        base.Show();
    }
    //老的内容
    public void InitData(AchievemnetData TempData)
    {
        SetAllLabel(TempData);
        ShowRewardInfo();  //reward
    }
    //每日奖励
    public void InitData(DailyTaskData TempData)
    {
        SetAllLabel(TempData);
        ShowRewardInfo();
    }
    //复用UI的动态显示 TaskData取值范围 <=4
    public void InitData(TaskData TempData)
    {
        SetAllLabel(TempData);
        ShowRewardInfo();
    }
    //活动奖励
    public void InitActivityData(Dictionary<uint, int> dicItemIDWithCount)
    {
        // The caller's dictionary is kept by reference. Item slots replace the amount rows, whose
        // root is hidden.
        m_ItemIDWithCount = dicItemIDWithCount;
        m_RewardTypeTitle.text = "获得奖励";
        m_RewardRoot.SetActive(false);
        InitItem();
    }

    private void SetAllLabel(AchievemnetData kAchData)
    {
        // A null argument returns before Clear, so the dictionary keeps earlier values. On a fresh
        // popup it stays empty, and ShowRewardInfo then changes nothing.
        if (kAchData == null)
            return;
        m_RewardCountDic.Clear();
        m_RewardCountDic[RewardType.RewardGold] = kAchData.iRewardGold;
        m_RewardCountDic[RewardType.RewardDiamond] = kAchData.iRewardDiamond;
        m_RewardCountDic[RewardType.RewardPower] = kAchData.iRewardPower;
        m_RewardCountDic[RewardType.RewardExp] = kAchData.iRewardExp;
        // The prop entry holds a prop id, not an amount, cast from iHeroPropId.
        m_RewardCountDic[RewardType.RewardProp] = (int)kAchData.iHeroPropId;
    }

    private void SetAllLabel(DailyTaskData kDailyData)
    {
        if (kDailyData == null)
            return;
        m_RewardCountDic.Clear();
        m_RewardCountDic[RewardType.RewardGold] = kDailyData.iRewardGold;
        m_RewardCountDic[RewardType.RewardDiamond] = kDailyData.iRewardDiamond;
        m_RewardCountDic[RewardType.RewardPower] = kDailyData.iRewardPower;
        m_RewardCountDic[RewardType.RewardExp] = kDailyData.iRewardExp;
        // Daily rewards carry no prop, so id 0 goes to the prop lookup.
        m_RewardCountDic[RewardType.RewardProp] = 0;
    }

    void SetAllLabel(TaskData kTaskData)
    {
        if (kTaskData == null)
            return;
        m_RewardCountDic.Clear();
        m_RewardCountDic[RewardType.RewardGold] = kTaskData.m_iRewardGold;
        m_RewardCountDic[RewardType.RewardDiamond] = kTaskData.m_iRewardDiamond;
        m_RewardCountDic[RewardType.RewardPower] = kTaskData.m_iRewardPower;
        m_RewardCountDic[RewardType.RewardExp] = kTaskData.m_iRewardExp;
        m_RewardCountDic[RewardType.RewardProp] = 0;
    }

    private void ShowRewardInfo()
    {
        // All five keys are present only after a SetAllLabel call has filled them; otherwise the
        // popup keeps its prefab state.
        if (m_RewardCountDic.Count != 5)
            return;

        m_RewardTypeTitle.text = "获得奖励";
        //获得奖励-->金币
        if (m_RewardCountDic[RewardType.RewardGold] != 0)
        {
            m_GoldLabel.text = " x" + m_RewardCountDic[RewardType.RewardGold].ToString();
        }
        else
        {
            // A zero amount hides the row and removes it from ltAllLabelPos, so later rows move
            // up; nothing here makes a hidden row visible again for this popup instance.
            m_GoldLabel.transform.transform.parent.gameObject.SetActive(false);
            ltAllLabelPos.Remove(m_GoldLabel.transform.transform.parent.gameObject);
        }
        //获得奖励-->体力
        if (m_RewardCountDic[RewardType.RewardPower] != 0)
        {
            m_PowerLabel.text = " x" + m_RewardCountDic[RewardType.RewardPower].ToString();
        }
        else
        {
            m_PowerLabel.transform.transform.parent.gameObject.SetActive(false);
            ltAllLabelPos.Remove(m_PowerLabel.transform.transform.parent.gameObject);
        }
        //获得奖励-->经验
        if (m_RewardCountDic[RewardType.RewardExp] != 0)
        {
            m_ExpLabel.text = " x" + m_RewardCountDic[RewardType.RewardExp].ToString();
        }
        else
        {
            m_ExpLabel.transform.transform.parent.gameObject.SetActive(false);
            ltAllLabelPos.Remove(m_ExpLabel.transform.transform.parent.gameObject);
        }
        //获得奖励-->钻石
        if (m_RewardCountDic[RewardType.RewardDiamond] != 0)
        {
            m_GemLabel.text = " x" + m_RewardCountDic[RewardType.RewardDiamond].ToString();
        }
        else
        {
            m_GemLabel.transform.transform.parent.gameObject.SetActive(false);
            ltAllLabelPos.Remove(m_GemLabel.transform.transform.parent.gameObject);
        }
        //获得奖励-->道具
        Table.Prop kProp = Logic.StaticData.KPropTableInfo.Get((uint)m_RewardCountDic[RewardType.RewardProp]);
        if (kProp != null)
        {
            m_PropLabel.text = kProp.sDesc;
            UILabel kMidLabel = m_PropLabel.transform.FindChild("Label").GetComponent<UILabel>();
            kMidLabel.text = kProp.sDescValue.ToString();
            if (kProp.iIsDescPer == 1)
            {
                kMidLabel.text += "%";
            }
        }
        else
        {
            m_PropLabel.gameObject.SetActive(false);
            ltAllLabelPos.Remove(m_PropLabel.gameObject);
        }

        ResAllLabelPos();
    }

    /// <summary>
    /// Stacks the remaining rows down from LabellPos in 50-unit steps: if only gold and experience
    /// remain, gold sits at (-55, 68) and experience at (-55, 18).
    /// </summary>
    private void ResAllLabelPos()
    {
        for (int i = 0; i < ltAllLabelPos.Count; i++)
        {
            ltAllLabelPos[i].transform.localPosition = LabellPos + new Vector3(0, -50 * i, 0);
        }
    }

    private void InitItem()
    {
        // One slot per item id. Each clone is parented to the grid, scaled to 0.8, given the
        // grid's layer and filled from the id, and the grid is repositioned after each clone. The
        // count label shows only for a nonzero count.
        foreach (uint id in m_ItemIDWithCount.Keys)
        {
            GameObject go = GameObject.Instantiate(m_kItemslot) as GameObject;
            go.transform.parent = m_RewardGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            go.name = "RewardGood";
            go.SetActive(true);
            m_RewardGrid.Reposition();
            ItemslotInfo kSlot = go.GetComponent<ItemslotInfo>();
            NGUITools.SetLayer(go, m_RewardGrid.gameObject.layer);
            kSlot.SetItemAttribute(id, true);
            string tempTitleName = kSlot.ItemName;
            kSlot.SetItemTipDes(tempTitleName, true);
            if (m_ItemIDWithCount[id] != 0)
            {
                kSlot.NumLabel = m_ItemIDWithCount[id].ToString();
                kSlot.SetnumLabelActive(true);
            }
        }
    }

    #region event listenner
    private void CloseUI(GameObject go)
    {
		// Notifies AchivementEventMgr before the popup is destroyed.
		AchivementEventMgr.CloseRewardWnd();
        DestroyUI();
    }
    #endregion

}
