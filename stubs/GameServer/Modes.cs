// Stand-in for the game's match server: PVP matching pairs two players who wait for the same match (one left alone
// gets a robot opponent after a short wait; a friend who joins a challenge plays the challenger), the match runs on
// its clock (Match.cs), its end pays PVP points and gold, counts wins and losses in the player's league data and is
// kept in the player's race history; the world boss keeps the damage done to it in the player records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Protocol;

class BossDamageRecord
{
    public uint BossId;
    public int Total;
    public int Best;
}

partial class PlayerRecord
{
    // The last matches, newest last, each a SePvpRaceInfo as the wire writes it (base64).
    public List<string> PvpRaces = new List<string>();
    public List<BossDamageRecord> BossDamages = new List<BossDamageRecord>();
    // The league's matches won and lost, in all and in a row.
    public int PvpWins;
    public int PvpLosses;
    public int PvpWinsInRow;
    public int PvpLossesInRow;
}

partial class Session
{
    // The robot's row in the Robot table.
    const uint RobotID = 1;
    // PVP points for a won, drawn and lost match; a win also pays the gold of the player's rank (PVPRank table).
    const int WinPvpExp = 20;
    const int DrawPvpExp = 10;
    const int LosePvpExp = 5;

    static Table.PvprankConfig s_kRanks;
    static Table.BossConfig s_kBosses;

    Match m_kMatch;
    uint m_uBossID;

