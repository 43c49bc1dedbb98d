using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The game starts once per process: the logic's and protocol's tests (which reset the engine) run first,
// then the start's, then these, which leave it logged in to town for the jobs' tests (the guide's, which
// log in as other accounts, last).
[assembly: TestCollectionOrderer("StartThenNetworkFirst", "Game.Tests")]

public class StartThenNetworkFirst : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        string[] first = { nameof(LogicTests), nameof(ProtocolTests), nameof(StartTests), nameof(NetworkTests),
            nameof(PveTests), nameof(ShopTests), nameof(UnitsTests), nameof(SocialTests), nameof(GuideTests), nameof(TreasureTests), nameof(LuaTests) };
        return testCollections.OrderBy(c => first.Select((n, i) => c.DisplayName.Contains(n) ? i : first.Length).Min())
            .ThenBy(c => c.DisplayName);
    }
}

// The stand-in server on a free loopback port, DebugCfg.json pointing at it, and the start up to the
// login screen, as Host runs it (or the start an earlier test class already ran, pointed at the server).
public class NetworkFixture
{
    public static NetworkFixture Current;
    public GameServer Server;
    public LogInUI LogIn;

    // The started game logged in to town with the server's "tester", for the jobs' tests.
    public static NetworkFixture InTown()
    {
        NetworkFixture net = Current ?? new NetworkFixture();
        if (!(UISystem.IsUIExist<TownUI>() && UISystem.GetUI<TownUI>().IsVisible()))
        {
            net.LogInWith("tester", "secret");
            Assert.True(RunUntil(() => UISystem.IsUIExist<TownUI>() && UISystem.GetUI<TownUI>().IsVisible()));
        }
        return net;
    }

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    // Host's click on that object, by its path from the root.
    public static void Click(GameObject go)
    {
        Program.Input("click " + PathOf(go));
    }

    // A card every second, in turn, as the player taps them, until the client sends the battle's end.
    public void TapCardsUntilGameEnd(GameUI game)
    {
        int ends = Server.Received().Count(c => c == (ushort)SeCLCmd.CMD_CL_GAMEEND);
        int frame = 0;
        Assert.True(RunUntil(() =>
        {
            if (++frame % 30 == 0)
            {
                Click(game.FindChild("CardArms" + frame / 30 % 3));
            }
            return Server.Received().Count(c => c == (ushort)SeCLCmd.CMD_CL_GAMEEND) > ends;
        }));
    }

    public static bool RunUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 20)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(1);
        }
        return done();
    }

    public void LogInWith(string account, string password)
    {
        if (!LogIn.goLogIn.activeSelf)
        {
            Program.Input("click UI Root/" + LogIn.name + "/Initlogin/StartLogin_Btn");
        }
        string form = "UI Root/" + LogIn.name + "/goLogIn/";
        Program.Input("type " + form + "ItxtAccount " + account);
        Program.Input("type " + form + "ItxtPassword " + password);
        Program.Input("click " + form + "JustPVE");
    }

    // Back to the login screen through the settings' relogin, then logs in as that account.
    public void Relogin(string account, string password = "secret")
    {
        Click(UISystem.GetUI<PlayerDateUI>().FindChild("Btn_SystemSet"));
        Assert.True(RunUntil(() => UISystem.IsUIExist<SystemSetUI>() && UISystem.GetUI<SystemSetUI>().IsVisible()));
        Click(UISystem.GetUI<SystemSetUI>().FindChild("Btn_Relogin"));
        Assert.True(RunUntil(() => UISystem.IsUIExist<LogInUI>() && UISystem.GetUI<LogInUI>().IsVisible()));
        LogIn = UISystem.GetUI<LogInUI>();
        LogInWith(account, password);
    }

    public NetworkFixture()
    {
        Current = this;
        Environment.CurrentDirectory = RepoRoot();
        string dir = Path.Combine(Path.GetTempPath(), "network_tests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string players = Path.Combine(dir, "players.json");
        File.Copy(Path.Combine(RepoRoot(), "tests", "Game.Tests", "players.json"), players);
        Server = GameServer.Start(0, players);
        string debugCfg = "{\"kIpAddr\":\"127.0.0.1:" + Server.Port + "\",\"bSkipGuide\":true}";
        if (GameStateManager.Instance.GetCurrentStateType() == GameStateType.GST_Login && UISystem.IsUIExist<LogInUI>())
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "DebugCfg.json"), debugCfg);
            Singleton<DebugCfg>.Instance.Init();
            LogIn = UISystem.GetUI<LogInUI>();
            return;
        }
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dir);
        File.WriteAllText(Path.Combine(dir, "DebugCfg.json"), debugCfg);

        PlayerLoop.Reset();
        Program.CreateStartScene();
        // Frames in real time, as Host runs them: the tables load on a thread of their own.
        for (int i = 0; i < 3000 && (LogIn == null || !LogIn.IsVisible()); i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            if (GameStateManager.Instance.GetCurrentStateType() == GameStateType.GST_Login && UISystem.IsUIExist<LogInUI>())
            {
                LogIn = UISystem.GetUI<LogInUI>();
            }
        }
    }

    static string RepoRoot([CallerFilePath] string file = "")
    {
        return Environment.GetEnvironmentVariable("GAME_ROOT") ?? Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
    }
}

// The tests share one session: a refused login, then a login to town, then play over a dropped link.
public class ByNameOrderer : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name);
    }
}

