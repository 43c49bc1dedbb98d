/*
 * Backs a mission entry with a go button and an optional detail button, both wired in Start.
 * SetsLink stores the target link, id and heart index that the click handlers read later, so it
 * must run before a click. The go handler either claims a completed achievement award, or checks
 * with TownUI, closes the hero system UI and dispatches the link as an event.
 */
using UnityEngine;

public class HeartMissionGo : MonoBehaviour
{
    public UIButton m_goButton;
    public UIButton m_detailButton;
    private int uID;
    private bool m_isHeart;
    private int m_heartId;
    private string sLink = string.Empty;
    void Start()
    {
        UIEventListener.Get(m_goButton.gameObject).onClick = GoSomeWhere;
        if (m_detailButton != null)
            UIEventListener.Get(m_detailButton.gameObject).onClick = ShowDetailInfo; 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetsLink(string link, int uid, bool isHeart, int heartId = 0)
    {
        m_heartId = heartId;
        m_isHeart = isHeart;
        sLink = link;
        uID = uid;
    }


    private void ShowDetailInfo(GameObject go)
    {
        if (!m_isHeart)
            return;
        HeroHeartMissionUI.instance.ShowHeartDetail(m_heartId);
    }

    void GoSomeWhere(GameObject go)
    {
        // The Count check keeps m_heartId in range: with heartId 2 the list needs at least three
        // entries, otherwise the award path is skipped and the link path runs.
        if (m_isHeart && Singleton<AchievementMgr>.Instance.LtShowAchievementData.Count > m_heartId)
        {
            if (Singleton<AchievementMgr>.Instance.LtShowAchievementData[m_heartId].iAchievementState == AchievementState.COMPLTET)
            {
                Singleton<Protocol.AchievementNetWork>.Instance.SendGetAchievementAward(Singleton<AchievementMgr>.Instance.LtShowAchievementData[m_heartId].uGloryID, Singleton<AchievementMgr>.Instance.LtShowAchievementData[m_heartId].iIndex);
                return;
            }
        }
        if (!UISystem.GetUI<TownUI>().CheckCanGoToUI(sLink))
        {
            return;
        }
        UISystem.DestroyUI<HeroSystemUI>();
        // A negative uID still closes the hero system UI but dispatches nothing.
        if (uID > 0)
        {
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, uID);
        }
        else if (uID == 0)
        {
            GameObject baseGameObj = null;
            EventDispatcher.DispatchEvent(UISystem.GetUI<TownUI>(), sLink, baseGameObj);
        }
    }
}
