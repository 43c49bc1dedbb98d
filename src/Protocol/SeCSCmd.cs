/*
 * Command codes with base 320 * 4 = 1280; each member is a base from 320 to 343, times 4, plus 1
 * to 3, which gives values from 1281 to 1374.
 */
namespace Protocol
{
    public enum SeCSCmd
    {
        CMD_CS_BEGIN = 320 * 4,

        CMD_CS_QUERYTOPLIST = 330 * 4 + 1,
        CMD_CS_QUERYFRIENDLIST = 324 * 4 + 2,
        CMD_CS_ADDFRIENDBYID = 334 * 4 + 1,
        CMD_CS_ADDFRIENDBYNAME = 332 * 4 + 1,
        CMD_CS_ADDFRIENDRESPONSE = 343 * 4 + 2,
        CMD_CS_DELETEFRIEND = 336 * 4 + 2,
        CMD_CS_QUERYPLAYERINFO = 337 * 4 + 2,
        /// <summary>
        /// 320 * 4 + 1 = 1281, one above CMD_CS_BEGIN.
        /// </summary>
        CMD_CS_QUERYPLAYERINFOBYNAME = 320 * 4 + 1,
        CMD_CS_QUERYTOPLISTBYTYPE = 337 * 4 + 1,
        CMD_CS_CHALLENGEBOSSINFO = 329 * 4 + 3,
        CMD_CS_QUERYSELFTOPLISTBYTYPE = 324 * 4 + 1,
        CMD_CS_QUERYCURLEAGUEINFO = 330 * 4 + 2,
    }
}
