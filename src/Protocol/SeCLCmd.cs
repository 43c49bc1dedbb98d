/*
 * Command codes, each with an explicit integer value so the numbers stay fixed whatever order the
 * members are in. The two login entries add 41 and 18 to the base; every other member is a base
 * between 64 and 89, times 4, plus 0 to 3. All values therefore fall between 256 and 359.
 */
namespace Protocol
{
    public enum SeCLCmd
    {
        /// <summary>
        /// 64 * 4 = 256, the lowest value in this enum.
        /// </summary>
        CMD_CL_BEGIN = 64 * 4,

        /// <summary>
        /// 256 + 41 = 297; the offsets 41 and then 18 appear in the same order in the other login
        /// command enums.
        /// </summary>
        CMD_CL_PLAYERLOGIN = 64 * 4 + 41,
        CMD_CL_FIRSTREGISTER = 64 * 4 + 18,
        CMD_CL_JOINMATCHING = 78 * 4 + 1,
        CMD_CL_CANCELMATCHING = 76 * 4 + 1,
        /// <summary>
        /// 87 * 4 + 2 = 350; constant expressions like this are folded when compiled, so the member
        /// holds a plain integer.
        /// </summary>
        CMD_CL_GAMECMD = 87 * 4 + 2,
        CMD_CL_GAMEEND = 80 * 4 + 2,
        CMD_CL_STARTBARRIER = 81 * 4 + 2,

        CMD_CL_UNLOCKMAGIC = 64 * 4 + 1,
        CMD_CL_SUMMONHERO = 81 * 4 + 1,
        CMD_CL_LEVELUPHERO = 73 * 4 + 3,
        CMD_CL_RANKUPHERO = 68 * 4 + 1,
        CMD_CL_HEROLEARNSKILL = 74 * 4 + 2,
        /// <summary>
        /// A member with no added term equals its base times 4, here 67 * 4 = 268.
        /// </summary>
        CMD_CL_HEROLOCKSKILL = 67 * 4,
        CMD_CL_HERORESETSKILL = 86 * 4 + 1,

        CMD_CL_QUERYBASEDATA = 77 * 4 + 2,
        CMD_CL_QUERYBARRIERDATA = 80 * 4 + 1,
        CMD_CL_QUERYHERODATA = 84 * 4 + 1,
        CMD_CL_QUERYUNITDATA = 68 * 4,
        CMD_CL_LEVELUPUNIT = 79 * 4 + 3,
        CMD_CL_LEVELUPEND = 81 * 4 + 3,
        CMD_CL_SCIENCELEARN = 85 * 4 + 2,
        CMD_CL_SCIENCERESET = 65 * 4 + 2,
        CMD_CL_QUERYSCIENCEDATA = 70 * 4 + 3,

        CMD_CL_UNLOCKHERO = 72 * 4 + 2,

        CMD_CL_RELOGIN = 64 * 4 + 3,
        CMD_CL_HEARTBEAT = 69 * 4,
        CMD_CL_ABANDONGAME = 72 * 4 + 3,
        CMD_CL_SAVECLIENTDATA = 67 * 4 + 3,
        CMD_CL_LOADCLIENTDATA = 75 * 4,
        CMD_CL_GAMELOADOK = 75 * 4 + 2,
        CMD_CL_CHAT = 72 * 4 + 1,
        CMD_CL_PRIVATECHAT = 71 * 4 + 2,

        CMD_CL_QUERYGLORYDATA = 82 * 4 + 2,
        CMD_CL_PRIVATECHATBYNAME = 86 * 4,
        CMD_CL_QUERYPLAYERINFO = 88 * 4 + 2,
        CMD_CL_GLORYAWARDGET = 75 * 4 + 3,
        CMD_CL_QUERYDAILY = 87 * 4 + 3,
        /// <summary>
        /// 89 * 4 = 356; 89 is the highest base used.
        /// </summary>
        CMD_CL_GETDAILYAWARD = 89 * 4,
        CMD_CL_CHALLENGEREQUEST = 84 * 4 + 3,
        CMD_CL_CHALLENGECANCEL = 76 * 4 + 3,
        CMD_CL_CHALLENGEJOIN = 72 * 4,
        CMD_CL_CHALLENGEREJECT = 83 * 4 + 2,

