/*
 * Bridges the game to an Android login and payment library through one static Java class reached
 * by JNI. The init and set methods forward configuration straight to Java, and initLoginSDK also
 * records the appId that OpenLogin checks, so it has to run before any login. OpenLogin and Pay
 * post their Java call to the activity's UI thread through Run, handing Java a proxy object, while
 * GetDeviceInfo calls Java directly. Each proxy receives the Java callback, turns its JSON or int
 * result into the C# types declared here, and forwards it to the caller's listener.
 */
using UnityEngine;
using System.Reflection;
using LitJson;
using Logic;
using System;

public class DHSDKHelper
{

    /// <summary>
    /// Login result filled from the JSON string the Java login callback returns; each property
    /// holds the text of one JSON key.
    /// </summary>
    public class LoginReturn
    {
        public string LoginType
        {
            get;
            set;
        }
        public string Uid
        {
            get;
            set;
        }
        public string UserName
        {
            get;
            set;
        }
        public string Token
        {
            get;
            set;
        }
        public string Account
        {
            get;
            set;
        }
        public string Accountid
        {
            get;
            set;
        }
        public string Guestid
        {
            get;
            set;
        }
        public string MobileInfo
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Payment request sent to Java as JSON by toJson; only the private backing fields are
    /// serialized, so each field's name becomes a JSON key.
    /// </summary>
    public class PayInfo
    {

        private int sourcetype;
        public int Sourcetype
        {
            get { return sourcetype; }
            set { sourcetype = value; }
        }
        private int appId;
        public int AppId
        {
            get { return appId; }
            set { appId = value; }
        }
        private string areaId;
        public string AreaId
        {
            get { return areaId; }
            set { areaId = value; }
        }
        private string userId;
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        private string roleId;
        public string RoleId
        {
            get { return roleId; }
            set { roleId = value; }
        }
        private string price;
        public string Price
        {
            get { return price; }
            set { price = value; }
        }
        private string goodsName;
        public string GoodsName
        {
            get { return goodsName; }
            set { goodsName = value; }
        }
        private string proId;
        public string ProId
        {
            get { return proId; }
            set { proId = value; }
        }
        private string proName;
        public string ProName
        {
            get { return proName; }
            set { proName = value; }
        }
        private string memo;
        public string Memo
        {
            get { return memo; }
            set { memo = value; }
        }

        /// <summary>
        /// Builds the JSON by reflection over the private instance fields, so renaming a backing
        /// field changes the key Java receives. A field is skipped when null or when its text is
        /// empty; int fields are always written, since 0 becomes "0". Example: AppId 5 and UserId
        /// "u1" with the rest unset gives keys appId "5", userId "u1" and sourcetype "0".
        /// </summary>
        public string toJson()
        {
            Type type = typeof(PayInfo);
            FieldInfo[] fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            JSONClass json = new JSONClass();
            foreach (var item in fields)
            {
                if (item.GetValue(this)!=null && item.GetValue(this).ToString().Length>0 )
                {
                    json.Add(item.Name, item.GetValue(this).ToString());
                }
                
            }
            return json.ToString();
        }
    }
    /// <summary>
    /// Error code and message, inherited by TransactionInfo so a purchase result can carry an error
    /// too.
    /// </summary>
    public class IosError
    {
        public int errCode
        {
            get;
            set;
        }
        public string errMsg
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Purchase details handed to IPayListener.OnSuccess; the Android pay proxy below always passes
    /// null instead of an instance.
    /// </summary>
    public class TransactionInfo : DHSDKHelper.IosError
    {
        public string purchaseTransactionId
        {
            get;
            set;
        }
        public string purchaseTransactionReceipt
        {
            get;
            set;
        }
        public string purchaseProductPrice
        {
            get;
            set;
        }
        public long purchaseTransactionDate
        {
            get;
            set;
        }
    }




    /// <summary>
    /// Caller-side callbacks; for each Java callback it receives, a proxy below calls exactly one
    /// of OnSuccess or OnFailure.
    /// </summary>
    public interface IGetDeviceInfoListener
    {
        void OnSuccess(DeviceInfo info);
        void OnFailure(int errNo, string strMsg);
    }
    public interface ILoginListener
    {
        void OnSuccess(DHSDKHelper.LoginReturn loginReturn);
        void OnFailure(int errNo, string strMsg);
    }
    public interface IPayListener
    {
        void OnSuccess(DHSDKHelper.PayCallBackType payType, DHSDKHelper.TransactionInfo info);
        void OnFailure(int errNo, string strMsg);
    }


    /// <summary>
    /// Results arrive from Java as ints and are cast straight to this enum, so the member order
    /// fixes what each int means: 0 is PayFailure, 1 PaySuccess, and so on up to 4 for the last
    /// member.
    /// </summary>
    public enum PayCallBackType
    {
        PayFailure = 0,
        PaySuccess,
        PayCallBackGame,
        PayGiveUpOrder,
        PayAppStroeSuccessButGameServerFaiure
    }
    /// <summary>
    /// Target of getLoginTypeByAndroid; LoginUnkown (0) covers any string it does not recognise.
    /// </summary>
    public enum LoginType
    {
        LoginUnkown = 0,
        LoginCommon,
        LoginQuickTjl,
        LoginVisitor,
        LoginReg,
        LoginBind,
        LoginQuickHistory,
        LoginKd
    }

