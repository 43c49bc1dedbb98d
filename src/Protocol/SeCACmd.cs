/*
 * Base 384 * 4 = 1536; the members add offsets 41, 18, 57, 49, 94 and 66, so CMD_CA_PLAYERLOGIN is
 * 1577.
 */
namespace Protocol
{
	public enum SeCACmd
	{
		CMD_CA_BEGIN = 384 * 4,
		// 登录
		CMD_CA_PLAYERLOGIN = 384 * 4 + 41,
		CMD_CA_PLAYERRELOGIN = 384 * 4 + 18,
        CMD_CA_PLAYERLOGINWITHTOKEN = 384 * 4 + 57,
		CMD_CA_GUESTLOGIN = 384 * 4 + 49,
		// 第三方登陆
		CMD_CA_PLAYERLOGINFROM360 = 384 * 4 + 94,
        CMD_CA_PLAYERLOGINFROMUC  = 384 * 4 + 66,
	};
}
