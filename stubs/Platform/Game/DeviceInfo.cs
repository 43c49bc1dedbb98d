// Stand-in for the DH SDK's DeviceInfo record (built in Game: it holds the game's NetWorkType): device details as plain fields.
public class DeviceInfo
{
    public string DeviceMode = string.Empty;
    public string DeviceDPI = string.Empty;
    public string DeviceOSName = string.Empty;
    public string DeviceOSVersion = string.Empty;
    public string DeviceUniqueCode = string.Empty;
    public string DeviceSIM = string.Empty;
    public NetWorkType DeviceNetWorkType;

    public string toString()
    {
        return "DeviceMode:" + DeviceMode + " DeviceDPI:" + DeviceDPI + " DeviceOSName:" + DeviceOSName + " DeviceOSVersion:" + DeviceOSVersion
            + " DeviceUniqueCode:" + DeviceUniqueCode + " DeviceSIM:" + DeviceSIM + " DeviceNetWorkType:" + DeviceNetWorkType;
    }
}
