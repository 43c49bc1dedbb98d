/*
 * UI-driven integration tests for the game client. Each test starts in town through
 * NetworkFixture, clicks and types through the same command lines the program reads, waits on
 * screens and labels, and checks which commands the fixture's server received. The server record
 * carries over from test to test, so order matters: the friend added in A is ranked in C, chatted
 * to in F and fought in G and H; B renames the player and restores "Tester" for the later checks;
 * and E expects the player's points at 170 before the match. G and H start OtherHost, a second
 * copy of the program, as the friend's client. OtherHost is fed command lines and its printed
 * output is read back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own fixture, already in town.
    /// </summary>
    readonly NetworkFixture net;

    public SocialTests()
    {
        net = NetworkFixture.InTown();
        // Static, so the faster clock also stays set for every later test run in this process.
        Match.Speed = 8;
    }

    /// <summary>
    /// Used right after a click to wait for the screen it opens. The assertion fails if the screen
    /// never exists and shows before RunUntil gives up.
    /// </summary>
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
        // The child cards are queried again on every pass because a click can change b_CardIsUsed.
        // The chosen list keeps a card from being clicked twice if its flag has not updated. The
        // loop ends when no card is both unused and unchosen.
        for (CardArms card; (card = arms.GetComponentsInChildren<CardArms>().FirstOrDefault(c => !c.b_CardIsUsed && !chosen.Contains(c.CurrentID))) != null;)
        {
            chosen.Add(card.CurrentID);
            Click(card.gameObject);
        }
        Click(arms.FindChild("StartBtn"));
    }

    static BuddyPlayerInfo[] Cards(BuddySystemUI buddy)
    {
        // Inactive card objects stay in the hierarchy, so only active ones count as listed
        // entries.
        return buddy.GetComponentsInChildren<BuddyPlayerInfo>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    [Fact]
    public void A_FriendSearchedByNameIsAddedAndListed()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BuddySystem"));
        BuddySystemUI buddy = Shown<BuddySystemUI>();
        Click(buddy.FindChild("Btn2"));
        // Same "type <path> <text>" line format that OtherHost writes to the second process's
        // input.
        Program.Input("type " + PathOf(buddy.FindChild("Input")) + " Friend");
        Click(buddy.FindChild("search"));
        Assert.True(RunUntil(() => Cards(buddy).Length == 1));

        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "add"));
        // Waits for the add command to reach the server before switching tabs, so the friend list
        // is requested after the addition.
        Assert.True(RunUntil(() => net.Server.Received().Contains((ushort)SeCSCmd.CMD_CS_ADDFRIENDBYID)));
        Click(buddy.FindChild("Btn0"));

        // The list and its count label refresh separately, so both are waited on together.
        Assert.True(RunUntil(() => Cards(buddy).Length == 1 && buddy.FindChild<UILabel>("friendsNum").text.EndsWith("0/1")));
        Assert.Equal("Friend", UISystem.FindChildInGameObject<UILabel>(Cards(buddy)[0].gameObject, "Name").text);
        // Closing through the mask destroys the screen rather than hiding it, as the IsUIExist
        // check shows.
        Click(buddy.FindChild("MaskingBG"));
        Assert.False(UISystem.IsUIExist<BuddySystemUI>());
    }

    static void Rename(string name)
    {
        // Leaves SystemSetUI open; ReloginAs depends on that and clicks its relogin button.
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
        // The fixture's LogIn is replaced with the new LogInUI instance so LogInWith types into
        // the screen that is actually shown.
        net.LogIn = Shown<LogInUI>();
        Assert.False(UISystem.IsUIExist<TownUI>());
        net.LogInWith("tester", "secret");
        Shown<TownUI>();
        // Read only after town shows, so the name comes from the fresh login reply.
        Assert.Equal(name, CharacterDataMgr.Instance.GetName());
    }

    [Fact]
    public void B_RenamedPlayerLogsInAgainUnderNewName()
    {
        // The server's received list includes earlier tests' commands, so only commands after this
        // count are searched.
        int sent = net.Server.Received().Length;
        Rename("Renamed");
        Assert.True(RunUntil(() => net.Server.Received().Skip(sent).Contains((ushort)SeCLCmd.CMD_CL_CHANGENAME)));
        ReloginAs("Renamed");

        // Restores "Tester", the name C, D, G and H expect.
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

        // Waits for at least one active ranking row, meaning the server list has arrived.
        Assert.True(RunUntil(() => rank.GetComponentsInChildren<PVPRanking>().Any(r => r.gameObject.activeInHierarchy)));
        Assert.Equal("Friend", UISystem.FindChild<UILabel>(rank.gameObject, "Masking/RankFirst/NameSprite/Label").text);
        // First place is shown in the separate RankFirst block, so Single expects exactly one
        // active row, the player's.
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
        // Polls the result screen while running frames, for at most 120 seconds; Shown then
        // asserts it, so a timeout fails there.
        while (!(UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible()) && clock.Elapsed.TotalSeconds < 120)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(1);
        }
        return Shown<T>();
    }

    [Fact]
    public void D_WorldBossBattleRunsToResultAndSecondFighterSeesOwnDamage()
    {
        // The record's friend fought today's boss first (100 damage): the player sees only their own.
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BOSS"));
        Shown<WorldBossUI>();
        ChooseArms();
        WorldBossUI boss = Shown<WorldBossUI>();
        Assert.Equal("99900", boss.FindChild<UILabel>("BossHpLabel").text);
        Assert.Equal("0", boss.FindChild<UILabel>("SelfDamageLabel").text);
        // Rank0 appears only once the boss ranking has loaded.
        Assert.True(RunUntil(() => boss.FindChild("Rank0") != null));
        Click(boss.FindChild("ChallengeBtn"));
        // Entering the battle switches the game state and adds the boss health bar; both are
        // awaited before the level is checked.
        Assert.True(RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS && UISystem.IsUIExist<WorldBloodBar>()));
        Assert.Equal(901, LevelDataMgr.Instance.ICurLevelID);

        WorldBossBattleResultUI result = Result<WorldBossBattleResultUI>();
        // The damage text from the battle's logic is compared as a string with the label text.
        string damage = Logic.GeMain.Instance.IGetStar[0].ToString();
        Assert.NotEqual("0", damage);
        Assert.True(RunUntil(() => result.FindChild<UILabel>("AllHurtLabel").text == damage));
        // retryBtn returns to WorldBossUI, which reloads the player's damage and ranking.
        Click(result.FindChild("retryBtn"));

        boss = Shown<WorldBossUI>();
        Assert.True(RunUntil(() => boss.FindChild<UILabel>("SelfDamageLabel").text == damage && boss.FindChild("Rank0") != null
            && UISystem.FindChildInGameObject<UILabel>(boss.FindChild("Rank0"), "DamageLabel").text == damage));
        // Remaining boss HP is the earlier 99900 minus this fight's damage; for example, 2500
        // damage gives "97400".
        Assert.Equal((99900 - int.Parse(damage)).ToString(), boss.FindChild<UILabel>("BossHpLabel").text);
        Assert.Equal("Tester", UISystem.FindChildInGameObject<UILabel>(boss.FindChild("Rank0"), "NameLabel").text);
        Click(boss.FindChild("CloseBtn"));
        Shown<TownUI>();
    }

    // The result screen shows its buttons after its opening.
    static void LeavePvpResult()
    {
        BattleResultUIPVP result = Result<BattleResultUIPVP>();
        // Before only takes clicks once its collider is enabled; clicking earlier would be missed.
        Assert.True(RunUntil(() => result.FindChild<BoxCollider>("Before").enabled));
        Click(result.FindChild("Before"));
        Click(result.FindChild("exitBtn"));
    }

    // The settings screen's PVP rank name, points and 1v1 record.
    static string[] PvpSettings()
    {
        Click(UISystem.GetUI<PlayerDateUI>().FindChild("Btn_SystemSet"));
        SystemSetUI settings = Shown<SystemSetUI>();
        // The order of these paths is the order of the arrays compared in E.
        string[] shown = new[] { "PVPLevel/Lb_PVPLevel", "WinPiont", "PVPLevel/PVP1V1/Lb_PVPLevel" }
            .Select(p => UISystem.FindChild<UILabel>(settings.gameObject, p).text).ToArray();
        Click(settings.FindChild("Btn_Close"));
        return shown;
    }

    // A player who waits alone gets the robot; the lost match's points and record show on the settings and PVP screens.
    [Fact]
    public void E_PvpMatchAgainstRobotRunsToResultAndRecord()
    {
        // Before the match the points are 170 and the record shows no games.
        Assert.Equal(new[] { "白银", "170", "0胜0负 (0%)" }, PvpSettings());
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_PVP"));
        PVPMatchUI match = Shown<PVPMatchUI>();
        Assert.Equal("170", match.FindChild<UILabel>("myCount").text);
        // BuffEffect becomes active once the match screen has its data, so it is awaited before
        // choosing units.
        Assert.True(RunUntil(() => match.FindChild("BuffEffect").activeSelf));
        ChooseArms();
        Shown<PVPMatchUI>();
        Click(match.FindChild("BTN_PVP1V1"));

        Shown<GameUI>();
        Assert.Equal(LevelDataMgr.PVPTYPE.PVPST_1V1, LevelDataMgr.Instance.PVPType);
        // Two players in the match: this one and a robot whose name starts with the prefix checked
        // below.
        Assert.Equal(2, Logic.GeMain.Instance.m_kAllPlayer.Count);
        Assert.Contains(Logic.GeMain.Instance.m_kAllPlayer.Values, p => p.acName.StartsWith("电脑AI"));
        Result<BattleResultUIPVP>();
        Assert.Contains((ushort)SeCLCmd.CMD_CL_GAMELOADOK, net.Server.Received());
        // The 5 PVP exp awarded for this loss is the same 5 that takes the points from 170 to 175
        // below.
        Assert.True(RunUntil(() => Client.BattleResultMgr.Instance.iPvpExp == 5));
        LeavePvpResult();

        Assert.Equal(new[] { "白银", "175", "0胜1负 (0%)" }, PvpSettings());
        Click(Shown<TownUI>().FindChild("Btn_PVP"));
        match = Shown<PVPMatchUI>();
        Assert.Equal("175", match.FindChild<UILabel>("myCount").text);
        // The record list is awaited before opening the record screen, so pvpResult0 exists.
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
        // Selecting the friend's card comes before unionBtn, which opens the chat screen.
        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "Icon"));
        Click(buddy.FindChild("unionBtn"));
        UIChat chat = Shown<UIChat>();

        int sent = net.Server.Received().Length;
        Click(chat.FindChild("WorldBtn"));
        Program.Input("type " + PathOf(chat.FindChild("ChatInput")) + " hello");
        Click(chat.FindChild("SendBtn"));
        // The message is matched only once it shows as an active entry in the chat, not just when
        // it is sent.
        Assert.True(RunUntil(() => chat.GetComponentsInChildren<MessageInfo>().Any(m => m.gameObject.activeInHierarchy
            && UISystem.FindChildInGameObject<UILabel>(m.gameObject, "msg").text == "hello")));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_CHAT, net.Server.Received().Skip(sent));
        Click(chat.FindChild("CloseBtn"));
        Assert.False(UISystem.IsUIExist<UIChat>());
    }

    // The friend's own client: a second Host on the server, logged in as "friend", fed Host's input lines; what it
    // prints is kept.
    class OtherHost
    {
        readonly Process m_kProcess;
        readonly List<string> m_kPrinted = new List<string>();
        /// <summary>
        /// Index just past the last matched output line, so each WaitFor call skips lines already
        /// consumed and never matches the same line twice.
        /// </summary>
        int m_iRead;

        public OtherHost(int port)
        {
            // A fresh temp directory per instance gives the second client its own persistent data,
            // separate from this process's.
            string dir = Path.Combine(Path.GetTempPath(), "other_host_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Points the second client at the fixture's server on this port and skips the guide.
            File.WriteAllText(Path.Combine(dir, "DebugCfg.json"), "{\"kIpAddr\":\"127.0.0.1:" + port + "\",\"bSkipGuide\":true}");
            // Runs this test's own Program assembly as a separate dotnet process.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\"");
            start.Environment["GAME_PERSISTENT_DATA_PATH"] = dir;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            m_kProcess = Process.Start(start);
            // OutputDataReceived runs on another thread, hence the lock; the null Data sent at end
            // of stream is stored as an empty line.
            m_kProcess.OutputDataReceived += (s, e) => { lock (m_kPrinted) m_kPrinted.Add(e.Data ?? ""); };
            m_kProcess.BeginOutputReadLine();
            // Logs in as "friend" through its login screen's paths, then waits until its town
            // shows.
            WaitFor("LogInUI");
            Input("click UI Root/LogInUI(Clone)/Initlogin/StartLogin_Btn");
            Input("type UI Root/LogInUI(Clone)/goLogIn/ItxtAccount friend");
            Input("type UI Root/LogInUI(Clone)/goLogIn/ItxtPassword secret");
            Input("click UI Root/LogInUI(Clone)/goLogIn/JustPVE");
            WaitFor("TownUI/TownUI");
        }

        public void Input(string line)
        {
            m_kProcess.StandardInput.WriteLine(line);
        }

        // This game's frames run (its battle goes on) until the other Host prints a line holding text, after the last
        // line waited for.
        public string WaitFor(string text)
        {
            string line = null;
            Stopwatch clock = Stopwatch.StartNew();
            while (line == null && clock.Elapsed.TotalSeconds < 60)
            {
                PlayerLoop.RunFrame();
                Thread.Sleep(1);
                lock (m_kPrinted)
                {
                    // Searches only from m_iRead onward, then moves m_iRead past the hit.
                    int i = m_kPrinted.FindIndex(m_iRead, l => l.Contains(text));
                    line = i >= 0 ? m_kPrinted[i] : null;
                    m_iRead = i >= 0 ? i + 1 : m_iRead;
                }
            }
            Assert.True(line != null, "the other Host printed no line holding " + text);
            return line;
        }

        // The labels the other Host shows under that path, asked again until they hold text.
        public void Show(string path, string text)
        {
            Stopwatch clock = Stopwatch.StartNew();
            string shown;
            do
            {
                // The show command is sent again each round because the labels may not hold the
                // text yet, for up to 20 seconds. Each reply is consumed, so the next round waits
                // for a new one.
                Input("show " + path);
                shown = WaitFor("[Host] show " + path + ":");
            }
            while (!shown.Contains(text) && clock.Elapsed.TotalSeconds < 20);
            Assert.Contains(text, shown);
        }

        // The PVP screen with the friend's three units chosen.
        public void OpenPvpWithLineup()
        {
            Input("click UI Root/TownUI(Clone)/Btn_PVP");
            WaitFor("PVPUI/SinglePVP");
            Input("click UI Root/SinglePVP(Clone)/SetUnitInfoUI(Clone)/card0");
            WaitFor("ArmsIntoUI");
            // Clicks one fixed card from each grid, then StartBtn.
            foreach (string card in new[] { "TankGrid/Card0", "AttackGrid/Card1", "AssistorGrid/Card2", "StartBtn" })
            {
                Input("click UI Root/ArmsIntoUI(Clone)/" + card);
            }
            WaitFor("PVPUI/SinglePVP");
        }

        public void Close()
        {
            // Waits after Kill so the process has ended before the test goes on.
            m_kProcess.Kill();
            m_kProcess.WaitForExit();
        }
    }

    // Both players see the other's name; this player taps cards and wins the one result both screens show.
    void PlayToOneResult(OtherHost friend)
    {
        GameUI game = Shown<GameUI>();
        // Names are sorted before comparing, so their order on screen does not matter.
        Assert.Equal(new[] { "Friend", "Tester" }, game.GetComponentsInChildren<UILabel>().Where(l => l.name == "Lb_Name").Select(l => l.text).OrderBy(n => n));
        friend.WaitFor("GameUI/GameUI");
        friend.Show("UI Root/GameUI(Clone)", "Lb_Name \"Tester\"");
        // Only this player acts; the friend's client just runs its battle.
        net.TapCardsUntilGameEnd(game);

        BattleResultUIPVP result = Result<BattleResultUIPVP>();
        Assert.Equal(GAMERESULT.GameWin, LevelDataMgr.Instance.CurrentResultType);
        // The winner's gold shows as "+20", while the friend's result screen shows "+5".
        Assert.True(RunUntil(() => result.FindChild<UILabel>("GoldLabel").text == "+20"));
        friend.WaitFor("BattleResultPVP_IOS");
        friend.Show("UI Root/BattleResultPVP_IOS(Clone)", "GoldLabel \"+5\"");
        LeavePvpResult();
    }

    // Two players who press match while both wait are matched with each other, not with the robot.
    [Fact]
    public void G_PvpMatchOfTwoWaitingPlayersPlaysThemAgainstEachOther()
    {
        // Started before this player opens PVP so the friend is logged in and its lineup is set
        // first.
        OtherHost friend = new OtherHost(net.Server.Port);
        try
        {
            friend.OpenPvpWithLineup();
            Click(UISystem.GetUI<TownUI>().FindChild("Btn_PVP"));
            PVPMatchUI match = Shown<PVPMatchUI>();
            // The friend presses 1v1 before this player, so both are waiting when this player
            // presses.
            friend.Input("click UI Root/SinglePVP(Clone)/BTN_PVP1V1");
            Click(match.FindChild("BTN_PVP1V1"));
            PlayToOneResult(friend);
            Shown<TownUI>();
        }
        finally
        {
            // Kills the second process even when an assertion fails.
            friend.Close();
        }
    }

    // This player challenges the one friend of the friend list.
    static void ChallengeFriend()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BuddySystem"));
        BuddySystemUI buddy = Shown<BuddySystemUI>();
        Click(buddy.FindChild("Btn0"));
        Assert.True(RunUntil(() => Cards(buddy).Length == 1));
        Click(UISystem.FindChildInGameObject(Cards(buddy)[0].gameObject, "PK"));
        Click(buddy.FindChild("StartPK"));
    }

    // The friend refuses the first challenge, which this player is told of, and accepts the second.
    [Fact]
    public void H_FriendAcceptsChallengeFromInviteAndBothPlayToOneResult()
    {
        OtherHost friend = new OtherHost(net.Server.Port);
        try
        {
            friend.OpenPvpWithLineup();
            // After setting its lineup, the friend closes PVP and goes back to town, where the
            // invite arrives.
            friend.Input("click UI Root/SinglePVP(Clone)/BTN_Close");
            ChallengeFriend();
            friend.WaitFor("PVPUI/PVPChallgeInviteUI");
            friend.Input("click UI Root/PVPChallgeInviteUI(Clone)/challenge(Clone)/disAgree");
            GameObject notice = Shown<MessageBoxUI>().FindChild("ErrorInfoPanel");
            // This player's notice carries the refusal text checked here; its centre button
            // dismisses it.
            Assert.Equal("好友拒绝了你的挑战。", notice.transform.Find("LbTitle").GetComponent<UILabel>().text);
            Click(notice.transform.Find("Btn_Center").gameObject);
            Assert.False(UISystem.GetUI<PVPChallgeInviteUI>().IsVisible());

            ChallengeFriend();
            friend.WaitFor("PVPUI/PVPChallgeInviteUI");
            friend.Show("UI Root/PVPChallgeInviteUI(Clone)", "Tester");
            friend.Input("click UI Root/PVPChallgeInviteUI(Clone)/challenge(Clone)/agree");
            // Once the friend accepts, its BuddySystemUI opens and it starts the fight with
            // StartPK.
            friend.WaitFor("TownUI/BuddySystemUI");
            friend.Input("click UI Root/BuddySystemUI(Clone)/StartPK");
            PlayToOneResult(friend);
            // After a friend challenge this player lands on PVPMatchUI, not in town as in G, so it
            // is closed first.
            Click(Shown<PVPMatchUI>().FindChild("BTN_Close"));
            Shown<TownUI>();
        }
        finally
        {
            friend.Close();
        }
    }
}
