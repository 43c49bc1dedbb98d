/*
 * Manages the invite popups: incoming challenge or team invites are shown as cloned popups stacked
 * in one spot, beside a panel for the player's own outgoing challenge. challengeList is the shared
 * state. A new invite from an account that already has a popup replaces it. Breath adds frame time
 * to each popup's TimeShow, and after 30 seconds declines the invite, destroys the popup and
 * restacks the rest. When the list ends empty after a Breath, the UI closes in one of two ways,
 * chosen by whether the UI camera was already blurred when Show ran.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPChallgeInviteUI : UIBase
{
    GameObject challenge = null;
    GameObject challengeSend = null;
    List<ChallengeInfo> challengeList = new List<ChallengeInfo>();
    float cancleChallengeTime = 0; //取消发送挑战时间
    UILabel challengeDes;
    UILabel btnLabel;
    UIButton m_CancelChallengeBtn;
    /// <summary>
    /// Records whether the UI camera was already blurred at Show time. JudgeClosePVPChallgeUI then
    /// uses Destroy when true and UISystem.DestroyUI when false.
    /// </summary>
    bool m_boldBlur = false;
    /// <summary>
    /// The target of the outgoing challenge, stored by OpenChallenge and sent with the cancel
    /// message.
    /// </summary>
    uint challengePlayerID = 0;

    public static string GetUIName_Impl()
    {
        return "PVPUI/PVPChallgeInviteUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    public override void Show()
    {
        if (CameraManager.Instance.goUICamera.camera.GetComponent<MobileBlur>().inBlur)
        {
            m_boldBlur = true;
        }
        else
        {
            m_boldBlur = false;
        }
        ShowBlur(); base.Show();
    }

    public List<ChallengeInfo> ChallengeInfoList
    {
        get { return challengeList; }
        set { challengeList = value; }
    }
    public override void Initialization()
    {
        Log.Debug("###################Enter PVPChallgeInviteUI");
        challenge = FindChild("challenge");
        challengeSend = FindChild("challengeBg");
        challengeDes = FindChild<UILabel>("challengeDes");
        btnLabel = FindChild<UILabel>("btnLabel");
        m_CancelChallengeBtn = FindChild<UIButton>("cancelBtn");
        UIEventListener.Get(m_CancelChallengeBtn.gameObject).onClick = CancelChallenge;

    }


    /// <summary>
    /// Drains the pending invites in Client.FriendsData.ChallengeInfo into popups. It first removes
    /// any popup from the same account, restacks after each one, and then empties the source list
    /// so the same invites are not shown twice.
    /// </summary>
    void InitChallengeList()
    {
        for (int i = 0; i < Client.FriendsData.ChallengeInfo.Count; i++)
        {
            RemoveSameChallenge((int)Client.FriendsData.ChallengeInfo[i].uAccountID);
            GameObject template = (GameObject.Instantiate(challenge) as GameObject);
            template.SetActive(true);
            template.transform.parent = challenge.transform.parent;
            template.transform.localPosition = challenge.transform.localPosition;
            template.transform.localScale = Vector3.one;
            ChallengeInfo temp = template.GetComponent<ChallengeInfo>();
            temp.TimeShow += Time.deltaTime;
            temp.Init(Client.FriendsData.ChallengeInfo[i]);
            challengeList.Add(temp);
            SetChallengeWndPosition();
        }
        Client.FriendsData.ChallengeInfo.Clear();
    }
    /// <summary>
    /// Hides the outgoing-challenge panel and replaces any popup from the same account. It clones
    /// the template at the template's position, restacks, and activates the new popup only after it
    /// is in place.
    /// </summary>
    public  void SetChallengeWnd(Client.PVPInviteInfo temp)
    {
        challengeSend.SetActive(false);
        RemoveSameChallenge((int)temp.uAccountID);

        GameObject curchallenge = (GameObject.Instantiate(challenge) as GameObject);
        curchallenge.transform.parent = challenge.transform.parent;
        curchallenge.transform.localPosition = challenge.transform.localPosition;
        curchallenge.transform.localScale = Vector3.one;
        ChallengeInfo  curtemp = curchallenge.GetComponent<ChallengeInfo>();
        curtemp.TimeShow += Time.deltaTime;
        curtemp.Init(temp);
        challengeList.Add(curtemp);
        SetChallengeWndPosition();
        curchallenge.SetActive(true);

    }

    public  void OpenChallenge(uint id)
    {
        challengePlayerID = id;
        SetLabelText("正在等待好友接受，请稍后...", "取消");

        SetChallengeWndVisiable(true);
    }

    public  void CancelChallenge(GameObject go)
    {
        SetChallengeWndVisiable(false);
        NetSend.Instance.SendChallengeCancel(challengePlayerID);
        cancleChallengeTime = 0;
        Hide();
    }

    /// <summary>
    /// Destroys popups whose uID (the sender account) equals id. Unlike RemoveChallengeWnd, this
    /// matches the account, not the challenge.
    /// </summary>
    void RemoveSameChallenge(int id)
    {
        for (int i = 0; i < challengeList.Count; i++)
        {
            if (challengeList[i].uID == id)
            {
                GameObject.DestroyImmediate(challengeList[i].gameObject);
                challengeList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Each later popup gets a panel depth below the one before it, minus its index. For example,
    /// depths 10, 9, 7 for three popups. Render queues drop by 10 per index from the first, for
    /// example 3000, 2990, 2980. Every popup is anchored with the same offsets to this UI, so they
    /// sit in one spot with earlier popups drawn over later ones.
    /// </summary>
    void SetChallengeWndPosition()
    {

        if (challengeList.Count != 0)
        {
            for (int i = 1; i < challengeList.Count; ++i)
            {
                Vector3 v3 = challengeList[0].transform.localPosition;
                int panelDepth = challengeList[i - 1].GetComponent<UIPanel>().depth;
                challengeList[i].GetComponent<UIPanel>().depth = panelDepth - i;

                if (challengeList[i].GetComponent<UIPanel>() != null)
                {
                    challengeList[i].GetComponent<UIPanel>().startingRenderQueue = challengeList[0].GetComponent<UIPanel>().startingRenderQueue - i * 10;
                }

                challengeList[i].m_Bg.SetAnchor(gameObject, -404, 96, 0, 306);
                challengeList[i].m_Bg.leftAnchor.relative = 1f;
                challengeList[i].m_Bg.topAnchor.relative = 0f;
            }
            challengeList[0].m_Bg.SetAnchor(gameObject, -404, 96, 0, 306);
            challengeList[0].m_Bg.leftAnchor.relative = 1f;
            challengeList[0].m_Bg.topAnchor.relative = 0f;
        } 
    }

    /// <summary>
    /// Matches on challengeID, the id of the invite itself, rather than the sender's uID.
    /// </summary>
    public void RemoveChallengeWnd(int challengeId)
    {
        for (int i = 0; i < challengeList.Count; i++)
        {
            ChallengeInfo s_challengeInfo = challengeList[i];
            if (s_challengeInfo.challengeID == challengeId)
            {
                GameObject.DestroyImmediate(challengeList[i].gameObject);
                challengeList.RemoveAt(i);
            }
        }
    }

    public  void SetLabelText(string text1, string text2)
    {
        challengeDes.text = text1;
        btnLabel.text = text2;
    }

    public  void SetChallengeWndVisiable(bool bShow)
    {
        challengeSend.SetActive(bShow);
    }

    /// <summary>
    /// Moves every popup's starting render queue by 10000, for example 3000 to 13000 when raising
    /// and back to 3000 when lowering.
    /// </summary>
    public void SetChallengeDepth(bool bUp)
    {
        for (int i = 0; i < challengeList.Count; ++i)
        {
            if (!bUp)
            {
                if (challengeList[i].GetComponent<UIPanel>() != null)
                {
                    challengeList[i].GetComponent<UIPanel>().startingRenderQueue = challengeList[i].GetComponent<UIPanel>().startingRenderQueue - 10000;
                }
            }
            else
            {
                if (challengeList[i].GetComponent<UIPanel>() != null)
                {
                    challengeList[i].GetComponent<UIPanel>().startingRenderQueue = challengeList[i].GetComponent<UIPanel>().startingRenderQueue + 10000;
                }
            }
        }
    }

    /// <summary>
    /// True when any current popup came from account ID.
    /// </summary>
    public bool  CheckSendChallengeID(uint ID)
    {
        for (int i = 0; i < challengeList.Count; i++)
        {
            if (challengeList[i].uID == ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// With no popups, the template is hidden and the method returns without closing the UI.
    /// Otherwise, a popup whose TimeShow passes 30 is declined: PK invites get a disagree message
    /// and other types get a team-invite answer of 0. It is then destroyed and the stack is
    /// restacked.
    /// </summary>
    public override void Breath()
    {
        base.Breath();

        if (challengeList.Count < 1)
        {
            challenge.SetActive(false);

            return;
        }

        for (int i = 0; i < challengeList.Count;i++)
        {
            challengeList[i].TimeShow += Time.deltaTime;
        }

        for (int i = 0; i < challengeList.Count; ++i)
        {
            if (challengeList[i].TimeShow > 30)
            {
                if (challengeList[i].m_pvpType == Enum_PVPTYPE._TPYE_PK)
                {
                    NetSend.Instance.SendDisAgreeChallenge(challengeList[i].challengeID);
                }
                else
                {
                    Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamInviteAgree(challengeList[i].challengeID, 0);
                }
                GameObject.DestroyImmediate(challengeList[i].gameObject);
                challengeList.RemoveAt(i);
                SetChallengeWndPosition();
            }
        }

        // Closing is checked only after expiries in this tick. A list that was already empty
        // returned early above.
        if (challengeList.Count == 0)
        {
            JudgeClosePVPChallgeUI();
        }
    }

    public void JudgeClosePVPChallgeUI()
    {
        if (challengeList.Count < 1)
        {
            if (m_boldBlur)
            {
                Destroy();
            }
            else
            {
                UISystem.DestroyUI<PVPChallgeInviteUI>();
            }
        }
    }
}
