using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Protocol;
using UnityEngine;

/// <summary>
/// One TCP link to the server. On the stream each message is a 4-byte little-endian length and then
/// the message's own bytes (header and body). The socket thread only queues what happened;
/// NetWork.Update hands it on, on the main thread.
/// </summary>
class TCPConnection
{
    public enum NetEventType
    {
        Connected,
        ConnectFailed,
        ConnectTimeOut,
        Disconnected,
        Message,
    }

    public struct NetEvent
    {
        public NetEventType eType;
        public byte[] abyData;
    }

    // Set on the main thread when the connect is handed on, cleared when the link is lost or closed.
    public bool m_bConnected;
    public bool m_bClosed;
    private int m_iLost;
    private TcpClient m_kClient = new TcpClient();
    private NetworkStream m_kStream;
    private ConcurrentQueue<NetEvent> m_kEvents = new ConcurrentQueue<NetEvent>();

    public TCPConnection(string szHost, int nPort)
    {
        m_kClient.NoDelay = true;
        Thread kThread = new Thread(() => Run(szHost, nPort));
        kThread.IsBackground = true;
        kThread.Name = "TCPConnection " + szHost + ":" + nPort;
        kThread.Start();
    }

    public bool TryGetEvent(out NetEvent kEvent)
    {
        return m_kEvents.TryDequeue(out kEvent);
    }

    public bool Send(byte[] abyData)
    {
        if (!m_bConnected || m_iLost != 0)
        {
            return false;
        }
        try
        {
            m_kStream.Write(abyData, 0, abyData.Length);
            return true;
        }
        catch (Exception e)
        {
            Log.Warning("TCPConnection send failed: {0}", e.Message);
            m_bConnected = false;
            Lost();
            return false;
        }
    }

    public void DisconnectNoEvent()
    {
        m_bClosed = true;
        m_bConnected = false;
        Interlocked.Exchange(ref m_iLost, 1);
        m_kClient.Close();
    }

    void Push(NetEventType eType, byte[] abyData = null)
    {
        NetEvent kEvent = new NetEvent();
        kEvent.eType = eType;
        kEvent.abyData = abyData;
        m_kEvents.Enqueue(kEvent);
    }

    // Only the first of a failed read, a failed send or a local close counts.
    void Lost()
    {
        if (Interlocked.Exchange(ref m_iLost, 1) == 0)
        {
            Push(NetEventType.Disconnected);
            m_kClient.Close();
        }
    }

    void Run(string szHost, int nPort)
    {
        try
        {
            Task kConnect = m_kClient.ConnectAsync(szHost, nPort);
            if (!kConnect.Wait((int)SeShareDef.SSD_MAX_HEART_PACKAGE_TIME))
            {
                if (Interlocked.Exchange(ref m_iLost, 1) == 0)
                {
                    Push(NetEventType.ConnectTimeOut);
                    m_kClient.Close();
                }
                return;
            }
            m_kStream = m_kClient.GetStream();
        }
        catch (Exception)
        {
            if (Interlocked.Exchange(ref m_iLost, 1) == 0)
            {
                Push(NetEventType.ConnectFailed);
                m_kClient.Close();
            }
            return;
        }
        Push(NetEventType.Connected);

        byte[] abyLength = new byte[4];
        try
        {
            while (ReadAll(abyLength))
            {
                int nLength = BinaryPrimitives.ReadInt32LittleEndian(abyLength);
                if (nLength < ProtocolHeader.kPackSize || nLength > (int)SeShareDef.SSD_PRASER_SIZE)
                {
                    break;
                }
                byte[] abyData = new byte[nLength];
                if (!ReadAll(abyData))
                {
                    break;
                }
                Push(NetEventType.Message, abyData);
            }
        }
        catch (Exception)
        {
        }
        Lost();
    }

    bool ReadAll(byte[] abyBuffer)
    {
        int nRead = 0;
        while (nRead < abyBuffer.Length)
        {
            int n = m_kStream.Read(abyBuffer, nRead, abyBuffer.Length - nRead);
            if (n <= 0)
            {
                return false;
            }
            nRead += n;
        }
        return true;
    }
}

/// <summary>
/// The client's link to the game server. Connection events and received messages are handed to
/// NetControl and to the message handlers from Update, on the main thread.
/// </summary>
class NetWork
{
    private static NetWork m_NetWork;

