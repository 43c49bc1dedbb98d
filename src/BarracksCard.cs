/*
 * A barracks-screen card shows one unit's level, name, gold cost, feature stars, rank-coloured
 * background and fragment progress, all keyed by the inherited iID. Init finds the child widgets
 * and subscribes to the level, feature-unlock and rank messages, and OnDestroy removes those
 * listeners. A click passes CanShow, then OnClickCurrentCard and OnCallUnitClick. An unlocked unit
 * opens its description in BarracksUI; a locked unit with enough fragments stores itself in the
 * static PressCard and sends an unlock request. WaitGetNewUnit later refreshes that card and
 * clears PressCard, and while it is set, selection on every card is ignored.
 */
using System;
using UnityEngine;
using Logic;
using DG.Tweening;

/// <summary>
/// 兵营界面 卡片
/// </summary>
public class BarracksCard : UICardBase
{
    public UILabel LVLabel;
    public UILabel NameLabel;
    public UILabel NeedGoldLabel;

    public GameObject Hint;
    public GameObject[] StarLevel;

    public GameObject m_LockBg;

    public UIScrollView scrollView;
    private UIButton cardBtn;

    private GameObject m_CallBtn;
    private GameObject m_NewUnitHint;

    private UILabel m_SuiPianLabel;
    private UISlider m_SuiPianSlider;

    /// <summary>
    /// Holds the mouse X at press time so that the release in OnPress can measure the horizontal
    /// swipe distance.
    /// </summary>
    private Vector2 m_PressPoint = new Vector2(0, 0);

    /// <summary>
    /// Static, so it is shared by every card: it holds the card whose unlock request is pending,
    /// and while it is non-null OnClickCurrentCard refuses any selection.
    /// </summary>
    static BarracksCard PressCard = null;

    /// <summary>
    /// 是否需要设置罩子颜色
    /// </summary>
    bool bNeedSetColor;

    /// <summary>
    /// The three listeners added here are removed in OnDestroy.
    /// </summary>
    public override void Init()
    {
        base.Init();

        m_SuiPianLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "suipianNum");
        m_SuiPianSlider = UISystem.FindChildInGameObject<UISlider>(gameObject, "fragmentSlider");
        cardBtn = UISystem.FindChildInGameObject(gameObject, "Card").GetComponent<UIButton>();
        m_CallBtn = UISystem.FindChildInGameObject(gameObject, "callBtn");
        GameObject cardBk = UISystem.FindChildInGameObject(gameObject, "Card").gameObject;
        m_NewUnitHint = UISystem.FindChildInGameObject(gameObject, "NewUnitHint").gameObject;
        // The new-unit badge starts hidden until SetNewUnitHint checks the new-unit set.
        m_NewUnitHint.SetActive(false);

        UIEventListener.Get(cardBk).onClick = OnClickCard;

