/*
 * Handles friend-related server messages by copying protocol data into the shared
 * Client.FriendsData lists and then refreshing whatever UI is open. Each handler updates the data
 * first. Only then does it check, through UISystem.IsUIExist and the buddy panel's current tab and
 * mode, whether to rebuild cards, re-sort friends, or just raise new-item flags through
 * SetBuddySign. OnDeleteFriend and OnFriendAddNotice end by requesting the friend list again. The
 * reply reaches OnQueryFriend, which rebuilds FriendList from scratch.
 */
using UnityEngine;
using Client;

public class BuddySystemNetwork : Singleton<BuddySystemNetwork>
{ 
    public void OnFriendState(Protocol.SeSC_FriendStateNtf data)
    {
        // Every entry with the matching ID is updated, so duplicates all get the new state; the
        // list is re-sorted only while the panel shows the friend tab.
        for (int i = 0; i < Client.FriendsData.FriendList.Count; i++)
        {
            if (Client.FriendsData.FriendList[i].uAccountID == data.kPlayers.uAccountID  )
            {
                if (Client.FriendsData.FriendList[i].iState != data.kPlayers.iState)
                {
                    Client.FriendsData.FriendList[i].iState = data.kPlayers.iState;
                }
            } 
        }

        if (UISystem.IsUIExist<BuddySystemUI>() && Enum_Buddy_Type.Friends == UISystem.GetUI<BuddySystemUI>().GetBuddyType() && Enum_Friend_Type.GameFriendOrReceive == UISystem.GetUI<BuddySystemUI>().GetFriendType())
        {
            UISystem.GetUI<BuddySystemUI>().SortFriendByState();
        }
    }

    public void OnQueryPlayer(Protocol.SeSC_QueryPlayerInfo data)
    {
        // Each result goes both into the search list and, as check info, into the chat data, once
        // per player in the reply.
        for (int i = 0; i < data.iPlayerCnt; i++)
        {
            Protocol.SePlayerBriefInfo temp = data.kPlayers[i];
            Client.FriendInfo newfriend = new Client.FriendInfo();
            newfriend.uAccountID = temp.uAccountID;
            newfriend.acPlayerName = temp.acPlayerName;
            newfriend.iState = 1;
            Client.FriendsData.AddSearchList(newfriend);

            Client.CheckPlayerInfo CheckInfo;
            CheckInfo.uAccountID = temp.uAccountID;
            CheckInfo.uHeadID = temp.uHeadID;
            CheckInfo.acPlayerName = temp.acPlayerName;
            CheckInfo.iExp = temp.iExp;
            CheckInfo.iLevel = temp.iLevel;
            Client.ChatData.SetCheckPlayerInfo(CheckInfo);
        }

        // One reply serves both search and inspect: the panel's click type decides whether cards
        // are rebuilt or its info window opens, while an open chat window opens its own info
        // window either way.
        if (UISystem.IsUIExist<BuddySystemUI>() && Enum_SearchOrCheck.Search == UISystem.GetUI<BuddySystemUI>().GetClickType())
        {
            UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.SearchList, Enum_Buddy_Type.SearchFriend, 0, 10);
        }

        if (UISystem.IsUIExist<UIChat>())
        {
            UISystem.GetUI<UIChat>().OpPlayerInfomationWnd();
        }