        CMD_CL_ITEMUSE = 68 * 4 + 3,
        CMD_CL_QUERYALLITEM = 77 * 4,
        CMD_CL_SLOTREQ = 80 * 4 + 3,
        CMD_CL_FREESLOTQUERY = 67 * 4 + 1,
        /// <summary>
        /// 88 * 4 + 3 = 359, the largest value here.
        /// </summary>
        CMD_CL_ITEMSELL = 88 * 4 + 3,
        CMD_CL_COMPOSEHERO = 65 * 4,
        CMD_CL_REFINEHEROEQUIP = 85 * 4 + 3,
        CMD_CL_STARUPHERO = 79 * 4 + 1,

        CMD_CL_QUERYTIME = 69 * 4 + 3,
        CMD_CL_UNLOCKUNIT = 84 * 4 + 2,
        CMD_CL_UNLOCKUNITFEATURE = 67 * 4 + 2,

        CMD_CL_TEAMINVITE = 66 * 4 + 2,
        CMD_CL_TEAMINVITEAGREE = 78 * 4 + 2,
        CMD_CL_TEAMCANCEL = 80 * 4,
        CMD_CL_TEAMKICK = 66 * 4,
        CMD_CL_TEAMREADY = 76 * 4 + 2,
        CMD_CL_TEAMREADYCANCEL = 85 * 4,
        CMD_CL_STARTTREASUREHUNT = 84 * 4,
        CMD_CL_CANCELTREASUREHUNT = 86 * 4 + 3,
        CMD_CL_TEAMMEMBERDETAILQUERY = 70 * 4 + 2,

        CMD_CL_MAILQUERY = 83 * 4,
        CMD_CL_MAILACTION = 66 * 4 + 1,

        CMD_CL_QUERYMAGICDATA = 83 * 4 + 3,
        CMD_CL_MAGICLEVELUP = 79 * 4,
        CMD_CL_QUERYPVPSHOPINFO = 71 * 4,
        CMD_CL_REFRESHPVPSHOP = 73 * 4 + 1,
        CMD_CL_BUYPVPITEM = 77 * 4 + 3,
        CMD_CL_QUERYTREASURETIMES = 83 * 4 + 1,
        CMD_CL_CHALLENGEBOSS = 70 * 4,
        CMD_CL_CHALLENGEBOSSINFO = 78 * 4,
        CMD_CL_QUERYEXPEDITIONINFO = 88 * 4 + 1,
        CMD_CL_REFRESHEXPEDITIONINFO = 82 * 4 + 3,

        CMD_CL_PVPRACEHISTORY = 73 * 4 + 2,
        CMD_CL_QUERYMONEYBOXTIMES = 79 * 4 + 2,
        CMD_CL_USEMONEYBOX = 64 * 4 + 2,
        CMD_CL_QUERYEATLAUNCHINFO = 86 * 4 + 2,
        CMD_CL_EATLAUNCH = 69 * 4 + 2,
        CMD_CL_CLEARBARRIER = 85 * 4 + 1,
        CMD_CL_QUERYVIPGIFTINFO = 82 * 4 + 1,
        CMD_CL_GETVIPGIFT = 77 * 4 + 1,
        CMD_CL_QUERYPVPWEEKFREE = 71 * 4 + 3,
        CMD_CL_QUERYALLHERO = 70 * 4 + 1,
        CMD_CL_QUERYALLBARRIER = 87 * 4 + 1,
        CMD_CL_QUERYALLLEAGUE = 66 * 4 + 3,
        CMD_CL_REENTERRACE = 69 * 4 + 1,
        CMD_CL_QUERYALLSUPERUNIT = 74 * 4 + 3,
        CMD_CL_LEVELUPSPUNIT = 88 * 4,
        CMD_CL_UNLOCKSPUNIT = 78 * 4 + 3,
        CMD_CL_REFINEHEROEQUIPSPEED = 81 * 4,
        CMD_CL_STARUPUNIT = 74 * 4,
        CMD_CL_LEVELUPHEROSPEED = 71 * 4 + 1,
        CMD_CL_LEVELUPUNITSPEED = 65 * 4 + 3,
        
        CMD_CL_LUASCRIPTCMD = 82 * 4,
        CMD_CL_NOVICEGUIDE  = 76 * 4,
        CMD_CL_RANKUPUNITSPEED = 65 * 4 + 1,
        CMD_CL_CHANGENAME = 87 * 4,
        CMD_CL_RANDOMNAME = 75 * 4 + 1,

        /// <summary>
        /// A new member needs a value no other member uses; with a repeated value, Enum.ToString
        /// reports only one of the names, and a switch listing both fails to compile.
        /// </summary>
        CMD_CL_GAMELOG = 73 * 4,
    };
}
