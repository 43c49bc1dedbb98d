/*
 * Drives one row of the achievement list. Initialization finds the row's child widgets once,
 * remembers where the first reward slot sits and wires the two buttons, then Init redraws the row
 * from the held AchievemnetData. UpdateInfo swaps in new data and runs the same redraw without
 * looking up children again, so Initialization must run first. A redraw runs SetRewardCount, which
 * rebuilds the reward table, then SetButtonState, then SetInfo, which ends in SetRewardDes laying
 * out the non-zero rewards from that table. The reward button sends a claim request for the held
 * achievement. The other button closes the achievement screen and dispatches the achievement's
 * link event to the town screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class AchievementInfo : MonoBehaviour {

    /// <summary>
    /// Reads and writes the same TempData that the redraw and the click handlers use, but setting
    /// it does not redraw the row; UpdateInfo does that.
    /// </summary>
    public AchievemnetData AchievementInfoData
    {
        get
        {
            return TempData;
        }
        set
        {
            TempData = value;
        }
    }

    UISprite m_AchievementIcon;
    UILabel m_AchievementTypeTitleLabel;
    UILabel m_AchievementTypeDesLabel;
    UIButton m_GoFinishTaskBtn;
    UIButton m_GetRewardBtn;
    AchievemnetData TempData = new AchievemnetData();
    /// <summary>
    /// Rebuilt on every redraw. SetRewardDes walks it in enumeration order and counts one slot per
    /// entry, so the Nth entry maps to the child rewardPicN.
    /// </summary>
    Dictionary<RewardType, RewardInfo> m_RewardCountDic = new Dictionary<RewardType, RewardInfo>();
    GameObject m_AchievementRewardDes;
    /// <summary>
    /// Local position of rewardPic1; shown rewards are placed 80 units apart to the right of it.
    /// </summary>
    Vector3 RewardPicTempTransform = new Vector3();
    public void Initialization(AchievemnetData data)
    {
        TempData = data;
        m_AchievementIcon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");

        m_AchievementTypeTitleLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "TypeTitleLabel");
            
        m_AchievementTypeDesLabel = UISystem.FindChildInGameObject<UILabel>(gameObject, "TypeDesLabel");

        m_GoFinishTaskBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "FulfilTaskBtn");

        m_GoFinishTaskBtn.ButtonSound = "UISound/BigButton";

        m_GetRewardBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "GetRewardBtn");

        m_GetRewardBtn.ButtonSound = "UISound/BigButton";

        m_AchievementRewardDes = UISystem.FindChildInGameObject(gameObject, "RewardDes");
        // Read once, before any slot is moved, so later redraws always lay out from the first
        // slot's starting position and not from a shifted one.
        RewardPicTempTransform = UISystem.FindChildInGameObject(m_AchievementRewardDes, "rewardPic1").transform.localPosition;

        // Plain assignment replaces any earlier handler, so running Initialization again does not
        // stack click handlers.
        UIEventListener.Get(m_GetRewardBtn.gameObject).onClick = GetRewardBtnOnclik;
        UIEventListener.Get(m_GoFinishTaskBtn.gameObject).onClick = GoFinishTaskBtnOnclik;
        Init();
    }
    /// <summary>
    /// Relies on the widget references that Initialization found; called before it, the redraw
    /// would hit null fields.
    /// </summary>
    public void UpdateInfo(AchievemnetData data)
    {
        TempData = data;
        Init();
    }
    /// <summary>
    /// SetRewardCount must fill the reward table before SetInfo reaches SetRewardDes, or the old
    /// rewards would be laid out.
    /// </summary>
    void Init()
    {

        //渲染奖励数量
        SetRewardCount();
        SetButtonState();
        SetInfo();
    }
    void GetRewardBtnOnclik(GameObject go)
    {
        // Sends only the achievement's ids; the row's buttons and text are left as they are here.
        Singleton<AchievementNetWork>.Instance.SendGetAchievementAward(TempData.uGloryID, TempData.iIndex);
    }
    void GoFinishTaskBtnOnclik(GameObject go)
    {
        // If the town screen refuses the link, nothing closes. Otherwise the achievement screen is
        // destroyed first, then the event gets uLinkID as its argument when that is positive, or a
        // null GameObject when it is not.
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(TempData.sLink))
            return;
            UISystem.DestroyUI<AchievementUI>();
            GameObject btn = null;
            if (TempData.uLinkID > 0)
            {
                EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), TempData.sLink, TempData.uLinkID);
            }
            else
            {
                EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), TempData.sLink, btn);
            }
    }
    void SetButtonState()
    {

        // A completed row shows only the reward button and is renamed "0"; an uncompleted row
        // shows only the go button and is renamed "1". Any other state leaves the buttons and the
        // name as they were.
        if (TempData.iAchievementState == AchievementState.COMPLTET)
        {

            m_GoFinishTaskBtn.gameObject.SetActive(false);
            m_GetRewardBtn.gameObject.SetActive(true);

            this.gameObject.name = "0";

        }
        else if (TempData.iAchievementState == AchievementState.UNCOMPLETE)
        {
            this.gameObject.name = "1";
            m_GoFinishTaskBtn.gameObject.SetActive(true);
            m_GetRewardBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Always four entries. Zero amounts stay in the table and are hidden later rather than
    /// removed, so each reward type keeps its own slot number.
    /// </summary>
    void SetRewardCount()
    {
        m_RewardCountDic.Clear();
        m_RewardCountDic[RewardType.RewardGold] = new RewardInfo(
            TempData.iRewardGold,
            "icon_gold"
            );
        m_RewardCountDic[RewardType.RewardDiamond] = new RewardInfo(
            TempData.iRewardDiamond,
            "icon_diamond"
            );
        m_RewardCountDic[RewardType.RewardPower] = new RewardInfo(
            TempData.iRewardPower,
            "ICON_staminas"
            );
        m_RewardCountDic[RewardType.RewardExp] = new RewardInfo(
            TempData.iRewardExp,
            "ICON_experience_n"
            );

    }
    void SetInfo()
    {
        // The background sprite changes only when the row's root object carries a UISprite.
        if (this.gameObject.GetComponent<UISprite>() != null)
        {
            if (TempData.iAchievementState == AchievementState.UNCOMPLETE)
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "bottom_9g_xiao";
            }
            else
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "bottom_9g_xiao_p";
            }
        }
        m_AchievementIcon.spriteName = TempData.sAchievemnetIcon;
        m_AchievementTypeTitleLabel.text = TempData.sAchievementTitle;
        // A trigger count of 0 or 1 shows the plain description. Otherwise a green "(done/needed)"
        // in NGUI colour markup is appended, with done capped at needed: finish 7 and trigger 5
        // shows "(5/5)", finish 3 shows "(3/5)".
        if (TempData.iTriggerCount <= 1)
        {
            m_AchievementTypeDesLabel.text = TempData.sAchievementDes;
        }else
        {
            if (TempData.iFinishCount > TempData.iTriggerCount)
            {
                m_AchievementTypeDesLabel.text = TempData.sAchievementDes + " [00ff00](" + TempData.iTriggerCount + "/" + TempData.iTriggerCount + ")";
            }else
            {
                m_AchievementTypeDesLabel.text = TempData.sAchievementDes + " [00ff00](" + TempData.iFinishCount + "/" + TempData.iTriggerCount + ")";
            }
        }
        //渲染奖励数量	
        SetRewardDes();
    }
    /// <summary>
    /// iIndex counts every entry, so the slot numbers stay fixed, while iWithIndex counts only
    /// shown rewards, so the visible icons are packed to the left. With entries in the order they
    /// were added, gold 0, diamond 10, power 0 and exp 50 hide rewardPic1 and rewardPic3, put
    /// rewardPic2 at the anchor's x, and put rewardPic4 at x + 80.
    /// </summary>
    void SetRewardDes()
    {
        int iIndex = 0;
        int iWithIndex = 0;
        foreach (KeyValuePair<RewardType, RewardInfo> kvp in m_RewardCountDic)
        {
            iIndex++;
            if (kvp.Value.m_iCount == 0)
            {
                GameObject rewardPic = UISystem.FindChildInGameObject(m_AchievementRewardDes, "rewardPic" + iIndex);
                rewardPic.SetActive(false);
            }else
            {
                GameObject rewardPic = UISystem.FindChildInGameObject(m_AchievementRewardDes, "rewardPic" + iIndex);
                rewardPic.SetActive(true);
                rewardPic.transform.localPosition = new Vector3(RewardPicTempTransform.x + 80 * iWithIndex, RewardPicTempTransform.y, RewardPicTempTransform.z);
                UISprite rewardPicture = rewardPic.GetComponent<UISprite>();
                rewardPicture.spriteName = kvp.Value.m_szName;
                // Every shown slot needs a child named "rewardCount" that carries a UILabel.
                UILabel rewardCountLabel = rewardPic.transform.Find("rewardCount").GetComponent<UILabel>();
                rewardCountLabel.text = kvp.Value.m_iCount.ToString();
                iWithIndex++;
            }
        }
    }
}
