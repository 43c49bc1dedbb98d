/*
 * Fills a detail panel from one entry of the achievement manager's shown list, then lets the
 * player close it or send that entry's link to the town UI. InitDetailInfo must run before the get
 * button is pressed, because it stores the link and link id that GetHeart dispatches.
 */
using UnityEngine;

public class HeroHeartDetailUI : MonoBehaviour
{
    public UIButton m_closeButton;
    public UILabel m_detailNameLabel;
    public UILabel m_detailDescLabel;
    public UIButton m_getHeartBtn;
    public UILabel m_propTextLabel;
    public UISprite[] m_awardSprite;

    /// <summary>
    /// Copied from the last entry shown; both keep their old values when InitDetailInfo returns
    /// early on an out-of-range index.
    /// </summary>
    private string sLink;
    private int uID;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_closeButton.gameObject).onClick = CloseDetail;
        // The get button is optional, so only the close button is wired unconditionally.
        if (m_getHeartBtn != null)
        {
            UIEventListener.Get(m_getHeartBtn.gameObject).onClick = GetHeart;
        }
    }

	// Update is called once per frame
	void Update () 
    {
	
	}

    public void InitDetailInfo(int heartId)
    {
        // heartId is a position in LtShowAchievementData, not a key; an index at or past the end
        // leaves every label unchanged.
        if (Singleton<AchievementMgr>.Instance.LtShowAchievementData.Count <= heartId)
        {
            return;
        }
        m_detailNameLabel.text = Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].sAchievementTitle;
        m_detailDescLabel.text = Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].sAchievementBigDes;
        sLink = Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].sLink;
        uID = Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].uLinkID;

        uint PropID = Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].iHeroPropId;
        Table.Prop m_propInfo = Logic.StaticData.KPropTableInfo.Get(PropID);

        UILabel m_label = m_propTextLabel.transform.FindChild("Label").GetComponent<UILabel>();
        if (null != m_propInfo)
        {
            m_propTextLabel.text = m_propInfo.sDesc;
            m_label.text = m_propInfo.sDescValue.ToString();
            // For example, sDescValue 15 with iIsDescPer 1 shows as 15%.
            if (m_propInfo.iIsDescPer == 1)
            {
                m_label.text = m_label.text + "%";
            }
        }
        else
        {
            m_propTextLabel.text = string.Empty;
            m_label.text = string.Empty;
        }

        // m_awardSprite needs at least three entries, read as gold, diamond and power; each label
        // gets a plus prefix, so 100 gold shows +100.
        m_label = m_awardSprite[0].transform.FindChild("Label").GetComponent<UILabel>();
        m_label.text = "+" + Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].iRewardGold;
        m_label = m_awardSprite[1].transform.FindChild("Label").GetComponent<UILabel>();
        m_label.text = "+" + Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].iRewardDiamond;
        m_label = m_awardSprite[2].transform.FindChild("Label").GetComponent<UILabel>();
        m_label.text = "+" + Singleton<AchievementMgr>.Instance.LtShowAchievementData[heartId].iRewardPower;
    }

    void CloseDetail(GameObject go)
    {
        this.gameObject.SetActive(false);
    }

    void GetHeart(GameObject go)
    {
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(sLink))
        {
            return;
        }
        // The hero screen is destroyed before the event is sent. A uID above zero travels with the
        // event, zero sends a null object instead, and a negative uID sends nothing.
        UISystem.DestroyUI<HeroSystemUI>();
        GameObject obj = null;
        if (uID > 0)
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, uID);
        }
        else if (uID == 0)
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, obj);
        }
    }
}
