// Stand-in for the game's social server: friends (requests, answers, deletion, the list), player look-ups, rankings (the world boss's from the damage kept) and renaming.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;

partial class PlayerRecord
{
    public List<uint> Friends = new List<uint>();
}

partial class Session
{
    Session Online(uint id)
    {
        // The newest link of that player: an older one may be a closed one.
        return m_kServer.Sessions().LastOrDefault(s => s.Player != null && s.Player.Id == id);
    }

    static SeFriendInfo FriendInfo(PlayerRecord player, bool online)
    {
        SeFriendInfo info = new SeFriendInfo();
        info.uAccountID = player.Id;
        info.acPlayerName = player.Name;
        info.iState = online ? 1 : 0;
        return info;
    }

    SeSC_FriendList FriendList()
    {
        SeSC_FriendList reply = new SeSC_FriendList();
        foreach (PlayerRecord friend in m_kServer.m_kPlayers.Where(p => m_kPlayer.Friends.Contains(p.Id)))
        {
            reply.kPlayers[reply.iPlayerCnt++] = FriendInfo(friend, Online(friend.Id) != null);
        }
        return reply;
    }

    void MakeFriends(PlayerRecord asker, PlayerRecord answerer)
    {
        if (!asker.Friends.Contains(answerer.Id)) asker.Friends.Add(answerer.Id);
        if (!answerer.Friends.Contains(asker.Id)) answerer.Friends.Add(asker.Id);
        m_kServer.Save();
        foreach (PlayerRecord[] pair in new[] { new[] { asker, answerer }, new[] { answerer, asker } })
        {
            Session session = Online(pair[0].Id);
            if (session != null)
            {
                SeSC_FriendAddNtf added = new SeSC_FriendAddNtf();
                added.kPlayers = FriendInfo(pair[1], Online(pair[1].Id) != null);
                session.Send(added);
            }
        }
    }

    // A player who is online is asked; for one who is offline the stand-in answers yes.
    internal void AddFriend(PlayerRecord player)
    {
        if (player == null || player.Id == m_kPlayer.Id)
        {
            SeLC_NotifyError error = new SeLC_NotifyError();
            error.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(error);
            return;
        }
        Session session = Online(player.Id);
        if (session == null)
        {
            MakeFriends(m_kPlayer, player);
            return;
        }
        SeSC_AddFriendRequest request = new SeSC_AddFriendRequest();
        request.uAccountID = m_kPlayer.Id;
        request.acPlayerName = m_kPlayer.Name;
        session.Send(request);
    }

    internal void AnswerFriend(SeCS_AddFriendResponse data)
    {
        PlayerRecord asker = m_kServer.m_kPlayers.FirstOrDefault(p => p.Id == data.uAccountID);
        if (asker == null)
        {
            return;
        }
        if (data.bAgree != 0)
        {
            MakeFriends(asker, m_kPlayer);
            return;
        }
        Session session = Online(asker.Id);
        if (session != null)
        {
            SeSC_FriendAddRejectNtf rejected = new SeSC_FriendAddRejectNtf();
            rejected.uAccountID = m_kPlayer.Id;
            rejected.acPlayerName = m_kPlayer.Name;
            session.Send(rejected);
        }
    }

    internal void DeleteFriend(uint id)
    {
        m_kPlayer.Friends.Remove(id);
        PlayerRecord friend = m_kServer.m_kPlayers.FirstOrDefault(p => p.Id == id);
        friend?.Friends.Remove(m_kPlayer.Id);
        m_kServer.Save();
        SeSC_FriendDeleteNtf deleted = new SeSC_FriendDeleteNtf();
        deleted.uAccountID = id;
        deleted.uIsActive = 1;
        Send(deleted);
        Session session = Online(id);
        if (session != null)
        {
            SeSC_FriendDeleteNtf told = new SeSC_FriendDeleteNtf();
            told.uAccountID = m_kPlayer.Id;
            session.Send(told);
        }
    }

