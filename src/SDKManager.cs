/*
 * Picks the SDK channel at startup, attaches the matching SDK component to Main's game object and
 * forwards account calls to it. Init first fills device info from the native plugin and sends it
 * to Bugsnag, then reads the channel from the config asset on every platform but iOS. Login,
 * Logout, ReLogin and OnQuit go to kCurrentSDK only after Init has matched a channel; otherwise
 * they do nothing, and OnQuit returns false.
 */
using UnityEngine;

public class SDKManager : Singleton<SDKManager>
{
    /// <summary>
    /// Keeps the enum default when no channel matches.
    /// </summary>
    public SDKType eCurrentSDK;
    /// <summary>
    /// Stays null until Init matches a known channel, so each forwarding method checks it first.
    /// </summary>
    public SDKBase kCurrentSDK = null;

    public DeviceInfo kDeviceInfo = new DeviceInfo();
    public string kCurrentChannel = string.Empty;

    public void Init()
    {
        // Must run before the Bugsnag calls below, which read the fields this fills.
        GetDeviceInfoByNativePlugin();

        Bugsnag.NativeBugsnag.setmodel(kDeviceInfo.DeviceMode);
        Bugsnag.NativeBugsnag.setdeviceInfo(kDeviceInfo.toString());

        string configPath = UpdateFileName.Game_Config;
        string configText = string.Empty;
        // A missing asset leaves configText empty, which ends Init early below on non-iOS
        // platforms.
        if (UpdateNativePlugin.IsAssetFileExists(configPath))
        {
            configText = UpdateNativePlugin.ReadAssetFileText(configPath);
        }

        // iOS always uses raltafen and never reads the config.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            kCurrentChannel = "raltafen";
        }
        else
        {
            if (configText == string.Empty)
            {
                // No channel and no SDK component are set here, so Login, Logout and ReLogin do
                // nothing and OnQuit returns false.
                return;
            }
            var gameConfig = JsonHelp.ReadFromJsonString<GameConfig>(configText);
            kCurrentChannel = gameConfig.mChannelName;
            // A config with an empty channel name falls back to raltafen.
            if (kCurrentChannel == string.Empty)
            {
                kCurrentChannel = "raltafen";
            }
        }
		
        Log.Trace("SDKManager.channel: " + kCurrentChannel);
        
        // The channel string must equal an enum name exactly; "qihoo" selects SDKType.qihoo, while
        // any unknown string attaches no SDK.
        if (kCurrentChannel == SDKType.raltafen.ToString())
        {
            eCurrentSDK = SDKType.raltafen;
            // AddComponent puts the SDK on Main's game object, so its lifetime follows that
            // object.
            kCurrentSDK = Main.Instance.gameObject.AddComponent<DHSDKMain>();
            // Only raltafen reports device details back, and they replace the Bugsnag values set
            // above.
            DHSDKMain.Instance.GetDeviceInfo(OnGetDeviceInfo);
        }
        else if(kCurrentChannel == SDKType.qihoo.ToString())
        {
            eCurrentSDK = SDKType.qihoo;
            kCurrentSDK = Main.Instance.gameObject.AddComponent<QHSDKMain>();
        }
        else if (kCurrentChannel == SDKType.uc.ToString())
        {
            eCurrentSDK = SDKType.uc;
            kCurrentSDK = Main.Instance.gameObject.AddComponent<UCSDKMain>();
        }
    }

    public void GetDeviceInfoByNativePlugin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            kDeviceInfo.DeviceOSName = "Android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            kDeviceInfo.DeviceOSName = "IOS";
        }
        else
        {
            kDeviceInfo.DeviceOSName = "PC";
        }
        kDeviceInfo.DeviceUniqueCode = UpdateNativePlugin.GetUUID();
        kDeviceInfo.DeviceOSVersion = UpdateNativePlugin.GetDeviceOSVersion();
        kDeviceInfo.DeviceMode = UpdateNativePlugin.GetDeviceMode();
        kDeviceInfo.DeviceDPI = UpdateNativePlugin.GetDeviceDPI();
        kDeviceInfo.DeviceSIM = UpdateNativePlugin.GetDeviceSIM();
        // The plugin returns an integer, which is cast directly to the NetWorkType enum.
        kDeviceInfo.DeviceNetWorkType = (NetWorkType)UpdateNativePlugin.GetDeviceNetWorkType();
        Log.Trace("GetDeviceInfoByNativePlugin: " + kDeviceInfo.toString());
    }

    /// <summary>
    /// Callback for DHSDKMain.GetDeviceInfo; it reports the SDK's DeviceInfo and ignores bSuccess.
    /// </summary>
    private void OnGetDeviceInfo(bool bSuccess, DeviceInfo info)
    {
        Bugsnag.NativeBugsnag.setmodel(info.DeviceMode);
        Bugsnag.NativeBugsnag.setdeviceInfo(info.toString());
        Log.Trace("OnGetDeviceInfo: " + info.toString());
    }

    public void OnShowLoginUI()
    {
        if (eCurrentSDK == SDKType.qihoo)
        {
        }
    }

    public void Login()
    {
        if (kCurrentSDK != null)
        {
            kCurrentSDK.Login();
        }
    }

    public void Logout()
    {
        if (kCurrentSDK != null)
        {
            kCurrentSDK.Logout();
        }
    }

    public void ReLogin()
    {
        if (kCurrentSDK != null)
        {
            kCurrentSDK.ReLogin();
        }
    }

    /// <summary>
    /// Returns false when no SDK is attached; otherwise passes on the SDK's own answer.
    /// </summary>
    public bool OnQuit()
    {
        if (kCurrentSDK != null)
        {
            return kCurrentSDK.OnQuit() ;
        }
        return false;
    }
}
