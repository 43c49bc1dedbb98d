// Stand-in for the game's server: a loopback TCP server that decodes the client's requests with the game's own Protocol classes and answers each with the reply its handler expects, from a small player record file.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Protocol;

class UnitRecord
{
    public string Id = "";
    public int Level = 1;
    public int Rank = 1;
    public int Feature;
}

partial class HeroRecord
{
    public string Id = "";
    public int Level = 1;
    public int Rank = 1;
}

class MagicRecord
{
    public string Id = "";
    public int Level = 1;
}

class ItemRecord
{
    public ulong Guid;
    public uint Id;
    public int Count;
}

class BarrierRecord
{
    public uint Id;
    public int Star;
}

partial class PlayerRecord
{
    public string Account = "";
    public string Password = "";
    public uint Id;
    public string Name = "";
    public uint Head = 1;
    public int Level = 1;
    public int Exp;
    public int Gold;
    public int Diamonds;
    public int PvpExp;
    public List<UnitRecord> Units = new List<UnitRecord>();
    public List<HeroRecord> Heroes = new List<HeroRecord>();
    public List<MagicRecord> Magics = new List<MagicRecord>();
    public List<ItemRecord> Items = new List<ItemRecord>();
    public List<BarrierRecord> Barriers = new List<BarrierRecord>();
    // The client's saved guide bytes (SeCL_SaveClientData / SeLC_ClientData).
    public List<int> ClientData = new List<int>();
}

public class GameServer
{
    static readonly JsonSerializerOptions s_kJson = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
    };

    readonly TcpListener m_kListener;
    readonly string m_szDataFile;
    internal readonly List<Session> m_kSessions = new List<Session>();
    internal readonly List<PlayerRecord> m_kPlayers;
    internal readonly Dictionary<uint, uint> m_kRandCodes = new Dictionary<uint, uint>();
    internal readonly Random m_kRandom = new Random();

    internal readonly List<ushort> m_kReceived = new List<ushort>();

    public int Port
    {
        get { return ((IPEndPoint)m_kListener.LocalEndpoint).Port; }
    }

    GameServer(int port, string dataFile)
    {
        m_szDataFile = dataFile;
        m_kPlayers = File.Exists(dataFile)
            ? JsonSerializer.Deserialize<List<PlayerRecord>>(File.ReadAllText(dataFile), s_kJson)
            : new List<PlayerRecord>();
        m_kListener = new TcpListener(IPAddress.Loopback, port);
        m_kListener.Start();
        Thread accept = new Thread(Accept);
        accept.IsBackground = true;
        accept.Start();
    }

    // The id of every request received so far, in order.
    public ushort[] Received()
    {
        lock (this)
        {
            return m_kReceived.ToArray();
        }
    }

    // Port 0 takes a free port (see Port).
    public static GameServer Start(int port, string dataFile)
    {
        return new GameServer(port, dataFile);
    }

    public void Stop()
    {
        m_kListener.Stop();
        DropClients();
    }

    // Closes every client link, as a lost connection would.
    public void DropClients()
    {
        lock (this)
        {
            foreach (Session session in m_kSessions)
            {
                session.Close();
            }
            m_kSessions.Clear();
        }
    }

    internal Session[] Sessions()
    {
        return m_kSessions.ToArray();
    }

    internal void Save()
    {
        File.WriteAllText(m_szDataFile, JsonSerializer.Serialize(m_kPlayers, s_kJson));
    }

    void Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = m_kListener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            Session session = new Session(this, client);
            lock (this)
            {
                m_kSessions.Add(session);
            }
            Thread thread = new Thread(session.Run);
            thread.IsBackground = true;
            thread.Start();
        }
    }

    // A table code such as "UA01" packs its four bytes big-endian, as the game's tables read it.
    internal static uint Code(string id)
    {
        if (id.Length == 4 && !uint.TryParse(id, out _))
        {
            return (uint)(id[0] << 24 | id[1] << 16 | id[2] << 8 | id[3]);
        }
        return uint.Parse(id);
    }
}

// One client link: requests are decoded in turn as account (SeCA), logic (SeCL) and social (SeCS) messages.
partial class Session : SeCLProtocol
{
    readonly GameServer m_kServer;
    readonly TcpClient m_kClient;
    readonly NetworkStream m_kStream;
    readonly AccountRequests m_kAccount;
    readonly SocialRequests m_kSocial;
    PlayerRecord m_kPlayer;

