/*
 * Drives the login screen, which has three login panels (entry choice, account form, bottom quick
 * login) and a nickname panel. Initialization runs Init, which finds the child widgets, wires
 * their clicks and prefills the inputs from LoginManager. It then sets the version label and calls
 * StartEnterLogin, which shows the choice panel and, outside debug mode, starts SDK login. The
 * account form submits through OnClick_LogIn to LoginManager.PlayerLogin. After a first login,
 * LoginSuccessFirst opens the nickname panel. SureInitNickname then either sends
 * SeCL_FirstRegister or shows JudgeNameSpeChar's error through ErrShow, using texts from LoginDes.
 */
using Logic;
using UnityEngine;

/// <summary>
/// 登录界面
/// </summary>
public class LogInUI : UIBase
{
    UIInput m_AccountInput;
    UIInput m_PasswordInput;

    public GameObject goLogIn;          //账号界面
    public GameObject goNickName;       //名字界面
    private GameObject m_Initlogin;
    public UILabel Lb_NicNmae
    {
        get { return lb_NicNmae; }
    }
    public UILabel Lb_Account
    {
        get { return lb_Account; }
    }
    public UILabel Lb_Password
    {
        get { return lb_Password; }
    }
    public UILabel Lb_Loading
    {
        get { return lb_Loading; }
    }
    private GameObject m_BottomLogin;
    public GameObject BottomLogin
    {
        get { return m_BottomLogin; }
    }

    private GameObject m_NormalLoginBtn;
    private GameObject m_NormalLoginBtn1;
    private GameObject m_NormalLoginBtn2;
    private UILabel m_NetInfo_LB;
    public UILabel NetInfo_LB
    {
        get { return m_NetInfo_LB; }
    }
    private UILabel lb_Loading;
    private UILabel lb_Account;
    private UILabel lb_Password;
    private UILabel lb_NicNmae;
    //版本从配置
    private UILabel lb_Version;

    /// <summary>
    /// 登录按钮
    /// </summary>
    private UIButton m_LogIn_btn;
    private UIButton m_ExchangeBtn;

    /// <summary>
    /// 昵称
    /// </summary>
    private UILabel m_InitNicknameInfoTips;
    public UILabel InitNicknameInfoTips
    {
        get { return m_InitNicknameInfoTips; }
    }
    private UIInput m_NickName;

    private UILabel m_BottomAccountLb;

    /// <summary>
    /// Each Breath call rechecks the caret, so the nickname error labels clear as soon as the
    /// player starts typing again.
    /// </summary>
    public override void Breath()
    {
        JudgeNicknameInfoTips();
    }

    public static string GetUIName_Impl()
    {
        return "LogInUI";
    }

    public override void FirstInit(params object[] arg)
    {
        Initialization();
    }

