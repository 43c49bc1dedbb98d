/*
 * Command codes with base CMD_LC_BEGIN = 1024 * 4 = 4096. Every member adds an offset from 1 to
 * 100 to that base, so the values span 4097 to 4196. The offsets are not in declaration order but
 * each is written out, so reordering members keeps their numbers.
 */
namespace Protocol
{
    public enum SeLCCmd
	{
        /// <summary>
        /// 1024 * 4 = 4096.
        /// </summary>
        CMD_LC_BEGIN = 1024 * 4,

        // 登录反馈
        CMD_LC_LOGINSUCCESS = 1024 * 4 + 41,
        /// <summary>
        /// 4096 + 18 = 4114; counting the entry above, the offsets 41, 18, 57 and 49, then 94 and
        /// 66 below, follow the same sequence as SeCACmd.
        /// </summary>
        CMD_LC_LOGINSUCCESSFIRST = 1024 * 4 + 18,
        CMD_LC_FIRSTREGISTERFAIL = 1024 * 4 + 57,
        CMD_LC_LOGINFAILED = 1024 * 4 + 49,

        CMD_LC_MATCHING = 1024 * 4 + 94,
        CMD_LC_MATCHSUCCESS = 1024 * 4 + 66,
        CMD_LC_MATCHABORT = 1024 * 4 + 70,

        /// <summary>
        /// 4096 + 1 = 4097, the smallest value in this enum.
        /// </summary>
        CMD_LC_GAMECMD = 1024 * 4 + 1,
        CMD_LC_STARTBARRIERRET = 1024 * 4 + 69,
        CMD_LC_GAMEEND = 1024 * 4 + 39,
        CMD_LC_GAMEPLAYERLEAVE = 1024 * 4 + 17,

        /// <summary>
        /// 4096 + 42 = 4138; the twelve offsets up to this member repeat SeRACmd's twelve offsets
        /// in the same order.
        /// </summary>
        CMD_LC_BASEDATAUPDATE = 1024 * 4 + 42,
        CMD_LC_BARRIERDATAUPDATE = 1024 * 4 + 12,
        CMD_LC_HERODATAUPDATE = 1024 * 4 + 89,
        CMD_LC_HERODELETE = 1024 * 4 + 54,
        CMD_LC_UNITDATAUPDATE = 1024 * 4 + 65,
        CMD_LC_SCIENCEDATAUPDATE = 1024 * 4 + 81,
        CMD_LC_SCIENCEDELETE = 1024 * 4 + 16,

        CMD_LC_RELOGINSUCCESS = 1024 * 4 + 63,
        CMD_LC_RELOGINFAILED = 1024 * 4 + 71,
        CMD_LC_NOTIFYERROR = 1024 * 4 + 86,
        CMD_LC_CLIENTDATA = 1024 * 4 + 6,
        CMD_LC_UNITUNLOCKNTF = 1024 * 4 + 27,
        CMD_LC_LEAGUEDATAUPDATE = 1024 * 4 + 34,
        CMD_LC_CHAT = 1024 * 4 + 3,
        CMD_LC_PRIVATECHAT = 1024 * 4 + 20,

        CMD_LC_GLORYDATA = 1024 * 4 + 35,
        CMD_LC_GLORYDATAUPDATE = 1024 * 4 + 15,
        CMD_LC_QUERYPLAYERINFO = 1024 * 4 + 44,
        CMD_LC_DAILYDATA = 1024 * 4 + 46,
        CMD_LC_DAILYDATAUPDATE = 1024 * 4 + 33,
        CMD_LC_CHALLENGEREQUEST = 1024 * 4 + 30,
        CMD_LC_CHALLENGERESPONSE = 1024 * 4 + 74,
        CMD_LC_CHALLENGEREJECT = 1024 * 4 + 88,

        CMD_LC_CHECKUPDATENTF = 1024 * 4 + 98,  // 通知客户端: 公告、活动、版本

        CMD_LC_ALLUNITDATA = 1024 * 4 + 47,
        CMD_LC_PROTOCOLCONFIRM = 1024 * 4 + 95,

