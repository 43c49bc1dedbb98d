using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// Friends, settings, rankings, world boss and PVP, each driven from town; the battles share one lineup,
// so they run in this order.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class SocialTests
{
    readonly NetworkFixture net;

    public SocialTests()
    {
        net = NetworkFixture.InTown();
        Match.Speed = 8;
    }

    static T Shown<T>() where T : UIBase
    {
        Assert.True(RunUntil(() => UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()));
        return UISystem.GetUI<T>();
    }

    // The three units the battle takes, unless the saved lineup is already full.
    static void ChooseArms()
    {
        if (ArmsDataMgr.Instance.IsCardFull())
        {
            return;
        }
        Click(UISystem.GetUI<SetUnitInfoUI>().FindChild("card0"));
        ArmsIntoUI arms = Shown<ArmsIntoUI>();
        List<int> chosen = new List<int>();
        for (CardArms card; (card = arms.GetComponentsInChildren<CardArms>().FirstOrDefault(c => !c.b_CardIsUsed && !chosen.Contains(c.CurrentID))) != null;)
        {
            chosen.Add(card.CurrentID);
            Click(card.gameObject);
        }
        Click(arms.FindChild("StartBtn"));
    }

    static BuddyPlayerInfo[] Cards(BuddySystemUI buddy)
    {
        return buddy.GetComponentsInChildren<BuddyPlayerInfo>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    [Fact]
    public void A_FriendSearchedByNameIsAddedAndListed()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BuddySystem"));
        BuddySystemUI buddy = Shown<BuddySystemUI>();
        Click(buddy.FindChild("Btn2"));
        Program.Input("type " + PathOf(buddy.FindChild("Input")) + " Friend");
        Click(buddy.FindChild("search"));
        Assert.True(RunUntil(() => Cards(buddy).Length == 1));

        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "add"));
        Assert.True(RunUntil(() => net.Server.Received().Contains((ushort)SeCSCmd.CMD_CS_ADDFRIENDBYID)));
        Click(buddy.FindChild("Btn0"));

        Assert.True(RunUntil(() => Cards(buddy).Length == 1 && buddy.FindChild<UILabel>("friendsNum").text.EndsWith("0/1")));
        Assert.Equal("Friend", UISystem.FindChildInGameObject<UILabel>(Cards(buddy)[0].gameObject, "Name").text);
        Click(buddy.FindChild("MaskingBG"));
        Assert.False(UISystem.IsUIExist<BuddySystemUI>());
    }

    static void Rename(string name)
    {
        Click(UISystem.GetUI<PlayerDateUI>().FindChild("Btn_SystemSet"));
        SystemSetUI settings = Shown<SystemSetUI>();
        Click(settings.FindChild("Btn_ChangeName"));
        SystemSetChangeNameUI rename = Shown<SystemSetChangeNameUI>();
        Program.Input("type " + PathOf(rename.FindChild("Nickname")) + " " + name);
        Click(rename.FindChild("Btn_OK"));
        Click(rename.FindChild("Btn_Close"));
        Assert.False(UISystem.IsUIExist<SystemSetChangeNameUI>());
    }

    void ReloginAs(string name)
    {
        Click(Shown<SystemSetUI>().FindChild("Btn_Relogin"));
        net.LogIn = Shown<LogInUI>();
        Assert.False(UISystem.IsUIExist<TownUI>());
        net.LogInWith("tester", "secret");
        Shown<TownUI>();
        Assert.Equal(name, CharacterDataMgr.Instance.GetName());
    }

    [Fact]
    public void B_RenamedPlayerLogsInAgainUnderNewName()
    {
        int sent = net.Server.Received().Length;
        Rename("Renamed");
        Assert.True(RunUntil(() => net.Server.Received().Skip(sent).Contains((ushort)SeCLCmd.CMD_CL_CHANGENAME)));
        ReloginAs("Renamed");

        Rename("Tester");
        ReloginAs("Tester");
        Assert.False(UISystem.IsUIExist<SystemSetUI>());
    }

    [Fact]
    public void C_LevelRankingShowsServerList()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BattleRank"));
        PVPBattleRank rank = Shown<PVPBattleRank>();
        Click(rank.FindChild("Levelrace"));

        Assert.True(RunUntil(() => rank.GetComponentsInChildren<PVPRanking>().Any(r => r.gameObject.activeInHierarchy)));
        Assert.Equal("Friend", UISystem.FindChild<UILabel>(rank.gameObject, "Masking/RankFirst/NameSprite/Label").text);
        PVPRanking second = rank.GetComponentsInChildren<PVPRanking>().Single(r => r.gameObject.activeInHierarchy);
        Assert.Equal("Tester", UISystem.FindChildInGameObject<UILabel>(second.gameObject, "PlayerNameLabel").text);
        Assert.Equal("3", UISystem.FindChildInGameObject<UILabel>(second.gameObject, "PlayerRankCountLabel").text);
        Click(rank.FindChild("MaskingBG"));
        Assert.False(UISystem.IsUIExist<PVPBattleRank>());
    }

    // A battle runs in real time (the match clock faster, see the constructor) until its result screen shows.
    static T Result<T>() where T : UIBase
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!(UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()) && clock.Elapsed.TotalSeconds < 120)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(1);
        }
        return Shown<T>();
    }

    [Fact]
    public void D_WorldBossBattleRunsToResultAndDamageIsKept()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BOSS"));
        Shown<WorldBossUI>();
        ChooseArms();
        WorldBossUI boss = Shown<WorldBossUI>();
        Assert.Equal("100000", boss.FindChild<UILabel>("BossHpLabel").text);
        Assert.True(RunUntil(() => boss.FindChild("Rank0") != null));
        Click(boss.FindChild("ChallengeBtn"));
        Assert.True(RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS && UISystem.IsUIExist<WorldBloodBar>()));
        Assert.Equal(901, LevelDataMgr.Instance.ICurLevelID);

        WorldBossBattleResultUI result = Result<WorldBossBattleResultUI>();
        string damage = Logic.GeMain.Instance.IGetStar[0].ToString();
        Assert.NotEqual("0", damage);
        Assert.True(RunUntil(() => result.FindChild<UILabel>("AllHurtLabel").text == damage));
        Click(result.FindChild("retryBtn"));

        boss = Shown<WorldBossUI>();
        Assert.True(RunUntil(() => boss.FindChild<UILabel>("SelfDamageLabel").text == damage && boss.FindChild("Rank0") != null));
        Assert.Equal((100000 - int.Parse(damage)).ToString(), boss.FindChild<UILabel>("BossHpLabel").text);
        Assert.Equal("Tester", UISystem.FindChildInGameObject<UILabel>(boss.FindChild("Rank0"), "NameLabel").text);
        Assert.Equal(damage, UISystem.FindChildInGameObject<UILabel>(boss.FindChild("Rank0"), "DamageLabel").text);
        Click(boss.FindChild("CloseBtn"));
        Shown<TownUI>();
    }

    // The result screen shows its buttons after its opening.
    static void LeavePvpResult()
    {
        BattleResultUIPVP result = Result<BattleResultUIPVP>();
        Assert.True(RunUntil(() => result.FindChild<BoxCollider>("Before").enabled));
        Click(result.FindChild("Before"));
        Click(result.FindChild("exitBtn"));
    }

    [Fact]
    public void E_PvpMatchAgainstRobotRunsToResultAndRecord()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_PVP"));
        PVPMatchUI match = Shown<PVPMatchUI>();
        ChooseArms();
        Shown<PVPMatchUI>();
        Click(match.FindChild("BTN_PVP1V1"));

        Shown<GameUI>();
        Assert.Equal(LevelDataMgr.PVPTYPE.PVPST_1V1, LevelDataMgr.Instance.PVPType);
        Assert.Equal(2, Logic.GeMain.Instance.m_kAllPlayer.Count);
        Assert.Contains(Logic.GeMain.Instance.m_kAllPlayer.Values, p => p.acName.StartsWith("电脑AI"));
        Result<BattleResultUIPVP>();
        Assert.Contains((ushort)SeCLCmd.CMD_CL_GAMELOADOK, net.Server.Received());
        Assert.True(RunUntil(() => Client.BattleResultMgr.Instance.iPvpExp > 0));
        LeavePvpResult();

        Click(Shown<TownUI>().FindChild("Btn_PVP"));
        match = Shown<PVPMatchUI>();
        Assert.True(RunUntil(() => PVPMatchUIDataMgr.Instance.PVPRecordList.Count == 1));
        Click(match.FindChild("RankRecord"));
        PvpRaceRecordUI record = Shown<PvpRaceRecordUI>();
        Assert.Equal("Tester", UISystem.FindChild<UILabel>(record.FindChild("pvpResult0"), "BlueTeam/Player0/Name").text);
        Assert.Equal("电脑AI", UISystem.FindChild<UILabel>(record.FindChild("pvpResult0"), "RedTeam/Player0/Name").text);
        Click(record.FindChild("CloseBtn"));
        Click(match.FindChild("BTN_Close"));
        Shown<TownUI>();
    }

    [Fact]
    public void F_ChatMessageComesBackThroughTheServer()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BuddySystem"));
        BuddySystemUI buddy = Shown<BuddySystemUI>();
        Click(buddy.FindChild("Btn0"));
        Assert.True(RunUntil(() => Cards(buddy).Length == 1));
        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "Icon"));
        Click(buddy.FindChild("unionBtn"));
        UIChat chat = Shown<UIChat>();

        int sent = net.Server.Received().Length;
        Click(chat.FindChild("WorldBtn"));
        Program.Input("type " + PathOf(chat.FindChild("ChatInput")) + " hello");
        Click(chat.FindChild("SendBtn"));
        Assert.True(RunUntil(() => chat.GetComponentsInChildren<MessageInfo>().Any(m => m.gameObject.activeInHierarchy
            && UISystem.FindChildInGameObject<UILabel>(m.gameObject, "msg").text == "hello")));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_CHAT, net.Server.Received().Skip(sent));
        Click(chat.FindChild("CloseBtn"));
        Assert.False(UISystem.IsUIExist<UIChat>());
    }

    // The friend's own client: a second session on the server that reads every message it gets.
    class FriendSession
    {
        readonly NetworkStream m_kStream;
        public readonly ConcurrentQueue<byte[]> Received = new ConcurrentQueue<byte[]>();

        public FriendSession(int port)
        {
            m_kStream = new TcpClient("127.0.0.1", port).GetStream();
            Thread reader = new Thread(() =>
            {
                byte[] length = new byte[4];
                while (Read(length))
                {
                    byte[] data = new byte[BitConverter.ToInt32(length, 0)];
                    if (!Read(data)) return;
                    Received.Enqueue(data);
                }
            });
            reader.IsBackground = true;
            reader.Start();
            Send(new SeCA_PlayerLogin { acAccount = "friend", acPassword = "secret" });
        }

        bool Read(byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                try { n = m_kStream.Read(buffer, read, buffer.Length - read); } catch (IOException) { return false; }
                if (n <= 0) return false;
            }
            return true;
        }

        public void Send(IProtocol message)
        {
            byte[] data = NetWork.Pack(message);
            m_kStream.Write(data, 0, data.Length);
        }

        public T Wait<T>() where T : IProtocol, new()
        {
            T message = new T();
            byte[] data = null;
            Assert.True(RunUntil(() => (data = Received.FirstOrDefault(d => BitConverter.ToUInt16(d, 0) == message.kHeader.ID)) != null));
            message.FromStream(new ProtocolReader(new MemoryStream(data)));
            return message;
        }

        public void Close()
        {
            m_kStream.Close();
        }
    }

    [Fact]
    public void G_FriendChallengeStartsMatchOfBothSessions()
    {
        FriendSession friend = new FriendSession(net.Server.Port);
        friend.Wait<SeLC_LoginSuccess>();
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BuddySystem"));
        BuddySystemUI buddy = Shown<BuddySystemUI>();
        Click(buddy.FindChild("Btn0"));
        Assert.True(RunUntil(() => Cards(buddy).Length == 1));
        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "PK"));
        Click(buddy.FindChild("StartPK"));

        SeLC_ChallengeRequest request = friend.Wait<SeLC_ChallengeRequest>();
        Assert.Equal("Tester", request.acPlayerName);
        SeCL_ChallengeJoin join = new SeCL_ChallengeJoin { uChallengeID = request.uChallengeID };
        string[] army = { "UA01", "UA02", "UB06" };
        for (int i = 0; i < join.kInitData.iArmy.Length; i++)
        {
            join.kInitData.iArmy[i] = i < army.Length ? Logic.BeSupport.IDStrToInt(army[i]) : -1;
        }
        join.kInitData.kHero.uHeroTypeID = (uint)Logic.BeSupport.IDStrToInt("UH01");
        friend.Send(join);
        Assert.Equal(2, friend.Wait<SeLC_MatchSuccess>().iPlayerCnt);
        friend.Send(new SeCL_GameLoadOK());

        Shown<GameUI>();
        Assert.Equal(new[] { "Friend", "Tester" }, Logic.GeMain.Instance.m_kAllPlayer.Values.Select(p => p.acName).OrderBy(n => n));
        Assert.True(RunUntil(() => Logic.GeMain.MaxGameFrame > 12));
        friend.Wait<SeLC_GameCmd>();

        // The challenger gives up; the friend is told the challenger left.
        Click(UISystem.GetUI<GameUI>().FindChild("ExitBtn"));
        Click(Shown<PVPStopUI>().FindChild("GiveUpBtn"));
        Assert.Equal(20001u, friend.Wait<SeLC_GamePlayerLeave>().uPlayerID);
        friend.Close();
        LeavePvpResult();
        Click(Shown<PVPMatchUI>().FindChild("BTN_Close"));
        Shown<TownUI>();
    }
}
