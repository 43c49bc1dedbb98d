/*
 * Martial-skill browser built as a three-card carousel over a longer list of skill IDs.
 * Initialization gathers the player-ownable IDs from the static table, makes sure a current skill
 * is selected, then creates three cards inside an EnhancelScrollView and one page tag per ID. When
 * the scroll view changes its centre item it raises a static event. UpdageAllPageInfo then
 * recomputes the current page, rotates the card-slot mapping and refills only the card that came
 * to an edge. The left and right buttons only drive the scroll view, and the card content follows
 * from that event.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 武功界面
/// </summary>
public class MagicPageUI : UIBase
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private UIButton m_CloseBtn;
    /// <summary>
    /// 左边按钮
    /// </summary>
    private UIButton m_LeftBtn;
    /// <summary>
    /// 右边按钮
    /// </summary>
    private UIButton m_rightBtn;
    /// <summary>
    /// 遮罩
    /// </summary>
    private GameObject m_MaskingBg;
    /// <summary>
    /// 页面剪头模板
    /// </summary>
    private GameObject m_PageTagTemp;
    /// <summary>
    /// 当前页数
    /// </summary>
    private int m_curIndex = 0;
    /// <summary>
    /// 武功信息模板
    /// </summary>
    private GameObject m_MagicInfoTemp;
    /// <summary>
    /// 武功信息卡
    /// </summary>
    public MagicCardInfo[] m_MagicCardInfo;
    /// <summary>
    /// 武功列表
    /// </summary>
    private EnhancelScrollView m_EnhancelScrollView;
    /// <summary>
    /// 武功认证剪头存放
    /// </summary>
    private GameObject m_PageTagRoot;
    /// <summary>
    /// 剪头
    /// </summary>
    private List<GameObject> m_PageTag = new List<GameObject>();
    /// <summary>
    /// 武功ID列表
    /// </summary>
    private List<uint> m_MagicIdList = new List<uint>();
    /// <summary>
    /// 显示的页数
    /// </summary>
    private int m_PageShowCout = 3;
    /// <summary>
    /// 武功的ID列表
    /// </summary>
    private int[] ShowIdex = new int[] { 0, 1, 2 };
    /// <summary>
    /// 每个武功信息的摆放位置
    /// </summary>
    private int[] PageIdex = new int[] { 1, 0, 2 };

    /// <summary>
    /// 下面按钮的面板
    /// </summary>
    private UIPanel m_BtnPanel;

    /// <summary>
    /// Returns the fixed name string for this window.
    /// </summary>
    public static string GetUIName_Impl()
    {
        return "MagicPage";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Initialization()
    {
        Init();
        m_MagicIdList.Clear();

        //收集玩家可拥有的武功
        for (int i = 0; i < Logic.StaticData.KMagicalTableInfo.GetSize(); i++)
        {
            Table.Magical kMagical = Logic.StaticData.KMagicalTableInfo.At(i);
            // Only table rows whose iPlayerOwn is non-zero are kept, and an ID that appears in
            // several rows is added once.
            if (kMagical.iPlayerOwn == 0)
            {
                continue;
            }
            if (m_MagicIdList.Contains(kMagical.uMagicID))
            {
                continue;
            }

            m_MagicIdList.Add(kMagical.uMagicID);
            int AuraLvl = Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(kMagical.uMagicID);
        }
        // The collected order is reversed, so list position 0, which fills the centre card, is the
        // last unique ID found in the table.
        m_MagicIdList.Reverse();
        //如果当前武功没有选择，或者当前的武功没有解锁，重新赋值一个武功，并且设置到当前
        if (Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID == 0 ||
        !Singleton<CharacterMagicMgr>.Instance.IsMagicUnLock(Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID))
        {
            //选择的数组的第一个
            if (Singleton<CharacterMagicMgr>.Instance.GetMagicCnt() > 0 &&
                Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0).uMagicID != 0)
            {
                // When no current skill is set or it is locked, the first entry in the character's
                // skill data becomes current, provided one exists and its ID is non-zero;
                // otherwise the selection is left as it was.
                Singleton<GameUIDataMgr>.Instance.SetCurrentMagicData(
                    Singleton<CharacterMagicMgr>.Instance.GetMagicDataByIndex(0));
            }
        }
        //初始化武功对象
        m_MagicCardInfo = new MagicCardInfo[m_PageShowCout];
        // The card array must exist before this call, which fills all three slots.
        InitMagicPageInfo();
    }

    /// <summary>
    /// 更新列表武功
    /// </summary>
    /// <param name="MagicID">Magic I.</param>
    public void UpdateMagic(uint MagicID)
    {
        for (int i = 0; i < m_MagicCardInfo.Length; i++)
        {
            // Refreshes the level of every card currently showing this ID; -1 is passed where the
            // other calls pass the list position.
            if (m_MagicCardInfo[i].GetMagicID() == MagicID)
            {
                m_MagicCardInfo[i].SetMagicInfo(MagicID, Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(MagicID), -1);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        base.Init();

        //关闭按钮
        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "CloseBtn");
        m_CloseBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = CloseMagicPageUI;

        //向左按钮
        m_LeftBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "LeftBtn");
        m_LeftBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_LeftBtn.gameObject).onClick = GoLeft;

        //向右按钮
        m_rightBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "RightBtn");
        m_rightBtn.ButtonSound = "UISound/SmallButton";
        UIEventListener.Get(m_rightBtn.gameObject).onClick = GoRight;

        //遮罩
        m_MaskingBg = this.FindChild("MaskingBg");

        m_MagicInfoTemp = this.FindChild("MaigcInfo");
        // Templates are hidden; InitMagicPageInfo clones them and activates the copies.
        m_MagicInfoTemp.SetActive(false);

        m_PageTagTemp = this.FindChild("PageTag");
        m_PageTagTemp.SetActive(false);

        m_PageTagRoot = this.FindChild("PageTagRoot");

        m_EnhancelScrollView = this.FindChild<EnhancelScrollView>("EnhancelScrollView");

        m_BtnPanel = this.FindChild<UIPanel>("BtnPanel");

        m_BtnPanel.renderQueue = UIPanel.RenderQueue.Automatic;
        m_BtnPanel.depth = 3;
    }

    void OnDestroy()
    {
        // Unsubscribes from the static centre-change event added in InitMagicPageInfo, so a
        // destroyed window is not called back.
        EnhancelScrollView.kCenterItemIsChange -= UpdageAllPageInfo;
    }

    /// <summary>
    /// 更新所有的页面
    /// </summary>
    public void UpdageAllPageInfo()
    {
        // SetPageTag runs first so that the direction flag and m_curIndex describe the new centre
        // before the slots are shifted.
        SetPageTag();

        //拖动武功从新的赋值武功的列表信息
        if (!bIsTrunRight)
        {
            int idex = PageIdex[0];
            for (int i = 0; i < PageIdex.Length; i++)
            {
                // Rotates the slot map right by one: the loop shifts entries and the saved first
                // entry goes into the middle, so {1,0,2} becomes {2,1,0}. ShowIdex holds the list
                // positions for the left, centre and right cards as (Count - m_curIndex + i) %
                // Count; with 5 IDs and m_curIndex 1 it is {4,0,1}.
                PageIdex[(PageIdex.Length - i) % PageIdex.Length] = PageIdex[PageIdex.Length - 1 - i];
                ShowIdex[i] = (m_MagicIdList.Count - m_curIndex + i) % m_MagicIdList.Count;
            }
            PageIdex[1] = idex;
            // Only the card now in the left slot gets new data; the other two keep what they
            // already show.
            m_MagicCardInfo[PageIdex[0]].SetMagicInfo(m_MagicIdList[ShowIdex[0]], Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(m_MagicIdList[ShowIdex[0]]), ShowIdex[0]);
        }
        //武功列表数据的显示
        else
        {
            int idex = PageIdex[0];
            for (int i = 0; i < PageIdex.Length; i++)
            {
                // Rotates the slot map left by one and puts the saved first entry last, so {1,0,2}
                // becomes {0,2,1}. ShowIdex is computed as in the other branch; 5 IDs and
                // m_curIndex 2 give {3,4,0}.
                PageIdex[i] = PageIdex[(i + 1) % PageIdex.Length];
                ShowIdex[i] = (m_MagicIdList.Count - m_curIndex + i) % m_MagicIdList.Count;
            }
            PageIdex[PageIdex.Length - 1] = idex;
            // Only the card now in the right slot is refilled.
            m_MagicCardInfo[PageIdex[2]].SetMagicInfo(m_MagicIdList[ShowIdex[2]], Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(m_MagicIdList[ShowIdex[2]]), ShowIdex[2]);
        }
    }

    /// <summary>
    /// 初始化武功信息列表和数据
    /// </summary>
    void InitMagicPageInfo()
    {
        m_PageTag.Clear();

        for (int i = 0; i < m_PageShowCout; i++)
        {
            // Each clone is registered with the scroll view as an item, and its MagicCardInfo is
            // stored by creation order.
            GameObject newpage = Instantiate(m_MagicInfoTemp) as GameObject;
            newpage.name = "MagicInfo" + i;
            newpage.transform.parent = m_EnhancelScrollView.transform;
            newpage.transform.localScale = Vector3.one;
            newpage.transform.localPosition = Vector3.zero;
            newpage.SetActive(true);
            m_EnhancelScrollView.AddScrollViewItems(newpage.GetComponent<EnhanceItem>());
            m_MagicCardInfo[i] = newpage.GetComponent<MagicCardInfo>();
            m_MagicCardInfo[i].Init();
        }
        // Card 1 gets list position 0, card 0 gets position 1 and card 2 gets position 2, matching
        // the starting PageIdex {1,0,2}; this needs at least three IDs in the list.
        m_MagicCardInfo[1].SetMagicInfo(m_MagicIdList[0], Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(m_MagicIdList[0]), 0);
        m_MagicCardInfo[0].SetMagicInfo(m_MagicIdList[1], Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(m_MagicIdList[1]), 1);
        m_MagicCardInfo[2].SetMagicInfo(m_MagicIdList[2], Singleton<CharacterMagicMgr>.Instance.GetMagicLevelByID(m_MagicIdList[2]), 2);

        for (int j = 0; j < m_MagicIdList.Count; j++)
        {
            // One page tag is created per skill ID and laid out by the root's UIGrid below.
            GameObject newtag = Instantiate(m_PageTagTemp) as GameObject;
            newtag.SetActive(true);
            newtag.transform.parent = m_PageTagRoot.transform;
            newtag.transform.localScale = Vector3.one;
            newtag.transform.localPosition = Vector3.zero;
            m_PageTag.Add(newtag);
        }

        //监听武功翻转
        EnhancelScrollView.kCenterItemIsChange += UpdageAllPageInfo;

        m_PageTagRoot.GetComponent<UIGrid>().Reposition();

        m_EnhancelScrollView.Init();
        // Integer division roughly centres the tag row: 5 tags give (4/2)*-35 = -70, and 4 tags
        // give (3/2)*-35 = -35. The row sits at y -332.
        int tag_x = (m_PageTag.Count - 1) / 2 * -35;
        m_PageTagRoot.transform.localPosition = new Vector3(tag_x, -332, 0);

        // Colours the tags for the initial centre before any scroll event arrives.
        SetPageTag();
    }
    /// <summary>
    /// 判断是否向右滑动
    /// </summary>
    bool bIsTrunRight = false;
    /// <summary>
    /// 设置页面标签信息
    /// </summary>
    void SetPageTag()
    {
        // The scroll view's direction decides which branch UpdageAllPageInfo takes.
        if (m_EnhancelScrollView.IsTurnRight)
            bIsTrunRight = true;
        else
            bIsTrunRight = false;
        //设置当前的页面标记
        m_curIndex = m_EnhancelScrollView.GetCenterPageIdex > 0 ? m_EnhancelScrollView.GetCenterPageIdex % m_MagicIdList.Count : (m_EnhancelScrollView.GetCenterPageIdex + m_MagicIdList.Count) % m_MagicIdList.Count;
        // Centre values below -Count leave the sum negative; adding Count again wraps it.
        m_curIndex = (m_curIndex + m_MagicIdList.Count) % m_MagicIdList.Count;
        // The tag whose position equals m_curIndex is white and all others are grey; with 5 IDs, a
        // centre index of 7 maps to 2 and -7 maps to (-2+5)%5 = 3.
        for (int i = 0; i < m_PageTag.Count; i++)
        {
            if (i != m_curIndex)
            {
                m_PageTag[i].GetComponent<UISprite>().color = Color.grey;
            }
            else
            {
                m_PageTag[i].GetComponent<UISprite>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// 控制界面的关闭
    /// </summary>
    /// <param name="go">Go.</param>
    void CloseMagicPageUI(GameObject go)
    {
        UISystem.DestroyUI<MagicPageUI>();
    }

    /// <summary>
    /// 向左
    /// </summary>
    /// <param name="go">Go.</param>
    void GoLeft(GameObject go)
    {
        // The buttons only move the scroll view; the cards update through the centre-change event.
        m_EnhancelScrollView.OnBtnLeftClick();
    }

    /// <summary>
    /// 向右
    /// </summary>
    /// <param name="go">Go.</param>
    void GoRight(GameObject go)
    {
        m_EnhancelScrollView.OnBtnRightClick();
    }

    public override void Show()
    {
        base.Show();
        // Shows the blurred backdrop and notifies MagicEventMgr that this window is open.
        ShowBlur();
        //武功界面
        MagicEventMgr.ShowMagicWnd();
    }

}
