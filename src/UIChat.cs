/*
 * Shows one channel's messages at a time by rebuilding the grid from ChatData's world or private
 * list, adds live messages through SetTextList, and keeps the unread badges from
 * ChatData.MessageNum, which is indexed by Enum_Chat_Type value. OpenGoInfoWnd opens a small menu
 * at a name label. Its two buttons either ask the server for that player's card, which
 * OpPlayerInfomationWnd later shows, or switch to a private chat with that player.
 */
using System.Collections.Generic;
using Client;
using UnityEngine;

/// <summary>
/// Chat window: the world and private channels with their unread counts, a send box, and the
/// player card opened from a name in the list.
/// </summary>
public class UIChat : UIBase
{
    private UIInput m_Input;
    private UIGrid m_MsgGrid;
    private GameObject m_MsgTemplate;
    private UILabel m_WorldNum;
    private UILabel m_PrivateNum;
    private PlayerInfomation m_PlayerInfo;
    private GameObject m_GoInfoWnd;

    /// <summary>
    /// The channel whose messages fill the grid; the shown code only ever sets World or Private,
    /// because GetChannel folds System into World.
    /// </summary>
    private Enum_Chat_Type m_eChannel = Enum_Chat_Type.World;
    /// <summary>
    /// Private messages go to this name; set from the buddy screen or a name in the list.
    /// </summary>
    private string m_PrivateName = string.Empty;
    /// <summary>
    /// Name and id of the player whose name menu is open, kept for the menu's two buttons.
    /// </summary>
    private string m_GoInfoName = string.Empty;
    private uint m_GoInfoID = 0;

    public static string GetUIName_Impl()
    {
        return "TownUI/UIChat";
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    protected override void Init()
    {
        m_Input = FindChild<UIInput>("ChatInput");
        m_MsgGrid = FindChild<UIGrid>("MsgGrid");
        m_MsgTemplate = FindChild("MessageTemp");
        // The template stays hidden and is only cloned; each clone is activated in AddMessageRow.
        m_MsgTemplate.SetActive(false);
        m_WorldNum = FindChild<UILabel>("WorldNum");
        m_PrivateNum = FindChild<UILabel>("PrivateNum");
        m_PlayerInfo = FindChild<PlayerInfomation>("PlayerInfo");
        m_PlayerInfo.gameObject.SetActive(false);
        m_GoInfoWnd = FindChild("GoInfoWnd");
        m_GoInfoWnd.SetActive(false);

        UIEventListener.Get(FindChild("SendBtn")).onClick = OnClickSend;
        UIEventListener.Get(FindChild("CloseBtn")).onClick = OnClickClose;
        UIEventListener.Get(FindChild("WorldBtn")).onClick = OnClickWorld;
        UIEventListener.Get(FindChild("PrivateBtn")).onClick = OnClickPrivate;
        UIEventListener.Get(FindChild("CheckInfoBtn")).onClick = OnClickCheckInfo;
        UIEventListener.Get(FindChild("PrivateChatBtn")).onClick = OnClickPrivateChat;

        // Fills the grid with the world list and refreshes the badges during Init.
        SwitchChannel(Enum_Chat_Type.World);
    }

    public void SendMessageFromBuddyUI(string friendName)
    {
        m_PrivateName = friendName;
        ChatData.AddName(friendName);
        SwitchChannel(Enum_Chat_Type.Private);
    }

    /// <summary>
    /// Adds a new message to the list when it belongs to the open channel; system messages show
    /// in the world channel.
    /// </summary>
    public void SetTextList(ChatMessageInfo temp)
    {
        // Example: a System message maps to World, so it is drawn while the world channel is open;
        // a Private message arriving then is not drawn.
        if (GetChannel(temp.uType) != m_eChannel)
        {
            return;
        }
        AddMessageRow(temp);
        m_MsgGrid.Reposition();
    }

    /// <summary>
    /// Messages of the open channel count as read; the other channel shows its unread count.
    /// </summary>
    public void SetMessageNumber()
    {
        // Zeroes the open channel's count; with World open, the System count is zeroed too,
        // because both kinds appear in that list.
        ClearNum((int)m_eChannel);
        if (m_eChannel == Enum_Chat_Type.World)
        {
            ClearNum((int)Enum_Chat_Type.System);
        }
        // The world badge sums World and System: 2 world and 1 system unread shows 3. A badge
        // whose count is 0 is hidden.
        int iWorld = GetNum((int)Enum_Chat_Type.World) + GetNum((int)Enum_Chat_Type.System);
        int iPrivate = GetNum((int)Enum_Chat_Type.Private);
        m_WorldNum.text = iWorld.ToString();
        m_WorldNum.gameObject.SetActive(iWorld > 0);
        m_PrivateNum.text = iPrivate.ToString();
        m_PrivateNum.gameObject.SetActive(iPrivate > 0);
        if (UISystem.IsUIExist<PlayerDateUI>())
        {
            UISystem.GetUI<PlayerDateUI>().SetMessageSignUnVisiable();
        }
    }

    public void OpPlayerInfomationWnd()
    {
        m_GoInfoWnd.SetActive(false);
        m_PlayerInfo.gameObject.SetActive(true);
        // The card's data comes from ChatData.GetCheckPlayer, not from m_GoInfoID.
        m_PlayerInfo.Initialization(ChatData.GetCheckPlayer());
    }

    public void OpenGoInfoWnd(UILabel nameLabel, string playerName, uint playerId)
    {
        m_GoInfoName = playerName;
        m_GoInfoID = playerId;
        // Moved in world space onto the label, so the menu opens beside whichever name was
        // clicked.
        m_GoInfoWnd.transform.position = nameLabel.transform.position;
        m_GoInfoWnd.SetActive(true);
    }

    private void SwitchChannel(Enum_Chat_Type eChannel)
    {
        m_eChannel = eChannel;
        // Children are destroyed from the last index down; Destroy only takes effect at the end of
        // the frame, so the old rows remain children until then.
        for (int i = m_MsgGrid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(m_MsgGrid.transform.GetChild(i).gameObject);
        }
        // Any channel other than Private reads WorldChat.
        List<ChatMessageInfo> list = eChannel == Enum_Chat_Type.Private ? ChatData.PrivateChat : ChatData.WorldChat;
        for (int i = 0; i < list.Count; i++)
        {
            AddMessageRow(list[i]);
        }
        m_MsgGrid.Reposition();
        // Opening a channel marks it read, so the badges are refreshed after every switch.
        SetMessageNumber();
    }

    private void AddMessageRow(ChatMessageInfo temp)
    {
        GameObject go = Instantiate(m_MsgTemplate);
        go.SetActive(true);
        go.transform.parent = m_MsgGrid.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        // The template must carry a MessageInfo component; Init runs before the setters.
        MessageInfo kInfo = go.GetComponent<MessageInfo>();
        kInfo.Init();
        kInfo.SetPlayerID(temp.uAccountID);
        // sign picks the row style: system, world, or for private lines PrivateSend when the
        // sender's account is the player's own and PrivateReceive otherwise.
        string sign = "world";
        if (temp.uType == (ushort)Enum_Chat_Type.System)
        {
            sign = "system";
        }
        else if (temp.uType == (ushort)Enum_Chat_Type.Private)
        {
            sign = temp.uAccountID == Singleton<CharacterDataMgr>.Instance.GetAccountID() ? "PrivateSend" : "PrivateReceive";
        }
        kInfo.SetName(temp.acPlayerName, sign);
        // Example: a private line the player sent gets 0, and every other line gets 1.
        kInfo.SetMsg(temp.acMsg, sign == "PrivateSend" ? 0 : 1);
        kInfo.SetPosition();
    }

    private void OnClickSend(GameObject go)
    {
        string msg = m_Input.value;
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }
        if (m_eChannel == Enum_Chat_Type.Private)
        {
            // With no receiver chosen yet, nothing is sent and the input keeps its text.
            if (string.IsNullOrEmpty(m_PrivateName))
            {
                return;
            }
            NetSend.Instance.SendPrivateByName(m_PrivateName, msg);
            // The server sends private messages only to the receiver, so the sent line is
            // recorded here under the receiver's name.
            ChatMessageInfo kSent = new ChatMessageInfo();
            kSent.uAccountID = Singleton<CharacterDataMgr>.Instance.GetAccountID();
            kSent.acPlayerName = m_PrivateName;
            kSent.uType = (ushort)Enum_Chat_Type.Private;
            kSent.acMsg = msg;
            ChatData.IsSendOrReceive = false;
            ChatData.AddMessageList(kSent);
        }
        else
        {
            NetSend.Instance.SendChatMessage(Enum_Chat_Type.World, msg);
        }
        // The input is cleared only after a send; empty text or a private chat with no receiver
        // returns earlier and leaves the text in place.
        m_Input.value = string.Empty;
    }

