/*
 * Keeps the current login's mode and credentials in one shared singleton and opens the connection
 * to the login server. Each public login method stores its own subset of credentials, sets
 * loginType, then calls DoLogin. DoLogin picks a host and port and passes them to
 * NetControl.StartLogin. Init loads the saved account and password, which LogInUI copies into its
 * input fields. loginWay and bFirstLogin are only stored here, and no method in this class sets
 * them.
 */
using System;
using UnityEngine;

internal class LoginManager : Singleton<LoginManager>
{
    private LoginWay m_eLoginWay;       //登录方式
    private LoginType m_eLoginType;     //登录类型

    private bool m_bFirstLogin = false; //是否第一次登录

    /// <summary>
    /// GetUserInfo writes these two fields directly through ref arguments, so loading saved values
    /// does not go through the Account and Password setters.
    /// </summary>
    private string m_kUserAccount = string.Empty;   //用户账号
    private string m_kUserPassword = string.Empty;  //用户密码

    /// <summary>
    /// None of these fields is cleared when a different login method runs. Values from an earlier
    /// attempt stay in place alongside the new ones; for example, PlayerQH360Login leaves Account
    /// and Token as they were.
    /// </summary>
    private string m_acAccountID = string.Empty;
    private string m_kToken = string.Empty;
    private string m_kDHLoginType = string.Empty;
    private string m_kGuestID = string.Empty;
    private string m_kMobileInfo = string.Empty;
    private string m_k360AccessToken = string.Empty;
    private string m_kUCSid = string.Empty;

    //是否第一次登录
    public bool bFirstLogin
    {
        get { return m_bFirstLogin; }
        set { m_bFirstLogin = value; }
    }

    //登录类型
    public LoginWay loginWay
    {
        get { return m_eLoginWay; }
        set { m_eLoginWay = value; }
    }

    //登录类型new
    public LoginType loginType
    {
        get { return m_eLoginType; }
        set { m_eLoginType = value; }
    }

    public string Account
    {
        get { return m_kUserAccount; }
        set { m_kUserAccount = value; }
    }

    public string Password
    {
        get { return m_kUserPassword; }
        set { m_kUserPassword = value; }
    }

    public string AccountID
    {
        get { return m_acAccountID; }
        set { m_acAccountID = value; }
    }

    public string Token
    {
        get { return m_kToken; }
        set { m_kToken = value; }
    }

    public string DHLoginType
    {
        get { return m_kDHLoginType; }
        set { m_kDHLoginType = value; }
    }

    public string GuestID
    {
        get { return m_kGuestID; }
        set { m_kGuestID = value; }
    }

    public string MobileInfo
    {
        get { return m_kMobileInfo; }
        set { m_kMobileInfo = value; }
    }

    public string QH360AccessToken
    {
        get { return m_k360AccessToken; }
        set { m_k360AccessToken = value; }
    }

    public string UCSid
    {
        get { return m_kUCSid; }
        set { m_kUCSid = value; }
    }

    //登录数据初始化
    public void Init()
    {
        GetUserInfo();
    }

    //客户端登录账号
    public void GetUserInfo()
    {
        Singleton<PersistenceDataMgr>.Instance.GetUserInfo(ref m_kUserAccount, ref m_kUserPassword);
    }

    //登录类型 服务器验证方式
    void DoLogin()
    {
        IPLIST ipType;
        string loginServerIpStrBuf = string.Empty;
        int loginServerPort = 0;

        //根据不同平台选择不同的服务器
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            ipType = NetSend.Instance.IPCurrent;
        }
        else
        {
            ipType = IPLIST.IP_External;
        }

        // A non-empty address in the debug config overrides the shard table. Otherwise the ipType
        // enum value is used as an index into mShardInfos, so the enum's numeric order must match
        // that list.
        string ip = DebugCfg.Instance.DebugCfgData.kIpAddr;
        if (ip == string.Empty)
        {
            ip = UpdateControllerEx.instance.kDomainConfig.mShardInfos[(int)ipType].mLoginAddr;
        }
        // The address must have the form host:port; for example "gate:9000" gives host "gate" and
        // port 9000. With no colon, ipTemp[1] throws IndexOutOfRangeException, and a non-numeric
        // port makes int.Parse throw FormatException, so StartLogin is never reached.
        string[] ipTemp = ip.Split(':');
        loginServerIpStrBuf = ipTemp[0];
        loginServerPort = int.Parse(ipTemp[1].ToString());

        // Stores only the day number within the year, "1" to "366", as text; the year itself is
        // not kept.
        Singleton<ClientMain>.Instance.m_UIMain.LoginTime = DateTime.Today.DayOfYear.ToString();
        //玩家头像动态读表
        Singleton<UIData>.Instance.UserHeadPic = Logic.StaticData.KPlayerHeadIcon.Get(1).sIcon;
        Log.Debug("LoginTo: " + loginServerIpStrBuf + " " + loginServerPort);
        Singleton<NetControl>.Instance.StartLogin(loginServerIpStrBuf, loginServerPort);
    }

    /// <summary>
    /// Every login entry method follows the same order: store its credentials, set loginType, then
    /// call DoLogin. This means the state is complete before the connection starts.
    /// </summary>
    public void PlayerLogin(string szAccount, string szPassword)
    {
        Account = szAccount;
        Password = szPassword;
        loginType = LoginType.PlayerLogin;
        Log.Debug("PlayerLogin: " + szAccount);
        DoLogin();
    }

    public void DHLoginCommon(string acAccountID, string szAccount, string acToken, string acMobileInfo, string kLoginType)
    {
        AccountID = acAccountID;
        Account = szAccount;
        Token = acToken;
        MobileInfo = acMobileInfo;
        DHLoginType = kLoginType;
        loginType = LoginType.DHLoginCommon;
        Log.Debug("PlayerLoginDH: " + kLoginType + ", " + acAccountID + ", " + szAccount);
        DoLogin();
    }

    //SDK游客登录
    public void PlayerDHGuestLogin(string kGuestID, string acMobileInfo, string kLoginType)
    {
        GuestID = kGuestID;
        MobileInfo = acMobileInfo;
        DHLoginType = kLoginType;
        loginType = LoginType.DHGuestLogin;
        Log.Debug("PlayerLoginDH_Guest: " + kLoginType + ", " + kGuestID + "," + acMobileInfo);
        DoLogin();
    }

    //360登录存储信息
    public void PlayerQH360Login(string kAccessToken)
    {
        QH360AccessToken = kAccessToken;
        loginType = LoginType.QH360Login;
        Log.Debug("PlayerLoginQH360");
        DoLogin();
    }

    //PPUC登录
    public void PlayerUCLogin(string kUCSid)
    {
        UCSid = kUCSid;
        loginType = LoginType.UCLogin;
        Log.Debug("PlayerUCLogin");
        DoLogin();
    }
}