    internal void QueryPlayers(Func<PlayerRecord, bool> match)
    {
        SeSC_QueryPlayerInfo reply = new SeSC_QueryPlayerInfo();
        foreach (PlayerRecord player in m_kServer.m_kPlayers.Where(match).Take(reply.kPlayers.Length))
        {
            SePlayerBriefInfo info = new SePlayerBriefInfo();
            info.uAccountID = player.Id;
            info.uHeadID = player.Head;
            info.acPlayerName = player.Name;
            info.iExp = player.Exp;
            info.iLevel = player.Level;
            reply.kPlayers[reply.iPlayerCnt++] = info;
        }
        Send(reply);
    }

    // Rankings over every player record: league by PVP points, world boss by the best damage done to today's boss, level.
    internal Func<PlayerRecord, int> ToplistValue(uint type)
    {
        uint bossID = TodayBossID();
        return type == (uint)SeToplistType.STT_LEVEL ? p => p.Level
            : type == (uint)SeToplistType.STT_LEAGUE ? p => p.PvpExp
            : p => p.BossDamages.Where(d => d.BossId == bossID).Sum(d => d.Best);
    }

    // The player's place (from 1) in a ranking.
    internal int ToplistIndex(uint type)
    {
        Func<PlayerRecord, int> value = ToplistValue(type);
        return m_kServer.m_kPlayers.Count(p => value(p) > value(m_kPlayer)) + 1;
    }

    internal void QueryToplist(SeCS_QueryToplistByType request)
    {
        Func<PlayerRecord, int> value = ToplistValue(request.uType);
        List<PlayerRecord> ranked = m_kServer.m_kPlayers.OrderByDescending(value).ToList();
        SeSC_TypeToplist reply = new SeSC_TypeToplist();
        reply.uType = request.uType;
        reply.iTotal = ranked.Count;
        reply.iStart = request.iStart;
        reply.uTime = Now();
        int count = request.iCount == 0 ? ranked.Count : request.iCount;
        foreach (PlayerRecord player in ranked.Skip(request.iStart).Take(Math.Min(count, reply.kPlayers.Length)))
        {
            SeToplistData entry = new SeToplistData();
            entry.uAccountID = player.Id;
            entry.uHeadID = player.Head;
            entry.acPlayerName = player.Name;
            entry.iLevel = player.Level;
            entry.iPvpExp = player.PvpExp;
            entry.iValue = value(player);
            reply.kPlayers[reply.iPlayerCnt++] = entry;
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_ChangeName data)
    {
        m_kPlayer.Name = data.acName;
        m_kServer.Save();
        SeLC_ChangeNameNtf reply = new SeLC_ChangeNameNtf();
        reply.acName = m_kPlayer.Name;
        reply.uHeadID = m_kPlayer.Head;
        Send(reply);
    }

    internal PlayerRecord Record(uint id)
    {
        return m_kServer.m_kPlayers.FirstOrDefault(p => p.Id == id);
    }

    internal PlayerRecord Record(string name)
    {
        return m_kServer.m_kPlayers.FirstOrDefault(p => p.Name == name);
    }
}

partial class SocialRequests
{
    public override void OnRecvProtocol(SeCS_AddFriendByID data) { m_kSession.AddFriend(m_kSession.Record(data.uAccountID)); }
    public override void OnRecvProtocol(SeCS_AddFriendByName data) { m_kSession.AddFriend(m_kSession.Record(data.acPlayerName)); }
    public override void OnRecvProtocol(SeCS_AddFriendResponse data) { m_kSession.AnswerFriend(data); }
    public override void OnRecvProtocol(SeCS_DeleteFriend data) { m_kSession.DeleteFriend(data.uAccountID); }
    public override void OnRecvProtocol(SeCS_QueryPlayerInfo data) { m_kSession.QueryPlayers(p => p.Id == data.uAccountID); }
    public override void OnRecvProtocol(SeCS_QueryToplistByType data) { m_kSession.QueryToplist(data); }
    public override void OnRecvProtocol(SeCS_QueryPlayerInfoByName data) { m_kSession.QueryPlayers(p => p.Name == data.acPlayerName); }
}
