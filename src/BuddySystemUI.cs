/*
 * Runs the friends window. A five-tab bar picks friends, friend applications, player search or two
 * placeholder tabs, and a two-button sub-bar picks which list the tab shows. Player cards are
 * cloned from FriendsData lists one page at a time, and dragging to the end of the scroll view
 * appends the next page. Clicking a card opens a tweened popup whose stored id and name feed the
 * more-info, message and delete actions. The window also hosts the friend PK panel;
 * BuddySystemChooseListHandler sends unit choices back here, and ChallengeInfo turns an invite row
 * into agree or decline requests.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Client;
using Protocol;
using Logic;
using static Logic.StaticData;
public class BuddySystemUI : UIBase
{
    /// <summary>
    /// Page size: how many player cards are built per call and per drag to the end of the list.
    /// </summary>
    private const int UPdateNum = 10;

    // Button
    private GameObject m_Back_go;

    // Button
    private UIButton m_Close_btn;

    // Top Query            
    private GameObject goSearcch;


    private UIInput m_Input;
    private UILabel m_IDLabel;
    private GameObject goTop;
    private UILabel friendNum;

    private GameObject dragScroll;
    /// <summary>
    /// Hidden template that every player card is cloned from; it stays inactive, so only the clones
    /// are visible.
    /// </summary>
    private GameObject playerCardTemp;
    private UIGrid cardGrid;
    /// <summary>
    /// Kept inactive and passed to cardGrid.RemoveAllChild each time a page is built.
    /// </summary>
    private GameObject m_Root;


    // info Body
    private GameObject goInfo;

    public static string GetUIName_Impl()
    {
        return "TownUI/BuddySystemUI";
    }

    /// <summary>
    /// The five main tabs Btn0 to Btn4, in CurrentId order.
    /// </summary>
    List<UIToggle> toggleList = new List<UIToggle>();
    /// <summary>
    /// The sub-tabs bottomBtn0 and bottomBtn1; BtnInfoLab holds their captions infoLab0 and
    /// infoLab1.
    /// </summary>
    List<UIToggle> topToggleList = new List<UIToggle>();
    List<UILabel> BtnInfoLab = new List<UILabel>(); 

    /// <summary>
    /// Starts at None, so the first main tab switched on always differs from it and gets handled.
    /// </summary>
    private Enum_Buddy_Type m_CurrentBuddyType = Enum_Buddy_Type.None;
    /// <summary>
    /// Which sub-list the current tab shows; its numeric value is the active sub-tab's CurrentId.
    /// </summary>
    private Enum_Friend_Type m_CurrentFriendType;
    /// <summary>
    /// Records whether the latest by-name player query came from the search box or from the popup's
    /// more-info button; GetClickType returns it.
    /// </summary>
    private Enum_SearchOrCheck m_CurrentClickType;
    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    /// <summary>
    /// Red marks for new applications: btn1Sign on the main tab, receiveSign and sendSign on the
    /// two sub-tabs; all three start hidden.
    /// </summary>
    private GameObject btn1Sign;
    private GameObject receiveSign;
    private GameObject sendSign;

    /// <summary>
    /// Finds every widget, wires the click and toggle handlers, sets up the PK panel's unit setup
    /// and the new-application sign, and only then asks the server for the friend list.
    /// </summary>
    public override void Initialization()
    {
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_FRIENDCHALLENGE;

        m_Btn_SharmArm = UISystem.FindChild<UIButton>(gameObject, "Btn_SharmArm");
        UIEventListener.Get(m_Btn_SharmArm.gameObject).onClick = ShareArm;
        goSearcch = FindChild("Go_Search");
        m_Input = FindChild<UIInput>("Input");
        m_IDLabel = FindChild<UILabel>("IDlabel");

        GameObject go = FindChild("search");
        UIEventListener.Get(go).onClick = SearchFriend;
        go.AddComponent<AudioUIPlay>();
        go.GetComponent<AudioUIPlay>().AddClip("UISound/BigButton");
        goTop = FindChild("top");
        friendNum = FindChild<UILabel>("friendsNum");

        playerCardTemp = FindChild("Player");
        playerCardTemp.SetActive(false);


        dragScroll = FindChild("DragArea");
        cardGrid = FindChild<UIGrid>("Grid");
        m_Root = FindChild("Root");
        m_Root.SetActive(false);


        goInfo = FindChild("info");
        UIEventListener.Get(goInfo).onClick = CloseNextWnd;

        btn1Sign = FindChild("btn1Sign");
        btn1Sign.SetActive(false);
        receiveSign = FindChild("receiveSign");
        receiveSign.SetActive(false);
        sendSign = FindChild("sendSign");
        sendSign.SetActive(false);


        CheckplayerInfo = FindChild<PlayerInfomation>("PlayerInfo");
        CheckplayerInfo.gameObject.SetActive(false);



            // SetUnitInfoUI is opened and placed inside the PK panel in FriendPK mode, with its
            // choose list moved to a fixed position.
            m_PKSelectMianban = FindChild("PKSelectMianban");
            UISystem.ShowUI<SetUnitInfoUI>();
            UISystem.GetUI<SetUnitInfoUI>().Init(new Vector3(0,-25,0),Vector3.one,m_PKSelectMianban, SetUnitInfoUI.HandlerType.FriendPK);
            UISystem.GetUI<SetUnitInfoUI>().SetHeroOrMaigcChooseListPos(new Vector3(27,-282,0));

        m_StartPK = FindChild<UIButton>("StartPK");
        // StartPK is null-checked before wiring, but CancelBtn is not, so the prefab must contain
        // CancelBtn.
        if (m_StartPK != null)
        {
            UIEventListener.Get(m_StartPK.gameObject).onClick = StartPK;
        }
        m_CancelBtn = FindChild<UIButton>("CancelBtn");
        UIEventListener.Get(m_CancelBtn.gameObject).onClick = CancelPK;

        for (int i = 0; i <= 4; i++)
        {
            UIToggle toggle = FindChild<UIToggle>("Btn" + i);
            toggle.gameObject.AddComponent<AudioUIPlay>();
            toggle.gameObject.GetComponent<AudioUIPlay>().AddClip("UISound/BigButton");
            // The loop index becomes CurrentId and is later cast straight to Enum_Buddy_Type, so
            // the order Btn0..Btn4 must match that enum's numeric values.
            toggle.CurrentId = i;
            toggleList.Add(toggle);
            EventDelegate.Add(toggle.onChange, OnChangeToggle);
        }
        for (int i = 0; i <= 1; i++)
        {
            UIToggle toggle = FindChild<UIToggle>("bottomBtn" + i);
            // Cast to Enum_Friend_Type in OnChangBottomToggle, so indexes 0 and 1 must match that
            // enum's values.
            toggle.CurrentId = i;
            topToggleList.Add(toggle);
            EventDelegate.Add(toggle.onChange, OnChangBottomToggle);

            UILabel lab = FindChild<UILabel>("infoLab" + i);
            BtnInfoLab.Add(lab);
        }


        go = FindChild("moreBtn");
        UIEventListener.Get(go).onClick = OnClickPlayerMoreInfo;


        go = FindChild("unionBtn");
        UIEventListener.Get(go).onClick = OnClickSendMessage;


        go = FindChild("deleteBtn");
        UIEventListener.Get(go).onClick = OnClickDeleteFriend;

        go = FindChild("sureBtn");
        UIEventListener.Get(go).onClick = OnClickSure;

        go = FindChild("cancleBtn");
        UIEventListener.Get(go).onClick = OnClickCancle;

        // The delete confirmation dialog stays hidden until delete is chosen in the popup.
        goDeleteWnd = FindChild("delete");
        goDeleteWnd.SetActive(false);
        deleteDes = FindChild<UILabel>("deleteDes");


        m_Back_go = FindChild("MaskingBG");
        m_Close_btn = FindChild<UIButton>("Btn_Close");
        m_Close_btn.ButtonSound = "UISound/Close";

        // Both the close button and the masking background close the window.
        UIEventListener.Get(m_Close_btn.gameObject).onClick = CloseWin;
        UIEventListener.Get(m_Back_go).onClick = CloseWin;

        m_BuddyScrollview = UISystem.FindChild<UIScrollView>(this.gameObject, "DragArea/scrollView");
        // Finishing a drag runs UpdateDragOn, which appends the next page when the view is at its
        // end.
        m_BuddyScrollview.onDragFinished = UpdateDragOn;
        // Set before the request so the mark reflects flags FriendsData already holds.
        SetTopSignVisiable();
        NetSend.Instance.SendQueryFriend();
    }

    private UILabel deleteDes;
    private GameObject goDeleteWnd;
    private uint iID;
    private string friendName = string.Empty;

    private int TempPlayerCount = 0;
    private int m_CurrentTotal = 0;
    PlayerInfomation CheckplayerInfo;
    private UIScrollView m_BuddyScrollview;
    int onLineFriend = 0;

    /// <summary>
    /// Appends a page only when the view is at its last item and fewer cards are built than the
    /// list holds. With 23 friends, the first page builds 0..9 and drags then build 10..19 and
    /// 20..22, the end being clamped. After that TempPlayerCount equals m_CurrentTotal, so further
    /// drags do nothing.
    /// </summary>
    void UpdateDragOn()
    {
        if (m_BuddyScrollview.isLastVIew && TempPlayerCount < m_CurrentTotal)
        {
            if (m_CurrentBuddyType == Enum_Buddy_Type.Friends)
            {
                InitPlayerCard(FriendListTemp, Enum_Buddy_Type.Friends, TempPlayerCount, TempPlayerCount + UPdateNum);
            }
            else if (m_CurrentBuddyType == Enum_Buddy_Type.Add)
            {
                // On the Add tab, the QQFriendOrSend sub-tab pages the sent list; otherwise the
                // received list is paged.
                InitPlayerCard(m_CurrentFriendType == Enum_Friend_Type.QQFriendOrSend ? FriendsData.SendApplyList : FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, TempPlayerCount, TempPlayerCount + UPdateNum);
            }
        }
    }
    //分享兵种武器
    void ShareArm(GameObject go)
    {
        UISystem.ShowUI<ShareArmsUI>();
    }

    //PK的面板
    private UIButton m_StartPK;
    private UIButton m_CancelBtn;

    private GameObject m_PKSelectMianban;
    private UIButton m_Btn_SharmArm;
    /// <summary>
    /// Lets other windows show the PK panel after they open this UI.
    /// </summary>
    public GameObject PKSelectGo
    {
        get
        {
            return m_PKSelectMianban;
        }
    }
    //开始PK
    private void StartPK(GameObject go)
    {
        // ChallengeType tells whether this player issues a challenge (Send) or answers one
        // (Receive).
        if (Singleton<ClientMain>.Instance.ChallengeType == Enum_Challenge.Send)
        {
            Singleton<ClientMain>.Instance.IsChallenge = false;
          
            // Send role: the window is destroyed first; then the town's invite UI is shown and the
            // challenge goes to FriendsData.SendChallengePlayerID with fresh race data.
            UISystem.DestroyUI<BuddySystemUI>();
            UISystem.GetUI<TownUI>().ShowPVPchallageInvite(true);

            Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVP;
            NetSend.Instance.SendChallengeRequest(FriendsData.SendChallengePlayerID, Singleton<ClientMain>.Instance.PrepareClientRaceData());
            UISystem.GetUI<PVPChallgeInviteUI>().OpenChallenge(FriendsData.SendChallengePlayerID);
        }
        else if (Singleton<ClientMain>.Instance.ChallengeType == Enum_Challenge.Receive)
        {
            //判断兵种的个数是否达到上限

            if (Singleton<PVPMatchUIDataMgr>.Instance.SelectArmsList.Count == Singleton<ArmsDataMgr>.Instance.NeedCardNum)
            {
                Singleton<ClientMain>.Instance.IsChallenge = false;
             if (UISystem.IsUIExist<PVPChallgeInviteUI>())
                {
                    // Accepting one challenge declines every other pending one in the invite list
                    // and then empties that list before joining.
                    foreach (ChallengeInfo challenge in UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList)
                    {
                        if (challenge.challengeID != FriendsData.Challenge.uPVPID)
                        {
                            NetSend.Instance.SendDisAgreeChallenge(challenge.challengeID);
                        }
                    }
                    UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList.Clear();
                }
                // Town and game state switch to friend challenge and PVP before the join request
                // is sent and the window closes.
                Singleton<ClientMain>.Instance.ETownState = TownState.TS_FRIENDCHALLENGE;
                Singleton<ClientMain>.Instance.EGameState = GameState.GS_PVP;
                NetSend.Instance.SendChallengeJoin(FriendsData.Challenge.uPVPID, Singleton<ClientMain>.Instance.PrepareClientRaceData());
                UISystem.DestroyUI<BuddySystemUI>();
            }
            else
            {
                // Reached when the selected unit count differs from the required number; the tip
                // asks the player to fill the empty slots, and nothing is sent.
                TextTip.Instance.ShowTextTips("有空的槽位，请配满上阵兵种");
            }

        }
    }
    //取消PK
    private void CancelPK(GameObject go)
    {
        // The decline goes out for the stored challenge id in both roles, and IsChallenge is
        // cleared either way.
        NetSend.Instance.SendDisAgreeChallenge(FriendsData.Challenge.uPVPID);
        Singleton<ClientMain>.Instance.IsChallenge = false;
        // A receiver closes the window and drops that invite row, while a sender only hides the PK
        // panel and resets the town state.
        if (Singleton<ClientMain>.Instance.ChallengeType == Enum_Challenge.Receive)
        {
            UISystem.DestroyUI<BuddySystemUI>();
            if (UISystem.IsUIExist<PVPChallgeInviteUI>())
            {
                UISystem.GetUI<PVPChallgeInviteUI>().RemoveChallengeWnd((int)FriendsData.Challenge.uPVPID);
                UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeDepth(true);
            }
        }
        if (Singleton<ClientMain>.Instance.ChallengeType == Enum_Challenge.Send)
        {
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_NONE;
            m_PKSelectMianban.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// onChange fires when a tab turns off too; the value check ignores that case, and reselecting
    /// the current tab changes nothing.
    /// </summary>
    private void OnChangeToggle()
    {
        if (UIToggle.current.value == true)
        {
            if (m_CurrentBuddyType != (Enum_Buddy_Type)UIToggle.current.CurrentId)
            {
                m_CurrentBuddyType = (Enum_Buddy_Type)UIToggle.current.CurrentId;
                switch (m_CurrentBuddyType)
                {
                    case Enum_Buddy_Type.Friends:
                        ClearAllCard();
                        // On the Friends tab, the game-friend sub-list is sorted and shown, while
                        // the QQ sub-list builds no cards and only sets the count label to 0/0.
                        if (m_CurrentFriendType == Enum_Friend_Type.GameFriendOrReceive)
                        {
                            SortFriendByState();
                        }
                        else if (m_CurrentFriendType == Enum_Friend_Type.QQFriendOrSend)
                        {
                            SetFriendNumLabel(0, 0);
                        }
                        friendNum.gameObject.SetActive(true);
                        SetBtnVisiable(false);
                        SetBtnLab("游戏好友", "QQ好友");

                        // Turns on the first sub-tab and runs the sub-tab handler, then hides the
                        // second sub-tab, so only one sub-list is offered here.
                        topToggleList[0].value = true;

                        OnChangBottomToggle();
                        topToggleList[1].gameObject.SetActive(false);
                        break;
                    case Enum_Buddy_Type.Add:
                        ClearAllCard();
                        // Showing an application list clears its new flag, which
                        // SetTopSignUnVisiable reads at the end to hide the matching mark.
                        if (m_CurrentFriendType == Enum_Friend_Type.GameFriendOrReceive)
                        {
                            InitPlayerCard(FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, 0, UPdateNum);
                            FriendsData.HasNewReceive = false;
                        }
                        else if (m_CurrentFriendType == Enum_Friend_Type.QQFriendOrSend)
                        {
                            InitPlayerCard(FriendsData.SendApplyList, Enum_Buddy_Type.Add, 0, UPdateNum);
                            FriendsData.HasNewSend = false;
                        }
                        friendNum.gameObject.SetActive(false);
                        SetBtnVisiable(false);

                        topToggleList[1].gameObject.SetActive(true);

                        SetBtnLab("收到的申请", "发出的申请");
                        break;

                    case Enum_Buddy_Type.SearchFriend:
                        ClearAllCard();
                        // The search tab swaps the top bar for the search bar.
                        SetBtnVisiable(true);
                        InitSearchFriendWnd();
                        break;
                    case Enum_Buddy_Type.SearchUnion:
                        // These two tabs only clear the cards, hide both bars and show a
                        // not-yet-open tip.
                        InitSearchUnionWnd();
                        break;
                    case Enum_Buddy_Type.Near:
                        InitNearWnd();
                        break;
                    default:
                        break;
                }
                // Marks are refreshed after each switch because the new tab and the flags decide
                // which ones show.
                SetTopSignUnVisiable();
            }

        }

    }


    /// <summary>
    /// Works like OnChangeToggle but for the sub-tabs; which list is rebuilt depends on the active
    /// main tab.
    /// </summary>
    private void OnChangBottomToggle()
    {
        if (UIToggle.current.value == true)
        {
            if (m_CurrentFriendType != (Enum_Friend_Type)UIToggle.current.CurrentId)
            {
                m_CurrentFriendType = (Enum_Friend_Type)UIToggle.current.CurrentId;
                switch (m_CurrentFriendType)
                {
                    case Enum_Friend_Type.GameFriendOrReceive:
                        ClearAllCard();
                        if (m_CurrentBuddyType == Enum_Buddy_Type.Friends)
                        {
                            SortFriendByState();
                        }
                        else if (m_CurrentBuddyType == Enum_Buddy_Type.Add)
                        {
                            InitPlayerCard(FriendsData.ReceiveApplyList, Enum_Buddy_Type.Add, 0, UPdateNum);
                            FriendsData.HasNewReceive = false;
                        }
                        break;
                    case Enum_Friend_Type.QQFriendOrSend:
                        ClearAllCard();
                        if (m_CurrentBuddyType == Enum_Buddy_Type.Friends)
                        {
                            SetFriendNumLabel(0, 0);
                        }
                        else if (m_CurrentBuddyType == Enum_Buddy_Type.Add)
                        {
                            InitPlayerCard(FriendsData.SendApplyList, Enum_Buddy_Type.Add, 0, UPdateNum);
                            FriendsData.HasNewSend = false;
                        }
                        break;
                }
                SetTopSignUnVisiable();
            }

        }

    }

    public Enum_Friend_Type GetFriendType()
    {
        return m_CurrentFriendType;
    }
    public Enum_Buddy_Type GetBuddyType()
    {
        return m_CurrentBuddyType;
    }

    /// <summary>
    /// Recomputes all marks from the current flags, for use when FriendsData changes while the
    /// window is open.
    /// </summary>
    public void SetSign()
    {
        SetTopSignVisiable();
        SetTopSignUnVisiable();
    }


    /// <summary>
    /// btn1Sign shows for any new sent application, or for a new received one unless the Add tab is
    /// open; for example, HasNewReceive true with HasNewSend false on the Add tab leaves it hidden.
    /// </summary>
    private void SetTopSignVisiable()
    {
        if ((m_CurrentBuddyType != Enum_Buddy_Type.Add && FriendsData.HasNewReceive) || FriendsData.HasNewSend)
            btn1Sign.SetActive(true);
        else
            btn1Sign.SetActive(false);
    }

    /// <summary>
    /// On the Add tab the main mark is hidden, and each sub-tab mark shows only if its list has
    /// news and is not the one being viewed; other tabs fall back to SetTopSignVisiable.
    /// </summary>
    private void SetTopSignUnVisiable()
    {
        if (m_CurrentBuddyType == Enum_Buddy_Type.Add)
        {
            btn1Sign.SetActive(false);
            if (m_CurrentFriendType != Enum_Friend_Type.GameFriendOrReceive && FriendsData.HasNewReceive)
                receiveSign.SetActive(true);
            else
                receiveSign.SetActive(false);
            if (m_CurrentFriendType != Enum_Friend_Type.QQFriendOrSend && FriendsData.HasNewSend)
                sendSign.SetActive(true);
            else
                sendSign.SetActive(false);
        }
        else
        {
            SetTopSignVisiable();
        }
    }

    /// <summary>
    /// FriendListTemp is the sorted copy that paging reads; cardList holds the built cards in
    /// order, and its count is TempPlayerCount.
    /// </summary>
    List<FriendInfo> FriendListTemp = new List<FriendInfo>();
    List<BuddyPlayerInfo> cardList = new List<BuddyPlayerInfo>();

    /// <summary>
    /// Copies FriendsData.FriendList, counts entries with iState 1 as online, sorts the copy with
    /// FriendsSort, sets the online/total label from GetFriendNum and builds the first page.
    /// </summary>
    public void SortFriendByState()
    {
        ClearAllCard();
        FriendListTemp.Clear();
        List<FriendInfo> onLineList = new List<FriendInfo>();
        List<FriendInfo> downLineList = new List<FriendInfo>();
        for (int i = 0; i < FriendsData.FriendList.Count; i++)
        {
            FriendListTemp.Add(FriendsData.FriendList[i]);
            if (FriendsData.FriendList[i].iState == 1)
            {
                onLineList.Add(FriendsData.FriendList[i]);
            }
        }
        FriendListTemp.Sort(new FriendsSort());
        int all = FriendsData.GetFriendNum();
        SetFriendNumLabel(onLineList.Count, all);
        InitPlayerCard(FriendListTemp, Enum_Buddy_Type.Friends, 0, UPdateNum);
    }


    /// <summary>
    /// Clones cards for temp[iStart..iEnd) and appends them to the grid; cards already built stay,
    /// so a call starting at 0 must follow ClearAllCard.
    /// </summary>
    public void InitPlayerCard(List<FriendInfo> temp, Enum_Buddy_Type type, int iStart = 0, int iEnd = UPdateNum)
    {
        playerCardTemp.SetActive(false);
        m_CurrentTotal = temp.Count;
        cardGrid.RemoveAllChild(m_Root.transform);
        // Builds nothing when the count already reached the requested end or the whole list; for
        // an empty list after ClearAllCard, 0 equals 0 and it returns here.
        if (TempPlayerCount == iEnd || TempPlayerCount == m_CurrentTotal)
            return;
        // Clamps the end to the list size: with 7 entries and iEnd 10, cards 0..6 are built.
        if (temp.Count < UPdateNum || iEnd > temp.Count)
        {
            iEnd = temp.Count;
        }
        for (int i = iStart; i < iEnd; i++)
        {
            GameObject go = Instantiate(playerCardTemp) as GameObject;
            go.SetActive(true);
            go.name = "chat" + i;
            // 调整窗口父子关系
            go.transform.parent = cardGrid.transform.parent;
            go.transform.localScale = Vector3.one;
            BuddyPlayerInfo player = go.GetComponent<BuddyPlayerInfo>();
            if (player == null)
                Log.Error("textTemp is false");

            player.Init(temp[i], type);
            cardList.Add(player);
            // Kept equal to cardList.Count so UpdateDragOn knows where the next page starts.
            TempPlayerCount = cardList.Count;
            cardGrid.AddChild(go.transform);
        }
    }

    /// <summary>
    /// Resets the scroll position, destroys every built card at once and sets the counter to 0, so
    /// the next InitPlayerCard starts a fresh list.
    /// </summary>
    void ClearAllCard()
    {
        m_BuddyScrollview.ResetPosition();
        TempPlayerCount = 0;
        for (int i = 0; i < cardList.Count; i++)
        {
            DestroyImmediate(cardList[i].gameObject);
        }
        cardList.Clear();
    }

    void SetBtnLab(string lab0, string lab1)
    {
        if (BtnInfoLab.Count <= 2)
        {
            BtnInfoLab[0].text = lab0;
            BtnInfoLab[1].text = lab1;
        }
    }

    /// <summary>
    /// Besides the base show, this blurs the background and sets the town state back to friend
    /// challenge.
    /// </summary>
    public override void Show()
    {
        ShowBlur();
        base.Show();
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_FRIENDCHALLENGE;
    }

    void SetFriendNumLabel(int onLineNum, int all)
    {
        if (friendNum != null)
        {
            friendNum.text = "当前在线好友数量" + onLineNum + "/" + all;
        }
    }

    /// <summary>
    /// true shows the search bar instead of the top bar; in both cases the player's own account ID
    /// is written to m_IDLabel.
    /// </summary>
    void SetBtnVisiable(bool bShow)
    {
        goTop.SetActive(!bShow);
        goSearcch.SetActive(bShow);
        m_IDLabel.text = Singleton<CharacterDataMgr>.Instance.GetAccountID().ToString();
    }


    void InitSearchFriendWnd()
    {
    }

    void InitSearchUnionWnd()
    {
        ClearAllCard();
        goTop.SetActive(false);
        goSearcch.SetActive(false);
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }

    void InitNearWnd()
    {
        ClearAllCard();
        goTop.SetActive(false);
        goSearcch.SetActive(false);
        TextTip.Instance.ShowTextTips("功能暂未开放");
    }


    /// <summary>
    /// Clears old search results and cards, marks the query as a Search and sends the trimmed input
    /// text.
    /// </summary>
    void SearchFriend(GameObject go)
    {
        FriendsData.ClearSearchList();
        m_CurrentClickType = Enum_SearchOrCheck.Search;
        ClearAllCard();
        if (m_Input.value != null)
            NetSend.Instance.SendQueryPlayerByName(m_Input.value.Trim());
    }
    public Enum_SearchOrCheck GetClickType()
    {
        return m_CurrentClickType;
    }

    /// <summary>
    /// Queries the player stored by OpenNextWnd and marks it as a Check, so it is told apart from a
    /// search.
    /// </summary>
    void OnClickPlayerMoreInfo(GameObject go)
    {
        m_CurrentClickType = Enum_SearchOrCheck.Check;
        NetSend.Instance.SendQueryPlayerByName(friendName);
    }

    /// <summary>
    /// Closes the popup and fills the player-info panel with ChatData.GetCheckPlayer().
    /// </summary>
    public void OpPlayerInfomationWnd()
    {
        CloseNextWnd(null);
        CheckplayerInfo.gameObject.SetActive(true);
        CheckplayerInfo.Initialization(ChatData.GetCheckPlayer());
    }

    /// <summary>
    /// Destroys this window before opening chat for the stored friend name.
    /// </summary>
    void OnClickSendMessage(GameObject go)
    {
        UISystem.DestroyUI<BuddySystemUI>();
        UISystem.ShowUI<UIChat>();
        if (UISystem.GetUI<UIChat>() != null)
            UISystem.GetUI<UIChat>().SendMessageFromBuddyUI(friendName);

    }

    /// <summary>
    /// Opens the delete confirmation with the stored name; OnClickSure then deletes by the stored
    /// iID.
    /// </summary>
    void OnClickDeleteFriend(GameObject go)
    {
        goDeleteWnd.SetActive(true);
        CloseNextWnd(null);
        deleteDes.text = "确定删除好友" + friendName;
    }
    void OnClickSure(GameObject go)
    {

        NetSend.Instance.SendDeleteFriend(iID);
        goDeleteWnd.SetActive(false);

    }

    void OnClickCancle(GameObject go)
    {
        goDeleteWnd.SetActive(false);
    }

    /// <summary>
    /// Stores the card's id and name, then tweens the popup from the card's position, mapped into
    /// the popup parent's local space, to 150 units to its right. If either tween component is
    /// missing, the popup is shown but not animated.
    /// </summary>
    public void OpenNextWnd(GameObject temp, uint id, string na)
    {
        goInfo.SetActive(true);
        iID = id;
        friendName = na;
        TweenScale scale = goInfo.GetComponent<TweenScale>();
        if (scale == null)
            return;
        TweenPosition position = goInfo.GetComponent<TweenPosition>();
        if (position == null)
            return;
        position.from = goInfo.transform.parent.InverseTransformPoint(temp.transform.position);
        position.to = new Vector3(position.from.x + 150, position.from.y);

        scale.PlayForward();
        position.PlayForward();
    }

    /// <summary>
    /// Plays both tweens backward to shrink the popup; other actions call it to close the popup
    /// first.
    /// </summary>
    private void CloseNextWnd(GameObject go)
    {
        TweenPosition position = goInfo.GetComponent<TweenPosition>();
        if (position != null)
        {
            position.PlayReverse();
        }
        TweenScale scale = goInfo.GetComponent<TweenScale>();
        if (scale != null)
        {
            scale.PlayReverse();
        }
    }

    /// <summary>
    /// After closing, refreshes the town's mark only if new applications remain.
    /// </summary>
    void CloseWin(GameObject go)
    {
        UISystem.DestroyUI<BuddySystemUI>();
        if (FriendsData.HasNewReceive || FriendsData.HasNewSend)
        {
            if (UISystem.GetUI<TownUI>() != null)
            {
                UISystem.GetUI<TownUI>().SetSignVisiable();
            }
        }
    }
}
/// <summary>
/// 选择兵种和魔法卡的回调函数
/// </summary>
public class BuddySystemChooseListHandler : IChooseListHandler
{
    /// <summary>
    /// Single shared instance of this handler.
    /// </summary>
    public static BuddySystemChooseListHandler Instance = new BuddySystemChooseListHandler();

    /// <summary>
    /// Hides the goods window only while the friend window exists.
    /// </summary>
    public void OnHideChooseList()
    {
        if (UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    /// <summary>
    /// After the barracks are saved, reopens this window with the PK panel visible and closes
    /// ArmsIntoUI.
    /// </summary>
    public void OnSaveBarrackInfo()
    {
        UISystem.ShowUI<BuddySystemUI>();
        UISystem.GetUI<BuddySystemUI>().PKSelectGo.gameObject.SetActive(true);
        UISystem.DestroyUI<ArmsIntoUI>();

    }
    /// <summary>
    /// Restores the same way when ArmsIntoUI closes, and calls SetChallengeDepth(false) on the
    /// invite window if one exists.
    /// </summary>
    public void OnArmsIntoUIClose()
    {
           UISystem.DestroyUI<ArmsIntoUI>();
           UISystem.ShowUI<BuddySystemUI>();
        UISystem.GetUI<BuddySystemUI>().PKSelectGo.gameObject.SetActive(true);
        if (UISystem.GetUI<PVPChallgeInviteUI>()!=null)
         UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeDepth(false);
    }


    /// <summary>
    /// Each hero choice sends team-ready with fresh race data, then updates the hero icon if the
    /// friend window is open.
    /// </summary>
    public void OnSetHeroChoose(uint uHeroID, int heroLv = 0, int heroStar = 0)
    {
        Singleton<PVPMatchNetWork>.Instance.SendTeamReady(Singleton<ClientMain>.Instance.PrepareClientRaceData());
        if (UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetHeroIntoIcon(KUnitTableInfo.Get((int)uHeroID).sIcon);
        }



    }

    /// <summary>
    /// Same as the hero case, with the magic icon looked up by id and level.
    /// </summary>
    public void OnSetMagicChoose(uint uMagicID, int iLevel)
    {
        Singleton<PVPMatchNetWork>.Instance.SendTeamReady(Singleton<ClientMain>.Instance.PrepareClientRaceData());
        if (UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().SetMagicIcon(KMagicalTableInfo.Get(uMagicID, iLevel).sMagicIcon);
        }
    }

    public void OnHideChooseSet()
    {
        if (UISystem.IsUIExist<BuddySystemUI>())
        {
            UISystem.GetUI<SetUnitInfoUI>().HideGoodWnd();
        }
    }

    public void OnSetSuperUnit(uint unitId)
    {

    }

}

/// <summary>
/// One invite row: it keeps the invite, shows a line of text for its type and answers it.
/// </summary>
public class ChallengeInfo : MonoBehaviour
{
    public Enum_PVPTYPE m_pvpType;
    UILabel m_Des;
    public UISprite m_Bg;
    public uint challengeID;
    public uint TeamID;
    public uint uID; //挑战对方的账号ID
    Client.PVPInviteInfo tempPlay = new Client.PVPInviteInfo();

    private float timeShow;

    public float TimeShow
    {
        get { return timeShow; }
        set { timeShow = value; }
    }

    /// <summary>
    /// Wires the agree and decline buttons and copies the type, id and sender from the invite; PK
    /// invites get the challenge text, and every other type gets the team text.
    /// </summary>
    public void Init(Client.PVPInviteInfo temp)
    {
        m_Des = UISystem.FindChildInGameObject<UILabel>(gameObject, "des");
        m_Bg = UISystem.FindChildInGameObject<UISprite>(gameObject, "bg");

        GameObject go = UISystem.FindChildInGameObject(gameObject, "agree");
        UIEventListener.Get(go).onClick = AgreeChallenge;
        go = UISystem.FindChildInGameObject(gameObject, "disAgree");
        UIEventListener.Get(go).onClick = DisAgreeChallenge;
        m_pvpType = temp.ePvpType;
        tempPlay = temp;
        challengeID = temp.uPVPID;
        uID = temp.uAccountID;
        if (m_pvpType == Enum_PVPTYPE._TPYE_PK)
        {
            SetDes(temp.acPlayerName);
        }
        else
        {
            Set3V3Des(temp.acPlayerName);
        }
    }

    void Set3V3Des(string name)
    {
        if (m_Des != null)
        {
            // The name is wrapped in NGUI color tags, with [-] ending the color.
            name = "[881200]" + name + "[-]";
            m_Des.text = "你的好友" + name + "邀请你加入队伍";
        }
    }

    void SetDes(string name)
    {
        if (m_Des != null)
        {
            name = "[ff0099]" + name + "[-]";
            m_Des.text = "你的好友" + name + "向你发起了挑战";
        }
    }
    /// <summary>
    /// For PK, the friend window opens in the receiver role with the PK panel shown, and the invite
    /// is kept in FriendsData.Challenge. Other types accept the team invite with flag 1.
    /// </summary>
    void AgreeChallenge(GameObject go)
    {
        if (m_pvpType == Enum_PVPTYPE._TPYE_PK)
        {
            Singleton<ClientMain>.Instance.ChallengeType = Enum_Challenge.Receive;
            Singleton<ClientMain>.Instance.IsChallenge = true;
            FriendsData.Challenge = tempPlay;
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_FRIENDCHALLENGE;
            UISystem.ShowUI<BuddySystemUI>();
            UISystem.GetUI<BuddySystemUI>().PKSelectGo.gameObject.SetActive(true);
            UISystem.DestroyUI<TreasureUI>();
        }
        else
        {
            Singleton<PVPMatchNetWork>.Instance.SendTeamInviteAgree(challengeID, 1);
        }
        if (UISystem.GetUI<PVPChallgeInviteUI>() != null)
        {
            UISystem.GetUI<PVPChallgeInviteUI>().RemoveChallengeWnd((int)challengeID);
            UISystem.GetUI<PVPChallgeInviteUI>().SetChallengeDepth(false);

            // The count is taken once before the loop, and every remaining row is destroyed. Only
            // rows of the same type as the accepted one get a decline, 0 for team invites or a
            // disagree for PK; rows of the other type go without a reply.
            int tempListCount = UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList.Count;
            for (int i = 0; i < tempListCount; i++)
            {
                uint tempChallengeID = UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList[i].challengeID;
                Enum_PVPTYPE tempPVPtype = UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList[i].m_pvpType;

                DestroyImmediate(UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList[i].gameObject);

                if (m_pvpType == Enum_PVPTYPE._TPYE_3V3 && tempPVPtype == Enum_PVPTYPE._TPYE_3V3)
                {
                    Singleton<PVPMatchNetWork>.Instance.SendTeamInviteAgree(tempChallengeID, 0);
                }
                else if (m_pvpType == Enum_PVPTYPE._TPYE_PK && tempPVPtype == Enum_PVPTYPE._TPYE_PK)
                {
                    NetSend.Instance.SendDisAgreeChallenge(tempChallengeID);
                }
            }

            // The list is emptied after its rows were destroyed, then the invite window decides
            // whether to close.
            UISystem.GetUI<PVPChallgeInviteUI>().ChallengeInfoList.Clear();
            UISystem.GetUI<PVPChallgeInviteUI>().JudgeClosePVPChallgeUI();

        }
    }

    /// <summary>
    /// Declines by type, PK through disagree and others through team-invite flag 0, then removes
    /// this row.
    /// </summary>
    public void DisAgreeChallenge(GameObject go)
    {
        if (m_pvpType == Enum_PVPTYPE._TPYE_PK)
        {
            NetSend.Instance.SendDisAgreeChallenge(challengeID);
        }
        else
        {
            Singleton<PVPMatchNetWork>.Instance.SendTeamInviteAgree(challengeID, 0);
        }

        if (UISystem.GetUI<PVPChallgeInviteUI>() != null)
        {
            UISystem.GetUI<PVPChallgeInviteUI>().RemoveChallengeWnd((int)challengeID);
            UISystem.GetUI<PVPChallgeInviteUI>().JudgeClosePVPChallgeUI();

        }
    }
}