    private void OnClickWorld(GameObject go)
    {
        SwitchChannel(Enum_Chat_Type.World);
    }

    private void OnClickPrivate(GameObject go)
    {
        SwitchChannel(Enum_Chat_Type.Private);
    }

    private void OnClickCheckInfo(GameObject go)
    {
        m_GoInfoWnd.SetActive(false);
        // Asks the server for the player's info by the id saved in OpenGoInfoWnd.
        NetSend.Instance.SendCheckPlayerInfo(m_GoInfoID);
    }

    private void OnClickPrivateChat(GameObject go)
    {
        m_GoInfoWnd.SetActive(false);
        // Reuses the buddy path: the saved name becomes the private receiver and the private
        // channel opens.
        SendMessageFromBuddyUI(m_GoInfoName);
    }

    private void OnClickClose(GameObject go)
    {
        UISystem.DestroyUI<UIChat>();
    }

    private static Enum_Chat_Type GetChannel(ushort uType)
    {
        // System maps to World; every other code is cast straight to the enum, so World stays
        // World and Private stays Private.
        return uType == (ushort)Enum_Chat_Type.System ? Enum_Chat_Type.World : (Enum_Chat_Type)uType;
    }

    private static int GetNum(int iType)
    {
        // Types beyond the list read as 0 instead of throwing.
        return iType < ChatData.MessageNum.Count ? ChatData.MessageNum[iType] : 0;
    }

    private static void ClearNum(int iType)
    {
        // Uses the same bound check: a type beyond the list is ignored.
        if (iType < ChatData.MessageNum.Count)
        {
            ChatData.MessageNum[iType] = 0;
        }
    }
}