    protected override void Init()
    {
        // Widgets are found by object name, so these strings must match the names in the UI
        // hierarchy.
        m_LogIn_btn = FindChild<UIButton>("JustPVE");
        m_LogIn_btn.GetComponent<UIButton>().ButtonSound = "UISound/BigButton";
        m_NetInfo_LB = FindChild<UILabel>("InitNicknameInfo");
        lb_Loading = FindChild<UILabel>("LoadingLabel");
        lb_Account = FindChild<UILabel>("Account_LG");
        lb_Password = FindChild<UILabel>("password");
        lb_NicNmae = FindChild<UILabel>("NicknameLabel");
        lb_Version = FindChild<UILabel>("LB_Version");
        m_AccountInput = FindChild<UIInput>("ItxtAccount");
        m_PasswordInput = FindChild<UIInput>("ItxtPassword");
        m_ExchangeBtn = FindChild<UIButton>("Exchange_Btn");
        // The exchange button is wired to ReturnLogin but hidden at once, and nothing here shows
        // it again.
        UIEventListener.Get(m_ExchangeBtn.gameObject).onClick = ReturnLogin;
        m_ExchangeBtn.gameObject.SetActive(false);
        //昵称提示
        m_InitNicknameInfoTips = FindChild<UILabel>("InitNicknameInfoTips");
        //昵称
        m_NickName = FindChild<UIInput>("Nickname");
        // Clearing first means that running Init again does not stack a second filter handler; the
        // click handlers below are assigned rather than added for the same reason.
        m_NickName.onChange.Clear();
        m_NickName.onChange.Add(new EventDelegate(OnInputChanged_FiltWord));

        // Prefills from LoginManager, whose Init loads the saved account and password; until that
        // runs, both are empty strings.
        m_PasswordInput.value = LoginManager.Instance.Password;
        m_AccountInput.value = LoginManager.Instance.Account;

        GameObject SureTheName = FindChild("SureBtn");
        UIEventListener.Get(SureTheName).onClick = SureInitNickname;

        //初始化登录按钮监听
        UIEventListener.Get(m_LogIn_btn.gameObject).onClick = OnClick_LogIn;
        //进入登录前的选择界面
        m_Initlogin = FindChild("Initlogin");
        //底部登录界面
        m_BottomLogin = FindChild("BottomLogin");
        //普通登录入口按钮
        m_NormalLoginBtn = FindChild(m_Initlogin, "StartLogin_Btn");
        m_NormalLoginBtn1 = FindChild(m_Initlogin, "StartLogin_Btn1");
        m_NormalLoginBtn2 = FindChild(m_Initlogin, "StartLogin_Btn2");
        // The two extra entry buttons are hidden and get no click handler.
        m_NormalLoginBtn1.SetActive(false);
        m_NormalLoginBtn2.SetActive(false);

        UIEventListener.Get(FindChild(m_Initlogin, "StartLogin_Btn")).onClick = StartEnterNormalLogin;
        UIEventListener.Get(FindChild(m_BottomLogin, "ReturnNormalLogin_Btn")).onClick = ReturnNormalLogin;
        // The bottom panel's button shares OnClick_LogIn, so it submits whatever is still in the
        // account form's inputs.
        UIEventListener.Get(FindChild(m_BottomLogin, "BottomLogin_Btn")).onClick = OnClick_LogIn;
        m_BottomAccountLb = FindChild<UILabel>("ReturnNormalLoginBtnInfo");

        //SDK登录入口按钮
        UIEventListener.Get(FindChild(m_Initlogin, "StartLoginDHSDK_Btn")).onClick = StartEnterDHSDKLogin;

        AudioManager.instance.PlayBKSound("BackGround", true);

        //SDK登录界面初始化
        SDKManager.Instance.OnShowLoginUI();
        //测试登录按钮初始化

        if (!DebugCfg.Instance.DebugMode)
        {
            // Outside debug mode the normal account entry is hidden, leaving the SDK button as the
            // entry shown here.
            m_NormalLoginBtn.SetActive(false);
        }
    }

    public override void Initialization()
    {
        Init();
        ClientMain.Instance.EGameState = GameState.GS_CHOOSE;
        // When no local version is loaded, the label keeps its prefab text. For example, base text
        // "1.2" and build 35 produce "Version 1.2 Build 35".
        if (null != UpdateControllerEx.instance.kLocalGameVersion)
        {
            lb_Version.text = "Version "
                + UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBaseTxt().ToString()
                + " Build " + UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBuildInt().ToString();
        }

        StartEnterLogin();
    }

    //登录总和方法
    //进入登录方式方法
    void EnterLoginInter()
    {
        // Each Enter method leaves exactly one of the three login panels active; none of them
        // touches the nickname panel.
        m_Initlogin.SetActive(true);
        goLogIn.SetActive(false);
        m_BottomLogin.SetActive(false);
    }

    //进入普通登录
    void EnterNormalLogin()
    {
        m_Initlogin.SetActive(false);
        goLogIn.SetActive(true);
        m_BottomLogin.SetActive(false);
    }

    //进入底部登录
    void EnterBottomLogin()
    {
        m_Initlogin.SetActive(false);
        goLogIn.SetActive(false);
        m_BottomLogin.SetActive(true);
        // Shows the account currently in the input field, which is what the bottom login button
        // will submit.
        m_BottomAccountLb.text = m_AccountInput.value;
    }

    void StartEnterLogin()
    {
        //判断是否是重登
        if (LoginManager.Instance.loginWay == LoginWay.LoginWay_ReLogin)
        {
            // Both branches show the choice panel and differ only in calling ReLogin or Login. In
            // debug mode neither SDK call is made.
            EnterLoginInter();

            if (!DebugCfg.Instance.DebugMode)
            {
                SDKManager.Instance.ReLogin();
            }
        }
        else
        {
            EnterLoginInter();

            if (!DebugCfg.Instance.DebugMode)
            {
                SDKManager.Instance.Login();
            }
        }
    }

