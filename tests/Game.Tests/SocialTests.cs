using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UnityEngine;
using Xunit;

// Friends, settings, rankings, world boss and PVP, each driven from town; the battles share one lineup,
// so they run in this order.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class SocialTests
{
    readonly NetworkFixture net;

    public SocialTests()
    {
        net = NetworkFixture.InTown();
    }

    static bool RunUntil(Func<bool> done)
    {
        return NetworkFixture.RunUntil(done);
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static void Click(GameObject go)
    {
        Program.Input("click " + PathOf(go));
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

    [Fact]
    public void D_WorldBossChallengeStartsBossBattle()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_BOSS"));
        Shown<WorldBossUI>();
        ChooseArms();
        WorldBossUI boss = Shown<WorldBossUI>();
        Assert.Equal("100000", boss.FindChild<UILabel>("BossHpLabel").text);
        Click(boss.FindChild("ChallengeBtn"));

        Assert.True(RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS && UISystem.IsUIExist<WorldBloodBar>()));
        Assert.Equal(901, LevelDataMgr.Instance.ICurLevelID);

        FighterView.Instance.DoGameOver();
        Shown<TownUI>();
    }

    [Fact]
    public void E_PvpMatchStartsBattleAgainstRobot()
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

        // No match commands are relayed here, so the battle is left as its result screen leaves it.
        FighterView.Instance.DoGameOver();
        Shown<TownUI>();
        Assert.False(UISystem.IsUIExist<GameUI>() && UISystem.GetUI<GameUI>().IsVisible());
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
}