    public static NetWork Instance
    {
        get
        {
            if (m_NetWork == null)
            {
                m_NetWork = new NetWork();
            }
            return m_NetWork;
        }
    }

    public TCPConnection kTCPConnection;
    private float m_fHeartBeatTime;

    public void Connect(string szHost, int nPort)
    {
        Disconnect();
        Log.Debug("NetWork Connect " + szHost + ":" + nPort);
        kTCPConnection = new TCPConnection(szHost, nPort);
    }

    public void Disconnect()
    {
        if (kTCPConnection != null)
        {
            kTCPConnection.DisconnectNoEvent();
            kTCPConnection = null;
        }
    }

    public bool IsCanSend()
    {
        return kTCPConnection != null && kTCPConnection.m_bConnected;
    }

    /// <summary>
    /// A message that cannot go out now is handed to NetControl, which keeps it for resending after
    /// a relogin during play.
    /// </summary>
    public void SendProtocol(IProtocol kProtocol)
    {
        if (!IsCanSend() || !kTCPConnection.Send(Pack(kProtocol)))
        {
            Singleton<NetControl>.Instance.AddSendFailedProtocol(kProtocol);
        }
    }

    /// <summary>
    /// For messages that only make sense now (heartbeat, time query, relogin): never kept for later.
    /// </summary>
    public void SendProtocolImmediate(IProtocol kProtocol)
    {
        if (IsCanSend())
        {
            kTCPConnection.Send(Pack(kProtocol));
        }
    }

    public static byte[] Pack(IProtocol kProtocol)
    {
        MemoryStream kStream = new MemoryStream();
        ProtocolWriter kWriter = new ProtocolWriter(kStream);
        kWriter.Write(0);
        kProtocol.ToStream(kWriter);
        kWriter.Flush();
        byte[] abyData = kStream.ToArray();
        BinaryPrimitives.WriteInt32LittleEndian(abyData, abyData.Length - 4);
        return abyData;
    }

    public void Update()
    {
        TCPConnection kConnection = kTCPConnection;
        TCPConnection.NetEvent kEvent;
        // A handler may connect again or close; the old link's remaining events are then dropped.
        while (kConnection != null && kConnection == kTCPConnection && !kConnection.m_bClosed
            && kConnection.TryGetEvent(out kEvent))
        {
            try
            {
                switch (kEvent.eType)
                {
                    case TCPConnection.NetEventType.Connected:
                        kConnection.m_bConnected = true;
                        m_fHeartBeatTime = Time.realtimeSinceStartup;
                        Singleton<NetControl>.Instance.OnTcpConnected();
                        break;
                    case TCPConnection.NetEventType.ConnectFailed:
                        Singleton<NetControl>.Instance.OnTcpConnectedFaild();
                        break;
                    case TCPConnection.NetEventType.ConnectTimeOut:
                        Singleton<NetControl>.Instance.OnTcpConnectedTimeOut();
                        break;
                    case TCPConnection.NetEventType.Disconnected:
                        kConnection.m_bConnected = false;
                        Singleton<NetControl>.Instance.OnTcpDisconnected();
                        break;
                    case TCPConnection.NetEventType.Message:
                        Dispatch(kEvent.abyData);
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        if (IsCanSend() && Time.realtimeSinceStartup - m_fHeartBeatTime >= (int)SeShareDef.SSD_MAX_HEART_PACKAGE_TIME / 1000f)
        {
            m_fHeartBeatTime = Time.realtimeSinceStartup;
            NetSend.Instance.SendSeCL_HeartBeat();
        }
    }

    /// <summary>
    /// The header's from/to bits name the sending server: the social server's messages go to the
    /// SeSCProtocol receiver, all others to NetReceive.
    /// </summary>
    public static void Dispatch(byte[] abyData)
    {
        ProtocolHeader kHeader = new ProtocolHeader(abyData);
        bool bHandled;
        if (kHeader.ValidCmd((ushort)SeServerIdx.SSI_SS, (ushort)SeServerIdx.SSI_CL))
        {
            bHandled = SocialNetReceive.Instance.ProcessData(abyData);
        }
        else
        {
            bHandled = NetReceive.Instance.ProcessData(abyData);
        }
        if (!bHandled)
        {
            Log.Warning("NetWork unknown message {0}", kHeader.ID);
        }
    }
}