    void StartEnterNormalLogin(GameObject go)
    {
        EnterNormalLogin();
    }

    void StartEnterDHSDKLogin(GameObject go)
    {
        SDKManager.Instance.Login();
    }

    void ReturnNormalLogin(GameObject go)
    {
        EnterNormalLogin();
    }

    void OnInputChanged_FiltWord()
    {
        string dest = null;
        // When ToValid reports true, dest must hold the replacement text, which overwrites the
        // input; when it reports false, the input is left as typed.
        bool bWord = WordFilter.ToValid(m_NickName.value, out dest);
        if (bWord == true)
        {
            Log.Assert(dest != null);
            m_NickName.value = dest;
        }
    }

    public void OnSkipGuide()
    {
    }

    public void OnClick_LogIn(GameObject go)
    {
        string account = m_AccountInput.value;
        string passworld = m_PasswordInput.value;
        // Only an empty account blocks login; an empty password is still passed to PlayerLogin.
        if (account == string.Empty)
        {
            return;
        }

        LoginManager.Instance.PlayerLogin(account, passworld);
    }

    private void SureInitNickname(GameObject go)
    {
        Protocol.SeCL_FirstRegister request = new Protocol.SeCL_FirstRegister();
        // The name is read from the nickname label, which LoginSuccessFirst sets to the
        // placeholder, so an untouched placeholder is treated like an empty name.
        var szName = this.lb_NicNmae.text;
        if (szName == null || szName == LoginDes.m_szNameBaseStirng)
        {
            NetInfo_LB.text = LoginDes.m_szNameIsNull;
            InitNicknameInfoTips.text = LoginDes.m_szNameInfoTips;
        }
        else
        {
            // Validation runs locally first. The request is sent only when every check passes;
            // otherwise ErrShow fills the two labels.
            LoginErr kErr = JudgeNameSpeChar(szName);
            if (kErr == LoginErr.LoginErr_Normal)
            {
                request.acName = szName;
                NetWork.Instance.SendProtocol(request);
            }
            else
            {
                ErrShow(kErr);
            }
        }
    }

    //进入登录界面
    public void ReturnLogin(GameObject go)
    {
        // Disconnects and re-initializes DataManager before reopening the account form, so the
        // next login starts from freshly initialized data.
        NetWork.Instance.Disconnect();
        DataManager.Instance.DataClear();
        DataManager.Instance = null;
        DataManager.Instance.Initialization();
        goLogIn.SetActive(true);
        goNickName.SetActive(false);
    }

    public void LoginSuccessFirst()
    {
        //关闭登录界面
        m_Initlogin.SetActive(false);
        //打开取名字界面，关闭登录界面
        goLogIn.SetActive(false);
        // With the lines around it, this leaves only the nickname panel visible. It also puts the
        // placeholder back into the label, which SureInitNickname treats as no name.
        goNickName.SetActive(true);
        BottomLogin.SetActive(false);
        NetInfo_LB.text = string.Empty;             //清空错误信息提示
        InitNicknameInfoTips.text = string.Empty;   //清空错误信息提示
        Lb_NicNmae.text = LoginDes.m_szNameBaseStirng;
    }

