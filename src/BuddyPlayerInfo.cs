/*
 * Drives one player card in the buddy panel. Init finds the card's child widgets by name, hooks
 * click handlers onto them, and caches the player's account ID and name. It then lays the card out
 * for one of three modes: friend, add request, or search result. Every click handler later acts on
 * that cached ID and name: PK starts a friend challenge, Agree and DisAgree answer a received
 * request and rebuild the request list, and AddFriend sends a request and records it in the
 * client-side sent list. Init must run before any handler fires, because the handlers and layout
 * methods use the fields it fills.
 */
using UnityEngine;

public class BuddyPlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Exposes the "state" child found in Init; it stays null until Init has run.
    /// </summary>
    public GameObject StateSign
    {
        get { return stateSign; }
    }

    private UISprite m_Icon = null;
    private UILabel m_Name = null;
    private UILabel m_Text = null;
    private UILabel m_Vip = null;
    private UISprite BG = null;
    private GameObject goPk = null;
    private GameObject goEnergy = null;
    private GameObject goFBg = null;
    private GameObject goABg = null;
    private GameObject add = null;
    private GameObject rightBg = null;
    private GameObject stateSign = null;

    private UIGrid cardGrid = null;
    private uint iID;
    private string playerName = string.Empty;
    private int iState = 1;

    /// <summary>
    /// Limits the "request sent" tip in AddFriend to the first successful send from this card;
    /// later sends from the same card still go out, just without the tip.
    /// </summary>
    private bool isFirst = true;

    public void Init(Client.FriendInfo temp, Enum_Buddy_Type type)
    {
        //UI init;
        m_Icon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Icon");
        // Clicking the icon opens the info window through OnClickIcon, but only when the layout
        // leaves the icon's collider enabled.
        UIEventListener.Get(m_Icon.gameObject).onClick = OnClickIcon;

        m_Name = UISystem.FindChildInGameObject<UILabel>(gameObject, "Name");
        m_Text = UISystem.FindChildInGameObject<UILabel>(gameObject, "Text");
        m_Vip = UISystem.FindChildInGameObject<UILabel>(gameObject, "Vip");
        rightBg = UISystem.FindChildInGameObject(gameObject, "rightBg");

        //PK
        goPk = UISystem.FindChildInGameObject(gameObject, "PK");
        UIEventListener.Get(goPk).onClick = PK;

        //体力.
        goEnergy = UISystem.FindChildInGameObject(gameObject, "Physical");
        UIEventListener.Get(goEnergy).onClick = SendEnergy;

        goFBg = UISystem.FindChildInGameObject(gameObject, "fBg");
        goABg = UISystem.FindChildInGameObject(gameObject, "aBg");
      
        //add
        add = UISystem.FindChildInGameObject(gameObject, "add");
        UIEventListener.Get(add).onClick = AddFriend;

        // Looked up by the same child name as rightBg, so BG's position and SetBgPosition both aim
        // at the "rightBg" child.
        BG = UISystem.FindChildInGameObject<UISprite>(gameObject, "rightBg");

        stateSign = UISystem.FindChildInGameObject(gameObject, "state");
        UIEventListener.Get(stateSign).onClick = OnClickplayer;

        //Agree;
        GameObject agree = UISystem.FindChildInGameObject(gameObject, "Agree");
        UIEventListener.Get(agree).onClick = AgreeAdd;
        agree = UISystem.FindChildInGameObject(gameObject, "DisAgree");
        UIEventListener.Get(agree).onClick = DisAgreeAdd;

        cardGrid = transform.parent.GetComponentInChildren<UIGrid>();

        iID = temp.uAccountID;
        playerName = temp.acPlayerName;

        // Layout runs first, so the state sign below is set from iState in every mode, not just
        // for friends.
        InitInfo(temp,type);

        // An iState of 0 shows the state sign; clicking it only shows a "not online" tip
        // (OnClickplayer).
        if (temp.iState == 0)
        {
            stateSign.SetActive(true);
        }
        else
        {
            stateSign.SetActive(false);
        }
    }

    private void InitInfo(Client.FriendInfo temp, Enum_Buddy_Type type)
    {
        // SearchUnion, Near and any other value do no layout at all, leaving the card as the
        // prefab shows it.
        switch (type)
        {
            case Enum_Buddy_Type.Friends:
                InitGameFriend(temp);
                break;
            case Enum_Buddy_Type.Add:
                // Add mode is split by the panel's current tab into received or sent requests; any
                // other tab leaves the card without layout.
                if (UISystem.GetUI<BuddySystemUI>().GetFriendType() == Enum_Friend_Type.GameFriendOrReceive)
                {
                    InitSendOrReceiveApply(temp, Enum_Friend_Type.GameFriendOrReceive);
                }
                else if (UISystem.GetUI<BuddySystemUI>().GetFriendType() == Enum_Friend_Type.QQFriendOrSend)
                {
                    InitSendOrReceiveApply(temp, Enum_Friend_Type.QQFriendOrSend);
                }
                break;
            case Enum_Buddy_Type.SearchFriend:
                InitQueryFriend(temp);
                break;
            case Enum_Buddy_Type.SearchUnion:
                break;
            case Enum_Buddy_Type.Near:
                break;
            default:
                break;
        }
    }

    private void InitGameFriend(Client.FriendInfo temp)
    {
        // Each layout sets BG's x (-30 friend, 0 request, 30 search) and toggles the same group of
        // widgets, so a card's look depends only on the last layout applied.
        BG.transform.localPosition = new Vector3(-30, -19, 0);
        m_Vip.gameObject.SetActive(true);
        goFBg.SetActive(true);
        goABg.SetActive(false);
        add.SetActive(false);
        m_Text.gameObject.SetActive(false);
        SetName(temp.acPlayerName);
        // Only friend cards keep the icon collider on, so only a friend's icon opens the info
        // window.
        SetIconBoxCollider(true);
    }

    private void InitSendOrReceiveApply(Client.FriendInfo temp, Enum_Friend_Type type)
    {
        BG.transform.localPosition = new Vector3(0, -19, 0);
        m_Vip.gameObject.SetActive(false);
        goFBg.SetActive(false);
        add.SetActive(false);
        m_Text.gameObject.SetActive(true);
        // Besides the icon's own collider (turned off by SetIconBoxCollider below), the collider
        // on the icon's parent is also disabled for request cards.
        m_Icon.transform.parent.GetComponent<BoxCollider>().enabled = false;
        SetName(temp.acPlayerName);
        SetIconBoxCollider(false);

        // Received requests pass type 0 so the text shrinks to fit; sent requests pass 1 so the
        // label grows with the text.
        if (type == Enum_Friend_Type.GameFriendOrReceive)
        {
            goABg.SetActive(true);
            SetText("[009694]请求将您添加为好友，是否同意?", 0);
        }
        else if (type == Enum_Friend_Type.QQFriendOrSend)
        {
            goABg.SetActive(false);
            // Sent-request cards then move rightBg to x 88, after BG was set to x 0 above.
            SetBgPosition();
            // Wait and Agree each get their own text; any other state, including DisAgre, shows
            // the rejection text.
            if (temp.m_CurrentAddState == Client.Enum_AddFriend_State.Wait)
            {
                SetText("[009694]请求已发出，等待对方同意", 1);
            }
            else if (temp.m_CurrentAddState == Client.Enum_AddFriend_State.Agree)
            {
                SetText("[5d00d0]同意了您的添加请求", 1);
            }
            else
            {
                SetText("[FF0000]拒绝了您的添加请求", 1);
            }
        }
    }

    private void InitQueryFriend(Client.FriendInfo temp)
    {
        BG.transform.localPosition = new Vector3(30, -19, 0);
        m_Vip.gameObject.SetActive(true);
        add.SetActive(true);
        goFBg.SetActive(false);
        goABg.SetActive(false);
        m_Text.gameObject.SetActive(false);
        SetName(temp.acPlayerName);
        SetIconBoxCollider(false);
    }

    private void PK(GameObject go)
    {
        // The target counts as someone else only if both the account ID and the name differ from
        // the local character's, so a match on either one is treated as self.
        if (iID != Singleton<CharacterDataMgr>.Instance.GetAccountID() && playerName != Singleton<CharacterDataMgr>.Instance.GetName())
        {
			//如果切换到其他地图，则不能PK 或切磋
			if (!PvpMatchMgr.Instance.JudgeCanEnter(PvpMatchMgr.TipsType.FRIENDPK))
			{
				return;
			}
            
            // Refuses when the challenge UI already holds an incoming challenge from this ID.
            if (UISystem.GetUI<PVPChallgeInviteUI>().CheckSendChallengeID(iID))
            {
                TextTip.Instance.ShowTextTips("该好友正向你发起挑战，不能重复发送");
                return;
            }
            // The target ID and the shared challenge state are set before the panel's selection
            // object is shown.
            Client.FriendsData.SendChallengePlayerID = iID;
            Singleton<ClientMain>.Instance.ChallengeType = Enum_Challenge.Send;
            Singleton<ClientMain>.Instance.IsChallenge = true;
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_FRIENDCHALLENGE;
            UISystem.GetUI<BuddySystemUI>().PKSelectGo.gameObject.SetActive(true);
        }
        else
        {
            // The self-challenge tip appears only while the buddy panel exists.
            if(null!=UISystem.GetUI<BuddySystemUI>())
            {
                TextTip.Instance.ShowTextTips("不能向自己发起挑战");
            }
        }
    }

    public void SetSelectInfoActive(bool bActive)
    {
        // Toggles the panel-wide selection object, not anything on this card.
        UISystem.GetUI<BuddySystemUI>().PKSelectGo.gameObject.SetActive(bActive);
    }

    private void SendEnergy(GameObject go)
    {
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    private void AgreeAdd(GameObject go)
    {
        // Sends 1 to accept, removes this ID from the received list, and then rebuilds the request
        // cards from that list with arguments 0 and 10.
        NetSend.Instance.SendAddFriendResponse(iID, 1);

        Client.FriendsData.ClearHasAddList(Client.FriendsData.ReceiveApplyList,iID);

        UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, 0, 10);
    }

    private void DisAgreeAdd(GameObject go)
    {
        // Same as AgreeAdd, except that it sends 0 to refuse.
        NetSend.Instance.SendAddFriendResponse(iID, 0);

        Client.FriendsData.ClearHasAddList(Client.FriendsData.ReceiveApplyList, iID);

        UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, 0, 10);

    }

    private void AddFriend(GameObject go)
    {
        // Adding stops once the friend count reaches FRIENDUPPERNUM; with a limit of 50, a count
        // of 49 passes and a count of 50 is refused.
        if (Client.FriendsData.GetFriendNum() > Client.FriendsData.FRIENDUPPERNUM - 1)
        {
            TextTip.Instance.ShowTextTips("达到好友上限，不能再添加好友了");
            return;
        }
        if (iID != Singleton<CharacterDataMgr>.Instance.GetAccountID() && playerName != Singleton<CharacterDataMgr>.Instance.GetName())
        {
            // index is only read in the DisAgre branch, which runs after CheckSendList has
            // reported this ID as already sent.
            int index = Client.FriendsData.CheckSendApplyList(iID);

            if (Client.FriendsData.CheckExistList(iID))
            {
				TextTip.Instance.ShowTextTips("已经是好友了");
				return;
			} 
			// Not yet sent: send the request and record a Wait entry, so network notices and later
			// cards treat it as pending.
			if (!Client.FriendsData.CheckSendList(iID))
			{
				NetSend.Instance.SendAddFriendByID(iID);
				Client.FriendInfo temp = new Client.FriendInfo();
				temp.uAccountID = iID;
				temp.acPlayerName= playerName;
				temp.iState = 1;
				temp.m_CurrentAddState = Client.Enum_AddFriend_State.Wait;
				Client.FriendsData.AddSendApplyList(temp);
				// HasNewSend together with SetSign flags the sent-request tab for attention.
				Client.FriendsData.HasNewSend = true;
				UISystem.GetUI<BuddySystemUI>().SetSign();
				if (isFirst)
				{
					isFirst = false;
					TextTip.Instance.ShowTextTips("好友请求已发送");
				}
			}
			else if (Client.FriendsData.SendApplyList[index].m_CurrentAddState == Client.Enum_AddFriend_State.DisAgre)
			{
				Client.FriendsData.SendApplyList.RemoveAt(index);
				NetSend.Instance.SendAddFriendByID(iID);
				Client.FriendInfo temp = new Client.FriendInfo();
				temp.uAccountID = iID;
				temp.acPlayerName= playerName;
				temp.iState = 1;
				temp.m_CurrentAddState = Client.Enum_AddFriend_State.Wait;
				Client.FriendsData.AddSendApplyList(temp);
				Client.FriendsData.HasNewSend = true;
				UISystem.GetUI<BuddySystemUI>().SetSign();
				if (isFirst)
				{
					isFirst = false;
					TextTip.Instance.ShowTextTips("好友请求已发送");
				}
			}
			else
			{
				// Pending or agreed entries end here without resending.
				TextTip.Instance.ShowTextTips("已经在申请列表中了");
			}	
        }
        else
        {
            TextTip.Instance.ShowTextTips("你不能加自己为好友！");
        }    
    }

    private void SetIconBoxCollider(bool bShow)
    {
        if (m_Icon.GetComponent<BoxCollider>() != null)
        {
            m_Icon.GetComponent<BoxCollider>().enabled = bShow;    
        }
        
    }

    private void OnClickIcon(GameObject go)//打开查看信息
    {
        // Passes the icon object along with the ID and name cached in Init.
        UISystem.GetUI<BuddySystemUI>().OpenNextWnd(m_Icon.gameObject, iID, playerName);
    }

    private void OnClickplayer(GameObject go)
    {
        TextTip.Instance.ShowTextTips("当前好友不在线！");
    }




    public void SetBgPosition()
    {
        rightBg.transform.localPosition = new Vector3(88, -19, 0);
    }
    //Set Icon
    public void SetIcon(string spName)
    {
        if (null != m_Icon)
        {
            m_Icon.spriteName = spName;
        }
    }

    //Set Name
    public void SetName(string name)
    {
        if (null != m_Name)
        {
            m_Name.text = name;
        }
    }

    //Set Vip
    public void SetVip(string vip)
    {
        if (null != m_Vip)
        {
            m_Vip.text = vip;
        }
    }

    /// <summary>
    /// Type 0 shrinks the text to the label's bounds; any other value lets the label resize to fit
    /// the text.
    /// </summary>
    public void SetText(string text,int type)
    {
        if (null != m_Text)
        {
            m_Text.text = text;
            if (0 == type)
            {
                m_Text.overflowMethod = UILabel.Overflow.ShrinkContent;
            }
            else
            {
                m_Text.overflowMethod = UILabel.Overflow.ResizeFreely;
            }
        }
    }
}
