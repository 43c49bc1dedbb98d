/*
 * Unity component that sets up DHSDKHelper on Awake and gives the game login, pay and device-info
 * calls whose results are reported on the main thread. Each request wraps the caller's callback in
 * a private listener; when the SDK answers, the listener stores the result and queues itself with
 * SaveListenerRet under a lock. Update checks the queue every frame, and HandleListenerRet
 * dispatches each entry by type to OnLogin, OnPay or OnGetDeviceInfo, which log it and invoke the
 * callback. Listeners reach the queue through the static Instance, so Awake must have run before
 * any answer arrives.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DHSDKMain : MonoBehaviour, SDKBase
{
    /// <summary>
    /// isAppStore and isPaySDKTest are inspector flags passed to DHSDKHelper once, in Init.
    /// </summary>
    public bool isAppStore;
    public bool isPaySDKTest;

    private static DHSDKMain m_Instance = null;

    /// <summary>
    /// Passed to both SDK init calls and to every PayInfo; left at 0, login is refused and Pay
    /// drops the request.
    /// </summary>
    public System.Int32 appId = 0;
    public String appKey = "YOUR_APP_KEY";
    public String regCode = "YOUR_REG_CODE";
    public static DHSDKMain Instance
    {
        get
        {
            return m_Instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Set before Init so listener callbacks can find this object; a second instance's Awake
        // would replace it.
        m_Instance = this;

        Init();
    }



    public void Init()
    {

        // initLoginSDK comes first because it stores the appId that OpenLogin later checks.
        DHSDKHelper.initLoginSDK(appId, appKey, regCode, true);

        DHSDKHelper.initPaySDK(appId, "1.0", "1");

        DHSDKHelper.initChannel("DHSDKMain", "WJZB");

        DHSDKHelper.setDebug(true);

        DHSDKHelper.setAppStorePay(isAppStore);

        DHSDKHelper.setPaySDKTest(isPaySDKTest);
    }

    public Boolean OnQuit()
    {
        return false;
    }
    public void Login()
    {
        Log.Debug("DHSDKMain.Login");
        // OnSDKLogin is the callback; it runs from Update, not on the SDK's thread.
        DHSDKHelper.OpenLogin(new LoginListener(OnSDKLogin));
    }
    public void Logout()
    {
    }

    public void ReLogin()
    {
        Log.Debug("DHSDKMain.ReLogin");
        DHSDKHelper.OpenLogin(new LoginListener(OnSDKLogin));
    }

    /// <summary>
    /// Failure is ignored here. A LoginType equal to the visitor string selects guest login with
    /// Guestid; any other value, including an empty one, goes to the common login with Uid,
    /// UserName and Token.
    /// </summary>
    public void OnSDKLogin(bool bSuccess, DHSDKHelper.LoginReturn login)
    {
        Log.Debug("DHSDKMain.OnSDKLogin");

        if(bSuccess)
        {
            if(login.LoginType ==  "LoginType_Quick_Visitor")
            {
                Singleton<LoginManager>.Instance.PlayerDHGuestLogin(login.Guestid, login.MobileInfo, login.LoginType);
            }
            else
            {
                Singleton<LoginManager>.Instance.DHLoginCommon(login.Uid, login.UserName, login.Token, login.MobileInfo, login.LoginType);
            }
        }
    }

    /// <summary>
    /// Only AppId and UserId are filled in. If appId is 0 or below, DHSDKHelper.Pay drops the
    /// request and kCallBack is never invoked.
    /// </summary>
    public void Pay(String kUserId, System.Action<bool, DHSDKHelper.PayCallBackType, DHSDKHelper.TransactionInfo> kCallBack = null, AppStorePayInfoEx kInfoEx = null)
    {
        Log.Debug("DHSDKHelper.Pay");
        DHSDKHelper.PayInfo info = new DHSDKHelper.PayInfo();

        info.AppId = appId;
        info.UserId = kUserId;

        DHSDKHelper.Pay(info, new PayListener(kCallBack));
    }
    public void GetDeviceInfo(System.Action<bool, DeviceInfo> kCallBack = null)
    {
        Log.Debug("DHSDKHelper.GetDeviceInfo");
        DHSDKHelper.GetDeviceInfo(new GetDeviceListener(kCallBack));
    }
    /// <summary>
    /// Reverse of the Java string mapping; LoginUnkown and any value not listed return an empty
    /// string.
    /// </summary>
    public static string getLoginTypeStrByType(DHSDKHelper.LoginType loginType)
    {
        string ret = string.Empty;
     
        switch (loginType)
        {
            case DHSDKHelper.LoginType.LoginCommon:
                ret =  "LoginType_Common";
                break;
            case DHSDKHelper.LoginType.LoginReg:
                ret =  "LoginType_Reg";
                break;
            case DHSDKHelper.LoginType.LoginQuickTjl:
                ret =  "LoginQuickTjl";
                break;
            case DHSDKHelper.LoginType.LoginVisitor:
                ret =  "LoginType_Quick_Visitor";   
                break;
            case DHSDKHelper.LoginType.LoginQuickHistory:
                ret =  "LoginType_Quick_History";
                break;
            case DHSDKHelper.LoginType.LoginBind:
                ret =  "LoginType_Binding";
                break;
            case DHSDKHelper.LoginType.LoginKd:
                ret =  "LoginType_Kd";
                break;
            default:
                break;
        }
        return ret;
    }


    /// <summary>
    /// Count of queued results; Update reads it without the lock as a cheap check, so a result
    /// added during that read is at worst handled a frame later.
    /// </summary>
    int m_iListenerRetCount = 0;
    /// <summary>
    /// Listener objects waiting for the main thread, filled by SaveListenerRet and emptied by
    /// HandleListenerRet, both under m_kListenerRetRWLock.
    /// </summary>
    List<object> m_kListenerRets = new List<object>();
    object m_kListenerRetRWLock = new object();//线程锁
    /// <summary>
    /// Records one login answer plus the callback to run; the SDK side fills it, then OnLogin reads
    /// it on the main thread.
    /// </summary>
    private class LoginListener : DHSDKHelper.ILoginListener
    {
        public bool bSuccess = false;
        public System.Action<bool, DHSDKHelper.LoginReturn> kCallBack = null;
        public DHSDKHelper.LoginReturn login = null;
        public int errNo = 0;
        public string strMsg = string.Empty;
        
        public LoginListener(System.Action<bool, DHSDKHelper.LoginReturn> kCallBack)
        {
            this.kCallBack = kCallBack;
        }

        public void OnSuccess(DHSDKHelper.LoginReturn login)
        {
            this.login = login;
            this.bSuccess = true;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
        public void OnFailure(int errNo, string strMsg)
        {
            this.errNo = errNo;
            this.strMsg = strMsg;
            this.bSuccess = false;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
    }

    /// <summary>
    /// Same pattern for payment; payType and info are only set when bSuccess is true.
    /// </summary>
    private class PayListener : DHSDKHelper.IPayListener
    {
        public bool bSuccess = false;
        public System.Action<bool, DHSDKHelper.PayCallBackType, DHSDKHelper.TransactionInfo> kCallBack = null;
        public DHSDKHelper.PayCallBackType payType;
        public DHSDKHelper.TransactionInfo info = null;
        public int errNo = 0;
        public string strMsg = string.Empty;

        public PayListener(System.Action<bool, DHSDKHelper.PayCallBackType, DHSDKHelper.TransactionInfo> kCallBack)
        {
            this.kCallBack = kCallBack;
        }

        public void OnSuccess(DHSDKHelper.PayCallBackType payType, DHSDKHelper.TransactionInfo info)
        {
            this.payType = payType;
            this.info = info;
            this.bSuccess = true;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
        public void OnFailure(int errNo, string strMsg)
        {
            this.errNo = errNo;
            this.strMsg = strMsg;
            this.bSuccess = false;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
    }

    /// <summary>
    /// Same pattern for device info; info stays null on failure.
    /// </summary>
    private class GetDeviceListener : DHSDKHelper.IGetDeviceInfoListener
    {
        public bool bSuccess = false;
        public System.Action<bool, DeviceInfo> kCallBack = null;
        public DeviceInfo info = null;
        public int errNo = 0;
        public string strMsg = string.Empty;

        public GetDeviceListener(System.Action<bool, DeviceInfo> kCallBack)
        {
            this.kCallBack = kCallBack;
        }

        public void OnSuccess(DeviceInfo info)
        {
            this.info = info;
            this.bSuccess = true;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
        public void OnFailure(int errNo, string strMsg)
        {
            this.errNo = errNo;
            this.strMsg = strMsg;
            this.bSuccess = false;
            DHSDKMain.Instance.SaveListenerRet(this);
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Skips the lock on frames with nothing queued.
        if (m_iListenerRetCount > 0)
        {
            HandleListenerRet();
        }
    }

    /// <summary>
    /// 正常处理监听返回
    /// </summary>
    void HandleListenerRet()
    {
        // Callbacks run while the lock is held, so an SDK thread calling SaveListenerRet waits
        // until the whole batch finishes.
        lock (m_kListenerRetRWLock)
        {
            try
            {
                foreach (object ob in m_kListenerRets)
                {
                    if (ob is LoginListener)
                    {
                        OnLogin(ob as LoginListener);
                    }
                    else if (ob is PayListener)
                    {
                        OnPay(ob as PayListener);
                    }
                    else if (ob is GetDeviceListener)
                    {
                        OnGetDeviceInfo(ob as GetDeviceListener);
                    }
                }
            }
            catch (System.Exception e)
            {
                // An exception from one callback ends the loop; the entries after it are still
                // cleared below and never handled.
                Log.Debug("HandleListenerRet Err:"+e.Message);
            }
            //清除回调数据
            m_kListenerRets.Clear();
            m_iListenerRetCount = 0;
        }
    }

    /// <summary>
    /// Called by the listeners from whatever thread the SDK answers on; the lock keeps the list and
    /// count in step with HandleListenerRet.
    /// </summary>
    public void SaveListenerRet(object kListener)
    {
        lock (m_kListenerRetRWLock)
        {
            m_kListenerRets.Add(kListener);
            m_iListenerRetCount++;
        }
    }

    void OnLogin(LoginListener kListener)
    {
        System.Action<bool, DHSDKHelper.LoginReturn> kCallBack = kListener.kCallBack;
        DHSDKHelper.LoginReturn loginReturn = kListener.login;
        int errNo = kListener.errNo;
        string strMsg = kListener.strMsg;
        if (kListener.bSuccess)
        {
            // The token is masked in the log; the other fields are written as received.
            Log.Debug("Login OnSuccess LoginType[" + loginReturn.LoginType + "], Uid[" + loginReturn.Uid + "],  UserName["
                + loginReturn.UserName + "],  Token[***]");
            Log.Debug("Account[" + loginReturn.Account + "], Accountid[" + loginReturn.Accountid + "],  Guestid["
                + loginReturn.Guestid + "],  MobileInfo[" + loginReturn.MobileInfo + "]");
        }
        else
        {
            Log.Debug("Login OnFailure  errNo :" + errNo + " str -->> " + strMsg);
        }

        if(kCallBack != null)
        {
            // The callback gets true only when the SDK reported success and a LoginReturn exists.
            kCallBack(kListener.bSuccess && loginReturn != null, loginReturn);
        }
    }

    void OnPay(PayListener kListener)
    {
        System.Action<bool, DHSDKHelper.PayCallBackType, DHSDKHelper.TransactionInfo> kCallBack = kListener.kCallBack;
        DHSDKHelper.PayCallBackType type = kListener.payType;
        DHSDKHelper.TransactionInfo transactionInfo = kListener.info;
        int errNo = kListener.errNo;
        string strMsg = kListener.strMsg;

        if (kListener.bSuccess)
        {
            Log.Debug("pay over  type: " + type + " TransactionInfo :" + transactionInfo);
            if (transactionInfo != null)
            {
                Log.Debug("pay errMsg" + transactionInfo.errMsg);
                Log.Debug("TransactionInfo id : " + transactionInfo.purchaseTransactionId);
            }
            else
            {
                Log.Debug("pay type: " + type);
            }
        }
        else
        {
            Log.Debug("pay errNo :" + errNo + " errMsg " + strMsg);
        }
        if (kCallBack != null)
        {
            // Success also needs a non-null TransactionInfo; the Android pay proxy always passes
            // null, so on that path the first argument is false and callers must read type, for
            // example PaySuccess, to tell the outcome.
            kCallBack(kListener.bSuccess && transactionInfo != null, type, transactionInfo);
        }
    }

    void OnGetDeviceInfo(GetDeviceListener kListener)
    {
        System.Action<bool, DeviceInfo> kCallBack = kListener.kCallBack;
        DeviceInfo info = kListener.info;
        // The shared device info is overwritten on every answer, with null when the call failed.
        Singleton<SDKManager>.Instance.kDeviceInfo = info;
        int errNo = kListener.errNo;
        string strMsg = kListener.strMsg;

        if (kListener.bSuccess)
        {
            if (info != null)
            {
                Log.Debug("Device Info -->> " + info.toString());
            }
            else
            {
                Log.Debug("Device Info is null");
            }
        }
        else
        {
            Log.Debug("pay errNo :" + errNo + " errMsg " + strMsg);
        }
        if (kCallBack != null)
        {
            kCallBack(kListener.bSuccess && info != null, info);
        }
    }
}
