/*
 * Tracks which phase object is active and forwards TCP connect, failure, timeout and disconnect
 * events to it. The server address and play connection state live in one shared LoginInfo.
 * StartLogin records the address and hands control to the login phase. ChangeToPlay and
 * ChangeToLogin close whichever phase was active before swapping. Protocols queued by
 * AddSendFailedProtocol are resent when ChangeToPlay runs, while ChangeToLogin drops them and
 * returns the game and UI to the login screen.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the address passed to StartLogin and the play connection state that
/// NetControl.ePlayConnectState reads and writes.
/// </summary>
class LoginInfo
{
    public string m_szIP;
    public int m_nPort;
    public PlayConnectState m_ePlayConnectState;

    public LoginInfo()
    {
    }
}

/// <summary>
/// Switches between login and play phases and holds messages that failed to send during play for
/// resending.
/// </summary>
class NetControl : Singleton<NetControl>
{
    public NetControlPhase m_kCurrNetControlPhase;
    public bool m_bReLogining;
    public LoginNetControlPhase m_kLoginNetControlPhase = new LoginNetControlPhase();
    public PlayNetControlPhase m_kPlayNetControlPhase = new PlayNetControlPhase();
    public LoginInfo m_kLoginInfo = new LoginInfo();
    /// <summary>
    /// Filled only by AddSendFailedProtocol while play is current; ChangeToPlay empties it when
    /// resending, and ChangeToLogin empties it without resending.
    /// </summary>
    public List<Protocol.IProtocol> m_kSendFaileProtocols = new List<Protocol.IProtocol>();

    public NetControl()
    {
    }

    public void StartLogin(string szIP, int nPort)
    {
        m_kLoginInfo.m_szIP = szIP;
        m_kLoginInfo.m_nPort = nPort;
        // Any phase still active, even the login phase from an earlier attempt, is closed before
        // login starts again.
        if (m_kCurrNetControlPhase != null)
        {
            m_kCurrNetControlPhase.Close();
        }
        m_kCurrNetControlPhase = m_kLoginNetControlPhase;
        m_kLoginNetControlPhase.StartLogin();
    }

    public bool Relogining
    {
        get { return m_bReLogining; }
        set { m_bReLogining = value; }
    }

    public PlayConnectState ePlayConnectState
    {
        get { return m_kLoginInfo.m_ePlayConnectState; }
        set { m_kLoginInfo.m_ePlayConnectState = value; }
    }

    public LoginInfo kLoginInfo
    {
        get { return m_kLoginInfo; }
    }

    public LoginNetControlPhase kLoginNetControlPhase
    {
        get { return m_kLoginNetControlPhase; }
    }

    public PlayNetControlPhase kPlayNetControlPhase
    {
        get { return m_kPlayNetControlPhase; }
    }

    public void OnTcpConnected()
    {
        // Unlike the other TCP handlers there is no null check here, so a phase must already be
        // set by StartLogin or ChangeToPlay when this is called.
        Log.Debug("OnTcpConnected " + m_kCurrNetControlPhase.GetType());
        m_kCurrNetControlPhase.OnTcpConnected();
    }

    public void ChangeToLogin()
    {
        Log.Debug("ChangeToLogin");
        // Queued messages are dropped on full return to login; they only survive a reconnect into
        // play.
        m_kSendFaileProtocols.Clear();
        Singleton<NetControl>.Instance.ePlayConnectState = PlayConnectState.PlayConnectState_Disconnected;
        if (m_kCurrNetControlPhase != null)
        {
            m_kCurrNetControlPhase.Close();
        }
        // With no phase set, later failure, timeout and disconnect callbacks return without acting
        // until StartLogin sets a phase again.
        m_kCurrNetControlPhase = null;
        FighterView.Instance.DoGameSurrender(true);
        Singleton<ClientMain>.Instance.EGameState = GameState.GS_CHOOSE;
        UIMain.Instance.EUIState = UIMain.UIState.US_LOGIN;
        UIMain.Instance.ReLogin();
    }

    public void ChangeToPlay()
    {
        Log.Debug("ChangeToPlay " + m_kSendFaileProtocols.Count);
        if (m_kCurrNetControlPhase != null)
        {
            m_kCurrNetControlPhase.Close();
        }
        // The phase must be set to play before resending, so any resend that fails again is queued
        // instead of lost.
        m_kCurrNetControlPhase = m_kPlayNetControlPhase;

        // Copied and cleared first, because a failing resend adds back into the same list while it
        // is being iterated.
        List<Protocol.IProtocol> kResendProtocols = new List<Protocol.IProtocol>(m_kSendFaileProtocols);
        m_kSendFaileProtocols.Clear();
        foreach (Protocol.IProtocol kProtocol in kResendProtocols)
        {
            NetWork.Instance.SendProtocol(kProtocol);
        }
    }

    public void OnTcpConnectedFaild()
    {
        if (m_kCurrNetControlPhase == null)
        {
            Log.Warning("OnTcpConnectedFaild m_kCurrNetControlPhase is null");
            return;
        }
        Log.Debug("OnTcpConnectedFaild " + m_kCurrNetControlPhase.GetType());
        m_kCurrNetControlPhase.OnTcpConnectedFaild();
    }

    public void OnTcpConnectedTimeOut()
    {
        if (m_kCurrNetControlPhase == null)
        {
            Log.Warning("OnTcpConnectedTimeOut m_kCurrNetControlPhase is null");
            return;
        }
        Log.Debug("OnTcpConnectedTimeOut " + m_kCurrNetControlPhase.GetType());
        m_kCurrNetControlPhase.OnTcpConnectedTimeOut();
    }

    public void OnTcpDisconnected()
    {
        if (m_kCurrNetControlPhase == null)
        {
            // A disconnect with no active phase is ignored without logging, unlike failures and
            // timeouts, which log a warning.
            return;
        }
        Log.Debug("OnTcpDisconnected " + m_kCurrNetControlPhase.GetType());
        m_kCurrNetControlPhase.OnTcpDisconnected();
    }

    public void AddSendFailedProtocol(Protocol.IProtocol kProtocol)
    {
        Log.Debug("AddSendFailed " + (Protocol.SeCLCmd)kProtocol.kHeader.ID);
        // Only queued during play; ids 276 and 279 are never queued.
        if (m_kCurrNetControlPhase != null && m_kCurrNetControlPhase == m_kPlayNetControlPhase && kProtocol.kHeader.ID != 276 && kProtocol.kHeader.ID != 279)
        {
            m_kSendFaileProtocols.Add(kProtocol);
            // A first failure while disconnected triggers one relogin; later ones only queue.
            if (ePlayConnectState == PlayConnectState.PlayConnectState_Disconnected)
            {
                m_kPlayNetControlPhase.ReLogin();
            }
        }
    }

    public void OnReLoginEnd(bool bLoginSucces)
    {
        if (kPlayNetControlPhase != null)
        {
            // The result goes to the play phase whether or not play is the current phase.
            kPlayNetControlPhase.OnReLoginEnd(bLoginSucces);
        }
    }
}
