/*
 * Handles reconnection once the game is in play. ReLogin sets NetControl.Relogining, reconnects to
 * the stored login address and shows a 60-second relogin wait screen; once TCP connects, a relogin
 * request is sent. OnReLoginEnd clears Relogining. On failure it disconnects and returns to the
 * login phase. On success it asks to re-enter the race when in PVP, otherwise it switches to play,
 * and in both cases it then checks the version. A disconnect broadcasts "DisConnectInGame" and
 * relogs at once only in town, world-boss or PVP states.
 */
using Logic;
using Protocol;

class PlayNetControlPhase : NetControlPhase
{
    /// <summary>
    /// Set from the server's notify and, in the code shown, only logged.
    /// </summary>
    private RaceSate m_eRaceState;
    public PlayNetControlPhase()
        : base()
    {

    }

    public void BeginWaitUI()
    {
        WaitUI ui = UISystem.GetUI<WaitUI>();
        ui.OpenWait(WaitUI.WaitType.WAIT_RELOGIN, 60.0f);
    }

    public void EndWaitUI()
    {
        UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_RELOGIN);
    }

    public void ReLogin()
    {
        Log.Debug("PlayNetControlPhase ReLogin");
        // Raised before connecting; it is cleared in OnReLoginEnd, on connect failure or timeout,
        // and in Close.
        Singleton<NetControl>.Instance.Relogining = true;
        ConnectToServer();
        BeginWaitUI();
    }

    public override void Breath()
    {
    }

    void ConnectToServer()
    {
        if (NetWork.Instance.kTCPConnection != null
            && NetWork.Instance.kTCPConnection.m_bConnected)
        {
            NetWork.Instance.kTCPConnection.DisconnectNoEvent();
        }

        NetWork.Instance.Connect(Singleton<NetControl>.Instance.kLoginInfo.m_szIP, Singleton<NetControl>.Instance.kLoginInfo.m_nPort);
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Connecting;
    }

    void ChangeToLogin()
    {
        Singleton<NetControl>.Instance.ChangeToLogin();
    }

    /// <summary>
    /// Sends the count of race commands the client already holds as the start index; with 120
    /// commands held, iStartCmdIndex is 120.
    /// </summary>
    public void ReReEnterRace()
    {
        SeCL_ReEnterRace kData = new SeCL_ReEnterRace();
        kData.iStartCmdIndex = GeMain.RaceCmdDataCount;
        NetWork.Instance.SendProtocol(kData);

    }

    public void OnReReEnterRace(SeLC_ReEnterRace data)
    {
        Log.Debug("~~~~~~~~~~~~~~~~~~~~~OnReReEnterRace" + data.iCmdCnt);
    }

    /// <summary>
    /// Reply to the re-entry request. It clears PVPCmdDelay data, stores the race state and closes
    /// the wait screen that OnReLoginEnd reopened for PVP.
    /// </summary>
    public void OnRaceStateNotify(SeLC_RaceStateNotify data)
    {
        Singleton<PVPCmdDelay>.Instance.ClearData();
        m_eRaceState = (RaceSate)data.iState;
        Log.Debug("~~~~~~~~~~~~~~~~~~~~~~~OnRaceStateNotify " + m_eRaceState);
        EndWaitUI();
    }

    public void OnReLoginEnd(bool bLoginSucces)
    {
        EndWaitUI();
        Log.Debug("PlayConnectPhase OnReLoginEnd " + bLoginSucces);
        Singleton<NetControl>.Instance.Relogining = false;
        if (!bLoginSucces)
        {
            Log.Debug("PlayConnectPhase NetWork.Instance.Disconnect");
            NetWork.Instance.Disconnect();
            Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
            ChangeToLogin();
        }
        else
        {
            // In PVP the wait screen closed above is reopened until OnRaceStateNotify arrives, and
            // the state is not set to PlayGame in this branch.
            if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
            {
                BeginWaitUI();
                ReReEnterRace();
            }
            else
            {
                Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_PlayGame;
                Singleton<NetControl>.Instance.ChangeToPlay();
            }

            // Runs after both success branches.
            NetReceive.Instance.CheckVersion();
        }
    }

    public override void OnTcpConnected()
    {
        Log.Debug("PlayNetControlPhase OnTcpConnected " + Singleton<CharacterDataMgr>.Instance.GetRandCode() + " " + Singleton<ClientMain>.Instance.BAppcationPause);
        NetSend.Instance.SendSeCL_Relogin();
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_SendingLogin;
    }

    public override void OnTcpConnectedFaild()
    {
        EndWaitUI();
        Singleton<NetControl>.Instance.Relogining = false;
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
        Log.Debug("PlayNetControlPhase OnTcpConnectedFaild " + Singleton<NetControl>.Instance.ePlayConnectState);
        // The notice receives ReLogin and ChangeToLogin as its two callbacks, so the user's choice
        // either retries or leaves for the login phase.
        SysNoticeMgr.DoNetNotice(16, ReLogin, ChangeToLogin, false);
    }

    public override void OnTcpConnectedTimeOut()
    {
        EndWaitUI();
        Singleton<NetControl>.Instance.Relogining = false;
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
        Log.Debug("PlayNetControlPhase OnTcpConnectedTimeOut " + Singleton<NetControl>.Instance.ePlayConnectState);
        SysNoticeMgr.DoNetNotice(16, ReLogin, ChangeToLogin, false);
    }

    public override void Close()
    {
        Singleton<NetControl>.Instance.Relogining = false;
    }

    /// <summary>
    /// True only for GS_TOWN, GS_WORLDBOSS and GS_PVP; every other state, listed or not, gives
    /// false, so for example GS_PVE gets no automatic relogin.
    /// </summary>
    public bool IsNeedReConnectimmediately(GameState gameState)
    {
        bool isNeedReConnect = false;
        switch (gameState)
        {
            case GameState.GS_TOWN:
            case GameState.GS_WORLDBOSS:
            case GameState.GS_PVP:
                isNeedReConnect = true;
                break;
            case GameState.GS_CHOOSE:
            case GameState.GS_TREASURE_BARRIER:
            case GameState.GS_TREASURE_PLAYER:
            case GameState.GS_PVE:
            case GameState.GS_EXPEDION:
                isNeedReConnect = false;
                break;
            default:
                isNeedReConnect = false;
                break;
        }
        return isNeedReConnect;
    }

    public override void OnTcpDisconnected()
    {
        // The state is marked disconnected and the broadcast is sent before any relogin, whatever
        // the game state.
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
        Log.Debug("PlayNetControlPhase OnTcpDisconnected " + PlayConnectState.PlayConnectState_Disconnected + " " + Singleton<ClientMain>.Instance.EGameState);

        Messenger.Broadcast("DisConnectInGame");
        if (IsNeedReConnectimmediately(Singleton<ClientMain>.Instance.EGameState))
        {
            ReLogin();
        }
    }
}