    internal PlayerRecord Player
    {
        get { return m_kPlayer; }
    }

    public Session(GameServer server, TcpClient client)
    {
        m_kServer = server;
        m_kClient = client;
        m_kStream = client.GetStream();
        m_kAccount = new AccountRequests(this);
        m_kSocial = new SocialRequests(this);
    }

    public void Close()
    {
        m_kClient.Close();
    }

    public void Run()
    {
        byte[] length = new byte[4];
        try
        {
            while (ReadAll(length))
            {
                byte[] data = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
                if (!ReadAll(data))
                {
                    break;
                }
                lock (m_kServer)
                {
                    ProtocolHeader header = new ProtocolHeader(data);
                    m_kServer.m_kReceived.Add(header.ID);
                    try
                    {
                        if (!m_kAccount.ProcessData(data) && !ProcessData(data) && !m_kSocial.ProcessData(data))
                        {
                            Console.WriteLine("[GameServer] unknown request " + header.ID);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("[GameServer] request " + header.ID + ": " + e.Message);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        m_kClient.Close();
        // A closed link is no longer one of the server's sessions (nor its player online).
        lock (m_kServer)
        {
            m_kServer.m_kSessions.Remove(this);
        }
    }

    bool ReadAll(byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
        {
            n = m_kStream.Read(buffer, read, buffer.Length - read);
            if (n <= 0)
            {
                return false;
            }
        }
        return true;
    }

    internal void Send(IProtocol message)
    {
        byte[] data = NetWork.Pack(message);
        try
        {
            m_kStream.Write(data, 0, data.Length);
        }
        catch (Exception)
        {
        }
    }

    static uint Now()
    {
        return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    SePlayerBaseData BaseData()
    {
        SePlayerBaseData data = new SePlayerBaseData();
        data.uAccountID = m_kPlayer.Id;
        data.uHeadID = m_kPlayer.Head;
        data.acPlayerName = m_kPlayer.Name;
        data.iExp = m_kPlayer.Exp;
        data.iLevel = m_kPlayer.Level;
        data.iGold = m_kPlayer.Gold;
        data.iDiamond = m_kPlayer.Diamonds;
        // Nothing is ever paid here.
        data.iBillInDiamond = 0;
        data.iPvpExp = m_kPlayer.PvpExp;
        data.iPower = m_kPlayer.Power;
        return data;
    }

    SePlayerUnitData UnitData(UnitRecord unit)
    {
        SePlayerUnitData data = new SePlayerUnitData();
        data.uAccountID = m_kPlayer.Id;
        data.uUnitID = GameServer.Code(unit.Id);
        data.iLevel = unit.Level;
        data.iRank = unit.Rank;
        data.iFeatureIndex = unit.Feature;
        return data;
    }

    SePlayerHeroData HeroData(HeroRecord hero)
    {
        SePlayerHeroData data = new SePlayerHeroData();
        data.uAccountID = m_kPlayer.Id;
        data.uHeroID = data.uHeroTypeID = GameServer.Code(hero.Id);
        data.iLevel = hero.Level;
        data.iRank = hero.Rank;
        HeroEquips(data, hero);
        return data;
    }

    SePlayerMagicData MagicData(MagicRecord magic)
    {
        SePlayerMagicData data = new SePlayerMagicData();
        data.uAccountID = m_kPlayer.Id;
        data.uMagicID = GameServer.Code(magic.Id);
        data.iLevel = magic.Level;
        return data;
    }

    void Changed()
    {
        LevelUpFromExp();
        m_kServer.Save();
        SeLC_BaseDataUpdate update = new SeLC_BaseDataUpdate();
        update.kData = BaseData();
        Send(update);
    }

    // Login and relogin (SeCA_*).
    internal void Login(SeCA_PlayerLogin request)
    {
        PlayerRecord player = m_kServer.m_kPlayers.FirstOrDefault(p => p.Account == request.acAccount);
        if (player != null && player.Password != request.acPassword)
        {
            SeLC_LoginFailed failed = new SeLC_LoginFailed();
            failed.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(failed);
            return;
        }
        if (player == null)
        {
            // A new account picks its nickname first (SeCL_FirstRegister).
            m_kPlayer = new PlayerRecord();
            m_kPlayer.Account = request.acAccount;
            m_kPlayer.Password = request.acPassword;
            m_kPlayer.Id = m_kServer.m_kPlayers.Count == 0 ? 10001 : m_kServer.m_kPlayers.Max(p => p.Id) + 1;
            m_kPlayer.Gold = 1000;
            m_kServer.m_kPlayers.Add(m_kPlayer);
            Send(new SeLC_LoginSuccessFirst());
            return;
        }
        m_kPlayer = player;
        LoginSuccess();
    }

    void LoginSuccess()
    {
        NewAccount();
        SeLC_LoginSuccess success = new SeLC_LoginSuccess();
        success.uPlayerID = m_kPlayer.Id;
        success.uCurTime = Now();
        success.uRandCode = m_kServer.m_kRandCodes[m_kPlayer.Id] = (uint)m_kServer.m_kRandom.Next(1, int.MaxValue);
        success.kPlayer = BaseData();
        Send(success);
    }

    internal void Relogin(SeCA_PlayerRelogin request)
    {
        uint randCode;
        PlayerRecord player = m_kServer.m_kPlayers.FirstOrDefault(p => p.Id == request.uAccountID);
        if (player == null || !m_kServer.m_kRandCodes.TryGetValue(player.Id, out randCode) || randCode != request.uRandCode)
        {
            SeLC_ReLoginFailed failed = new SeLC_ReLoginFailed();
            failed.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(failed);
            return;
        }
        m_kPlayer = player;
        SeLC_ReLoginSuccess success = new SeLC_ReLoginSuccess();
        success.uPlayerID = player.Id;
        success.uRandCode = m_kServer.m_kRandCodes[player.Id] = (uint)m_kServer.m_kRandom.Next(1, int.MaxValue);
        success.kPlayer = BaseData();
        Send(success);
    }

    // The queries sent after login (LoginNetWork.SendQueryInfo), each answered with its data.
    public override void OnRecvProtocol(SeCL_QueryTime data)
    {
        SeLC_QueryTime reply = new SeLC_QueryTime();
        reply.uTime = Now();
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryPVPWeekFree data)
    {
        SeLC_QueryPVPWeekFree reply = new SeLC_QueryPVPWeekFree();
        reply.uMatchID = data.uMatchID;
        // This week's free hero and units.
        reply.uHeroID = GameServer.Code("UH01");
        reply.auUnitID = new[] { GameServer.Code("UA01"), GameServer.Code("UA02"), GameServer.Code("UB06") };
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_ChallengeBossInfo data)
    {
        SeLC_ChallengeBossInfo reply = new SeLC_ChallengeBossInfo();
        reply.uBossID = data.uBossID;
        reply.iBossHP = BossHP;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_MailQuery data)
    {
        Send(MailNtf());
    }

    public override void OnRecvProtocol(SeCL_QueryPvpShopInfo data)
    {
        Send(PvpShopInfo());
    }

    public override void OnRecvProtocol(SeCL_QueryGloryData data)
    {
        Send(Glories());
    }

    public override void OnRecvProtocol(SeCL_QueryDaily data)
    {
        Send(Dailies());
    }

    public override void OnRecvProtocol(SeCL_QueryMoneyBoxTimes data)
    {
        SeLC_MoneyBoxTimesRsp reply = new SeLC_MoneyBoxTimesRsp();
        reply.iTimes = m_kPlayer.MoneyBoxTimes;
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryVipGiftInfo data)
    {
        Send(new SeLC_VipGiftInfoRsp());
    }

    public override void OnRecvProtocol(SeCL_QueryEatLaunchInfo data)
    {
        SeLC_EatLaunchInfoRsp reply = new SeLC_EatLaunchInfoRsp();
        reply.iInfo = m_kPlayer.EatLaunchState;
        Send(reply);
    }

    // Asked at login: the league data, in the list and as the update the client takes it from.
    public override void OnRecvProtocol(SeCL_QueryAllLeague data)
    {
        SeLC_AllLeagueData reply = new SeLC_AllLeagueData();
        reply.kLeagues[reply.iLeagueCnt++] = League(m_kPlayer).kLeague;
        Send(reply);
        Send(League(m_kPlayer));
    }

    public override void OnRecvProtocol(SeCL_QueryAllBarrier data)
    {
        SeLC_AllBarrierData reply = new SeLC_AllBarrierData();
        foreach (BarrierRecord barrier in m_kPlayer.Barriers)
        {
            SePlayerBarrierData item = new SePlayerBarrierData();
            item.uAccountID = m_kPlayer.Id;
            item.uBarrierID = barrier.Id;
            item.iStar = barrier.Star;
            ClearRecord clear = m_kPlayer.Clears.FirstOrDefault(c => c.Id == barrier.Id);
            if (clear != null)
            {
                item.uDay = clear.Day;
                item.iCount = clear.Count;
            }
            reply.kBarriers[reply.iBarrierCnt++] = item;
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryAllHero data)
    {
        SeLC_AllHeroData reply = new SeLC_AllHeroData();
        foreach (HeroRecord hero in m_kPlayer.Heroes)
        {
            reply.kHeros[reply.iHeroCnt++] = HeroData(hero);
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryMagicData data)
    {
        SeLC_AllMagicData reply = new SeLC_AllMagicData();
        foreach (MagicRecord magic in m_kPlayer.Magics)
        {
            reply.kMagics[reply.iMagicCnt++] = MagicData(magic);
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_QueryAllItem data)
    {
        SeLC_AllItemData reply = new SeLC_AllItemData();
        foreach (ItemRecord item in m_kPlayer.Items)
        {
            SePlayerItemData entry = new SePlayerItemData();
            entry.uItemGUID = item.Guid;
            entry.uAccountID = m_kPlayer.Id;
            entry.uItemID = item.Id;
            entry.iCount = item.Count;
            reply.kItems[reply.iItemCnt++] = entry;
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_LoadClientData data)
    {
        SeLC_ClientData reply = new SeLC_ClientData();
        reply.kSavedData.sByteCnt = (short)m_kPlayer.ClientData.Count;
        for (int i = 0; i < m_kPlayer.ClientData.Count; i++)
        {
            reply.kSavedData.abyData[i] = (byte)m_kPlayer.ClientData[i];
        }
        Send(reply);
    }

    public override void OnRecvProtocol(SeCL_SaveClientData data)
    {
        m_kPlayer.ClientData = data.kSavedData.abyData.Take(data.kSavedData.sByteCnt).Select(b => (int)b).ToList();
        m_kServer.Save();
    }

    // Nickname for a new account (after SeLC_LoginSuccessFirst), then the usual login reply.
    public override void OnRecvProtocol(SeCL_FirstRegister data)
    {
        m_kPlayer.Name = data.acName;
        m_kPlayer.Head = data.uHeadID;
        m_kServer.Save();
        LoginSuccess();
    }

    // PVE and expedition: the game end's reported stars and gold go to the record of the level
    // SeCL_StartBarrier started (Battle.cs); a treasure hunt's end pays its guard (Treasure.cs).
    public override void OnRecvProtocol(SeCL_GameEnd data)
    {
        if (EndMatch(data)) return;
        SeGameAward award = data.kAwards[0];
        if (m_bTreasureHunt)
        {
            TreasureHuntEnd(award);
            return;
        }
        ExpeditionEnd(award);
        BarrierRecord barrier = m_kPlayer.Barriers.FirstOrDefault(b => b.Id == m_uBarrierID);
        if (barrier == null)
        {
            barrier = new BarrierRecord();
            barrier.Id = m_uBarrierID;
            m_kPlayer.Barriers.Add(barrier);
        }
        SeGameEndAward reward = LevelReward(barrier, award);
        barrier.Star |= Math.Max(award.iStar, 0);
        m_kPlayer.Gold += reward.iGold;
        m_kPlayer.Exp += reward.iExp;

        SeLC_BarrierDataUpdate update = new SeLC_BarrierDataUpdate();
        update.kData.uAccountID = m_kPlayer.Id;
        update.kData.uBarrierID = barrier.Id;
        update.kData.iStar = barrier.Star;
        Send(update);
        SeLC_GameEnd end = new SeLC_GameEnd();
        end.iPlayerCnt = 1;
        end.kPlayers[0] = reward;
        Send(end);
        Changed();
    }

    // Chat: to every player online, or to one by id or name.
    public override void OnRecvProtocol(SeCL_Chat data)
    {
        SeLC_Chat chat = new SeLC_Chat();
        chat.uAccountID = m_kPlayer.Id;
        chat.acPlayerName = m_kPlayer.Name;
        chat.uType = data.uType;
        chat.acMsg = data.acMsg;
        foreach (Session session in m_kServer.Sessions().Where(s => s.Player != null))
        {
            session.Send(chat);
        }
    }

    void PrivateChat(Func<PlayerRecord, bool> to, string msg)
    {
        SeLC_PrivateChat chat = new SeLC_PrivateChat();
        chat.uAccountID = m_kPlayer.Id;
        chat.acPlayerName = m_kPlayer.Name;
        chat.acMsg = msg;
        foreach (Session session in m_kServer.Sessions().Where(s => s.Player != null && to(s.Player)))
        {
            session.Send(chat);
        }
    }

    public override void OnRecvProtocol(SeCL_PrivateChat data) { PrivateChat(p => p.Id == data.uAccountID, data.acMsg); }
    public override void OnRecvProtocol(SeCL_PrivateChatByName data) { PrivateChat(p => p.Name == data.acName, data.acMsg); }

    public override void OnRecvProtocol(SeCL_QueryPlayerInfo data)
    {
        PlayerRecord player = m_kServer.m_kPlayers.FirstOrDefault(p => p.Id == data.uAccountID);
        if (player == null)
        {
            SeLC_NotifyError error = new SeLC_NotifyError();
            error.iError = (int)SeErrorCode.SEC_NO_PLAYER;
            Send(error);
            return;
        }
        SeLC_QueryPlayerInfo reply = new SeLC_QueryPlayerInfo();
        reply.uAccountID = player.Id;
        reply.uHeadID = player.Head;
        reply.acPlayerName = player.Name;
        reply.iExp = player.Exp;
        reply.iLevel = player.Level;
        Send(reply);
    }

    // Social server requests (SeCS_*).
    internal void QueryFriends()
    {
        Send(FriendList());
    }

    internal void QuerySelfToplist(SeCS_QuerySelfToplistByType request)
    {
        SeSC_QuerySelfToplistByType reply = new SeSC_QuerySelfToplistByType();
        reply.uType = request.uType;
        reply.iValue = ToplistValue(request.uType)(m_kPlayer);
        reply.iIndex = ToplistIndex(request.uType);
        Send(reply);
    }

    internal void QueryBossDamage(SeCS_ChallengeBossInfo request)
    {
        SeSC_ChallengeBossInfo reply = new SeSC_ChallengeBossInfo();
        reply.uBossID = request.uBossID;
        reply.iBossMaxHP = BossMaxHP(request.uBossID);
        reply.iBossCurHP = BossHPLeft(request.uBossID);
        reply.iBossDamage = m_kPlayer.BossDamages.Where(d => d.BossId == request.uBossID).Sum(d => d.Total);
        Send(reply);
    }

    internal void QueryToplist()
    {
        Send(new SeSC_Toplist());
    }

    internal void QueryCurLeague()
    {
        SeSC_CurLeagueInfoNtf reply = new SeSC_CurLeagueInfoNtf();
        reply.uLeagueStartTime = Now();
        reply.uLeagueEndTime = Now() + 7 * 24 * 3600;
        Send(reply);
    }
}

class AccountRequests : SeCAProtocol
{
    readonly Session m_kSession;

    public AccountRequests(Session session)
    {
        m_kSession = session;
    }

    public override void OnRecvProtocol(SeCA_PlayerLogin data) { m_kSession.Login(data); }
    public override void OnRecvProtocol(SeCA_PlayerRelogin data) { m_kSession.Relogin(data); }
}

partial class SocialRequests : SeCSProtocol
{
    readonly Session m_kSession;

    public SocialRequests(Session session)
    {
        m_kSession = session;
    }

    public override void OnRecvProtocol(SeCS_QueryFriendList data) { m_kSession.QueryFriends(); }
    public override void OnRecvProtocol(SeCS_QuerySelfToplistByType data) { m_kSession.QuerySelfToplist(data); }
    public override void OnRecvProtocol(SeCS_ChallengeBossInfo data) { m_kSession.QueryBossDamage(data); }
    public override void OnRecvProtocol(SeCS_QueryToplist data) { m_kSession.QueryToplist(); }
    public override void OnRecvProtocol(SeCS_QueryCurLeagueInfo data) { m_kSession.QueryCurLeague(); }
}
