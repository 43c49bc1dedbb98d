using System.Linq;
using Client;
using Protocol;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// The treasure hunt against its level's guard, and the expedition's levels, each from town and played through.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class TreasureTests
{
    readonly NetworkFixture net;

    public TreasureTests()
    {
        net = NetworkFixture.InTown();
    }

    static bool Shown<T>() where T : UIBase
    {
        return UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible();
    }

    // A card every second, in turn, as the player taps them, until the result shows the server's answer.
    void PlayToResult()
    {
        Assert.True(NetworkFixture.RunUntil(Shown<GameUI>));
        GameUI game = UISystem.GetUI<GameUI>();
        net.TapCardsUntilGameEnd(game);
        Assert.True(NetworkFixture.RunUntil(() => Shown<BattleResultUITreasure>() && UISystem.GetUI<BattleResultUITreasure>().FindChild("ReslutTreasure").activeSelf));
        Assert.Equal(GAMERESULT.GameWin, LevelDataMgr.Instance.CurrentResultType);
    }

    static bool Open(string level)
    {
        return UISystem.GetUI<ExpeditionUI>().FindChild(level).GetComponent<UIButton>().isEnabled;
    }

    [Fact]
    public void A_TreasureHuntOnAPassedCardPlaysToResultAndPaysTheGuardsReward()
    {
        int gold = CharacterDataMgr.Instance.GetGold();
        int times = TreasureNetWork.m_TreasureTimes;
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Battle"));
        Assert.True(NetworkFixture.RunUntil(Shown<TreasureUI>));
        // A full lineup is needed: the player fills it from the screen's first card slot.
        Click(UISystem.GetUI<SetUnitInfoUI>().FindChild("card0"));
        Assert.True(NetworkFixture.RunUntil(Shown<ArmsIntoUI>));
        PlayerLoop.RunFrame();
        ArmsIntoUI arms = UISystem.GetUI<ArmsIntoUI>();
        for (int i = 0; i < 6 && arms.ArmsCurrentList.Count < 3; i++)
        {
            Click(arms.GetComponentsInChildren<CardArms>().First(c => !c.m_SpSelect.gameObject.activeSelf).gameObject);
        }
        Click(arms.FindChild("StartBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<TreasureUI>));
        TreasureUI treasure = UISystem.GetUI<TreasureUI>();

        Click(treasure.FindChild("StartPK"));
        Assert.True(treasure.IsStartWork());
        // The player's level (3) draws guard 402: the player waits until the reel has passed its card.
        Transform reel = treasure.FindChild("Scroll View").transform;
        Transform card = null;
        Assert.True(NetworkFixture.RunUntil(() =>
        {
            card = card ?? treasure.FindChild("Card402")?.transform.parent;
            return card != null && -card.localPosition.y <= reel.localPosition.y;
        }));
        Click(treasure.FindChild("QuickStart"));

        Assert.True(NetworkFixture.RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER && Shown<GameUI>()));
        Assert.Equal(402, LevelDataMgr.Instance.ICurLevelID);
        PlayToResult();

        Assert.True(BattleResultMgr.Instance.iGold >= Logic.StaticData.KBarrierTableInfo.Get(402).iFirstRewardGold);
        Assert.True(NetworkFixture.RunUntil(() => CharacterDataMgr.Instance.GetGold() == gold + BattleResultMgr.Instance.iGold));
        Assert.Equal(times + 1, TreasureNetWork.m_TreasureTimes);
        Click(UISystem.GetUI<BattleResultUITreasure>().FindChild("returnBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<TreasureUI>));
        Click(UISystem.GetUI<TreasureUI>().FindChild("CancelBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }

    [Fact]
    public void B_ExpeditionWinIsKeptOverReloginAndTheNextLevelOpens()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_expedition"));
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        Assert.False(Open("Level1"));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Level0"));
        Assert.True(NetworkFixture.RunUntil(Shown<TaskDescriptionUI>));
        Assert.Equal(ExpeditionMgr.Instance.Data.ltMapID[0], ExpeditionMgr.Instance.UCurrentLevelMapID);

        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("startBtn"));
        Assert.True(NetworkFixture.RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_EXPEDION && Shown<GameUI>()));
        PlayToResult();
        Click(UISystem.GetUI<BattleResultUITreasure>().FindChild("returnBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        Assert.True(Open("Level1"));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Btn_Return"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));

        // Back to the login screen through the settings' relogin, then to the expedition again.
        net.Relogin("tester");
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_expedition"));
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));

        Assert.True(ExpeditionMgr.Instance.Data.DicLevelPass[ExpeditionMgr.Instance.Data.ltMapID[0]]);
        Assert.True(Open("Level1"));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Btn_Return"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }

    [Fact]
    public void C_ExpeditionWithEveryLevelPassedOpensWithItsChestSpentUntilReset()
    {
        // The record's friend has won the expedition's 15 levels.
        net.Relogin("friend");
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_expedition"));
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        Assert.Equal("刷新后可再次填满宝箱", UISystem.GetUI<ExpeditionUI>().FindChild<UILabel>("TreasureChestLabel").text);

        Click(UISystem.GetUI<ExpeditionUI>().FindChild("ResetBtn"));
        Click(UISystem.GetUI<TopUpTips>().FindChild("SkipToBtn"));
        Assert.True(NetworkFixture.RunUntil(() => Open("Level0") && !Open("Level1")));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Btn_Return"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
        net.Relogin("tester");
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }
}
