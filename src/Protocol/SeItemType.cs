/*
 * Item kinds numbered explicitly 1 to 3; zero matches no member.
 */
namespace Protocol
{
    public enum SeItemType
    {
        SIT_NORMAL = 1,	// 普通道具
        SIT_COST = 2,
        SIT_LOUDSPEAKER = 3,	// 小喇叭
    };
}
