/*
 * Holds game-wide settings and helpers: a frame-rate switch, a static table of constants and
 * lookups that turn small integer levels or enum values into display strings, and a wrapper that
 * schedules local notifications by calling static methods on a Java class through Unity's
 * AndroidJavaClass. None of the types keep per-instance state. The only mutable state is the
 * public static fields of GameDefine, which any caller can overwrite.
 */
using System;
using UnityEngine;

/// <summary>
/// Both methods write Unity's global Application.targetFrameRate, so whichever ran last sets the
/// rate for the whole application.
/// </summary>
public static class FPSControl
{
    public static void SetFPSToNormal()
    {
        // Caps rendering at 30 frames per second.
        Application.targetFrameRate = 30;
    }

    public static void SetFPSToMax()
    {
        // int.MaxValue is a target no device reaches, so this setting itself no longer limits the
        // frame rate.
        UnityEngine.Application.targetFrameRate = int.MaxValue;
    }
}
public static class GameDefine
{
    /// <summary>
    /// Values run from 0 to 5 and are the inputs GetPlayerColor switches on.
    /// </summary>
    public enum ColorType : int
    {
        Color_Red = 0,
        Color_Yellow = 1,
        Color_Blue = 2,
        Color_Green = 3,
        Color_Purple = 4,
        Color_Cyan = 5,
    }

    public enum CampType : int
    {
        CAMP_LEFT = 0,
        /// <summary>
        /// Takes the next value after CAMP_LEFT, which is 1.
        /// </summary>
        CAMP_RIGHT,
    }

    public const String STR_FUNCTIONTIP = "级开放";
	public const int MAX_UNIT_SOUND = 4;
	/// <summary>
	/// Equal to uint.MaxValue, with all 32 bits set.
	/// </summary>
	public const uint INVALID_UINT_VALUE = 0xffffffff;
	/// <summary>
	/// Equal to int.MaxValue, 2147483647.
	/// </summary>
	public const int INVALID_INT_VALUE = 0x7fffffff;
	public const int MAX_EQUIPLEVEL = 10;
	public const int MAX_HEROSTAR = 5;
	public const int MAX_SUPERUNITLEVEL = 10;
	public const int MAX_SELF_CARDINDEX = 3;
	public const int MAX_OTHER_CARDINDEX = 16;
	public const int MAX_PVELEVEL_COUNT = 20;
	public const int FREEWEEK_UNITLEVEL = 30;
	public const int FREEWEEK_UNITFEATURE_LEVEL = 2;
	public const int MAX_DONATEUNIT = 3;
	public const int BARRACK_RANKLEVEL = 1;
	/// <summary>
	/// A two-character string made of two double-quote characters, not an empty string.
	/// </summary>
	public const string STRING_INVALID = "\"\"";
	public const int I_PreMOUSELEVEL_ID = 106;
	public const int I_MouseLevel_ID = 70103;
	public const int I_FUNCTION_SCIENCE = 25;
	
	public const int I_PVELEVEL_FIRST = 1001;
	public const int I_PVELEVEL_SECOND = 1002;
	public const int I_FUNCTION_MAGIC = 1003;
	
	public const int ScieneMoneyID = 201;

	public const String WAR_THEBEGIN = "zhandoukaishi";

	public const String WAR_THELAST = "zuihouyibo";

	public const String WAR_THECOUNT = "juezhandaoshu";

	public const String WAR_THEZDUEL = "juezhankaishi";

	public const String LOGIN_MUSEIC = "BackGround";

	public const String BG_MUSIC = "BackGround";

	public const String ADVENTTURE_MUSIC = "BackGround";

	public const String WAR_BGMUSIC = "Droiyan";

	public const String SOUND_BIGBUTTON = "UISound/BigButton";

	public const String SOUND_SMALLBUTTON = "UISound/SmallButton";

	public const String SOUND_ICON = "UISound/Icon";

	public const String SOUND_CLICKCARD = "UISound/ClickCard";

	public const String SOUND_CLOSE = "UISound/Close";

	public const String ICON_SUO = "icon_lock";

	public const String ICON_LOCK = "ICON_lock 0";

	public const String ICON_RACE_HUMAN = "icon_renlei01";

	public const String ICON_RACE_ANIMAL = "icon_yeshou01";

	public const String STR_WAIT = "等待中";

	public const String STR_UPCOMINGBATTLE = "即将对战";

