/*
 * Defines the protocol's shared constants as integer enums: size, length, count and timing limits,
 * leaderboard and treasure-hunt kinds, server-to-client command codes, server indices, a fixed
 * table of numbers, slot and team states, and treasure-hunt failure reasons. Most members carry
 * explicit values, so moving a line does not change any value, but editing a number does. Several
 * members share one value, which C# allows, and such aliases cannot be told apart at run time.
 * Enums with no zero member leave their default value unnamed.
 */
using System.Runtime;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace Protocol
{
    /// <summary>
    /// Internal, so it is visible only inside this assembly. Members mix sizes, lengths, counts and
    /// timings; where a comment gives a unit, the unit is milliseconds. Distinct limits that happen
    /// to be equal, such as SSD_MAX_ROOM_PLAYER and SSD_TEAM_PLAYER_NUM_MAX at 40, are the same
    /// enum value, so Enum.ToString or Enum.GetName on that value cannot say which name was meant.
    /// </summary>
    internal enum SeShareDef
    {
        SSD_LORRALIN_MAGIC = 20141106,
        /// <summary>
        /// 7*1024 = 7168, well below SSD_SEND_SIZE (64*1024 = 65536) and SSD_PRASER_SIZE (1024*1024
        /// = 1048576).
        /// </summary>
        SSD_MAX_SEND_SIZE = 7*1024,
        SSD_SEND_SIZE = 64*1024,
        SSD_PRASER_SIZE = 1024*1024,
        SSD_ENDSTR_LEN = 4,
        SSD_EN_KEY_LEN = 4,
        SSD_RESULT_LEN = 4,
        SSD_IP_LEN = 16,
		SDD_MSG_LEN = 1024,
        SSD_DEFAULT_MAP_ID = 1,

		SSD_THEME_BAR_LEN = 36,
		SSD_AREA_LEN = 32,
		SSD_PHONE_LEN = 12,
		SSD_APP_SERIAL_LEN = 18,
        SSD_MIN_ACCOUNT = 4,
        /// <summary>
        /// 8*7 = 56, the upper account bound against SSD_MIN_ACCOUNT's 4.
        /// </summary>
        SSD_MAX_ACCOUNT = 8*7,
        SSD_MIN_PASSWORD = 6,
        SSD_MAX_PASSWORD = 36,

		SSD_TOWN_NAME = 32,
		SSD_FIND_PLAYER_PAGE_NUM = 6,
		SSD_PLAYER_DROP_TIME = 15000,
		SSD_TOWN_TIPS = 128,
		SSD_MAX_TOWN_NUM = 100,

        SSD_MIN_CHAR_NAME = 3,
        SSD_MAX_CHAR_NAME = 16,
		SSD_MAX_SHOW_CHAR_NAME = 16,
        SSD_MAX_RENAME_NUM = 4,
		SSD_NAME_BUF_LEN = 64,
        SSD_ROOM_PER_PAGE = 10,
		SSD_MAX_ROOM_NUM = 2000,
		SSD_ROOM_REFRESH_LIST_TIME = 3000,
        SSD_ROOM_PASSWORD = 6,
        /// <summary>
        /// Derived as 6 + 1 = 7, one slot more than the password length; changing SSD_ROOM_PASSWORD
        /// moves both values.
        /// </summary>
        SSD_ROOM_PWDLEN = SSD_ROOM_PASSWORD + 1,
        SSD_MIN_ROOM_NAME = 4,
        SSD_MAX_ROOM_NAME = 40,
        SSD_MAX_MAP_NAME = 32,
        SSD_KICK_IN_TIME = 60000,
		SSD_KICK_VOTE_TIME = 15000,
		SSD_QUIT_IN_TIME = 10000,
		SSD_BAN_HERO_NUM = 10,		//房间多禁英雄数量
		SSD_BAN_COUNT = 6,			//最大的房间禁英雄数量
		SSD_MAX_ROOM_PLAYER = 40,	//房间最大玩家数量
		SSD_KICK_OWNER_TIME = 600000,
		/// <summary>
		/// 30 * 60 * 1000 = 1,800,000 ms, three times SSD_KICK_OWNER_TIME's 600000 (10 minutes).
		/// </summary>
		SSD_KICK_OWNER_TIME_AUTOMATCH = 30 * 60 * 1000,  //匹配等待30分钟剔除
		SSD_ROOM_WAIT_TIME = 60000,
		SSD_GAME_START_TIME = 3000,
		SSD_MAX_ESCAPE_PUNISH_TIME = 600000,
		SSD_AUTOMACTH_READY_WAIT = 5000,
		SSD_REFURBISH_ROOMLIST = 5000,	//刷新房间列表的时间
		SSD_RACE_LOG_PER_PAGE = 5,
		SSD_AUTOMACTH_CANCEL_TIME = 30000,
		SSD_AUTOMACTH_SELOPR_TIME = 30000,   //30s
		SSD_PLAYER_AUTOMATCH_MAPNUM = 3,
		SSD_AUTOMATCH_ROOM_TEAMNUM = 2,  //一个房间装下的队伍数量
		SSD_TEAM_PLAYER_NUM_MAX = 40,
		SSD_ROOM_LOAD_TIME = 90000,
		/// <summary>
		/// 2 * 60 * 60 * 1000 = 7,200,000 ms, two hours, double SSD_MAX_RECON_TIME_RACE's 3600000.
		/// </summary>
		SSD_ROOM_RACE_TIME = 2 * 60 * 60 * 1000,
		SSD_SELHERO_NORMAL_TIME = 90000,
		SSD_SELHERO_BAN_TIME = 90000,
		SSD_SELHERO_MONEY_SEL = 200,
		SSD_SELHERO_MONEY_CANCEL = 50,
		SSD_SELHERO_EXCHANGE_HERO = 30000,//换英雄的时间
        SSD_SELHERO_CHOICE_EXCHANGE = 15000,//选择换英雄的时间
		SSD_SELHERO_READY_TIME	=	5000,		//选英雄后设置准备
		SSD_SELHERO_BANMODLE_READY_TIME=	30000,	//禁英雄开始后ready时间
		SSD_SELHERO_TYPE_NUM	=	6,
        SSD_SELHERO_RESEL_NUM	=	3,  //选英雄的特殊模式挑战赛
        SSD_MAX_RECON_TIME_RACE = 3600000,   //战局中重连时间hour
        SSD_RACE_MISSION_NUM		=		50,		//最大的任务数量
        SSD_RACE_TASKAWARD_NUM		=		20,		//最大的任务数量
        /// <summary>
        /// Same value, 1500, as SSD_RACE_MAX_SCORE, so the two names alias one enum value.
        /// </summary>
        SSD_RACE_OVER_SCORE		=		1500,			//战局结束最大比分
		SSD_RACE_END_TIME			=		20000,		//战局结束后广播再关闭时间[临时性的，client发了别人才可退出]
        SSD_RACE_ITEM_NUM			=		7,			//最大的物品数
        SSD_RACE_MAX_SCORE			=		1500,			//最大的比分
		SSD_DIVID_PER_NUMS	=	100000,		//比赛平奖
        SSD_SYN_FRAME = 200,
        SSD_PRE_UPDATE_FRAME = 50,
        SSD_LIVE_RACE_PAGE_NUM = 8,
		SSD_RACE_MAX_NOTICE_NUM		= 3,
		SSD_RACE_MAX_HERO_APPEAR		= 64,
		SSD_MAX_FORBIDWORD_PACK		=	4 * 1024,
		SSD_MAX_HEART_PACKAGE_TIME = 10000,
		SSD_MAX_WS2DB_HEART_PACKAGE_TIME = 20000,
		SDD_MAIL_MSG_LEN = 256,
        SSD_AT_LEN		=	36,
        SSD_OPENID_LEN	=	36,
		SSD_SERIAL_NUM  =   20,
		SSD_SERVER_NUM  =   20,
		SSD_MAX_HERO_NUM	=	10,
		/// <summary>
		/// 0 is shared with SSD_CLONE_LEVEL_MIN and SSD_CLONE_LEVEL_C, and it is also
		/// default(SeShareDef).
		/// </summary>
		SSD_DEF_EQUIP_PROJECT = 0,
		SSD_LIMIT_EQUIP_PROJECT = 5,
		SSD_CLONE_LEVEL_MAX	=1000,
		SSD_CLONE_LEVEL_MIN	=0,
		/// <summary>
		/// Grade cut-offs descend as SSS 950, SS 860, S 700, A 600, B 400 and C 0, all within
		/// SSD_CLONE_LEVEL_MIN 0 to SSD_CLONE_LEVEL_MAX 1000. C equals the minimum.
		/// </summary>
		SSD_CLONE_LEVEL_SSS	=950,
		SSD_CLONE_LEVEL_SS	=860,
		SSD_CLONE_LEVEL_S		=700,
		SSD_CLONE_LEVEL_A		=600,
		SSD_CLONE_LEVEL_B		=400,
		SSD_CLONE_LEVEL_C		=0,
}

	/// <summary>
	/// Zero-based leaderboard kinds. STT_MAX is 3, one past the last real kind, STT_LEVEL = 2, so
	/// it equals the number of kinds.
	/// </summary>
	public enum SeToplistType
	{
		STT_LEAGUE = 0, //联赛
		STT_WORLDBOSS = 1,//世界boss
		STT_LEVEL = 2,//等级榜
		STT_MAX = 3,
	}

	/// <summary>
	/// Starts at 1, so default(SeTreasureHuntType), which is 0, names no member.
	/// </summary>
	public enum SeTreasureHuntType
	{
		STHT_BARRIER = 1,  //关卡
		STHT_PLAYER = 2,   //玩家
		STHT_ROBOT = 3,    //假人
	}

    /// <summary>
    /// Every command code lies above CMD_SC_BEGIN, 20480 (0x5000), and no two codes are equal.
    /// Members are listed out of numeric order, but each value is explicit, so reordering or
    /// inserting lines changes no code.
    /// </summary>
    public enum SeSCCmd
    {
        CMD_SC_BEGIN = 20480,
        CMD_SC_TOPLIST = 20521,//联赛，世界boss，等级排行榜
        CMD_SC_FRIENDLIST = 20498,
        CMD_SC_ADDFRIENDREQUEST = 20537,
        CMD_SC_FRIENDADDNTF = 20529,
        CMD_SC_FRIENDADDREJECTNTF = 20574,
        CMD_SC_FRIENDDELETENTF = 20546,
        CMD_SC_FRIENDSTATENTF = 20550,
        CMD_SC_NOTIFYERROR = 20481,
        CMD_SC_QUERYPLAYERINFO = 20549,               // 客户端查询PlayerInfo
        CMD_SC_TYPETOPLIST = 20519,//回应排行榜    
        CMD_SC_CHALLENGEBOSSINFO = 20497,//service back boss info
        CMD_SC_QUERYSELFTOPLISTBYTYPE = 20522,//返回自己的排行榜
        CMD_SC_CURLEAGUEINFONTF = 20492,  //联赛信息
	}

	

    /// <summary>
    /// SSI_DB to SSI_WS take implicit values continuing from SSI_GT = 2: DB 3, RA 4, SS 5, AS 6 and
    /// WS 7. That makes SSI_NUM 8, the count of the consecutive indices 0 to 7. The explicit SSI_MS
    /// 14 and SSI_BE 15 fall outside that count. Inserting a member before SSI_NUM shifts the
    /// implicit members after it and SSI_NUM itself.
    /// </summary>
    internal enum SeServerIdx
    {
        SSI_CL = 0,		//哪里来的请求包，回答一个ok的包
        SSI_LG = 1,		//LG：处理登陆
        SSI_GT = 2,		//GT；路由有丢失返回
        SSI_DB,		//DB：数据库
        SSI_RA,		//RA；比赛
        SSI_SS,		//SS：好友
        SSI_AS,		//AS：活动
        SSI_WS,        //WS：世界服务器
		SSI_NUM,		
		SSI_MS = 14, //负责玩家消息推送服务器
        SSI_BE = 15,     //无效值
	}

    /// <summary>
    /// RANDNUM_1 to RANDNUM_100 take values from 1 to 100, and from RANDNUM_101 on every value is
    /// above 100. The number in a member's name is not its value.
    /// </summary>
    internal enum SeRandomIdx
    {
        RANDNUM_1 = 41,
        RANDNUM_2 = 18,
        RANDNUM_3 = 57,
        RANDNUM_4 = 49,
        RANDNUM_5 = 94,
        RANDNUM_6 = 66,
        RANDNUM_7 = 70,
        RANDNUM_8 = 1,
        RANDNUM_9 = 69,
        RANDNUM_10 = 39,
        RANDNUM_11 = 17,
        RANDNUM_12 = 42,
        RANDNUM_13 = 12,
        RANDNUM_14 = 89,
        RANDNUM_15 = 54,
        RANDNUM_16 = 65,
        RANDNUM_17 = 81,
        RANDNUM_18 = 16,
        RANDNUM_19 = 63,
        RANDNUM_20 = 71,
        RANDNUM_21 = 86,
        RANDNUM_22 = 6,
        RANDNUM_23 = 27,
        RANDNUM_24 = 34,
        RANDNUM_25 = 3,
        RANDNUM_26 = 20,
        RANDNUM_27 = 35,
        RANDNUM_28 = 15,
        RANDNUM_29 = 44,
        RANDNUM_30 = 46,
        RANDNUM_31 = 33,
        RANDNUM_32 = 30,
        RANDNUM_33 = 74,
        RANDNUM_34 = 88,
        RANDNUM_35 = 98,
        RANDNUM_36 = 47,
        RANDNUM_37 = 95,
        RANDNUM_38 = 100,
        RANDNUM_39 = 83,
        RANDNUM_40 = 51,
        RANDNUM_41 = 32,
        RANDNUM_42 = 78,
        RANDNUM_43 = 19,
        RANDNUM_44 = 52,
        RANDNUM_45 = 67,
        RANDNUM_46 = 13,
        RANDNUM_47 = 99,
        RANDNUM_48 = 4,
        RANDNUM_49 = 87,
        RANDNUM_50 = 61,
        RANDNUM_51 = 23,
        RANDNUM_52 = 82,
        RANDNUM_53 = 14,
        RANDNUM_54 = 10,
        RANDNUM_55 = 58,
        RANDNUM_56 = 64,
        RANDNUM_57 = 8,
        RANDNUM_58 = 50,
        RANDNUM_59 = 84,
        RANDNUM_60 = 80,
        RANDNUM_61 = 91,
        RANDNUM_62 = 26,
        RANDNUM_63 = 76,
        RANDNUM_64 = 9,
        RANDNUM_65 = 79,
        RANDNUM_66 = 60,
        RANDNUM_67 = 28,
        RANDNUM_68 = 37,
        RANDNUM_69 = 55,
        RANDNUM_70 = 77,
        RANDNUM_71 = 24,
        RANDNUM_72 = 56,
        RANDNUM_73 = 97,
        RANDNUM_74 = 75,
        RANDNUM_75 = 38,
        RANDNUM_76 = 62,
        RANDNUM_77 = 2,
        RANDNUM_78 = 90,
        RANDNUM_79 = 22,
        RANDNUM_80 = 85,
        RANDNUM_81 = 73,
        RANDNUM_82 = 53,
        RANDNUM_83 = 31,
        RANDNUM_84 = 25,
        RANDNUM_85 = 93,
        RANDNUM_86 = 11,
        RANDNUM_87 = 21,
        RANDNUM_88 = 43,
        RANDNUM_89 = 96,
        RANDNUM_90 = 59,
        RANDNUM_91 = 68,
        RANDNUM_92 = 40,
        RANDNUM_93 = 29,
        RANDNUM_94 = 7,
        RANDNUM_95 = 72,
        RANDNUM_96 = 48,
        RANDNUM_97 = 5,
        RANDNUM_98 = 92,
        RANDNUM_99 = 45,
        RANDNUM_100 = 36,
        RANDNUM_101 = 141,    //接着上个服的
        RANDNUM_102 = 118,
        RANDNUM_103 = 157,
        RANDNUM_104 = 149,
        RANDNUM_105 = 194,
        RANDNUM_106 = 166,
        RANDNUM_107 = 170,
        RANDNUM_108 = 101,
        RANDNUM_109 = 169,
        RANDNUM_110 = 139,
        RANDNUM_111 = 117,
        RANDNUM_112 = 142,
        RANDNUM_113 = 112,
        RANDNUM_114 = 189,
        RANDNUM_115 = 154,
        RANDNUM_116 = 165,
        RANDNUM_117 = 181,
        RANDNUM_118 = 116,
        RANDNUM_119 = 163,
        RANDNUM_120 = 171,
        RANDNUM_121 = 186,
        RANDNUM_122 = 106,
        RANDNUM_123 = 127,
        RANDNUM_124 = 134,
        RANDNUM_125 = 129,
        RANDNUM_126 = 120,
        RANDNUM_127 = 135,
        RANDNUM_128 = 115,
        RANDNUM_129 = 144,
        RANDNUM_130 = 146,
        RANDNUM_131 = 133,
        RANDNUM_132 = 130,
        RANDNUM_133 = 174,
        RANDNUM_134 = 188,
        RANDNUM_135 = 198,
        RANDNUM_136 = 147,
        RANDNUM_137 = 195,
        RANDNUM_138 = 196,
        RANDNUM_139 = 183,
        RANDNUM_140 = 151,
        RANDNUM_141 = 132,
        RANDNUM_142 = 178,
        RANDNUM_143 = 119,
        RANDNUM_144 = 152,
        RANDNUM_145 = 167,
        RANDNUM_146 = 113,
        RANDNUM_147 = 199,
        RANDNUM_148 = 104,
        RANDNUM_149 = 187,
        RANDNUM_150 = 161,
        RANDNUM_151 = 123,
        RANDNUM_152 = 182,
        RANDNUM_153 = 114,
        RANDNUM_154 = 110,
        RANDNUM_155 = 158,
        RANDNUM_156 = 164,
        RANDNUM_157 = 200,
        RANDNUM_158 = 150,
        RANDNUM_159 = 184,
        RANDNUM_160 = 218,
        RANDNUM_161 = 180,
        RANDNUM_162 = 126,
        RANDNUM_163 = 176,
        RANDNUM_164 = 109,
        RANDNUM_165 = 179,
        RANDNUM_166 = 160,
        RANDNUM_167 = 128,
        RANDNUM_168 = 137,
        RANDNUM_169 = 155,
        RANDNUM_170 = 177,
        RANDNUM_171 = 124,
        RANDNUM_172 = 156,
        RANDNUM_173 = 197,
        RANDNUM_174 = 175,
        RANDNUM_175 = 138,
        RANDNUM_176 = 162,
        RANDNUM_177 = 102,
        RANDNUM_178 = 190,
        RANDNUM_179 = 122,
        RANDNUM_180 = 185,
        RANDNUM_181 = 173,
        RANDNUM_182 = 153,
        RANDNUM_183 = 131,
        RANDNUM_184 = 125,
	}

    /// <summary>
    /// Starts at 1, so 0 is not a named slot type.
    /// </summary>
    public enum SeSlotType
    {
        SST_GOLD = 1,
        SST_DIAMOND = 2,
	};

	/// <summary>
	/// STS_UNREADY is 0, so a default-initialized team state reads as not ready.
	/// </summary>
	public enum SeTeamState
	{
		STS_UNREADY = 0,   //未准备
		STS_READY = 1,     //已准备
	};

	/// <summary>
	/// Failure reasons run from 1 to 9 with no zero member, so an uninitialized value matches none
	/// of them.
	/// </summary>
	public enum SeTreasureHuntFailedType
	{
		STHFT_PLAYER_CANCEL = 1,   //玩家自己取消匹配
		STHFT_BARRIER_ERR   = 2,   //没匹配到关卡
		STHFT_ROBOT_ERR     = 3,   //没匹配到假人
		STHFT_UNKNOW        = 4,   //未知错误
		STHFT_RES_ERR       = 5,   //客户端资源错误
		STHFT_GAME_INIT_DATA_ERR = 6, //比赛初始数据错误
		STHFT_NO_POWER      = 7,      //藏宝图中体力不够
		STHFT_IN_ROOM       = 8,      //正在房间中
		STHFT_RACING        = 9,      //正在藏宝图战斗中
	}

}
