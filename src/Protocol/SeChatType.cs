/*
 * Chat channel values numbered explicitly 1 to 6; a value of 0 matches no member.
 */
namespace Protocol
{
    public enum SeChatType
    {
        SCT_WORLD_CHAT = 1,
        SCT_GUILD_CHAT = 2,

        SCT_SYSTEM = 3,
        SCT_NOTICE = 4,

        SCT_ROOM = 5,   // 队伍聊天
        SCT_RACE = 6,   // 战斗中聊天
    };
}