    internal bool Connected
    {
        get
        {
            try
            {
                return m_kClient.Client != null && m_kClient.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    static Table.Pvprank Rank(int pvpExp)
    {
        Load(ref s_kRanks);
        Table.Pvprank rank = null;
        for (int i = 0; i < s_kRanks.GetSize() && s_kRanks.At(i).iScoreBottom <= pvpExp; i++)
        {
            rank = s_kRanks.At(i);
        }
        return rank;
    }

    // The player's league data (one league: the 1v1 match's), which the client shows as its PVP points and record.
    static SeLC_LeagueDataUpdate League(PlayerRecord record)
    {
        SeLC_LeagueDataUpdate update = new SeLC_LeagueDataUpdate();
        update.kLeague.uAccountID = record.Id;
        update.kLeague.uMatchID = (uint)LevelDataMgr.PVPTYPE.PVPST_1V1;
        update.kLeague.iExp = record.PvpExp;
        update.kLeague.iWin = record.PvpWins;
        update.kLeague.iLose = record.PvpLosses;
        update.kLeague.iWinInRow = record.PvpWinsInRow;
        update.kLeague.iLoseInRow = record.PvpLossesInRow;
        return update;
    }

    static Table.Boss Boss(uint id)
    {
        return Load(ref s_kBosses).Get(id);
    }

    SeGamePlayerInfo PlayerInfo(SeGameInit initData)
    {
        SeGamePlayerInfo player = new SeGamePlayerInfo();
        player.uPlayerID = m_kPlayer.Id;
        player.iPlayerType = (int)SeGamePlayerType.SGPT_PLAYER;
        player.kInitData = initData;
        player.kAddedData.acPlayerName = m_kPlayer.Name;
        player.kAddedData.iLevel = m_kPlayer.Level;
        player.kAddedData.iPvpExp = m_kPlayer.PvpExp;
        AddedData(player);
        return player;
    }

    // A new match replaces whatever match or boss fight the session was still in.
    void StartMatch(uint matchID, SeGamePlayerInfo[] players, List<Session> humans)
    {
        Match match = new Match(m_kServer, matchID, players, humans);
        SeLC_MatchSuccess success = new SeLC_MatchSuccess();
        success.uMatchID = matchID;
        success.iRandomSeed = m_kServer.m_kRandom.Next();
        success.iPlayerCnt = players.Length;
        players.CopyTo(success.kPlayers, 0);
        foreach (Session session in humans)
        {
            session.m_kMatch?.End();
            session.m_kMatch = match;
            session.m_uBossID = 0;
            session.Send(success);
        }
    }

    // A player waiting for a match, with the player data the match starts with.
    class Waiting
    {
        public Session Session;
        public uint MatchID;
        public SeGamePlayerInfo Player;
    }

    static readonly List<Waiting> s_kWaiting = new List<Waiting>();
    // How long (ms) a player waits alone before the robot comes.
    const int RobotWait = 3000;

    // A player who joins while another waits for the same match is matched with that one; one left waiting gets the robot.
    public override void OnRecvProtocol(SeCL_JoinMatching data)
    {
        SeLC_Matching matching = new SeLC_Matching();
        matching.iPlayerNum = 1;
        Send(matching);

        s_kWaiting.RemoveAll(w => w.Session == this || !w.Session.Connected);
        Waiting other = s_kWaiting.FirstOrDefault(w => w.MatchID == data.uMatchID);
        if (other != null)
        {
            s_kWaiting.Remove(other);
            StartMatch(data.uMatchID, new[] { other.Player, PlayerInfo(data.kInitData) }, new List<Session> { other.Session, this });
            return;
        }
        Waiting waiting = new Waiting { Session = this, MatchID = data.uMatchID, Player = PlayerInfo(data.kInitData) };
        s_kWaiting.Add(waiting);
        Task.Delay(RobotWait).ContinueWith(_ =>
        {
            lock (m_kServer)
            {
                if (s_kWaiting.Remove(waiting) && Connected)
                {
                    SeGamePlayerInfo robot = new SeGamePlayerInfo();
                    robot.uPlayerID = RobotID;
                    robot.iPlayerType = (int)SeGamePlayerType.SGPT_ROBOT;
                    robot.kAddedData.iLevel = m_kPlayer.Level;
                    // The name the client gives a robot (ClientMain.PrepareRaceDataForAI), kept in the race history.
                    robot.kAddedData.acPlayerName = "电脑AI";
                    StartMatch(waiting.MatchID, new[] { waiting.Player, robot }, new List<Session> { this });
                }
            }
        });
    }

    public override void OnRecvProtocol(SeCL_GameLoadOK data)
    {
        m_kMatch?.Loaded(this);
    }

    public override void OnRecvProtocol(SeCL_GameCmd data)
    {
        m_kMatch?.Relay(this, data);
    }

    public override void OnRecvProtocol(SeCL_AbandonGame data)
    {
        m_kMatch?.Leave(this);
        m_kMatch = null;
    }

    // Called first by the SeCL_GameEnd handler: a match's or a boss fight's end is answered here (false when the session
    // is in neither). The first human to report ends the match for all; the reports of the others are then taken in.
    internal bool EndMatch(SeCL_GameEnd data)
    {
        if (m_kMatch != null)
        {
            Match match = m_kMatch;
            m_kMatch = null;
            if (!match.Ended)
            {
                EndMatch(match, data);
            }
            return true;
        }
        if (m_uBossID != 0)
        {
            EndBoss(data.kAwards[0]);
            return true;
        }
        return false;
    }

    void EndMatch(Match match, SeCL_GameEnd data)
    {
        match.End();
        SeLC_GameEnd end = new SeLC_GameEnd();
        end.iPlayerCnt = match.m_kPlayers.Length;
        SePvpRaceInfo race = new SePvpRaceInfo();
        race.uPvpTime = match.m_uStartTime;
        race.uDuration = match.Duration;
        race.iPlayerCnt = end.iPlayerCnt;
        for (int i = 0; i < end.iPlayerCnt; i++)
        {
            SeGamePlayerInfo player = match.m_kPlayers[i];
            int star = i < data.iCnt ? data.kAwards[i].iStar : 0;
            SeGameEndAward award = new SeGameEndAward();
            award.uPlayerID = player.uPlayerID;
            award.iResult = star;
            award.iPvpExp = star > 0 ? WinPvpExp : star < 0 ? DrawPvpExp : LosePvpExp;
            PlayerRecord record = player.iPlayerType == (int)SeGamePlayerType.SGPT_PLAYER ? Record(player.uPlayerID) : null;
            if (record != null)
            {
                Table.Pvprank rank = Rank(record.PvpExp);
                award.iGold = star > 0 && rank != null ? rank.iBattleGoldBonus : 0;
                record.PvpExp += award.iPvpExp;
                record.Gold += award.iGold;
                record.PvpWins += star > 0 ? 1 : 0;
                record.PvpLosses += star == 0 ? 1 : 0;
                record.PvpWinsInRow = star > 0 ? record.PvpWinsInRow + 1 : 0;
                record.PvpLossesInRow = star == 0 ? record.PvpLossesInRow + 1 : 0;
            }
            end.kPlayers[i] = award;
            race.kPlayers[i] = player;
            race.kPlayerAwards[i] = award;
        }
        for (int i = 0; i < end.iPlayerCnt; i++)
        {
            PlayerRecord record = race.kPlayers[i].iPlayerType == (int)SeGamePlayerType.SGPT_PLAYER ? Record(race.kPlayers[i].uPlayerID) : null;
            if (record != null)
            {
                race.iSelfIndex = i;
                MemoryStream stream = new MemoryStream();
                ProtocolWriter writer = new ProtocolWriter(stream);
                race.ToStream(writer);
                writer.Flush();
                record.PvpRaces.Add(Convert.ToBase64String(stream.ToArray()));
                record.PvpRaces.RemoveRange(0, Math.Max(0, record.PvpRaces.Count - (int)SeLC_PvpRaceHistory.MAX_PVP_RACE_TIMES));
            }
        }
        match.Tell(end);
        m_kServer.Save();
        foreach (Session session in match.Humans)
        {
            SeLC_BaseDataUpdate update = new SeLC_BaseDataUpdate();
            update.kData = session.BaseData();
            session.Send(update);
            session.Send(League(session.m_kPlayer));
        }
    }

    public override void OnRecvProtocol(SeCL_PvpRaceHistory data)
    {
        SeLC_PvpRaceHistory reply = new SeLC_PvpRaceHistory();
        reply.uMatchID = data.uMatchID;
        foreach (string saved in m_kPlayer.PvpRaces)
        {
            SePvpRaceInfo race = new SePvpRaceInfo();
            race.FromStream(new ProtocolReader(new MemoryStream(Convert.FromBase64String(saved))));
            reply.kRaces[reply.iRaceCnt++] = race;
        }
        Send(reply);
    }

    // Friend challenge: the friend is asked; joining starts a match of the two, a refusal or a withdrawal tells the other.
    class Challenge
    {
        public uint Id;
        public Session Challenger;
        public uint FriendId;
        public SeGamePlayerInfo Player;
    }

    static readonly List<Challenge> s_kChallenges = new List<Challenge>();
    static uint s_uNextChallengeID = 1;

    public override void OnRecvProtocol(SeCL_ChallengeRequest data)
    {
        Session friend = Online(data.uAccountID);
        if (friend == null)
        {
            SeLC_NotifyError error = new SeLC_NotifyError();
            error.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(error);
            return;
        }
        Challenge challenge = new Challenge();
        challenge.Id = s_uNextChallengeID++;
        challenge.Challenger = this;
        challenge.FriendId = data.uAccountID;
        challenge.Player = PlayerInfo(data.kInitData);
        s_kChallenges.Add(challenge);
        SeLC_ChallengeRequest request = new SeLC_ChallengeRequest();
        request.uAccountID = m_kPlayer.Id;
        request.uHeadID = m_kPlayer.Head;
        request.acPlayerName = m_kPlayer.Name;
        request.uChallengeID = challenge.Id;
        friend.Send(request);
    }

    Challenge TakeChallenge(Func<Challenge, bool> match)
    {
        Challenge challenge = s_kChallenges.FirstOrDefault(match);
        s_kChallenges.Remove(challenge);
        return challenge;
    }

    public override void OnRecvProtocol(SeCL_ChallengeJoin data)
    {
        Challenge challenge = TakeChallenge(c => c.Id == data.uChallengeID && c.FriendId == m_kPlayer.Id);
        if (challenge == null || !challenge.Challenger.Connected)
        {
            SeLC_NotifyError error = new SeLC_NotifyError();
            error.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(error);
            return;
        }
        SeLC_ChallengeResponse response = new SeLC_ChallengeResponse();
        response.uChallengeID = challenge.Id;
        challenge.Challenger.Send(response);
        StartMatch((uint)LevelDataMgr.PVPTYPE.PVPST_1V1, new[] { challenge.Player, PlayerInfo(data.kInitData) },
            new List<Session> { challenge.Challenger, this });
    }

    public override void OnRecvProtocol(SeCL_ChallengeReject data)
    {
        Challenge challenge = TakeChallenge(c => c.Id == data.uChallengeID && c.FriendId == m_kPlayer.Id);
        if (challenge != null)
        {
            SeLC_ChallengeReject rejected = new SeLC_ChallengeReject();
            rejected.uAccountID = m_kPlayer.Id;
            rejected.uHeadID = m_kPlayer.Head;
            rejected.acPlayerName = m_kPlayer.Name;
            rejected.uChallengeID = challenge.Id;
            challenge.Challenger.Send(rejected);
        }
    }

    public override void OnRecvProtocol(SeCL_ChallengeCancel data)
    {
        Challenge challenge = TakeChallenge(c => c.Challenger == this && c.FriendId == data.uAccountID);
        Session friend = challenge != null ? Online(challenge.FriendId) : null;
        if (friend != null)
        {
            SeLC_ChallengeResponse withdrawn = new SeLC_ChallengeResponse();
            withdrawn.uChallengeID = challenge.Id;
            friend.Send(withdrawn);
        }
    }

    // World boss: its HP is the table's less the damage every player has done to it.
    BossDamageRecord BossDamage(PlayerRecord player, uint bossID)
    {
        BossDamageRecord damage = player.BossDamages.FirstOrDefault(d => d.BossId == bossID);
        if (damage == null)
        {
            damage = new BossDamageRecord();
            damage.BossId = bossID;
            player.BossDamages.Add(damage);
        }
        return damage;
    }

    int BossTotal(uint bossID)
    {
        return m_kServer.m_kPlayers.SelectMany(p => p.BossDamages).Where(d => d.BossId == bossID).Sum(d => d.Total);
    }

    int BossMaxHP(uint bossID)
    {
        Table.Boss boss = Boss(bossID);
        return boss != null ? boss.iBossHP : 0;
    }

    int BossHPLeft(uint bossID)
    {
        return Math.Max(0, BossMaxHP(bossID) - BossTotal(bossID));
    }

    // Today's boss: the boss of this weekday in the Boss table, as the client picks it.
    static uint TodayBossID()
    {
        Boss(0);
        for (int i = 0; i < s_kBosses.GetSize(); i++)
        {
            if (s_kBosses.At(i).iStartWeekDay % 7 == (int)DateTime.Now.DayOfWeek)
            {
                return s_kBosses.At(i).uID;
            }
        }
        return 0;
    }

    // The HP today's boss has left.
    int BossHP
    {
        get { return BossHPLeft(TodayBossID()); }
    }

    public override void OnRecvProtocol(SeCL_ChallengeBoss data)
    {
        m_kMatch?.End();
        m_kMatch = null;
        m_uBossID = data.uBossID;
        SeLC_ChallengeBossRet reply = new SeLC_ChallengeBossRet();
        reply.uBossID = data.uBossID;
        reply.iRandomSeed = m_kServer.m_kRandom.Next();
        reply.iPlayerCnt = 1;
        reply.kPlayers[0] = PlayerInfo(data.kInitData);
        Send(reply);
    }

    // A boss fight's end reports the damage done as its star: it comes off the boss's HP and counts in the player's total
    // and best.
    void EndBoss(SeGameAward award)
    {
        uint bossID = m_uBossID;
        m_uBossID = 0;
        int damage = Math.Min(Math.Max(award.iStar, 0), BossHPLeft(bossID));
        BossDamageRecord record = BossDamage(m_kPlayer, bossID);
        record.Total += damage;
        record.Best = Math.Max(record.Best, damage);
        m_kPlayer.Gold += award.iGold;

        SeLC_GameEnd end = new SeLC_GameEnd();
        end.iPlayerCnt = 1;
        end.kPlayers[0] = new SeGameEndAward();
        end.kPlayers[0].uPlayerID = m_kPlayer.Id;
        end.kPlayers[0].iResult = damage;
        end.kPlayers[0].iGold = award.iGold;
        Send(end);
        SeLC_BossInfoUpdate update = new SeLC_BossInfoUpdate();
        update.uBossID = bossID;
        update.iBossHP = BossHPLeft(bossID);
        foreach (Session session in m_kServer.Sessions().Where(s => s.Player != null))
        {
            session.Send(update);
        }
        Changed();
    }

    // The levels of what the player brings, from the record.
    void AddedData(SeGamePlayerInfo player)
    {
        SeGameAddedInfo added = player.kAddedData;
        for (int i = 0; i < added.iArmyLevel.Length && i < player.kInitData.iArmy.Length; i++)
        {
            UnitRecord unit = m_kPlayer.Units.FirstOrDefault(u => GameServer.Code(u.Id) == (uint)player.kInitData.iArmy[i]);
            if (unit != null)
            {
                added.iArmyLevel[i] = unit.Level;
                added.iArmyRank[i] = unit.Rank;
                added.iArmyFeatures[i] = unit.Feature;
            }
        }
        MagicRecord magic = m_kPlayer.Magics.FirstOrDefault(m => GameServer.Code(m.Id) == player.kInitData.uMagicID);
        added.iMagicLevel = magic != null ? magic.Level : 1;
        HeroRecord hero = m_kPlayer.Heroes.FirstOrDefault(h => GameServer.Code(h.Id) == player.kInitData.kHero.uHeroTypeID);
        added.iHeroLevel = hero != null ? hero.Level : 1;
    }
}