        /// <summary>
        /// 4096 + 100 = 4196, the largest value here.
        /// </summary>
        CMD_LC_ITEMADDNTF = 1024 * 4 + 100,
        CMD_LC_ITEMREMOVENTF = 1024 * 4 + 83,
        CMD_LC_ITEMUPDATE = 1024 * 4 + 51,
        CMD_LC_ALLITEMDATA = 1024 * 4 + 32,
        CMD_LC_SLOTRSP = 1024 * 4 + 78,
        CMD_LC_FREESLOTQUERYRESULT = 1024 * 4 + 19,
        CMD_LC_ITEMUSERESULT = 1024 * 4 + 52,

        CMD_LC_QUERYTIME = 1024 * 4 + 67,
        CMD_LC_TEAMINVITENTF = 1024 * 4 + 13,
        CMD_LC_TEAMINVITEREJECTNTF = 1024 * 4 + 99,
        CMD_LC_TEAMPLAYERINNTF = 1024 * 4 + 4,
        CMD_LC_TEAMENTERNTF = 1024 * 4 + 87,
        CMD_LC_TEAMPLAYEROUTNTF = 1024 * 4 + 61,
        CMD_LC_TEAMREADYNTF = 1024 * 4 + 23,
        CMD_LC_TEAMUNREADYNTF = 1024 * 4 + 82,
        CMD_LC_TEAMLEADERNTF = 1024 * 4 + 14,

        CMD_LC_TREASUREHUNTSUCCESS = 1024 * 4 + 10,
        CMD_LC_TREASUREHUNTFAILED = 1024 * 4 + 58,
        CMD_LC_TEAMMEMBERDETAIL = 1024 * 4 + 64,

        CMD_LC_MAILNTF = 1024 * 4 + 8,
        CMD_LC_MAILSTATENTF = 1024 * 4 + 50,

        CMD_LC_MAGICDATAUPDATE = 1024 * 4 + 84,
        CMD_LC_ALLMAGICDATA = 1024 * 4 + 80,
        CMD_LC_PVPSHOPINFORSP = 1024 * 4 + 91,
        CMD_LC_BUYPVPITEMSUCCESS = 1024 * 4 + 26,
        CMD_LC_TREASURETIMESRSP = 1024 * 4 + 76,
        CMD_LC_CHALLENGEBOSSRET = 1024 * 4 + 9,
        CMD_LC_CHALLENGEBOSSINFO = 1024 * 4 + 79,
        CMD_LC_BOSSINFOUPDATE = 1024 * 4 + 60,

        CMD_LC_EXPEDITIONINFO = 1024 * 4 + 28,

        CMD_LC_PVPRACEHISTORY = 1024 * 4 + 37,
        CMD_LC_MONEYBOXTIMESRSP = 1024 * 4 + 55,
        CMD_LC_EATLAUNCHINFORSP = 1024 * 4 + 77,
        CMD_LC_CLEARBARRIER = 1024 * 4 + 24,
        CMD_LC_VIPGIFTINFORSP = 1024 * 4 + 56,
        CMD_LC_QUERYPVPWEEKFREE = 1024 * 4 + 97,

        CMD_LC_ALLBARRIERDATA = 1024 * 4 + 75,
        CMD_LC_ALLHERODATA = 1024 * 4 + 38,
        CMD_LC_ALLLEAGUEDATA = 1024 * 4 + 62,
        CMD_LC_REENTERRACE = 1024 * 4 + 2,
        CMD_LC_RACESTATENOTIFY = 1024 * 4 + 90,

        CMD_LC_ALLSUPERUNITDATA = 1024 * 4 + 22,
        CMD_LC_SPUNITDATAUPDATE = 1024 * 4 + 85,
        CMD_LC_GAMEPLAYERNETDEAD = 1024 * 4 + 73,
        CMD_LC_GAMEPLAYERREENTER = 1024 * 4 + 53,

        CMD_LC_LUASCRIPTCMD = 1024 * 4 + 31,

        CMD_LC_CHANGENAMENTF = 1024 * 4 + 25,
        CMD_LC_CHANGENAMEERROR = 1024 * 4 + 93,
        CMD_LC_RANDOMNAMENTF = 1024 * 4 + 11,

        /// <summary>
        /// A new member must use an offset not already taken; with a repeated value, Enum.ToString
        /// reports only one name and duplicate switch cases fail to compile.
        /// </summary>
        CMD_LC_RECOVERPOWERTIME = 1024 * 4 + 21,
	};
}
