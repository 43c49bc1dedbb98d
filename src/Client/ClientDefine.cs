/*
 * Groups the client's plain value types: buy, currency, draw, friend-request, error and result
 * kinds, plus two structs that carry a chat message and a checked player's profile, each keyed by
 * account ID.
 */
namespace Client
{
    public enum BuyState
    {
        None,
        Free,
        ByLottery,
        ByCurrency,
    }

    public struct ChatMessageInfo
    {
        public uint uAccountID;
        public string acPlayerName;
        public ushort uType;
        public string acMsg;
    }

    public struct CheckPlayerInfo
    {
        public uint uAccountID;
        public uint uHeadID;
        public string acPlayerName;
        public int iExp;
        public int iLevel;
    }

    public enum CurrencyType
    {
        None,
        Gold,
        Dia,
    }

    /// <summary>
    /// Max is 4, the count of the four draw kinds listed before it, and None comes after it at 5.
    /// </summary>
    public enum DrawType
    {
        GoldOne,
        GoldTen,
        DiaOne,
        DiaTen,
        Max,
        None,
    }

    public enum Enum_AddFriend_State
    {
        Wait,
        Agree,
        DisAgre,
    }

    public enum Enum_Error_Type
    {
        Normal,
        NoPlayer,
        HasBeenChallenge,
        HasCacle,
    }

    public enum Enum_ResultType
    {
        ER_PVE,
        ER_PVP,
        ER_TREASURE,
        ER_NONE,
    }

    public enum LuckDrawShowType
    {
        Normal,
        Guide,
    }

    public enum RewardGoodType
    {
        Item,
        Hero,
        Arms,
    }
}