    /// <summary>
    /// 隐藏取名UI
    /// </summary>
    public void HideNickNameUI()
    {
        if (goNickName != null)
        {
            goNickName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 光标闪动 = 输入中
    /// </summary>
    public void JudgeNicknameInfoTips()
    {
        // A visible, enabled caret texture under the nickname label counts as typing. The && chain
        // stops at the first false, so GetComponent runs only when the label exists and a caret
        // child was found.
        if (goNickName.activeSelf
            && lb_NicNmae != null
            && FindChild(lb_NicNmae.gameObject, "Input Caret")
            && FindChild(lb_NicNmae.gameObject, "Input Caret").GetComponent<UITexture>().enabled)
        {
            NetInfo_LB.text = string.Empty;
            InitNicknameInfoTips.text = string.Empty;
        }
    }

    public static LoginErr JudgeNameSpeChar(string name)
    {
        // Length checks come first: more than 14 characters gives LoginErr_Length, and 0 or 1
        // gives LoginErr_Short. So "ab" (2) and any 14-character name move on to the word checks.
        // Length counts UTF-16 code units.
        if (name.Length > 14)
        {
            return LoginErr.LoginErr_Length;
        }

        if (name.Length <= 1)
        {
            return LoginErr.LoginErr_Short;
        }

        Log.Debug("LoginDes.m_ForbiddenChar.Length:" + LoginDes.m_ForbiddenChar.Length);

        // The banned-word list is loaded through SetBannedWords when it is null or empty, so the
        // first check after startup pays the loading cost.
        if (Client.ChatData.LtBannedWords != null)
        {
            if (Client.ChatData.LtBannedWords.Count == 0)
            {
                Client.ChatData.SetBannedWords();
            }
        }
        else
        {
            Client.ChatData.SetBannedWords();
        }
        foreach (var item in Client.ChatData.LtBannedWords)
        {
            // string.Contains is a case-sensitive ordinal substring test, so a banned word
            // anywhere inside the name rejects it.
            if (name.Contains(item))
            {
                return LoginErr.LoginErr_BannedChar;
            }
        }

        int length = LoginDes.m_ForbiddenChar.Length;

        // Forbidden characters are checked after banned words, so a name that fails both checks
        // reports LoginErr_BannedChar.
        for (int i = 0; i < length; i++)
        {
            if (name.Contains(LoginDes.m_ForbiddenChar[i]))
            {
                return LoginErr.LoginErr_SpeChar;
            }
        }

        return LoginErr.LoginErr_Normal;
    }

    public void ErrShow(LoginErr kErr)
    {
        // Each error case sets its own message on NetInfo_LB and the same retry prompt on
        // InitNicknameInfoTips; LoginErr_Normal or any other value only logs.
        switch (kErr)
        {
            case LoginErr.LoginErr_Length:
                NetInfo_LB.text = LoginDes.m_szNameLengthErr;
                InitNicknameInfoTips.text = LoginDes.m_szNameInfoTips;
                break;
            case LoginErr.LoginErr_BannedChar:
                NetInfo_LB.text = LoginDes.m_szNameBannedErr;
                InitNicknameInfoTips.text = LoginDes.m_szNameInfoTips;
                break;
            case LoginErr.LoginErr_SpeChar:
                NetInfo_LB.text = LoginDes.m_szNameSpeCharErr;
                InitNicknameInfoTips.text = LoginDes.m_szNameInfoTips;
                break;
            case LoginErr.LoginErr_Short:
                NetInfo_LB.text = LoginDes.m_szNameShortErr;
                InitNicknameInfoTips.text = LoginDes.m_szNameInfoTips;
                break;
            default:
                Log.Debug("这个不可能出现");
                break;
        }
    }
}

/// <summary>
/// 字符串提示
/// </summary>
public class LoginDes
{
    /// <summary>
    /// SureInitNickname compares the nickname label against this text with ==, so changing it
    /// changes what counts as an unset name.
    /// </summary>
    public static string m_szNameBaseStirng = "输入昵称";                   //初始字符串
    public static string m_szNameIsNull = "昵称不能为空";                   //昵称为空
    public static string m_szNameIsRepeat = "昵称重复";                     //昵称重复
    public static string m_szNameInfoTips = "请重新输入昵称";               //重取昵称提示
    public static string m_szNameSpeCharErr = "昵称含有禁用字符";           //重取昵称含有错误特殊符号的提示
    public static string m_szNameLengthErr = "昵称超出长度";                //重取昵称长度超过规定提示
    public static string m_szNameBannedErr = "昵称有敏感字符";              //重取昵称含有敏感信息的提示
    public static string m_szNameShortErr = "昵称需要两个字以上";           //重取昵称长度过短
    /// <summary>
    /// JudgeNameSpeChar tests each entry as a substring with Contains, so a multi-character entry
    /// matches only when it appears in full.
    /// </summary>
    public static string[] m_ForbiddenChar = { "\\n", " ", "/", "\\", ":", "*", "?", "\"", "<", ">", "|" };    //昵称起名时候禁用的字符
}
