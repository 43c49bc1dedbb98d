/*
 * Pages through super units eight at a time on a 4 by 2 grid of cards cloned from one template.
 * FirstInit builds the cards, wires the arrow and back buttons and subscribes to UnLockUnit. Show
 * hides the town UI and fills in the current page. Each arrow click keeps m_CurPage within 1 to
 * m_MaxPage; SetPageState then disables the arrows at the ends, and ShowItemInfo recomputes the
 * page count and fills the cards. An unlock message opens the detail view for that unit and
 * refreshes every card.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 至尊战士界面
/// </summary>
public class SuperUnitUI : UIBase
{
    /// <summary>
    /// 战士卡片
    /// </summary>
    List<SuperUnitCard> m_CardList = new List<SuperUnitCard>();

    /// <summary>
    /// 每页最大显示战士个数
    /// </summary>
    const int s_MaxPerPage = 8;

    /// <summary>
    /// 当前页码
    /// </summary>
    int m_CurPage = 1;

    /// <summary>
    /// 最大页码
    /// </summary>
    int m_MaxPage = 1;

    /// <summary>
    /// 展示个别Unit的ui
    /// </summary>
    SuperUnitShowUI m_SuperShowUI = null;

    /// <summary>
    /// 向前翻页按钮
    /// </summary>
    UIButton m_PrePageBtn = null;

    /// <summary>
    /// 向后翻页按钮
    /// </summary>
    UIButton m_NextPageBtn = null;

    /// <summary>
    /// unit root
    /// </summary>
    GameObject m_UnitRoot = null;

    /// <summary>
    /// super unit root
    /// </summary>
    GameObject m_SuperUnitRoot = null;

    public static string GetUIName_Impl() { return "SuperUnitUI"; }

    /// <summary>
    /// 打开界面时初始化
    /// </summary>
    public override void FirstInit(params object[] arg)
    {
        GameObject kSuperUnitBarracksCardObj = UISystem.FindChildInGameObject(gameObject, "BarracksCard");
        m_UnitRoot = UISystem.FindChildInGameObject(gameObject, "UnitRoot");
        m_PrePageBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "LeftArrow");
        m_NextPageBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "RightArrow");
        UIEventListener.Get(m_PrePageBtn.gameObject).onClick = OnClickPrePageBtn;
        UIEventListener.Get(m_NextPageBtn.gameObject).onClick = OnClickNextPageBtn;

        m_SuperShowUI = UISystem.FindChildInGameObject<SuperUnitShowUI>(gameObject, "UnitInfo");
        m_SuperShowUI.Init();
        m_SuperShowUI.gameObject.SetActive(false);

        // All eight cards are built once and reused for every page. A clone without SuperUnitCard
        // is skipped, so the list can hold fewer than eight cards.
        for (int i = 0; i < s_MaxPerPage; ++i)
        {
            GameObject kBarracksMaxCardObj = Instantiate(kSuperUnitBarracksCardObj) as GameObject;

            if (kBarracksMaxCardObj != null)
            {
                SuperUnitCard kCard = kBarracksMaxCardObj.GetComponent<SuperUnitCard>();

                if (kCard == null)
                {
                    Log.Debug("cant find script SuperUnitCard");
                    continue;
                }

                kBarracksMaxCardObj.transform.parent = m_UnitRoot.transform;
                // Index i maps to column i % 4 and row i / 4, spaced 200 apart, so card 5 sits at
                // (200, -200).
                kBarracksMaxCardObj.transform.localPosition = new Vector3((i % 4) * 200, -(i / 4) * 200, 0);
                kBarracksMaxCardObj.transform.localScale = Vector3.one;
                kBarracksMaxCardObj.gameObject.SetActive(false);
                kCard.Init();
                m_CardList.Add(kCard);
            }
        }

        // The template is hidden so that only the clones appear.
        kSuperUnitBarracksCardObj.SetActive(false);

        GameObject btnBackMain = FindChild("BarracksToMainUI_btn");
        if (btnBackMain != null)
        {
            UIEventListener.Get(btnBackMain).onClick = OnCloseWnd;
            btnBackMain.GetComponent<UISprite>().ResetAndUpdateAnchors();
            btnBackMain.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        }

        m_SuperUnitRoot = FindChild("SuperUnitRoot");
        m_SuperUnitRoot.gameObject.SetActive(true);

        // Paired with RemoveListener in OnDestroy, so the handler is removed together with the UI.
        Messenger.AddListener<int>("UnLockUnit", UnLockUnit);
    }

    /// <summary>
    /// 点击前翻页按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickPrePageBtn(GameObject go)
    {
        // On page 1 the page stays the same, but the buttons and cards are still refreshed.
        if (m_CurPage > 1)
        {
            m_CurPage--;
        }

        SetPageState();
        ShowItemInfo();
    }

    /// <summary>
    /// 点击后翻页按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickNextPageBtn(GameObject go)
    {
        if (m_CurPage < m_MaxPage)
        {
            m_CurPage++;
        }

        SetPageState();
        ShowItemInfo();
    }

    /// <summary>
    /// 设置翻页按钮状态
    /// </summary>
    void SetPageState()
    {
        // An arrow is disabled and drawn black when no page lies in its direction. With a single
        // page, both arrows are disabled.
        if (m_CurPage <= 1)
        {
            m_PrePageBtn.defaultColor = new Color(0, 0, 0);
            m_PrePageBtn.disabledColor = new Color(0, 0, 0);
            m_PrePageBtn.hover = new Color(0, 0, 0);
            m_PrePageBtn.pressed = new Color(0, 0, 0);
            m_PrePageBtn.isEnabled = false;
        }
        else
        {
            m_PrePageBtn.defaultColor = new Color(255, 255, 255, 255);
            m_PrePageBtn.disabledColor = new Color(255, 255, 255, 255);
            m_PrePageBtn.hover = new Color(255, 255, 255, 255);
            m_PrePageBtn.pressed = new Color(255, 255, 255, 255);
            m_PrePageBtn.isEnabled = true;
        }

        if (m_CurPage >= m_MaxPage)
        {
            m_NextPageBtn.defaultColor = new Color(0, 0, 0);
            m_NextPageBtn.disabledColor = new Color(0, 0, 0);
            m_NextPageBtn.hover = new Color(0, 0, 0);
            m_NextPageBtn.pressed = new Color(0, 0, 0);
            m_NextPageBtn.isEnabled = false;
        }
        else
        {
            m_NextPageBtn.defaultColor = new Color(255, 255, 255, 255);
            m_NextPageBtn.disabledColor = new Color(255, 255, 255, 255);
            m_NextPageBtn.hover = new Color(255, 255, 255, 255);
            m_NextPageBtn.pressed = new Color(255, 255, 255, 255);
            m_NextPageBtn.isEnabled = true;            
        }
    }

    /// <summary>
    /// 返回按钮处理
    /// </summary>
    void OnCloseWnd(GameObject go )
    {
        UISystem.DestroyUI<SuperUnitUI>();

        // The town UI, which Show hid, is restored only if it still exists.
        if(UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().Show();
            UISystem.GetUI<TownUI>().SetTownState(true);
            UISystem.GetUI<PlayerDateUI>().Show();
        }
    }

    /// <summary>
    /// 强化完成后，进订阅灵魂，刷新状态
    /// </summary>
    /// <param name="id"></param>
    public void UnLockUnit(int id)
    {
        // The detail view opens only if it is hidden, and the card grid root is then hidden as
        // well. If the view is already open, it keeps its current unit.
        if (m_SuperShowUI != null)
        {
            if (!m_SuperShowUI.gameObject.activeInHierarchy)
            {
                m_SuperShowUI.gameObject.SetActive(true);
                m_SuperShowUI.ShowUnit(id);
                SetSuperUnitRoot(false);
            }
        }

        for (int i = 0; i < m_CardList.Count; ++i )
        {
            // Every card refreshes its lock state, whether or not it is on the current page.
            m_CardList[i].UpdateUnLockUnit();
        }
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<int>("UnLockUnit", UnLockUnit);
    }

    public override void Show()
    {
        base.Show();

        if (UISystem.IsUIExist<TownUI>())
        {
            UISystem.GetUI<TownUI>().Hide();
        }

        // ShowItemInfo runs before SetPageState because ShowItemInfo is what computes m_MaxPage.
        ShowItemInfo();
        SetPageState();
    }

    /// <summary>
    /// 设置sub ui显示状态
    /// </summary>
    public void SetSuperUnitRoot(bool bShow)
    {
        m_SuperUnitRoot.SetActive(bShow);
    }

    /// <summary>
    /// 显示道具信息
    /// </summary>
    void ShowItemInfo()
    {
        int showCount = 0;
        // The page count rounds up: 17 units give ceil(17 / 8) = 3 pages, and an empty table gives
        // 0.
        m_MaxPage = Mathf.CeilToInt(SuperUnitDataMgr.Instance.UnitTable.Count / (float)s_MaxPerPage);

        // 对应于m_CurPage的索引
        int begineIndex = (m_CurPage - 1) * s_MaxPerPage;
        int iIndexCond = m_CurPage * s_MaxPerPage;

        // Null entries are skipped without being counted, so page positions count only non-null
        // units, while m_MaxPage counts every entry.
        foreach (var item in SuperUnitDataMgr.Instance.UnitTable)
        {
            if (item.Value == null)
            {
                continue;
            }

            // Page 2 covers shown positions 8 to 15, so the loop stops at position 16, and
            // position 10 goes to card 2.
            if (showCount >= iIndexCond) break;

            // 符合这一页的条件
            if (showCount >= begineIndex && showCount < iIndexCond)
            {
                m_CardList[showCount - begineIndex].ShowCard(item.Key, true);
            }

            showCount++;
        }

        // 不符合这一页的条件 全部关闭
        for (int i = Mathf.Max(0, showCount - begineIndex); i < m_CardList.Count; ++i )
        {
            m_CardList[i].gameObject.SetActive(false);
        }
    }
}