        Messenger.AddListener<int>("UpdateUnitLevel", UpdateUnitLevel);
        // Feature unlocks go to the same handler as level changes, so both refresh the level label
        // and the feature hint.
        Messenger.AddListener<int>("UnLockUnitFeature", UpdateUnitLevel);
        Messenger.AddListener<int>("UpdateUnitRank", UpdateRankInfo);
    }

    private void OnEnable()
    {
        // Rank changes only set the flag in UpdateRankInfo, and the background colour is rebuilt
        // here the next time the card is enabled.
        if (bNeedSetColor)
        {
            bNeedSetColor = false;
            SetColor();
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Only units whose table iUnitType equals 2 count as available. Others return false and show a
    /// tip unless bShowTips is false, which UpdateSuiPianInfo uses to refresh without showing text.
    /// </summary>
    public bool CanShow(bool bShowTips = true)
    {
        Table.Unit table = StaticData.KUnitTableInfo.Get(iID);
        if (table.iUnitType != 2)
        {
            //防止弹多个提示
            if (bShowTips)
            {
                TextTip.Instance.ShowTextTips("即将开放");
            }
            return false;
        }
        return true;
    }

    void OnClickCard(GameObject go)
    {
        if (!CanShow())
        {
            return;
        }
        OnClickCurrentCard();

        // This runs even when OnClickCurrentCard returned early because of a pending PressCard, so
        // the badge is cleared on any click that passes CanShow.
        HindNewUnitHint();
    }

    void OnCardDrag(GameObject go, Vector2 pos)
    {
        DragCard(pos);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<int>("UpdateUnitLevel", UpdateUnitLevel);
        Messenger.RemoveListener<int>("UnLockUnitFeature", UpdateUnitLevel);
        Messenger.RemoveListener<int>("UpdateUnitRank", UpdateRankInfo);
    }

    void UpdateRankInfo(int ID)
    {
        if (iID == ID)
        {
            bNeedSetColor = true;
        }
    }
    public void UpdateUnitLevel(int id)
    {
        if (iID == id)
        {
            ShowLVLabel();
        }
        // This runs for any id, not just this card's, and re-checks this card against the shared
        // unlockable-feature list.
        SetFeatureHint();
    }

    public void SetColor()
    {
        string strRankColor;
        // An unlocked unit takes its colour from its current rank, and a locked one from the
        // initial rank in the unit table. A rank of 0 is only logged, and the lookup still goes
        // ahead.
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(iID))
        {
            if (Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)iID) == 0)
            {
                Log.Error(string.Format("ID {0} 兵种初始阶级为0！！", BeSupport.IDIntToStr(iID)));
            }

            strRankColor = GameDefine.GetColorByColorLevel(StaticData.KUnitStarTable
                .Get(iID, Singleton<PlayerUnitDataMgr>.Instance.GetRankLevelByID((uint)iID))
                .iColor);
        }
        else
        {
            strRankColor = GameDefine.GetColorByColorLevel(StaticData.KUnitStarTable
                .Get(iID, StaticData.KUnitTableInfo.Get(iID).iInitRank)
                .iColor);
        }

        // Sprite names are the background prefix plus the colour string plus "_n" for normal or
        // "_p" for pressed.
        cardBtn.normalSprite = GameDefine.BARRACK_ICONBG + strRankColor + "_n";
        cardBtn.pressedSprite = GameDefine.BARRACK_ICONBG + strRankColor + "_p";
    }

    /// <summary>
    /// 判断该卡牌是否可以解锁兵种特性
    /// </summary>
    public void SetFeatureHint()
    {
        if (Hint == null)
        {
            return;
        }

        if (Singleton<GameGuideSystemMgr>.Instance.LtCanUnlockUnitFeatures.Contains(iID))
        {
            Hint.SetActive(true);
        }
        else
        {
            Hint.SetActive(false);
        }
    }

    public override void LockCard()
    {
        base.LockCard();
        m_LockBg.SetActive(true);
    }

    public override void UnlockCard()
    {
        base.UnlockCard();
        // Unlocking refreshes the feature stars and shows m_SpBK along with hiding the lock
        // background.
        SetStarLevelShow();
        m_LockBg.SetActive(false);
        m_SpBK.gameObject.SetActive(true);
    }

    /// <summary>
    /// This refreshes the card stored by OnCallUnitClick and then clears PressCard, so selection
    /// works again; with nothing pending it does nothing.
    /// </summary>
    public static void WaitGetNewUnit()
    {
        if (PressCard == null)
        {
            return;
        }
        PressCard.UnlockCard();
        PressCard.ShowLVLabel();
        PressCard.UpdateSuiPianInfo();
        PressCard.SetFeatureHint();
        PressCard.InitArmsModelInfo();
        PressCard.SetNewUnitHint();
        PressCard = null;
    }

    public void SetNewUnitHint()
    {
        if (Singleton<ArmsDataMgr>.Instance.GetNewUnit.Contains(iID))
        {
            m_NewUnitHint.SetActive(true);
            // The badge takes the place of the level label, and HindNewUnitHint shows the label
            // again.
            LVLabel.gameObject.SetActive(false);
        }
        else
        {
            m_NewUnitHint.SetActive(false);
        }
    }

    void HindNewUnitHint()
    {
        if(Singleton<ArmsDataMgr>.Instance.GetNewUnit.Contains(iID))
        {
            // Removing the ID from the new-unit set keeps a later SetNewUnitHint from showing the
            // badge again.
            Singleton<ArmsDataMgr>.Instance.RemoveNewUnit(iID);
            m_NewUnitHint.SetActive(false);
            LVLabel.gameObject.SetActive(true);
        }
    }


    void SetStarLevelShow()
    {
        int iFeatureLv = 0;
        PlayerUnitData unitData = Singleton<PlayerUnitDataMgr>.Instance.GetUnitDataById((uint)iID);
        if (unitData != null)
        {
            // The feature level is clamped to 0 at the bottom and to StarLevel.Length at the top.
            // For example, level 5 with three star objects lights all three, and missing unit data
            // lights none.
            iFeatureLv = Mathf.Max(0, BeMain.GetFeatureLv(unitData.iFeatureIndex));
        }
        if (iFeatureLv > StarLevel.Length)
        {
            iFeatureLv = StarLevel.Length;
        }
        for (int i = 0; i < iFeatureLv; i++)
        {
            StarLevel[i].SetActive(true);
        }
        for (int i = iFeatureLv; i < StarLevel.Length; i++)
        {
            StarLevel[i].SetActive(false);
        }
    }

    /// <summary>
    /// 更新碎片解锁信息
    /// </summary>
    public override void UpdateSuiPianInfo()
    {
        if (!CanShow(false))//还未解锁的兵种 隐藏
        {
            // Hidden units get neither the progress slider nor the call button, and no tip is
            // shown.
            m_SuiPianSlider.gameObject.SetActive(false);
            m_CallBtn.gameObject.SetActive(false);
            return;
        }
        
        int iNeedSuiPianNum = 0;
        int iOwnSuiPianNum = 0;
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(iID))
        {
            // For an unlocked unit, the call button's parent is hidden, not just the button, and
            // the slider is left as it is.
            m_CallBtn.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Table.Unit table = StaticData.KUnitTableInfo.Get(iID);
            if (table != null)
            {
                uint iItemIndex = table.uUnlockItemID;

                iNeedSuiPianNum = table.uUnlockItemNum;
                iOwnSuiPianNum = Client.ItemDataManager.GetItemNumFromIID(iItemIndex);
            }
            else
            {
                Log.Error(string.Format("cant find {0} in Unit Table", iID));
                return;
            }
            // With enough fragments, the call button replaces the progress bar. A needed count of
            // 0 also lands here, so the division below never divides by zero.
            if (iNeedSuiPianNum <= iOwnSuiPianNum)
            {
                m_CallBtn.gameObject.SetActive(true);
                m_SuiPianSlider.gameObject.SetActive(false);
            }
            else
            {
                m_CallBtn.gameObject.SetActive(false);
                m_SuiPianLabel.text = iOwnSuiPianNum + "/" + iNeedSuiPianNum;
                // The float casts prevent integer division: owning 3 of 10 gives a slider value of
                // 0.3 and a label of "3/10", not 0.
                m_SuiPianSlider.value = (float)iOwnSuiPianNum / (float)iNeedSuiPianNum;
                m_SuiPianSlider.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// This repeats the fragment check from UpdateSuiPianInfo. An unlocked unit, or a locked one
    /// without enough fragments, just opens the description panel.
    /// </summary>
    public void OnCallUnitClick()
    {
        int iNeedSuiPianNum = 0;
        int iOwnSuiPianNum = 0;
        if (Singleton<ArmsDataMgr>.Instance.IsUnitUnLock(iID))
        {
            InitArmsModelInfo();
        }
        else
        {
            Table.Unit table = StaticData.KUnitTableInfo.Get(iID);
            if (table != null)
            {
                uint iItemIndex = table.uUnlockItemID;
                iNeedSuiPianNum = table.uUnlockItemNum;
                iOwnSuiPianNum = Client.ItemDataManager.GetItemNumFromIID(iItemIndex);
            }
            else
            {
                Log.Error(string.Format("cant find {0} in Unit Table", iID));
                return;
            }
            if (iNeedSuiPianNum <= iOwnSuiPianNum)
            {
                BarrackEventMgr.CallUnitSuccess();

                // PressCard is set before the request is sent so that WaitGetNewUnit can find this
                // card when it runs.
                PressCard = this;

                NetSend.Instance.UnLockUnit((uint)iID);
            }
            else
            {
                // Clearing PressCard here keeps a failed call from blocking later selections.
                PressCard = null;
                InitArmsModelInfo();
            }
        }
    }

    void InitArmsModelInfo()
    {
        UISystem.GetUI<BarracksUI>().SetUnitDescVisible(true);
        UISystem.GetUI<BarracksUI>().SetID(iID);
    }

    public override void ShowLVLabel()
    {
        if (LVLabel == null)
        {
            return;
        }
        if (StaticData.KUnitTableInfo.Get(iID) == null)
        {
            return;
        }
        LVLabel.gameObject.SetActive(true);
        LVLabel.text = Singleton<PlayerUnitDataMgr>.Instance.GetLevelById((uint)iID).ToString();
        SetNameMoneyLabel();
        SetStarLevelShow();
    }

    public override void SetNameMoneyLabel()
    {
        NameLabel.text = StaticData.KUnitTableInfo.Get(iID).sName;
        NeedGoldLabel.text = StaticData.KUnitTableInfo.Get(iID).iNeedMoney.ToString();
    }

    //选中当前点击的卡牌
    void OnClickCurrentCard()
    {
        if (PressCard != null)//等待新兵数据刷新时不能选别的兵
        {
            return;
        }
        // Only the first selection flips the shared BShowUpgradeHint flag and recolours this
        // card's level label; later selections skip this.
        if (!UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.BShowUpgradeHint)
        {
            UISystem.GetUI<BarracksUI>().ChooseArmInfoUI.BShowUpgradeHint = true;
            // The RGB values are written over 255 to map the 0–255 components into Unity's 0–1
            // colour range.
            LVLabel.color = new Color(94 / 255f, 28 / 255f, 12 / 255f);
        }
        OnCallUnitClick();
    }

    void DragCard(Vector2 delta)
    {
    }

    /// <summary>
    /// Swipe paging applies only when the drag list has more than 10 entries. Otherwise the press
    /// returns early and is not forwarded to the scroll view.
    /// </summary>
    private void OnPress(bool bPress)
    {
        if (UISystem.GetUI<BarracksUI>().ArmsCenter.DragList.Count <= 10)
        {
            return;
        }
        UIScrollView scroll = UISystem.GetUI<BarracksUI>().Scroll;
        Vector3 pos = UISystem.GetUI<BarracksUI>().Trans;
        scroll.Press(bPress);
        if (bPress)//记录按下时的鼠标X轴坐标
        {
            m_PressPoint.x = Input.mousePosition.x;
        }
        else//当鼠标up时判断是否左右移动
        {
            if (UISystem.GetUI<BarracksUI>().IsCanMove())
            {
                // A release more than 100 pixels to the right of the press springs the panel 800
                // units toward +x, unless it is on the first page. For example, a press at 500 and
                // a release at 650 gives 150, so it moves. A swipe the other way uses −800 and is
                // blocked on the final page.
                if (Input.mousePosition.x - m_PressPoint.x > 100 && !UISystem.GetUI<BarracksUI>().IsFirstPage())
                {
                    SpringPanel.Begin(scroll.gameObject, new Vector3(pos.x + 800f, pos.y, pos.z), 15f);

                }
                else if (m_PressPoint.x - Input.mousePosition.x > 100 && !UISystem.GetUI<BarracksUI>().IsFinalPage())
                {
                    SpringPanel.Begin(scroll.gameObject, new Vector3(pos.x - 800f, pos.y, pos.z), 15f);
                }
            }

            // The reset runs on every release, whether or not the page moved.
            UISystem.GetUI<BarracksUI>().OnReset();
        }
    }
}
