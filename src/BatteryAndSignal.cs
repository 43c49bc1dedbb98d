/*
 * Reads the device's network reachability and battery level and pushes them, as a sprite name and
 * a level, to whichever of PlayerDateUI and the fighter game UI currently exists. One eagerly
 * created instance is reached through Instance, and Show re-reads both values on every call, so
 * each call reflects the current state.
 */
using UnityEngine;

public class BatteryAndSignal
{
    public enum NetType
    {
        NONET,
        WIFI,
        CARRIERDATA
    }
    public BatteryAndSignal()
    {
    }
    private static BatteryAndSignal m_Inst = new BatteryAndSignal();
    public static BatteryAndSignal Instance
    {
        get
        {
            return m_Inst;
        }
    }

    /// <summary>
    /// Any reachability other than carrier data or none, which leaves the local area network, is
    /// reported as WIFI.
    /// </summary>
    public NetType OnWifi()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return NetType.CARRIERDATA;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return NetType.NONET;
        }
        else
        {
            return NetType.WIFI;
        }
    }

    public int BatteryNum()
    {
        int num = 100;
        num = UpdateNativePlugin.GetBatteryLevel();
        return num;
    }

    public void Show()
    {
        string imgName = string.Empty;
        switch (OnWifi())
        {
            case NetType.CARRIERDATA:
                imgName = "yidongxinhao";
                break;
            case NetType.NONET:
                imgName = "nowifi";
                break;
            case NetType.WIFI:
                imgName = "wifi";
                break;
            default:
                break;
        }
        int batteryLevel = BatteryNum();
        // The two targets are checked separately, so when both exist each receives the same
        // values.
        if (UISystem.IsUIExist<PlayerDateUI>())
        {
            UISystem.GetUI<PlayerDateUI>().ShowBatteryAndSignal(batteryLevel, imgName);
        }
        if(FighterView.Instance.GameUIInstance != null)
        {
            FighterView.Instance.GameUIInstance.ShowBatteryAndSignal(batteryLevel, imgName);
        }
    }

}
