/*
 * Drives one row of the daily task list. Initialization stores the task data, finds the row's
 * child widgets and wires its two buttons. It then fills the rewards, the text and the button
 * state in that order. AchievementUI calls it for new rows and calls it again to refresh a row
 * with new data. The claim button sends a reward request with the task's id and index, and the
 * other button closes the window and follows the task's link through TownUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyInfo : MonoBehaviour
{
    private DailyTaskData m_TempData;
    private UISprite m_DailyIcon;
    private UILabel m_DailyTypeTitleLabel;
    private UILabel m_DailyTypeDesLabel;
    private UIButton m_GoFinishTaskBtn;
    private UIButton m_GetRewardBtn;
    /// <summary>
    /// Start position for the next visible reward picture; it is advanced as pictures are placed.
    /// </summary>
    private Vector3 RewardPicTempTransform = new Vector3();
    private GameObject m_DailyRewardDes;
    
    /// <summary>
    /// Holds one entry per reward type and is refilled on each Init; pictures rewardPic1 onward are
    /// matched to entries in enumeration order.
    /// </summary>
    private Dictionary<RewardType, RewardInfo> m_RewardCountDic = new Dictionary<RewardType, RewardInfo>();
    public DailyTaskData TempData
    {
        get { return m_TempData; }
    }
    public void Initialization(DailyTaskData data)
    {
        m_TempData = data;
        m_DailyIcon = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "Icon");
        m_DailyTypeTitleLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "TypeTitleLabel");
        m_DailyTypeDesLabel = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "TypeDesLabel");
        m_GoFinishTaskBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "FulfilTaskBtn");
        m_GoFinishTaskBtn.ButtonSound = "UISound/BigButton";
        m_GetRewardBtn = UISystem.FindChildInGameObject<UIButton>(gameObject, "GetRewardBtn");
        m_GetRewardBtn.ButtonSound = "UISound/BigButton";
        m_DailyRewardDes = UISystem.FindChildInGameObject(this.gameObject, "RewardDes");
        UIEventListener.Get(m_GetRewardBtn.gameObject).onClick = GetRewardBtnOnclik;
        UIEventListener.Get(m_GoFinishTaskBtn.gameObject).onClick = GoFinishTaskBtnOnclik;
        // Read again on every call, so a refreshed row lays out its rewards from the same start.
        RewardPicTempTransform = UISystem.FindChildInGameObject(m_DailyRewardDes, "rewardPic1").transform.localPosition; //获取大小和间隔最合适的奖励图片的位置数据
        Init();
    }
    private void Init()
    {
        // Rewards must be set before SetInfo, which places the reward pictures from the
        // dictionary.
        SetRewardCount();
        SetInfo();
        SetButtonState();
    }

    private void GetRewardBtnOnclik(GameObject go)
    {
        Protocol.DailyNetWork.Instance.SendGetDailyReard(m_TempData.uID,m_TempData.iIndex);
    }
    private void GoFinishTaskBtnOnclik(GameObject go)
    {
        
        // The window stays open when TownUI refuses the link.
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(TempData.sLink))
        {
            return;
        }
        // The window is destroyed first, and the link is then dispatched as an event on TownUI
        // with a null object argument.
        UISystem.DestroyUI<AchievementUI>();
        GameObject goH = null;
        EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(),TempData.sLink, new object[] { goH });
    }

    private void SetButtonState()
    {
        if (TempData.iDailyTaskState == DailyState.COMPLTET)
        {
            m_GoFinishTaskBtn.gameObject.SetActive(false);
            m_GetRewardBtn.gameObject.SetActive(true);
            // The name doubles as a sort key: if the grid orders children by name, complete rows
            // ("0") come before the rest ("1").
            this.gameObject.name = "0";
        }
        else
        {
            m_GoFinishTaskBtn.gameObject.SetActive(true);
            m_GetRewardBtn.gameObject.SetActive(false);
            this.gameObject.name = "1";
        }
    }
    /// <summary>
    /// 初始化奖励数据列表
    /// </summary>
    private void SetRewardCount()
    {
        m_RewardCountDic.Clear();
        // All four reward types are always present; a count of zero hides that reward's picture.
        m_RewardCountDic[RewardType.RewardGold] = new RewardInfo(TempData.iRewardGold, "icon_mojing");
        m_RewardCountDic[RewardType.RewardDiamond] = new RewardInfo(TempData.iRewardDiamond, "icon_diamond");
        m_RewardCountDic[RewardType.RewardPower] = new RewardInfo(TempData.iRewardPower, "ICON_staminas");
        m_RewardCountDic[RewardType.RewardExp] = new RewardInfo(TempData.iRewardExp, "ICON_experience_n");
    }


    private void SetInfo()
    {
        if (this.gameObject.GetComponent<UISprite>() != null)
        {
            if (TempData.iDailyTaskState == DailyState.UNCOMPLETE)
            {
                // Incomplete tasks use the plain background sprite, and every other state uses the
                // second one.
                this.gameObject.GetComponent<UISprite>().spriteName = "bottom_9g_xiao";
            }
            else
            {
                this.gameObject.GetComponent<UISprite>().spriteName = "bottom_9g_xiao_p";
            }
             
        }
        m_DailyIcon.spriteName = TempData.sIcon;
        m_DailyTypeTitleLabel.text = TempData.sDailyTitle;
        // Progress text is capped at the target: with 7 done of 5 it shows (5/5); [00ff00] is NGUI
        // colour markup for green.
        if (TempData.iTriggerCount < TempData.iFinishCount)
        {
            m_DailyTypeDesLabel.text = TempData.sDailyDes + " [00ff00](" + TempData.iTriggerCount.ToString() + "/" + TempData.iTriggerCount.ToString() + ")";
        }
        else
        {
            m_DailyTypeDesLabel.text = TempData.sDailyDes + " [00ff00](" + TempData.iFinishCount.ToString() + "/" + TempData.iTriggerCount.ToString() + ")"; 
        }
        SetRewardDes();
    }
    private void SetRewardDes()
    {
        int i = 0;
        foreach (KeyValuePair<RewardType,RewardInfo> item in m_RewardCountDic)
        {
            // i is incremented before use, so the first entry maps to rewardPic1.
            i++;
            // Zero rewards are hidden and take no slot, and each shown picture moves the next
            // start 85 units right; if only the second and fourth entries are nonzero, rewardPic2
            // sits at the start x and rewardPic4 at x + 85.
            if (item.Value.m_iCount==0)
            {
                GameObject rewardPic = UISystem.FindChildInGameObject(m_DailyRewardDes, "rewardPic" + i);
                rewardPic.SetActive(false);
            }else
            {
                GameObject rewardPic = UISystem.FindChildInGameObject(m_DailyRewardDes, "rewardPic" + i);
                rewardPic.SetActive(true);
                rewardPic.transform.localPosition = RewardPicTempTransform;
                RewardPicTempTransform = new Vector3(RewardPicTempTransform.x + 85, RewardPicTempTransform.y, RewardPicTempTransform.z);
                rewardPic.GetComponent<UISprite>().spriteName = item.Value.m_szName;
                UILabel lb = rewardPic.transform.Find("rewardCount").GetComponent<UILabel>();
                lb.text = item.Value.m_iCount.ToString();
            }
        }
    }
}
