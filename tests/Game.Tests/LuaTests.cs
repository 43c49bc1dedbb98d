/*
 * Drives the Lua-backed town panels through NetworkFixture: each step clicks an object by its full
 * path through Host's input, then pumps frames with Run until a condition holds or twenty seconds
 * pass, and checks labels, button states and bag counts. The tests share one game session and run
 * in name order (A, B, D, E, F), each starting from the account and screen the previous one left.
 * The constructor logs in only when town is not showing, so the account chosen in A carries
 * through to F.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// The Lua side from town as the account "friend" (level 5, nothing taken yet): the continuous-login gift on entering
// town, the sign-in, the activity panel's level rewards with the town hint, the online gift, and the expedition's
// picks over a relogin, back to "tester" at the end; what is taken or not reached yet is refused by its disabled button.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class LuaTests
{
    /// <summary>
    /// The shared fixture, used for relogins; its Current instance is reused, not rebuilt, for each
    /// test.
    /// </summary>
    readonly NetworkFixture net;

    public LuaTests()
    {
        // xUnit builds a new instance per test, but InTown returns at once while town is visible,
        // so this does not switch the account back to "tester".
        net = NetworkFixture.InTown();
    }

    static bool Shown(string uiName)
    {
        // The existence check comes first so GetUIByName is only asked for a UI that is loaded.
        return UISystem.IsUIExist(uiName) && UISystem.GetUIByName(uiName).IsVisible();
    }

    static GameObject Child(string uiName, string path)
    {
        // The path is relative to the UI's root, e.g. "Days/Day1/Label"; a wrong path makes Find
        // return null and the .gameObject access throw.
        return UISystem.GetUIByName(uiName).transform.Find(path).gameObject;
    }

    static string Text(string uiName, string path)
    {
        return Child(uiName, path).GetComponent<UILabel>().text;
    }

    static void Click(GameObject go)
    {
        NetworkFixture.Click(go);
    }

    static void Click(string uiName, string path)
    {
        Click(Child(uiName, path));
    }

    static int ItemCount(uint id)
    {
        // Sums iCount over every stack with that item id, so a reward split over stacks still
        // counts; the result is 0 when none are held.
        return ItemDataManager.AllItemList.Values.Where(i => i.uItemID == id).Sum(i => i.iCount);
    }

    static bool Tip(string text)
    {
        // A tip is any label named "msg" under the UI root whose text contains the given text.
        return UISystem.UIRootGameObject.GetComponentsInChildren<UILabel>().Any(l => l.name == "msg" && l.text.Contains(text));
    }

    static bool Run(Func<bool> done)
    {
        return NetworkFixture.RunUntil(done);
    }

    // The settings' relogin, then waits for the activity state.
    void Relogin(string account)
    {
        net.Relogin(account);
        // Town showing is not enough: the panels under test read Lua's ActivityData, so the wait
        // also needs its kState set.
        Assert.True(Run(() => Shown("TownUI/TownUI") && LuaScriptMgr.Instance.lua["ActivityData.kState"] != null));
    }

    [Fact]
    public void A_ContinuousLoginGiftOpensInTownAndIsTakenOnce()
    {
        Relogin("friend");
        const string panel = "TownUI/ContinuousLoginSystem";
        Assert.True(Run(() => Shown(panel)));
        Assert.Equal("金币x300 扫荡券x1", Text(panel, "Days/Day1/Label"));
        Assert.Equal("钻石x30 钻石抽奖券x1", Text(panel, "Days/Day7/Label"));
        Assert.True(Child(panel, "Days/Day1/Today").activeSelf);
        Assert.False(Child(panel, "Days/Day2/Today").activeSelf);
        // Counts are taken before the click so the checks are on deltas: Day1 should add one of
        // item 301 and 300 gold.
        int before = ItemCount(301), gold = CharacterDataMgr.Instance.GetGold();

        Click(panel, "Btn_Get");

        // The reward and its tip arrive over later frames, so both are waited for together.
        Assert.True(Run(() => ItemCount(301) == before + 1 && Tip("扫荡券")));
        Assert.Equal(gold + 300, CharacterDataMgr.Instance.GetGold());
        // The disabled button is what refuses a second take.
        Assert.False(Child(panel, "Btn_Get").GetComponent<UIButton>().isEnabled);
        Click(panel, "Btn_Close");
        Assert.False(UISystem.IsUIExist(panel));
    }

    [Fact]
    public void B_SignInFromTownCollectsTodaysRewardIntoTheBag()
    {
        const string panel = "TownUI/SignInSystem";
        TownUI town = UISystem.GetUI<TownUI>();
        // The town marker shows while today's sign-in is still pending and must be gone once it is
        // signed.
        Assert.True(town.FindChild("SignInSign").activeSelf);
        Click(town.FindChild("Btn_SignIn"));
        Assert.True(Run(() => Shown(panel)));
        Assert.Equal("金币x500 金币抽奖券x1", Text(panel, "Days/Day1/Label"));
        Assert.False(Child(panel, "Days/Day1/Signed").activeSelf);
        int before = ItemCount(1001);

        Click(panel, "Btn_SignIn");

        // Signing marks only Day1; Day2 stays unsigned.
        Assert.True(Run(() => ItemCount(1001) == before + 1 && Child(panel, "Days/Day1/Signed").activeSelf));
        Assert.False(Child(panel, "Days/Day2/Signed").activeSelf);
        Assert.False(Child(panel, "Btn_SignIn").GetComponent<UIButton>().isEnabled);
        Assert.Equal("已签到", Text(panel, "Btn_SignIn/Label"));
        Assert.False(town.FindChild("SignInSign").activeSelf);
        Click(panel, "Btn_Close");
    }

    [Fact]
    public void D_TownHintCountsTheActivityRewardsWaiting()
    {
        const string panel = "ActivityUI";
        TownUI town = UISystem.GetUI<TownUI>();
        Assert.True(town.FindChild("ActivityHint").activeSelf);
        Click(town.FindChild("Btn_ActivityUI"));
        Assert.True(Run(() => Shown(panel)));
        Assert.Equal("冲级奖励", Text(panel, "Title"));
        Assert.Equal("等级达到5", Text(panel, "Rewards/Reward1/Need"));
        Assert.Equal("金币抽奖券x2 扫荡券x5", Text(panel, "Rewards/Reward1/Label"));
        // Reward2's level is not reached yet at level 5, so its button starts disabled.
        Assert.False(Child(panel, "Rewards/Reward2/Btn_Get").GetComponent<UIButton>().isEnabled);
        int before = ItemCount(1001);

        Click(panel, "Rewards/Reward1/Btn_Get");

        // Taking Reward1 adds two of item 1001 and, with nothing else waiting, clears the town
        // hint.
        Assert.True(Run(() => ItemCount(1001) == before + 2 && !town.FindChild("ActivityHint").activeSelf));
        Assert.True(Child(panel, "Rewards/Reward1/Taken").activeSelf);
        Click(panel, "Btn_Close");
    }

    [Fact]
    public void E_OnlineGiftIsCollectedWhenItsTimeIsUp()
    {
        const string panel = "OnlineActivityUI";
        TownUI town = UISystem.GetUI<TownUI>();
        Click(town.FindChild("Btn_OnlineActivityUI"));
        Assert.True(Run(() => Shown(panel)));
        Assert.Equal("扫荡券x1", Text(panel, "Label"));
        Assert.StartsWith("00:00:", Text(panel, "Time"));
        UIButton take = Child(panel, "Btn_Get").GetComponent<UIButton>();
        Assert.False(take.isEnabled);
        int before = ItemCount(301);

        // The first gift after thirty seconds online (each Run waits up to twenty).
        Assert.True(Run(() => take.isEnabled) || Run(() => take.isEnabled));
        // Once the gift is ready, the town's OnlineLabel switches from its countdown to the take
        // prompt.
        Assert.Equal("点击领奖", town.FindChild<UILabel>("OnlineLabel").text);
        Click(take.gameObject);

        // After the take the panel moves on to the next gift, so its label text changes.
        Assert.True(Run(() => ItemCount(301) == before + 1 && Text(panel, "Label") == "金币抽奖券x1"));
        // The town label goes back to a countdown for the next gift.
        Assert.True(Run(() => town.FindChild<UILabel>("OnlineLabel").text.StartsWith("00:0")));
        Click(panel, "Btn_Close");
    }

    [Fact]
    public void F_ExpeditionPicksSurviveARelogin()
    {
        // Relogs only when the current player is not already friend's character.
        if (CharacterDataMgr.Instance.GetName() != "Friend")
        {
            Relogin("friend");
        }
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_expedition"));
        Assert.True(Run(() => UISystem.IsUIExist<ExpeditionUI>() && UISystem.GetUI<ExpeditionUI>().IsVisible()));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Level0"));
        Assert.True(Run(() => UISystem.IsUIExist<TaskDescriptionUI>() && UISystem.GetUI<TaskDescriptionUI>().IsVisible()));
        // ToList takes a copy, so the relogin cannot change the expected picks.
        List<int> picks = ExpeditionMgr.Instance.SelectArmsList.ToList();
        uint map = ExpeditionMgr.Instance.ULocalMapID;
        Assert.Equal(3, picks.Count);
        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("BtnClose"));
        Click(UISystem.GetUI<ExpeditionUI>().FindChild("Btn_Return"));
        Assert.True(Run(() => Shown("TownUI/TownUI")));

        Relogin("friend");

        // The restored picks must match in order, not only as a set.
        Assert.True(Run(() => ExpeditionMgr.Instance.SelectArmsList.SequenceEqual(picks)));
        Assert.Equal(map, ExpeditionMgr.Instance.ULocalMapID);
        // Leaves the session as "tester", the account InTown logs in with.
        Relogin("tester");
    }
}
