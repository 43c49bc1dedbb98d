/*
 * Builds a scrolling list of mission rows under a grid root by cloning one template row per entry,
 * and opens the heart detail panel on demand. InitHeartMission lists the current hero's
 * achievement entries with completed ones first. InitGetInfo lists the chapter-type sources of an
 * item read from the hero or hero rank table. Both clear the root, keep the template active only
 * while cloning, then restore the scroll position captured on the first rebuild. Start sets the
 * static instance, and the return button broadcasts ResetHeroInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroHeartMissionUI : MonoBehaviour 
{
    public static HeroHeartMissionUI instance = null;

    public GameObject m_missionTmp;
    public GameObject m_missionRoot;
    public GameObject m_detailObj;
    public UIButton m_returnBtn;

    /// <summary>
    /// Vector3.one means the root's position has not been captured yet; the first rebuild records
    /// it, and every rebuild resets the root to it.
    /// </summary>
    private Vector3 m_oldScrollPos = Vector3.one;

	// Use this for initialization
	void Start ()
    {
        UIEventListener.Get(m_returnBtn.gameObject).onClick = ReturnHeroInfo;

        instance = this;
	}

    // Update is called once per frame
    void Update()
    {

    }

    void ReturnHeroInfo(GameObject go)
    {
        Messenger.Broadcast("ResetHeroInfo");
    }

    public void ShowHeartDetail(int heartId)
    {
        m_detailObj.SetActive(true);
        // heartId is passed through unchanged as a position in LtShowAchievementData.
        m_detailObj.GetComponent<HeroHeartDetailUI>().InitDetailInfo(heartId);
    }

    void SetHeartMissionInfo(int i)
    {
        // Clones the template under the root. Achievement rows fill the upper and lower labels and
        // hide the middle one, the reverse of InitGetInfo's rows.
        GameObject m_obj = Object.Instantiate(m_missionTmp) as GameObject;
        m_obj.transform.parent = m_missionRoot.transform;
        m_obj.transform.localScale = Vector3.one;
        m_obj.transform.FindChild("SpriteLeft").GetComponent<UISprite>().spriteName = Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].sAchievemnetIcon;
        m_obj.transform.FindChild("LabelMid").GetComponent<UILabel>().enabled = false;
        m_obj.transform.FindChild("LabelUp").GetComponent<UILabel>().text = Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].sAchievementTitle;
        m_obj.transform.FindChild("LabelDown").GetComponent<UILabel>().text = Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].sAchievementDes;
        // Achievement rows pass true and their list index i; InitGetInfo passes false and 0 here
        // instead.
        m_obj.GetComponent<HeartMissionGo>().SetsLink(Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].sLink, Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].uLinkID, true, i);

        // Completed entries get the 完成 (done) label, and every other state gets 前往 (go).
        if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].iAchievementState == AchievementState.COMPLTET)
        {
            m_obj.transform.FindChild("LabelGo").GetComponent<UILabel>().text = "完成";
        }
        else
        {
            m_obj.transform.FindChild("LabelGo").GetComponent<UILabel>().text = "前往";
        }
    }

    public void InitHeartMission()
    {
        // The template is switched on only while cloning, so the copies start active, and it is
        // switched off again at the end.
        m_missionTmp.SetActive(true);

        if (m_oldScrollPos == Vector3.one)
        {
            m_oldScrollPos = m_missionRoot.transform.localPosition;
        }

        // DestroyImmediate is needed here: Destroy is deferred to the end of the frame, so
        // childCount would not drop and this loop would never end.
        while (m_missionRoot.transform.childCount > 0)
        {
            Object.DestroyImmediate((m_missionRoot.transform.GetChild(0)).gameObject);
        }

        PlayerHeroData m_heroData = HeroSystemUI.HeroData;

        int cnt = Singleton<AchievementMgr>.Instance.LtShowAchievementData.Count;

        // Two passes over the list make this hero's completed entries become children first, with
        // unfinished ones after; entries for other heroes are skipped in both.
        for (int i = 0; i < cnt; i++)
        {
            if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].iHeroTypeId != m_heroData.HeroID)
            {
                continue;
            }

            if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].iAchievementState == AchievementState.COMPLTET)
            {
                SetHeartMissionInfo(i);
            }

        }

        for (int i = 0; i < cnt; i++)
        {
            if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].iHeroTypeId != m_heroData.HeroID)
            {
                continue;
            }

            if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[i].iAchievementState != AchievementState.COMPLTET)
            {
                SetHeartMissionInfo(i);
            }
        }

        m_missionTmp.SetActive(false);
        // After rebuilding, the grid is told to relayout and the root returns to its captured
        // position with zero clip offset. Any SpringPanel is stopped so it does not pull the view
        // elsewhere.
        m_missionRoot.GetComponent<UIGrid>().repositionNow = true;
        m_missionRoot.transform.localPosition = m_oldScrollPos;
        m_missionRoot.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (m_missionRoot.GetComponent<SpringPanel>() != null)
        {
            m_missionRoot.GetComponent<SpringPanel>().enabled = false;
        }
    }

    public void InitGetInfo()
    {
        m_missionTmp.SetActive(true);

        if (m_oldScrollPos == Vector3.one)
        {
            m_oldScrollPos = m_missionRoot.transform.localPosition;
        }

        while (m_missionRoot.transform.childCount > 0)
        {
            Object.DestroyImmediate((m_missionRoot.transform.GetChild(0)).gameObject);
        }

        PlayerHeroData m_heroData = HeroSystemUI.HeroData;

        uint itemId = 0;
        // A hero id of zero reads the hero table row's item. Any other id reads the current rank
        // row, falling back to the rank below; for example, rank 5 with no row tries rank 4.
        if (m_heroData.HeroID == 0)
        {
            Table.Hero m_heroInfo = Logic.StaticData.KHeroTableInfo.Get((int)m_heroData.HeroID);
            if (null == m_heroInfo)
            {
                m_missionTmp.SetActive(false);
                return;
            }
            itemId = m_heroInfo.uUnlockItemID;
        }
        else
        {
            Table.HeroRank m_rankInfo = Logic.StaticData.KHeroRankTableInfo.Get((int)m_heroData.HeroID, m_heroData.Rank);
            if (null == m_rankInfo)
            {
                m_rankInfo = Logic.StaticData.KHeroRankTableInfo.Get((int)m_heroData.HeroID, m_heroData.Rank - 1);
                if (null == m_rankInfo)
                {
                    m_missionTmp.SetActive(false);
                    return;
                }
            }
            itemId = m_rankInfo.uCostItemID;
        }

        List<Table.Itemdetaildesc> detailList = Client.ItemDataManager.GetDetailfromUid(itemId);
        // No detail rows for the item leaves the list empty. The template is switched off before
        // each early return.
        if (null == detailList || detailList.Count <= 0)
        {
            m_missionTmp.SetActive(false);
            return;
        }
        for (int i = 0; i < detailList.Count; i++)
        {
            Table.Itemdetaildesc detail = detailList[i];
            // Only chapter sources become rows.
            if (detail.uType != (uint)SourceType.SourceType_Chapter)
            {
                continue;
            }

			GameObject m_obj = Object.Instantiate(m_missionTmp) as GameObject;
			m_obj.transform.parent = m_missionRoot.transform;
			m_obj.transform.localScale = Vector3.one;
			m_obj.transform.FindChild("SpriteLeft").GetComponent<UISprite>().spriteName = detail.acUseIcon;
			m_obj.transform.FindChild("LabelUp").GetComponent<UILabel>().enabled = false;
			m_obj.transform.FindChild("LabelDown").GetComponent<UILabel>().enabled = false;
			m_obj.transform.FindChild("LabelMid").GetComponent<UILabel>().text = detail.acDesc;
			// The link id falls back to the barrier id when uLinkID is zero.
			m_obj.GetComponent<HeartMissionGo>().SetsLink(detail.sUseLink, detail.uLinkID > 0 ? (int)detail.uLinkID : (int)detail.uBarrierID, false, 0);
        }

        m_missionTmp.SetActive(false);
        m_missionRoot.GetComponent<UIGrid>().repositionNow = true;
        m_missionRoot.transform.localPosition = m_oldScrollPos;
        m_missionRoot.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        if (m_missionRoot.GetComponent<SpringPanel>() != null)
        {
            m_missionRoot.GetComponent<SpringPanel>().enabled = false;
        }
    }
}
