using System;
using System.IO;
using UnityEngine;
using Xunit;

// Host's screen from town: a click reaches only what a touch would, and `show` reads the labels.
public class HostTests
{
    public HostTests()
    {
        NetworkFixture.InTown();
    }

    // Host's input line, with what Host printed for it.
    static string Input(string line)
    {
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Program.Input(line);
        }
        finally
        {
            Console.SetOut(before);
        }
        return printed.ToString();
    }

    static bool Shown<T>() where T : UIBase
    {
        return UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible();
    }

    [Fact]
    public void ExpeditionLevelAfterTheOpenOneRefusesTheClick()
    {
        Input("click UI Root/TownUI(Clone)/Btn_expedition");
        Assert.True(NetworkFixture.RunUntil(Shown<ExpeditionUI>));
        ExpedionData data = ExpeditionMgr.Instance.Data;
        // Only the first level not yet won is open; the next is locked (ExpediontLevel.SetCantClick).
        int locked = data.ltMapID.FindIndex(id => !data.DicLevelPass[id]) + 1;
        string level = "UI Root/ExpeditionUI(Clone)/ExpeditionMap/ExpeditionMapView/Level" + locked;

        Assert.StartsWith("[Host] refused", Input("click " + level));
        for (int i = 0; i < 10; i++)
        {
            PlayerLoop.RunFrame();
        }
        Assert.False(Shown<TaskDescriptionUI>());
        Input("click UI Root/ExpeditionUI(Clone)/Btn_Return");
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }

    [Fact]
    public void ShowPrintsThePlayerInfoScreen()
    {
        CharacterDataMgr player = Singleton<CharacterDataMgr>.Instance;
        string printed = Input("show UI Root/PlayerDateUI(Clone)");

        Assert.Contains("Lb_PlayerName \"" + player.GetName() + "\"", printed);
        Assert.Contains("Lb_PlayerLevel \"" + player.GetLevel() + "\"", printed);
        Assert.Contains("Lb_PlayerGold \"" + player.GetGold() + "\"", printed);
    }
}
