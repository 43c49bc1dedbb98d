/*
 * Command codes with base 4352 * 4 = 17408; the twelve offsets follow the same order as the first
 * twelve in SeLCCmd, so CMD_RA_USECARD is 17449.
 */
namespace Protocol
{
	public enum SeRACmd
	{
		CMD_RA_BEGIN = 4352 * 4,

		CMD_RA_USECARD = 4352 * 4 + 41,
		CMD_RA_LEVELUPCARD = 4352 * 4 + 18,
		CMD_RA_USEMAGICPOS = 4352 * 4 + 57,
		CMD_RA_USEMAGICTARGET = 4352 * 4 + 49,
		CMD_RA_USEHERO = 4352 * 4 + 94,
		CMD_RA_CANCELMAGIC = 4352 * 4 + 66,
		CMD_RA_SHOPPING = 4352 * 4 + 70,
		CMD_RA_USESUPERUNIT = 4352 * 4 + 1,
        CMD_RA_USEFRIENDHELP = 4352 * 4 + 69,
		CMD_RA_HEROREBORN = 4352 * 4 + 39,
		CMD_RA_USEHEROSKILL = 4352 * 4 + 17,
        CMD_RA_UPGRADEGOLDLEVEL = 4352 * 4 + 42,
	}
}
