/// <summary>
/// Enum_Add_Response puts DisAgree at 0, so a response left unset reads as a refusal.
/// </summary>
public enum Enum_Add_Response
{
    DisAgree,
    Agree,
}

public enum Enum_Buddy_Type
{
    Friends,
    Add,
    SearchFriend,
    SearchUnion,
    Near,
    None,
}

public enum Enum_Challenge
{
    Send,
    Receive,
}

public enum Enum_Chat_Type
{
    Private = 0,
    World = 1,
    Union = 2,
    System = 3,
    /// <summary>
    /// No member has the value 4; room follows System and takes 5.
    /// </summary>
    room = 5,
}

public enum Enum_Friend_Type
{
    GameFriendOrReceive,
    QQFriendOrSend,
}

public enum Enum_SearchOrCheck
{
    Search,
    Check,
}