	public const String Str_Notice = "公告";

	public const String Str_System = "系统";

	public const String RING_GREEN = "Ring_green";

	public const String RING_RED = "Ring_red";

	public const String RING_BLUE = "Ring_blue";

	public const int ILEVELTEACHID = 10000;

	public const int SECONDTEACHID = 10001;

	public const int IDEFAULTCAMY = 20;

	public const int ICANCHOOSEMAXCARDCOUNT = 5;

	public const int CARD_MAXSTAR = 5;

	public const int VIP_MAX_LEVEL = 10;

	public static Color COLOR_BLACK = new Color(0f, 0f, 0f);

	public static Color COLOR_WHITE = new Color(255f, 255f, 255f);

	public static Color COLOR_YELLOW = new Color(255f, 255f, 0f);

	public static Color COLOR_RED = new Color(255f, 0f, 0f);

	public static Color COLOR_GREEN = new Color(0f, 255f, 0f);

	public static Color COLOR_BLUE = new Color(11f, 43f, 239f);

	public static Color COLOR_Cyan = new Color(11f, 239f, 210f);

	public static Color COLOR_GOLD = new Color(255f, 255f, 0f);

	public const string HumanString = "Human";

	public const string AnimalString = "Animal";

	public const string MonsterString = "Monster";

	/// <summary>
	/// Five sprite names indexed 0 to 4. spName_p holds the same five entries, so either array
	/// gives the same name for a given index.
	/// </summary>
	public static string[] spName_n = new string[]
	{
		"frame_bing02_1_n",
		"frame_bing02_2_n",
		"frame_bing02_3_n",
		"frame_bing02_4_n",
		"frame_bing02_5_n"
	};

	public static string[] spName_p = new string[]
	{
		"frame_bing02_1_n",
		"frame_bing02_2_n",
		"frame_bing02_3_n",
		"frame_bing02_4_n",
		"frame_bing02_5_n"
	};

    public static string BARRACK_ICONBG = "icon_touxiang_";

    public static string BARRACK_SKILLBG = "icon_keji_";
	
	/// <summary>
	/// Values rise in load order: 0 not loaded, 1 in progress, 2 done.
	/// </summary>
	public enum PREUILOADSTATE
	{
		UNLOAD = 0,
		LOADING,
		LOADINGSUCCESS,
	}
    /// <summary>
    /// Levels 1 to 6 map to colour names. Any other value, including 0 or a negative, falls through
    /// to "white", the same result as level 1.
    /// </summary>
    public static string GetColorByColorLevel(int ColorLevel)
    {
        switch (ColorLevel)
        {
            case 1:
                return "white";
            case 2:
                return "green";
            case 3:
                return "blue";
            case 4:
                return "purple";
            case 5:
                return "orange";
            case 6:
                return "gold";
        }
        return "white";
    }


    /// <summary>
    /// Uses the same 1 to 6 level scale as GetColorByColorLevel, but an unmatched level returns
    /// string.Empty rather than a default description.
    /// </summary>
    public static string GetNewUnitRankLevelDes(int iColor)
    {
        string sResult = string.Empty;
        switch (iColor)
        {
            case 1:
                sResult = "基础的白阶";
                break;
            case 2:
                sResult = "强大的绿阶";
                break;
            case 3:
                sResult = "稀有的蓝阶";
                break;
            case 4:
                sResult = "传说中的紫阶";
                break;
            case 5:
                sResult = "史诗级的橙阶";
                break;
            case 6:
                sResult = "至尊级的金阶";
                break;
        }
        return sResult;
    }
    /// <summary>
    /// Returns a six-digit hex colour wrapped in square brackets. A value outside the enum falls to
    /// the default branch and gets the same tag as Color_Red.
    /// </summary>
    public static string GetPlayerColor(ColorType type)
    {
        switch (type)
        {
            case ColorType.Color_Red:
                return "[F72B0A]";
            case ColorType.Color_Yellow:
                return "[F7F40A]";
            case ColorType.Color_Blue:
                return "[0B2BEF]";
            case ColorType.Color_Green:
                return "[25FC20]";
            case ColorType.Color_Purple:
                return "[EEB422]";
            case ColorType.Color_Cyan:
                return "[0BEFD2]";
            default:
                return "[F72B0A]";

        }
    }

