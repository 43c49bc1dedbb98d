/*
 * Base 6144 * 4 = 24576; LOGINFAILED is 24617 and RELOGINFAILED is 24594.
 */
namespace Protocol
{
    public enum SeACCmd
    {
        CMD_AC_BEGIN = 6144 * 4,

        CMD_AC_LOGINFAILED = 6144 * 4 + 41,      // 登录失败
        CMD_AC_RELOGINFAILED = 6144 * 4 + 18,      // 重连失败
    }
}