    private static bool isAppStore;

    /// <summary>
    /// Created once when the class is first used; every SDK call goes through its static Java
    /// methods by name, so the method strings must match the Java class.
    /// </summary>
    private static AndroidJavaClass DHAndroidSDK = new AndroidJavaClass("com.dh.unity3d.loginandpaysdk.DHSDKHelper");

    /// <summary>
    /// The current Unity activity, whose runOnUiThread is what Run uses to move work onto the
    /// Android UI thread.
    /// </summary>
    private static AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    /// <summary>
    /// Zero until initLoginSDK receives a positive id; OpenLogin refuses to start while it is zero
    /// or below.
    /// </summary>
    private static  int appId = 0;

    static private bool checkAppId()
    {
        //init appId
        if (appId <=0) {
            UnityEngine.Debug.LogError("please set appId,first");
            return false;
        }
        return true;
    }

    /// <summary>
    /// init login sdk with your appId ,appkey ... 
    /// </summary>
    /// <param name="appId">your appId</param>
    /// <param name="appKey">your appKey</param>
    /// <param name="isShowTourist">游客登录是否可显示</param>
    public static void initLoginSDK(int appId, string appKey, string regCode, bool isShowTourist)
    {

        // A non-positive id is ignored entirely: nothing is sent to Java and the stored appId
        // stays as it was.
        if (appId > 0)
        {

            DHSDKHelper.appId = appId;

            DHAndroidSDK.CallStatic("initLoginSDKConfig", appId, appKey, regCode, isShowTourist);

        }
    }
    public static void initPaySDK(int appId, string appVersion, string areaId)
    {
        string appIdStr = appId.ToString();
    }
    public static void initChannel(string mainChannel, string secoChannel)
    {
        DHAndroidSDK.CallStatic("initChannel", mainChannel, secoChannel);
    }

    public static void setDebug(bool isDebug)
    {
        DHAndroidSDK.CallStatic("setDebug", isDebug);
    }

    public static void setAppStorePay(bool isAppStorePaySDK)
    {
        isAppStore = isAppStorePaySDK;
    }

    public static void setPaySDKTest(bool isPayTest)
    {
        DHAndroidSDK.CallStatic("setSDKIsTest", isPayTest);
    }
    /// <summary>
    /// 登录相关
    /// </summary>
    /// <param name="l"></param>
    public static void OpenLogin(ILoginListener l)
    {
        if (!checkAppId())
        {
            return;
        }
        // The proxy is created and the Java call made inside the UI-thread runnable; wrapping the
        // listener lets Java call back into C#.
        Run(()=>{
            AndroidLoginListener androidLoginListener = new AndroidLoginListener(l);
            DHAndroidSDK.CallStatic("OpenLogin", androidLoginListener);
        });
        
    }




    /// <summary>
    /// Turns the Java login type string into the enum by exact, case-sensitive match; null, empty
    /// or unknown strings give LoginUnkown.
    /// </summary>
    static LoginType getLoginTypeByAndroid(string loginType)
    {

        if (loginType != null && loginType.Length > 0)
        {
            if ("LoginType_Common".Equals(loginType))
            {
                return LoginType.LoginCommon;
            }
            else if ("LoginType_Reg".Equals(loginType))
            {
                return LoginType.LoginReg;
            }
            else if ("LoginType_Quick_Tjl".Equals(loginType))
            {
                return LoginType.LoginQuickTjl;
            }
            else if ("LoginType_Quick_Visitor".Equals(loginType))
            {
                return LoginType.LoginVisitor;
            }
            else if ("LoginType_Quick_History".Equals(loginType))
            {
                return LoginType.LoginQuickHistory;
            }
            else if ("LoginType_Binding".Equals(loginType))
            {
                return LoginType.LoginBind;
            }
            else if ("LoginType_Kd".Equals(loginType))
            {
                return LoginType.LoginKd;
            }
        }
        return LoginType.LoginUnkown;
    }
    /// <summary>
    /// Proxy for the Java LoginListener interface named in the base call; Java invokes OnSuccess
    /// and OnFailure here by method name, so their names and parameter types must stay as they are.
    /// </summary>
    private class AndroidLoginListener : AndroidJavaProxy
    {
        private DHSDKHelper.ILoginListener mloginListener;

        public AndroidLoginListener(ILoginListener l) : base("com.dh.unity3d.loginandpaysdk.DHSDKHelper$LoginListener")
        {

            mloginListener = l;

        }

