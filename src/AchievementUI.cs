/*
 * Runs the task window, which has two tabs, daily tasks and achievements; each tab is a grid
 * inside a scroll view, filled with copies of a hidden template row. Initialization looks up the
 * child widgets, wires the buttons and builds both grids from the shown lists of AchievementMgr
 * and DailyInfoMgr. AchievementMgr later calls the achievement Remove and Update methods to change
 * single rows in place. Each RemoveOne and UpdateOne method ends by re-reading the matching
 * manager's JudgeNeedShowHint for the tab hint. Achievement rows are also tracked in
 * ltAchievementInfo, while daily rows are found by walking the grid's children.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementUI : UIBase
{
    private UIButton m_Close_btn;                           //关闭按钮
    private UIButton m_DailyToggleBtn;                      //每日任务按钮
    private UIButton m_AchievementToggleBtn;                //成就任务按钮
    private GameObject m_AchievementHint;                   //成就任务提示框
    private GameObject m_DailyHint;                         //每日任务提示框
    private GameObject m_MaskingBg;                         //遮罩
    private GameObject m_TempAchievementInfo;               //每日任务及成就任务内容的临时模板
    private GameObject m_AchievenmentRoot;                  //成就任务拖动的根节点
    private GameObject m_DailyRoot;                         //每日任务拖动的根节点
    private UIScrollView m_AchievementScrollView;           //滚动显示scrollview
    private UIScrollView m_DailyScrollView;                 // 滚动显示scrollview
    private UIGrid m_AchievenmentGrid;                      //成就任务排序grid
    private UIGrid m_DailyGrid;                             //每日任务排序grid
    private int iAchievementTaskCount;
    private int iDailyTaskCount;
    private Vector3 m_GridTran;
    /// <summary>
    /// Holds the component of each achievement row, in the order the rows were added; used to find
    /// rows by group id and tier.
    /// </summary>
    private List<AchievementInfo> ltAchievementInfo = new List<AchievementInfo>();
    enum AchievementType
    {
        Daily,
        Achievement,
    }

    /// <summary>
    /// Selects the visible tab; its default, Daily, is what a fresh window shows.
    /// </summary>
    private AchievementType m_Type;


    public static string GetUIName_Impl()
    {
        return "TownUI/AchievementUI";
    }
	/// <summary>
	/// The widget fields are all assigned here, so this must run before the other methods; it ends
	/// by building both grids.
	/// </summary>
	public override void Initialization( )//初始化UI变量
	{
        m_Close_btn = FindChild<UIButton>(gameObject, "Close_btn");
        m_Close_btn.ButtonSound = "UISound/Close";

	    m_DailyToggleBtn = FindChild<UIButton>("DailyToggleBtn");
	    m_DailyToggleBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_DailyToggleBtn.gameObject).onClick = DailyToggleBtnClick;

	    m_AchievementToggleBtn = FindChild<UIButton>("AchievementToggleBtn");
	    m_AchievementToggleBtn.ButtonSound = "UISound/Close";
	    UIEventListener.Get(m_AchievementToggleBtn.gameObject).onClick = AchievementToggleBtnClick;

	    m_MaskingBg = FindChild("MaskingBg");

	    m_TempAchievementInfo = FindChild("TempAchievementInfo");
        // The template is hidden so that only its clones show in the grids.
        m_TempAchievementInfo.SetActive(false);

        m_AchievenmentRoot = FindChild("AchievenmentDrag");

	    m_DailyHint = FindChild("DailyHint");
	    m_DailyRoot = FindChild("DailyDrag");

        m_AchievementHint = FindChild("AchievementHint");

        m_AchievenmentGrid = FindChild<UIGrid>("AchievenmentGrid");
        m_DailyGrid = FindChild<UIGrid>("DailyGrid");

        m_AchievementScrollView = FindChild<UIScrollView>("AchievementScrollView");
        m_DailyScrollView = FindChild<UIScrollView>("DailyScrollView");

        UIEventListener.Get(m_Close_btn.gameObject).onClick = CloseUI;


	    // Clicking the mask behind the window closes it, the same as the close button.
	    UIEventListener.Get(m_MaskingBg).onClick = CloseUI;
        m_GridTran = m_AchievenmentGrid.transform.localPosition;
        InitAchievementTaskInfo();
	}
    void OnDestroy()
    {
       
    }
    public override void Show()
    {
        ShowBlur();
        base.Show();
        AchivementEventMgr.ClickMainPageBtn();
    }
    public override void FirstInit( params object[] arg )
    {
        this.Initialization();
    }


    /// <summary>
    /// 改变类每日任务的显示状态
    /// </summary>
    private void DailyToggleBtnClick(GameObject go)
    {
        ChangeToggle(AchievementType.Daily);
      
    }
    /// <summary>
    /// 改变类成就任务的显示状态
    /// </summary>
    private void AchievementToggleBtnClick(GameObject go)
    {
        ChangeToggle(AchievementType.Achievement);
        AchivementEventMgr.ClickGetRewardBtn();
    }
    /// <summary>
    /// 更改ui显示状态
    /// </summary>
    private void ChangeToggle(AchievementType type)
    {
        // Exactly one root is active at a time, and the stored type is reapplied after each
        // rebuild.
        m_Type = type;
        m_AchievenmentRoot.SetActive(type == AchievementType.Achievement);
        m_DailyRoot.SetActive(type == AchievementType.Daily);
    }

    /// <summary>
    /// 当服务器传来成就完成的消息时将成就信息从成就任务列表中删除
    /// </summary>
    public void RemoveOneAchievementInfo(AchievemnetData data)
    {
        int iAchievementCount = ltAchievementInfo.Count;
        for (int i = 0; i < iAchievementCount; ++i )
        {
            // Matches both tier index and group id, so only the row for that exact tier is
            // removed; a missing row changes nothing but the hint.
            if (ltAchievementInfo[i].AchievementInfoData.iIndex == data.iIndex && ltAchievementInfo[i].AchievementInfoData.uGloryID ==data.uGloryID)
            {
                RestAchievenmentGrid(ltAchievementInfo[i].gameObject);
                ltAchievementInfo.RemoveAt(i);
                break;
            }
        }
        SetAchievementHint();
    }
    /// <summary>
    /// 当服务器传来每日任务完成的消息时将每日任务从每日任务列表中删除
    /// </summary>
    public void RemoveOneDailyInfo(DailyTaskData data)
    {
        // Daily rows have no side list, so each child's data is read back from its DailyInfo; only
        // the first row with the same uID is removed.
        int iCount = m_DailyGrid.GetChildList().Count;
        for (int i = 0; i < iCount;++i )
        {
            DailyTaskData tempData = m_DailyGrid.GetChild(i).GetComponent<DailyInfo>().TempData;
            if (tempData.uID == data.uID)
            {
                RestDailyGrid(m_DailyGrid.GetChild(i).gameObject);
                break;
            }
        }
        SetDailyHint();
    }
    /// <summary>
    /// 当服务器传来成有更新的成就的消息时将此任务信息更改
    /// </summary>
    public void UpdateOneAchievementInfo(AchievemnetData data)
    {
        int iCount = ltAchievementInfo.Count;
        for (int i = 0; i < iCount;++i )
        {
            AchievemnetData tempData = ltAchievementInfo[i].AchievementInfoData;
            // Matches by group id only, because the update may carry the next tier of the same
            // group.
            if (tempData.uGloryID == data.uGloryID)
            {
                ltAchievementInfo[i].UpdateInfo(data);
                break;
            }
        }
        // Repositioned after the update, since the new content can change the row's place in the
        // grid order.
        m_AchievenmentGrid.Reposition();
        SetAchievementHint();
    }
    /// <summary>
    /// 当服务器发来更新每日任务的消息时将更新的信息赋值给每日任务信息列表
    /// </summary>
    public void UpdateOneDailyInfo(DailyTaskData data)
    {
        int iCount = m_DailyGrid.GetChildList().Count;
        for (int i = 0; i < iCount; ++i)
        {
            DailyTaskData tempData = m_DailyGrid.GetChild(i).GetComponent<DailyInfo>().TempData;
            if (tempData.uID == data.uID)
            {
                // The row reruns its full setup with the new data instead of patching single
                // fields.
                m_DailyGrid.GetChild(i).GetComponent<DailyInfo>().Initialization(data);
                break;
            }
        }
        m_DailyGrid.Reposition();

        SetDailyHint();
    }
    
    /// <summary>
    /// 当每日任务改变时重新布置位置
    /// </summary>
    public void RestDailyGrid(GameObject goTrans)
    {
        // The child is detached from the grid before Destroy, because Destroy only takes effect at
        // frame end and Reposition would otherwise still lay it out.
        m_DailyGrid.RemoveChild(goTrans.transform);
        GameObject.Destroy(goTrans);
        m_DailyGrid.repositionNow =true;
        m_DailyGrid.Reposition();
        m_DailyScrollView.ResetPosition();
    }
    /// <summary>
    /// 当成就任务发生改变时重新布置位置
    /// </summary>
    private void RestAchievenmentGrid(GameObject goTrans)
    {
        // Same order as the daily case; the caller removes the row from ltAchievementInfo itself.
        m_AchievenmentGrid.RemoveChild(goTrans.transform);
        GameObject.Destroy(goTrans.gameObject);
        m_AchievenmentGrid.repositionNow = true;
        m_AchievenmentGrid.Reposition();
        m_AchievementScrollView.ResetPosition();
    }


    
    /// <summary>
    /// 初始化成就任务
    /// </summary>
    public void InitAchievementTaskInfo()
    {
        // A rebuild first empties the grid, the tracking list and the old row objects, so repeated
        // calls do not stack rows.
        m_AchievenmentGrid.RemoveAllChild(m_AchievenmentGrid.gameObject.transform);
        ltAchievementInfo.Clear();
        GridDestroy();
        iAchievementTaskCount = AchievementMgr.Instance.LtShowAchievementData.Count;
        for (int i = 0; i < iAchievementTaskCount; ++i)
        {
            // Entries linked to a hero type are left out, and so are entries whose required level
            // is above the player's level.
            if (AchievementMgr.Instance.LtShowAchievementData[i].iHeroTypeId > 0)
            {
                continue;
            }

            if (AchievementMgr.Instance.LtShowAchievementData[i].iNeedLevel > CharacterDataMgr.Instance.GetLevel())
            {
                continue;
            }
            // The index into the shown list is passed on, so the new row reads that same entry.
            GridAddMember(i, AchievementType.Achievement);
        }
        m_AchievenmentGrid.repositionNow = true;
        m_AchievenmentGrid.Reposition();
        m_AchievementScrollView.ResetPosition();


        iDailyTaskCount = DailyInfoMgr.Instance.LtShowDailyTaskData.Count;
        for (int i = 0; i < iDailyTaskCount; ++i)
        {
            // A daily task shows only while the player's level lies between iNeedLevel and
            // iNeedMaxLevel inclusive and its reward has not been taken; with levels 10 to 20, a
            // level-20 player sees it and a level-21 player does not.
            if (DailyInfoMgr.Instance.LtShowDailyTaskData[i].iNeedLevel > CharacterDataMgr.Instance.GetLevel()
                || DailyInfoMgr.Instance.LtShowDailyTaskData[i].iNeedMaxLevel < CharacterDataMgr.Instance.GetLevel()
                || DailyInfoMgr.Instance.LtShowDailyTaskData[i].iDailyTaskState == DailyState.HAS_AWARD)
            {
                continue;
            }
            GridAddMember(i, AchievementType.Daily);
        }
        m_DailyGrid.repositionNow = true;
        m_DailyGrid.Reposition();
        m_DailyScrollView.ResetPosition();


        // Reapplies the current tab; on a fresh window m_Type is still Daily, its default.
        ChangeToggle(m_Type);
        SetDailyHint();
        SetAchievementHint();
    }
    private void GridDestroy()
    {
        // Destroy is deferred to frame end, so childCount stays fixed while this loop runs.
        for (int i = 0; i < m_AchievenmentGrid.transform.childCount; ++i)
        {
            GameObject goTrans = m_AchievenmentGrid.transform.GetChild(i).gameObject;
            GameObject.Destroy( goTrans);
        }
        for (int i = 0; i < m_DailyGrid.transform.childCount; ++i)
        {
            GameObject goTrans = m_DailyGrid.transform.GetChild(i).gameObject;
            GameObject.Destroy( goTrans);
        }
    }

    private void GridAddMember(int i, AchievementType tType)
    {
        // The clone of the hidden template is switched on so that it shows.
        GameObject goNewMemBer = Instantiate(m_TempAchievementInfo) as GameObject;
        goNewMemBer.SetActive(true);

        if (tType == AchievementType.Achievement)
        {
            // Setting transform.parent keeps the row's world scale, which is why the local scale
            // is reset to one at the end.
            goNewMemBer.transform.parent = m_AchievenmentGrid.transform;
            
            goNewMemBer.GetComponent<UIDragScrollView>().scrollView = m_AchievementScrollView;
            AchievementInfo tempInfo = goNewMemBer.AddComponent< AchievementInfo>();
            // The row joins the tracking list before Initialization, in step with the grid.
            ltAchievementInfo.Add(tempInfo);
            tempInfo.Initialization(AchievementMgr.Instance.LtShowAchievementData[i]);
            m_AchievenmentGrid.AddChild(goNewMemBer.transform);
        }
        else if (tType == AchievementType.Daily)
        {
            goNewMemBer.transform.parent = m_DailyGrid.transform;
            goNewMemBer.GetComponent<UIDragScrollView>().scrollView = m_DailyScrollView;
            DailyInfo tempInfo = goNewMemBer.AddComponent<DailyInfo>();
            tempInfo.Initialization(DailyInfoMgr.Instance.LtShowDailyTaskData[i]);
            m_DailyGrid.AddChild(goNewMemBer.transform);
        }
        goNewMemBer.transform.localScale = Vector3.one ;
    }


    /// <summary>
    /// 设置日常任务的小红点是否显示
    /// </summary>
    private void SetDailyHint()
    {
        m_DailyHint.SetActive(DailyInfoMgr.Instance.JudgeNeedShowHint());
    }
    private void SetAchievementHint()
    {
        m_AchievementHint.SetActive(AchievementMgr.Instance.JudgeNeedShowHint());
    }
    private void CloseUI(GameObject go)
    {
        AchivementEventMgr.CloseAchiveWnd();
        UISystem.DestroyUI<AchievementUI>();

        // TownUI may not exist, so it is checked before its flag is set.
        if (UISystem.GetUI<TownUI>() != null)
        {
            UISystem.GetUI<TownUI>().bPlayUpgradeTween = true;
        }
    }
}
