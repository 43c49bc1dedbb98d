/// <summary>
/// Holds the UC SDK settings as static fields: fixed ids, a server id and name, the log level and
/// display options, plus mutable state flags such as inited, logined and initRetryTimes that any
/// code can read and change.
/// </summary>
public static class UCConfig
{
    //CP分配的广告ID
    public static int cpid = 53984;
    //CP分配的游戏ID
    public static int gameid = 625728;

    //此处可根据控制面板的 “区服”标签 进行修改
    public static int serverid = 0;
    public static string servername = "";

    //log等级，仅在SDK为debug版本的时候有效：
    //1代表DEBUG--输出所有以 UCGameSDK 开头的 TAG日志
    //2代表INFO--过滤掉DEBUG级别的TAG日志
    //3代表WARN--仅输出警告及错误类型的TAG日志。遇到问题提交研发首先修改成1，错误日志输出，保存日志发给研发人员分析处理
    public static int logLevel = 2;

    public static bool debugMode = false;
    public static int orientation = 1;
    public static bool enablePayHistory = false;
    public static bool enableLogout = false;
    public static bool inited = false;
    public static int initRetryTimes = 0;
    public static int loginUISwitch = 1;
    public static bool logined = false;

}
