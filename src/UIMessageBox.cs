/// <summary>
/// Network kinds start with Net_Unknown at 0, and connection states follow in their listed order.
/// </summary>
public enum NetWorkType
{
    Net_Unknown,
    Net_Wifi,
    Net_2G,
    Net_3G,
    Net_4G,
}

public enum PlayConnectState
{
    PlayConnectState_Disconnected,
    PlayConnectState_Connecting,
    PlayConnectState_SendingLogin,
    PlayConnectState_PlayGame,
}
