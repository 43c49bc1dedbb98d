/*
 * Drives the first login over TCP. StartLogin drops any live connection, connects to the address
 * in NetControl's login info, and shows a 60-second login wait screen. When the socket connects,
 * OnTcpConnected sends the login request that matches LoginManager's login type. OnLoginEnd then
 * closes the wait screen. On failure it disconnects and marks the state disconnected; on success
 * it marks the state as playing and asks NetControl to switch to play. Connection failure, timeout
 * and disconnect each close the wait screen and show a network notice with no callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Protocol;

class LoginNetControlPhase : NetControlPhase
{


    private GameTimer m_kReconnectTimer = new GameTimer(5);
    public LoginNetControlPhase()
        : base()
    {

    }

    /// <summary>
    /// Opens the wait screen as WAIT_LOGIN with a 60-second limit; EndWaitUI closes by the same
    /// type, so the two must keep using the same WaitType to pair up.
    /// </summary>
    public void BeginWaitUI()
    {
        WaitUI ui = UISystem.GetUI<WaitUI>();
        ui.OpenWait(WaitUI.WaitType.WAIT_LOGIN, 60.0f);
    }

    public void EndWaitUI()
    {
        UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_LOGIN);
    }

    /// <summary>
    /// Connect is only requested here; its result arrives later through the OnTcp callbacks, which
    /// close the wait screen opened next.
    /// </summary>
    public void StartLogin()
    {
        ConnectToServer();
        BeginWaitUI();
    }

    public override void Breath()
    {
    }

    void ConnectToServer()
    {
        // A connection that is still up is dropped through the no-event call before Connect, so a
        // new connection is not started over a live one.
        if (NetWork.Instance.kTCPConnection != null
            && NetWork.Instance.kTCPConnection.m_bConnected)
        {
            NetWork.Instance.kTCPConnection.DisconnectNoEvent();
        }

        NetWork.Instance.Connect(Singleton<NetControl>.Instance.kLoginInfo.m_szIP, Singleton<NetControl>.Instance.kLoginInfo.m_nPort);
        // The state stays Connecting until OnTcpConnected moves it to SendingLogin.
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Connecting;
    }

    void ApplicationQuit()
    {
        Log.Debug("LoginConnectPhase ApplicationQuit");
        Application.Quit();
    }

    /// <summary>
    /// Called with the server's login result. The wait screen is closed first in both branches, and
    /// only success leads on to the play phase.
    /// </summary>
    public void OnLoginEnd(bool bLoginSucces)
    {
        EndWaitUI();
        if (!bLoginSucces)
        {
            Log.Debug("LoginConnectPhase NetWork.Instance.Disconnect");
            NetWork.Instance.Disconnect();
            Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
        }
        else
        {
            Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_PlayGame;
            Singleton<NetControl>.Instance.ChangeToPlay();
        }
    }

    public override void OnTcpConnected()
    {
        Log.Debug("LoginConnectPhase OnTcpConnected " + Singleton<CharacterDataMgr>.Instance.GetRandCode() + " " + Singleton<ClientMain>.Instance.BAppcationPause);
        // The login type decides which LoginManager credentials are sent. A type not listed here
        // sends nothing, yet the state below still becomes SendingLogin.
        switch(Singleton<LoginManager>.Instance.loginType)
        {
            case LoginType.PlayerLogin:
                Log.Debug("SendLogInPlayerLogin");
                Singleton<LoginNetWork>.Instance.SendLogInPlayerLogin(Singleton<LoginManager>.Instance.Account, Singleton<LoginManager>.Instance.Password);
                break;
            case LoginType.DHLoginCommon:
                Log.Debug("SendLogInDHLoginCommon");
                Singleton<LoginNetWork>.Instance.SendLogInDHLoginCommon(Singleton<LoginManager>.Instance.AccountID, Singleton<LoginManager>.Instance.Account, Singleton<LoginManager>.Instance.Token, Singleton<LoginManager>.Instance.MobileInfo, Singleton<LoginManager>.Instance.DHLoginType);
                break;
            case LoginType.DHGuestLogin:
                Log.Debug("SendLogInPlayerDHGuestLogin");
                Singleton<LoginNetWork>.Instance.SendLogInPlayerDHGuestLogin(Singleton<LoginManager>.Instance.GuestID, Singleton<LoginManager>.Instance.MobileInfo, Singleton<LoginManager>.Instance.DHLoginType);
                break;
            case LoginType.QH360Login:
                Log.Debug("SendLogInPlayerQH360Login");
                Singleton<LoginNetWork>.Instance.SendLogInPlayerQH360Login(Singleton<LoginManager>.Instance.QH360AccessToken);
                break;
            case LoginType.UCLogin:
                Log.Debug("SendLogInPlayerUCLogin");
                Singleton<LoginNetWork>.Instance.SendLogInPlayerUCLogin(Singleton<LoginManager>.Instance.UCSid);
                break;
        }

        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_SendingLogin;
    }

    public override void OnTcpConnectedFaild()
    {
        // Unlike the play phase, these failure handlers leave ePlayConnectState as it was and
        // clear no relogin flag.
        EndWaitUI();
        SysNoticeMgr.DoNetNotice(18, null, false);
    }

    public override void OnTcpConnectedTimeOut()
    {
        EndWaitUI();
        SysNoticeMgr.DoNetNotice(19, null, false);
    }

    public override void OnTcpDisconnected()
    {
        EndWaitUI();
        SysNoticeMgr.DoNetNotice(20, null, false);
    }
}