    public static int AppId = 0;
    public static string RegAccountCode = "YOUR_REG_ACCOUNT_CODE";
    /// <summary>
    /// Three unit codes, held in a public static array whose contents any caller can change.
    /// </summary>
    public static string[] SystemGuidUnit = { "UB06","UB12","UG34"};
}

/// <summary>
/// Static helpers only; instances carry no state.
/// </summary>
public class HGLocalNotification 
{
    public static void Init()
    {
        CleanNotification();
    }
    /// <summary>
    /// 通知栏消息通知
    /// </summary>
    /// <param name="id">消息ID</param>
    /// <param name="newDate">消息触发时间</param>
    /// <param name="title">消息标题</param>
    /// <param name="message">消息内容</param>
    /// <param name="isRepeatDay">是否每天推送</param>
    /// <param name="bigIcon">大图标路径</param>
    /// <param name="smallIcon">小图标路径</param>
    public static void Notification(int id, DateTime newDate, string title, string message,
        bool isRepeatDay = false, string bigIcon = "", string smallIcon = "")
    {
        // The delay is measured against the device clock at call time, and a newDate in the past
        // gives a negative timeStamp. For example, a newDate two minutes ahead gives 120000.
        TimeSpan newTs = newDate - DateTime.Now;
        long timeStamp = (long)newTs.TotalMilliseconds;

        //调用UnityNotificationManager类中的静态方法SetNotification添加一个通知(native方法) 
        string unityNotificationManagerCall = "com.raltafen.HouGong.UnityNotification.UnityNotificationManager";
        // Each call builds a new proxy for the Java class and calls its static methods by name, so
        // the Java side must expose SetNotification, SetRepeatingNotification and
        // CancelNotification with matching parameter lists.
        AndroidJavaClass UnityNotificationManager = new AndroidJavaClass(unityNotificationManagerCall);
        // Sound, vibration and lights are fixed on here and sent to Java as 1 or 0, so callers
        // cannot switch them off through this method.
        bool isSound = true;
        bool isVibrate = true;
        bool isLights = true;
        // Color.white converts to a Color32 with r, g and b each equal to 255.
        Color32 ledARGB = Color.white;
        if (UnityNotificationManager != null)
        {
            // An empty smallIcon is replaced by the name app_icon, while bigIcon is passed through
            // even when it is empty.
            if (smallIcon == string.Empty)
            {
                smallIcon = "app_icon";
            }
            if (!isRepeatDay)
            {
                // The message string is passed twice, filling two consecutive parameters on the
                // Java side. The last argument packs the LED colour as r*65536 + g*256 + b, which
                // for white is 255*65536 + 255*256 + 255 = 16777215, or 0xFFFFFF.
                UnityNotificationManager.CallStatic("SetNotification", id, timeStamp, title, message,
                    message, (isSound == true ? 1 : 0), (isVibrate == true ? 1 : 0), (isLights == true ? 1 : 0), bigIcon, smallIcon,
                    ledARGB.r * 65536 + ledARGB.g * 256 + ledARGB.b);
            }
            else
            {//设置每天重复提示通知
                // One day in milliseconds: 24*60*60*1000 = 86400000, computed as an int and then
                // widened to long.
                long repeatDayInterval = 24*60*60*1000;
                // Takes the same arguments as the one-shot call, with the repeat interval inserted
                // after the second message argument.
                UnityNotificationManager.CallStatic("SetRepeatingNotification", id, timeStamp, title, message,
                   message, repeatDayInterval, (isSound == true ? 1 : 0), (isVibrate == true ? 1 : 0), (isLights == true ? 1 : 0), bigIcon, smallIcon,
                   ledARGB.r * 65536 + ledARGB.g * 256 + ledARGB.b);
            }
            
        }
    }
    /// <summary>
    /// 取消推送对应通知
    /// </summary>
    public static void CancelNotification(int id)
    {
        string unityNotificationManagerCall = "com.raltafen.HouGong.UnityNotification.UnityNotificationManager";
        AndroidJavaClass UnityNotificationManager = new AndroidJavaClass(unityNotificationManagerCall);
        if (UnityNotificationManager != null)
        {
            // Passes only the id, so a notification is picked out for cancelling by the id it was
            // scheduled with.
            UnityNotificationManager.CallStatic("CancelNotification", id);
        }
    }
    /// <summary>
    /// 取消掉所有推送消息
    /// </summary>
    public static void CleanNotification()
    {
    }
}
