using System.Linq;
using Client;
using Protocol;
using UnityEngine;
using Xunit;

// The treasure hunt against its level's barrier opponent and the first expedition level, each from town.
public class TreasureTests
{
    readonly NetworkFixture net;

    public TreasureTests()
    {
        net = NetworkFixture.InTown();
    }

    static void Click(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        Program.Input("click " + path);
    }

    static bool Shown<T>() where T : UIBase
    {
        return UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible();
    }

    [Fact]
    public void TreasureHuntFromTownStartsBarrierBattle()
    {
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
        Click(treasure.FindChild("QuickStart"));

        Assert.True(NetworkFixture.RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER && Shown<GameUI>()));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_STARTTREASUREHUNT, net.Server.Received());
        Assert.Equal(402, LevelDataMgr.Instance.ICurLevelID);

        FighterView.Instance.DoGameOver();
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }

    [Fact]
    public void ExpeditionFirstLevelFromTownStartsBattle()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_expedition"));
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Level0"));
        Assert.True(NetworkFixture.RunUntil(Shown<TaskDescriptionUI>));
        Assert.Equal(ExpeditionMgr.Instance.Data.ltMapID[0], ExpeditionMgr.Instance.UCurrentLevelMapID);

        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("startBtn"));
        Assert.True(NetworkFixture.RunUntil(() => ClientMain.Instance.EGameState == GameState.GS_EXPEDION && Shown<GameUI>()));
        Assert.Contains((ushort)SeCLCmd.CMD_CL_STARTBARRIER, net.Server.Received());
        Assert.False(UISystem.GetUI<WaitUI>().ContainsWaitType(WaitUI.WaitType.WAIT_PVESTART));

        FighterView.Instance.DoGameOver();
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Btn_Return"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }
}
