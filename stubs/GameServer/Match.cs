// Stand-in for the game's match server: a match's clock (an empty SeLC_GameCmd every few tens of ms, its iFrame one more per 10 ms of match time), its start once every human has loaded, the relay of each player's commands and its end.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Protocol;

public class Match
{
    // Match time runs this many times faster than real time (`--match-speed N`; tests run it faster).
    public static int Speed = 1;

    const int FrameTime = 10;
    const int TickTime = 30;

    readonly object m_kLock;
    internal readonly uint m_uMatchID;
    // The players in the order of SeLC_MatchSuccess, and the session of each human among them.
    internal readonly SeGamePlayerInfo[] m_kPlayers;
    readonly List<Session> m_kHumans;
    readonly HashSet<Session> m_kLoaded = new HashSet<Session>();
    readonly Stopwatch m_kClock = new Stopwatch();
    internal readonly uint m_uStartTime;
    int m_iFrame;
    bool m_bEnded;

    internal Match(object serverLock, uint matchID, SeGamePlayerInfo[] players, List<Session> humans)
    {
        m_kLock = serverLock;
        m_uMatchID = matchID;
        m_kPlayers = players;
        m_kHumans = humans;
        m_uStartTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    internal bool Ended
    {
        get { return m_bEnded; }
    }

    internal List<Session> Humans
    {
        get { return m_kHumans; }
    }

    // The duration so far in seconds of match time.
    internal uint Duration
    {
        get { return (uint)(m_iFrame * FrameTime / 1000); }
    }

    internal void Tell(IProtocol message)
    {
        foreach (Session session in m_kHumans)
        {
            session.Send(message);
        }
    }

    // Once every human has loaded, the match starts: a SeRA_UseCard from player 0 at frame 0 (the client starts on it and
    // consumes it without effect), then the clock.
    internal void Loaded(Session session)
    {
        m_kLoaded.Add(session);
        if (m_kClock.IsRunning || m_bEnded || !m_kHumans.All(m_kLoaded.Contains))
        {
            return;
        }
        SeRA_UseCard start = new SeRA_UseCard();
        Tell(Command(0, start));
        m_kClock.Start();
        Thread clock = new Thread(Run);
        clock.IsBackground = true;
        clock.Start();
    }

    static SeLC_GameCmd Command(uint playerID, IProtocol action)
    {
        SeLC_GameCmd command = new SeLC_GameCmd();
        command.dwPlayerID = playerID;
        MemoryStream stream = new MemoryStream(command.kPackage.byData);
        ProtocolWriter writer = new ProtocolWriter(stream);
        action.ToStream(writer);
        writer.Flush();
        command.kPackage.sBytes = (short)stream.Position;
        return command;
    }

    // A player's action goes to every human of the match under the sender's id, at the current frame.
    internal void Relay(Session sender, SeCL_GameCmd data)
    {
        SeLC_GameCmd command = new SeLC_GameCmd();
        command.dwPlayerID = sender.Player.Id;
        command.iFrame = m_iFrame;
        command.kPackage = data.kPackage;
        Tell(command);
    }

    internal void Leave(Session session)
    {
        m_kHumans.Remove(session);
        SeLC_GamePlayerLeave leave = new SeLC_GamePlayerLeave();
        leave.uPlayerID = session.Player.Id;
        leave.iFrame = m_iFrame;
        Tell(leave);
        if (m_kHumans.Count == 0)
        {
            m_bEnded = true;
        }
    }

    internal void End()
    {
        m_bEnded = true;
    }

    void Run()
    {
        while (true)
        {
            Thread.Sleep(TickTime);
            lock (m_kLock)
            {
                if (m_bEnded || m_kHumans.All(s => !s.Connected))
                {
                    return;
                }
                int frame = (int)(m_kClock.ElapsedMilliseconds * Speed / FrameTime);
                if (frame > m_iFrame)
                {
                    m_iFrame = frame;
                    SeLC_GameCmd tick = new SeLC_GameCmd();
                    tick.iFrame = m_iFrame;
                    Tell(tick);
                }
            }
        }
    }
}
