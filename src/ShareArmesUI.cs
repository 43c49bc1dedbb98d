/*
 * A panel for choosing which unlocked unit the player shares. FirstInit runs Initialization, which
 * finds the child objects and wires the clicks, and then Init. Init shows the share button, or, if
 * PlayerUnitDataMgr reports a shared unit ID above 0, a pull-down with that unit's icon. Opening
 * the list destroys and rebuilds one card per unlocked unit, sorted by ArmDataSort. Clicking a
 * card stores its unit ID as the shared unit, hides the list and reruns Init to refresh the main
 * view.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class ShareArmsUI : UIBase
{
    UIButton m_Btn_ShareArms;
    UIButton m_Btn_CollectCoin;

    private GameObject m_FeatureShareArmUI;
    private GameObject m_pullDownShare;
    private UISprite m_SharedCard;

    private UIButton m_FeatureShareArmExit;

    private GameObject m_CanShareArms;

    private GameObject m_ArmsTemplate;

    /// <summary>
    /// InitShareArms fills only unitID, iLevel and iUnlockSkill; the string fields stay null there.
    /// </summary>
    public struct ShareArmData//可以共享武将数据
    {
        public int unitID;
        public int iLevel;
        public int iUnlockSkill;
        public string sUnitType;
        public string sSharedPlayername;
        public string sRemainingTime;
    }

    /// <summary>
    /// Cards created by the last InitShareArms call, kept so the next call can destroy them.
    /// </summary>
    private List<GameObject> m_ShareArmArry;

    private UIButton m_ShareArmExit;

    private UIGrid m_ShareArmGrid;

    public static string GetUIName_Impl()
    {
        return "ShareArmsUI";
    }


    public override void FirstInit(params object[] arg)
    {
        Initialization();
        Init();
    }

    public override void Initialization()
    {
        //分享武将主界
        m_FeatureShareArmUI = UISystem.FindChild(this.gameObject, "FeatureShareArm").gameObject;
        //可分享的武将清单界面
        m_CanShareArms = UISystem.FindChild(this.gameObject, "SharedArms").gameObject;
        m_Btn_ShareArms = UISystem.FindChild<UIButton>(m_FeatureShareArmUI, "Btn_ShareArms ");
        m_ArmsTemplate = UISystem.FindChild(this.gameObject, "ArmTemplate").gameObject;
        //下拉分享栏
        m_pullDownShare = UISystem.FindChild(m_FeatureShareArmUI, "PulldownShareArms").gameObject;
        ///Grid
        m_ShareArmGrid = UISystem.FindChild<UIGrid>(m_CanShareArms, "DragArea/scrollView/Grid");
        //已分享的武将卡片
        m_SharedCard = UISystem.FindChild<UISprite>(m_pullDownShare, "ArmIcon/SharedCard");
        // The shared card and the share button both open the list, so a player who already shares
        // a unit can pick a different one.
        UIEventListener.Get(m_SharedCard.gameObject).onClick = ShowSharedArms;
        //已分享武将奖励领取按钮
        m_Btn_CollectCoin = UISystem.FindChild<UIButton>(m_pullDownShare, "Btn_ CollectCoin ");
        //显示分享武将界面按钮
        UIEventListener.Get(m_Btn_ShareArms.gameObject).onClick = ShowSharedArms;
        //分享武将界面关闭
        m_FeatureShareArmExit = UISystem.FindChild<UIButton>(m_FeatureShareArmUI, "CloseBtn");
        UIEventListener.Get(m_FeatureShareArmExit.gameObject).onClick = CloseUI;
        //武将可分享界面关闭
        m_ShareArmExit = UISystem.FindChild<UIButton>(m_CanShareArms, "CloseBtn");
        UIEventListener.Get(m_ShareArmExit.gameObject).onClick = CloseShareArms;
        m_ShareArmArry = new List<GameObject>();
    }


    protected override void Init()
    {
        m_FeatureShareArmUI.SetActive(true);


        // A value above 0 counts as a shared unit; 0 or less shows the share button instead.
        int unitID = Singleton<PlayerUnitDataMgr>.Instance.SharedUnitID;
        if (unitID > 0)
        {
            m_pullDownShare.SetActive(true);
            m_Btn_ShareArms.gameObject.SetActive(false);
            //卡片换成已分享的卡片
            m_SharedCard.spriteName = StaticData.KUnitTableInfo.Get(unitID).sIcon;
            // Also sets the button's normal sprite, so the UIButton state handling shows the
            // shared unit's icon rather than the previous one.
            m_SharedCard.gameObject.GetComponent<UIButton>().normalSprite = m_SharedCard.spriteName;
        }
        else
        {
            m_pullDownShare.SetActive(false);
            m_Btn_ShareArms.gameObject.SetActive(true);
        }
    }


    public override void Show()
    {
        ShowBlur();
        base.Show();
    }

    /// <summary>
    /// 显示可以分享的武将数据
    /// </summary>
    /// <param name="go"></param>
    private void ShowSharedArms(GameObject go)
    {
        InitShareArms();
        m_FeatureShareArmUI.SetActive(false);
        m_CanShareArms.SetActive(true);
    }

    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<ShareArmsUI>();
    }

    /// <summary>
    /// 关闭可以分享武将数据界面
    /// </summary>
    /// <param name="go"></param>
    private void CloseShareArms(GameObject go)
    {
        m_CanShareArms.SetActive(false);
        m_FeatureShareArmUI.SetActive(true);
    }

    /// <summary>
    /// 显示所有可分享的武将数据
    /// </summary>
    private void InitShareArms()
    {
        //将武将卡片清除
        GameObject temp = null;
        for (int i = 0; i < m_ShareArmArry.Count; i++)
        {
            temp = m_ShareArmArry[i].gameObject;
            // DestroyImmediate removes the old cards at once, before the new ones are parented to
            // the grid in the same frame, so repositioning sees only the new set.
            GameObject.DestroyImmediate(temp, false);
        }
        m_ShareArmArry.Clear();

        //重新创建卡片
        List<ShareArmData> UnitList = new List<ShareArmData>();//所有可共享的武将
        for (int i = 0; i < Singleton<ArmsDataMgr>.Instance.UnLockData.Count; i++)
        {
            int unitID = Singleton<ArmsDataMgr>.Instance.UnLockData[i];
            ShareArmData tempdata;
            tempdata = new ShareArmData();
            tempdata.unitID = unitID;
            // Requires GetUnitDataById to return data for every unlocked unit ID, since .iLevel is
            // read directly from its result.
            tempdata.iLevel = Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById((uint)unitID).iLevel;
            tempdata.iUnlockSkill = Singleton<PlayerUnitDataMgr>.Instance.GetUnitFeature((uint)unitID);
            UnitList.Add(tempdata);
        }       
        // Sorted before the cards are created, so shareArm0 is the first unit in ArmDataSort
        // order.
        UnitList.Sort(new ArmDataSort());
        for (int i = 0; i < UnitList.Count; i++)
        {
            temp = GameObject.Instantiate(m_ArmsTemplate) as GameObject;
            temp.SetActive(true);
            temp.name = "shareArm" + i;
            temp.transform.parent = m_ShareArmGrid.transform;
            temp.transform.localScale = Vector3.one;
            m_ShareArmArry.Add(temp);
            ArmCardForShare Script = temp.GetComponent<ArmCardForShare>();
            // Copied into a per-iteration local so each click handler keeps its own unit ID;
            // capturing i would give every handler the loop's final value.
            int tempUnitID = UnitList[i].unitID;
            Script.onClick = delegate(GameObject go)
            {
                Singleton<PlayerUnitDataMgr>.Instance.SharedUnitID = tempUnitID;
                m_CanShareArms.SetActive(false);
                // Init reactivates the main panel, which ShowSharedArms had hidden, and swaps in
                // the newly shared unit's card.
                Init();
            };
            Script.Init();
            Script.SetSkillProperty(UnitList[i]);
        }
        m_ShareArmGrid.repositionNow = true;
        m_ShareArmGrid.Reposition();
    }
}

/// <summary>
/// Orders by iLevel descending, then by iUnlockSkill descending: (5,1), (7,0) and (5,3) sort to
/// (7,0), (5,3), (5,1). Pairs equal in both fields compare as 0, and List.Sort may leave them in
/// any order.
/// </summary>
public class ArmDataSort : IComparer<ShareArmsUI.ShareArmData>
{
    public int Compare(ShareArmsUI.ShareArmData x, ShareArmsUI.ShareArmData y)
    {
        if (x.iLevel == y.iLevel)
        {
            if (x.iUnlockSkill > y.iUnlockSkill)
                return - 1;
            else if (x.iUnlockSkill < y.iUnlockSkill)
                return 1;
            else
                return 0;
        }
        else if (x.iLevel > y.iLevel)
        {
            return - 1;
        }
        else
            return 1;
    }
}