[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class NetworkTests : IClassFixture<NetworkFixture>
{
    readonly NetworkFixture net;

    public NetworkTests(NetworkFixture fixture)
    {
        net = fixture;
    }

    static bool RunUntil(Func<bool> done)
    {
        return NetworkFixture.RunUntil(done);
    }

    void LogInWith(string account, string password)
    {
        net.LogInWith(account, password);
    }

    // The refusal ends the login (LoginNetControlPhase.OnLoginEnd): no wait screen stays up and the link is dropped,
    // so the next login (B_) starts at once.
    [Fact]
    public void A_RefusedLoginShowsNoticeAndStaysOnLogin()
    {
        LogInWith("tester", "wrong");

        Assert.True(RunUntil(() => UISystem.IsUIExist<MessageBoxUI>() && UISystem.GetUI<MessageBoxUI>().IsVisible()));
        Assert.Contains((ushort)SeCACmd.CMD_CA_PLAYERLOGIN, net.Server.Received());
        UILabel notice = UISystem.GetUI<MessageBoxUI>().FindChild("ErrorInfoPanel").transform.Find("LbTitle").GetComponent<UILabel>();
        Assert.Contains(((int)SeErrorCode.SEC_NO_PLAYER).ToString(), notice.text);
        Assert.True(net.LogIn.IsVisible());
        Assert.False(UISystem.IsUIExist<TownUI>());
        Assert.False(UISystem.GetUI<WaitUI>().ContainsWaitType(WaitUI.WaitType.WAIT_LOGIN));
        Assert.False(UISystem.GetUI<WaitUI>().IsVisible());
    }

    [Fact]
    public void B_LoginReachesTownWithServerRecord()
    {
        LogInWith("tester", "secret");

        Assert.True(RunUntil(() => UISystem.IsUIExist<TownUI>() && UISystem.GetUI<TownUI>().IsVisible()));
        ushort[] received = net.Server.Received();
        Assert.Contains((ushort)SeCLCmd.CMD_CL_LOADCLIENTDATA, received);
        Assert.Contains((ushort)SeCLCmd.CMD_CL_QUERYUNITDATA, received);
        Assert.Equal("Tester", CharacterDataMgr.Instance.GetName());
        Assert.Equal(4321, CharacterDataMgr.Instance.GetGold());
        PlayerDateUI bar = UISystem.GetUI<PlayerDateUI>();
        Assert.Equal("Tester", bar.FindChild<UILabel>("Lb_PlayerName").text);
        Assert.Equal("4321", bar.FindChild<UILabel>("Lb_PlayerGold").text);
        Assert.False(UISystem.IsUIExist<LogInUI>());
    }

    [Fact]
    public void C_DroppedConnectionQueuesRequestsUntilRelogin()
    {
        bool dropped = false;
        Callback onDrop = () => dropped = true;
        Messenger.AddListener("DisConnectInGame", onDrop);
        net.Server.DropClients();
        Assert.True(RunUntil(() => dropped));
        Messenger.RemoveListener("DisConnectInGame", onDrop);
        int sent = net.Server.Received().Length;

        NetworkFixture.Click(UISystem.GetUI<TownUI>().FindChild("Btn_BattleRank"));
        Assert.True(RunUntil(() => UISystem.IsUIExist<PVPBattleRank>() && UISystem.GetUI<PVPBattleRank>().IsVisible()));
        NetworkFixture.Click(UISystem.GetUI<PVPBattleRank>().FindChild("Levelrace"));

        ushort query = (ushort)SeCSCmd.CMD_CS_QUERYSELFTOPLISTBYTYPE;
        Assert.True(RunUntil(() => net.Server.Received().Skip(sent).Contains(query)));
        List<ushort> after = net.Server.Received().Skip(sent).ToList();
        Assert.True(after.IndexOf((ushort)SeCACmd.CMD_CA_PLAYERRELOGIN) >= 0);
        Assert.True(after.IndexOf((ushort)SeCACmd.CMD_CA_PLAYERRELOGIN) < after.IndexOf(query));
        Assert.True(RunUntil(() => Singleton<PVPRankDataMrg>.Instance.PVPRankSelfValue.ContainsKey((uint)SeToplistType.STT_LEVEL)));
        Assert.Equal(3, Singleton<PVPRankDataMrg>.Instance.PVPRankSelfValue[(uint)SeToplistType.STT_LEVEL]);
        NetworkFixture.Click(UISystem.GetUI<PVPBattleRank>().FindChild("MaskingBG"));
    }

    // The double-time query's answer is the end of double time: one that ended ten minutes ago shows no buff.
    [Fact]
    public void D_PvpDoubleTimeThatHasEndedShowsNoBuff()
    {
        NetworkFixture.Click(UISystem.GetUI<TownUI>().FindChild("Btn_PVP"));
        Assert.True(RunUntil(() => UISystem.IsUIExist<PVPMatchUI>() && UISystem.GetUI<PVPMatchUI>().IsVisible()));
        PVPMatchUI match = UISystem.GetUI<PVPMatchUI>();
        GameObject buff = match.FindChild("BuffEffect");
        Assert.True(RunUntil(() => buff.activeSelf));
        buff.SetActive(false);

        PVPMatchNetWork.OnQueryPvpDoubleTime((long)TimeManager.NowSecs - 600);
        Assert.False(buff.activeSelf);
        PVPMatchNetWork.OnQueryPvpDoubleTime((long)TimeManager.NowSecs + 600);
        Assert.True(buff.activeSelf);
        NetworkFixture.Click(match.FindChild("BTN_Close"));
        Assert.True(RunUntil(() => UISystem.GetUI<TownUI>().IsVisible()));
    }
}