        if (UISystem.IsUIExist<BuddySystemUI>() && Enum_SearchOrCheck.Check == UISystem.GetUI<BuddySystemUI>().GetClickType())
        {
            UISystem.GetUI<BuddySystemUI>().OpPlayerInfomationWnd();    
        }
    }

    public void OnDeleteFriend(Protocol.SeSC_FriendDeleteNtf data)
    {
        // The success tip shows only when uIsActive is 1; the friend list is requested again in
        // every case.
        if (data.uIsActive == 1)
        {
            TextTip.Instance.ShowTextTips("删除成功");
        }
        NetSend.Instance.SendQueryFriend();
    }








	public void OnFriendAddReject(Protocol.SeSC_FriendAddRejectNtf data)
	{
		Client.FriendInfo newfriend = new Client.FriendInfo();
		newfriend.uAccountID = data.uAccountID;
		newfriend.acPlayerName = data.acPlayerName;
		newfriend.iState = 1;

		int index = Client.FriendsData.CheckSendApplyList(data.uAccountID);

		// The sent list is indexed only when CheckSendApplyList returns something other than 1000;
		// the new-send flag is raised either way.
		if (1000 != index)
		{
			Client.FriendsData.SendApplyList[index].m_CurrentAddState = Client.Enum_AddFriend_State.DisAgre;
		}
		Client.FriendsData.HasNewSend = true;

		if (UISystem.IsUIExist<PlayerDateUI>())
		{
			TextTip.Instance.ShowTextTips("玩家" + data.acPlayerName + "拒绝了您的添加请求");
		}

		if (UISystem.IsUIExist<BuddySystemUI>() && Enum_Buddy_Type.Add == UISystem.GetUI<BuddySystemUI>().GetBuddyType() && Enum_Friend_Type.QQFriendOrSend == UISystem.GetUI<BuddySystemUI>().GetFriendType())
		{
			// When the sent-request tab is already on screen, the flag is cleared at once because
			// the rebuilt cards show the change.
			Client.FriendsData.HasNewSend = false;
			UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.SendApplyList, Enum_Buddy_Type.Add, 0, 10);
		}

		SetBuddySign();
	}

    private void SetBuddySign()
    {
        // Outside the panel the town UI shows the sign; with the panel open, the panel updates its
        // own.
        if (null!= UISystem.GetUI<TownUI>() && !UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<TownUI>().SetSignVisiable();
        }

        if (UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<BuddySystemUI>().SetSign();
        }
    }

	public void OnFriendAddNotice(Protocol.SeSC_FriendAddNtf data)
	{
		Client.FriendInfo newfriend = new Client.FriendInfo();
		newfriend.uAccountID = data.kPlayers.uAccountID;
		newfriend.acPlayerName = data.kPlayers.acPlayerName;
		newfriend.iState = 1;

		int index =Client.FriendsData.CheckSendApplyList(data.kPlayers.uAccountID);

		if (1000 != index)
		{
			// Only a Wait entry becomes Agree; entries in any other state are left as they are.
			if (Enum_AddFriend_State.Wait == Client.FriendsData.SendApplyList[index].m_CurrentAddState)
			{
				Client.FriendsData.SendApplyList[index].m_CurrentAddState = Client.Enum_AddFriend_State.Agree;
			}
			Client.FriendsData.HasNewSend = true;
		}

		if (UISystem.IsUIExist<PlayerDateUI>())
		{
			TextTip.Instance.ShowTextTips("添加成功");
		}

		if (UISystem.IsUIExist<BuddySystemUI>() && Enum_Buddy_Type.Add == UISystem.GetUI<BuddySystemUI>().GetBuddyType() && Enum_Friend_Type.QQFriendOrSend == UISystem.GetUI<BuddySystemUI>().GetFriendType())
		{
			Client.FriendsData.HasNewSend = false;
			UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.SendApplyList, Enum_Buddy_Type.Add, 0, 10);
		}

		SetBuddySign();

		// The friend list is requested again so that OnQueryFriend can refill FriendList from the
		// reply.
		NetSend.Instance.SendQueryFriend();
	}

	public void OnBeenAddRequest(Protocol.SeSC_AddFriendRequest data)
	{
		Client.FriendInfo newfriend = new Client.FriendInfo();
		newfriend.uAccountID = data.uAccountID;
		newfriend.acPlayerName = data.acPlayerName;
		newfriend.iState = 1;

		// A repeat request from an ID already in the received list is ignored, with no flag set
		// and no UI change.
		if (Client.FriendsData.ReceiveApplyList.Exists(delegate(Client.FriendInfo temp) { return temp.uAccountID == data.uAccountID; }))
		{
			return;
		}

		Client.FriendsData.ReceiveApplyList.Add(newfriend);
		Client.FriendsData.HasNewReceive = true;
		SetBuddySign();

		if (UISystem.IsUIExist<BuddySystemUI>() && Enum_Friend_Type.GameFriendOrReceive == UISystem.GetUI<BuddySystemUI>().GetFriendType() && Enum_Buddy_Type.Add == UISystem.GetUI<BuddySystemUI>().GetBuddyType())
		{
			Client.FriendsData.HasNewReceive = false;
			UISystem.GetUI<BuddySystemUI>().InitPlayerCard(Client.FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, 0, 10);
		} 		
	}
    
    public  void OnQueryFriend(Protocol.SeSC_FriendList info)
    {
        // Cleared and refilled, so FriendList holds exactly the reply's players; each of their IDs
        // is also passed to RemoveHasAdd.
        Client.FriendsData.FriendList.Clear();
        for (int i=0; i < info.iPlayerCnt; i++)
        {
            Client.FriendInfo temp = new Client.FriendInfo();
            temp.uAccountID = info.kPlayers[i].uAccountID; 
			temp.acPlayerName = info.kPlayers[i].acPlayerName;
            temp.iState = info.kPlayers[i].iState;
            Client.FriendsData.AddFriendList(temp);
			Client.FriendsData.RemoveHasAdd(temp.uAccountID);
        }

        Client.FriendsData.AddFriendNum(info.iPlayerCnt);

        if (UISystem.IsUIExist<BuddySystemUI>() && Enum_Buddy_Type.Friends == UISystem.GetUI<BuddySystemUI>().GetBuddyType() && Enum_Friend_Type.GameFriendOrReceive == UISystem.GetUI<BuddySystemUI>().GetFriendType())
        {
            UISystem.GetUI<BuddySystemUI>().SortFriendByState();
        }
    }

}