        public void OnSuccess(string jsonLoginReturn)
        {

            // A null or empty payload is reported through OnFailure with code -99 rather than
            // parsed.
            if (jsonLoginReturn != null && jsonLoginReturn.Length > 0)
            {
                DHSDKHelper.LoginReturn loginReturn = new DHSDKHelper.LoginReturn();
                JSONNode lr = JSON.Parse(jsonLoginReturn);
                Debug.Log(" login received");
                 
                // Each property takes the ToString of the node under the matching key, so these
                // keys must match the Java JSON exactly.
                loginReturn.LoginType = lr["loginType"].ToString();
                loginReturn.Uid = lr["uid"].ToString();
                loginReturn.UserName = lr["username"].ToString();
                loginReturn.Token = lr["token"].ToString();
                loginReturn.Account = lr["account"].ToString();
                loginReturn.Accountid = lr["accountid"].ToString();
                loginReturn.Guestid = lr["guestid"].ToString();
                loginReturn.MobileInfo = lr["mobileInfo"].ToString();
                mloginListener.OnSuccess(loginReturn);
            }
            else
            {
                mloginListener.OnFailure(-99, "json pass exp,fail");
            }
        }
        
        public void OnFailure(int errNo, string strMsg)
        {
            mloginListener.OnFailure(errNo, strMsg);
        }

    }

    private class AndroidPayListener : AndroidJavaProxy
    {
        private IPayListener mPayListener;

        public AndroidPayListener(IPayListener l)
            : base("com.dh.unity3d.loginandpaysdk.DHSDKHelper$PayListener")
        {
            mPayListener = l;
        }

        /// <summary>
        /// Java reports success as a bare int cast to PayCallBackType, for example 1 gives
        /// PaySuccess and 3 PayGiveUpOrder; an int outside 0 to 4 passes through as an unnamed enum
        /// value. No transaction details come with it, so info is null.
        /// </summary>
        public void OnSuccess(int payTypeReturn)
        {

            mPayListener.OnSuccess((PayCallBackType)payTypeReturn, null);

        }

        public void OnFailure(int errNo, string strMsg)
        {
            mPayListener.OnFailure(errNo, strMsg);
        }
    }

    private class AndroidGetDeviceInfoListener : AndroidJavaProxy
    {
        private IGetDeviceInfoListener mGetDeviceInfoListener;

        public AndroidGetDeviceInfoListener(IGetDeviceInfoListener l)
            : base("com.dh.unity3d.loginandpaysdk.DHSDKHelper$GetDeviceinfoListener")
        {
            mGetDeviceInfoListener = l;
        }

        public void OnSuccess(string jsonDeviceInfoReturn)
        {


            // Same rule as the login proxy: null or empty JSON becomes failure -99.
            if (jsonDeviceInfoReturn != null && jsonDeviceInfoReturn.Length > 0)
            {
                DeviceInfo deviceInfo = new DeviceInfo();
                JSONNode lr = JSON.Parse(jsonDeviceInfoReturn);

                deviceInfo.DeviceMode = lr["deviceMode"].ToString();
                deviceInfo.DeviceDPI = lr["deviceDPI"].ToString();
                deviceInfo.DeviceOSName = lr["deviceOSName"].ToString();
                deviceInfo.DeviceOSVersion = lr["deviceOSVersion"].ToString();
                deviceInfo.DeviceUniqueCode = lr["deviceUniqueCode"].ToString();
                // The network type arrives as a number and is cast to NetWorkType, so that enum's
                // numbering has to match the Java side.
                deviceInfo.DeviceNetWorkType = (NetWorkType)lr["deviceNetWorkType"].AsInt;
                deviceInfo.DeviceSIM = lr["deviceSIM"].ToString();
               
                mGetDeviceInfoListener.OnSuccess(deviceInfo);
            }
            else
            {
                mGetDeviceInfoListener.OnFailure(-99, "json pass exp,fail");
            }
        }

        public void OnFailure(int errNo, string strMsg)
        {
            mGetDeviceInfoListener.OnFailure(errNo, strMsg);
        }
    }

    public static void Pay(PayInfo payInfo, IPayListener l)
    {
        // A null request or a non-positive AppId is logged and dropped without calling the
        // listener; the static appId from initLoginSDK is not checked here.
        if (payInfo == null || payInfo.AppId <= 0)
        {
            Debug.Log("payInfo or appId is null");
            return;
        }
        Run(() =>{
            AndroidPayListener androidPayListener = new AndroidPayListener(l);
            // toJson runs inside the runnable, so the JSON reflects payInfo as it is when the UI
            // thread executes it, not when Pay was called.
            DHAndroidSDK.CallStatic("OpenPay", payInfo.toJson(), androidPayListener);
        });
        
    }

    /// <summary>
    /// Unlike OpenLogin and Pay, this calls Java on the current thread and needs no appId.
    /// </summary>
    public static void GetDeviceInfo(IGetDeviceInfoListener l)
    {
        AndroidGetDeviceInfoListener androidGetDeviceInfoListener = new AndroidGetDeviceInfoListener(l);
        DHAndroidSDK.CallStatic("GetDeviceInfo", androidGetDeviceInfoListener);
    }


    public static string version = "0.9.6";
    private delegate void Action();
    /// <summary>
    /// Wraps the delegate in an AndroidJavaRunnable and hands it to the activity's runOnUiThread.
    /// </summary>
    private static void Run(Action action){

        activity.Call("runOnUiThread", new AndroidJavaRunnable(action));
    }
}
