/*
 * Drives the adventure levels end to end through the UI of the game that NetworkFixture.InTown
 * leaves in town: it clicks objects by path and runs frames until each screen shows. ByNameOrderer
 * runs the tests in name order, and each depends on what the earlier ones left behind. A wins
 * Level and spends stamina, B mops up that cleared level, C is refused a larger mop-up, D plays
 * NextLevel once A has opened it, and E finds too little stamina left for ThirdLevel. Every test
 * ends through BackToTown, so the next one starts from TownUI. Server commands are checked either
 * across the whole log or, via Skip(sent), only past a count taken before the action.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Client;
using Protocol;
using UnityEngine;
using Xunit;
using static NetworkFixture;

// One session: the adventure's first level (201) is won from town, the fire magic cast in it by a click on
// the battle's magic button, then the record shows it cleared for the mop-up (counted over a relogin) and
// the second level (202) opens; the third is refused once the stamina is spent.
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class PveTests
{
    /// <summary>
    /// The level ids key both the barrier table and the map's level entries. MopUpCard is the item
    /// id whose count ItemDataManager reports.
    /// </summary>
    const uint Level = 101;
    const uint NextLevel = 102;
    const uint ThirdLevel = 103;
    const uint MopUpCard = 301;

    readonly NetworkFixture net;

    /// <summary>
    /// xUnit builds a new instance per test, and InTown logs in only when the town isn't already
    /// visible.
    /// </summary>
    public PveTests()
    {
        net = NetworkFixture.InTown();
    }

    /// <summary>
    /// Used as a RunUntil predicate; true only when the UI exists and is visible.
    /// </summary>
    static bool Shown<T>() where T : UIBase
    {
        return UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible();
    }

    /// <summary>
    /// Adventure button, then the level's entry on the map, waiting for the map and then the
    /// briefing to show.
    /// </summary>
    static void OpenLevel(uint level = Level)
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Adventure"));
        Assert.True(NetworkFixture.RunUntil(Shown<LevelChooseUI>));
        Click(UISystem.GetUI<LevelChooseUI>().GetPveLevelInfoById(level).gameObject);
        Assert.True(NetworkFixture.RunUntil(Shown<TaskDescriptionUI>));
    }

    /// <summary>
    /// A level counts as open when its map entry's button is enabled; LevelChooseUI must already
    /// exist.
    /// </summary>
    static bool Open(uint level)
    {
        return UISystem.GetUI<LevelChooseUI>().GetPveLevelInfoById(level).GetComponent<UIButton>().isEnabled;
    }

    // The lineup's free cards, tapped until it is full, from the briefing's first card slot.
    static void FillLineup()
    {
        Click(UISystem.GetUI<SetUnitInfoUI>().FindChild("card0"));
        Assert.True(NetworkFixture.RunUntil(Shown<ArmsIntoUI>));
        // Its first frame: the race tab starts and shows its cards.
        PlayerLoop.RunFrame();
        ArmsIntoUI arms = UISystem.GetUI<ArmsIntoUI>();
        // At most six clicks, stopping once three cards are chosen; each click takes the first
        // card whose select mark is hidden, that is, one not yet in the lineup.
        for (int i = 0; i < 6 && arms.ArmsCurrentList.Count < 3; i++)
        {
            Click(arms.GetComponentsInChildren<CardArms>().First(c => !c.m_SpSelect.gameObject.activeSelf).gameObject);
        }
        Click(arms.FindChild("StartBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<TaskDescriptionUI>));
    }

    // The enemy's units, as the logic holds them.
    static List<Logic.BeUnit> Enemies()
    {
        // Recomputed on each call, so units that die or spawn between calls are reflected.
        return Logic.BeMain.KLogicMain.GetAllUnitList().Select(s => s.v as Logic.BeUnit)
            .Where(u => u != null && u.KAttr.ICamp == (int)Logic.UnitType.Enemy).ToList();
    }

    // The battle's magic button, clicked once it is ready: the fire magic's sweep (3 s) burns each enemy
    // unit on the field, and the button counts the use.
    static void CastFireMagic(GameUI game)
    {
        // Waits until the skill button is enabled and at least one enemy is on the field, so the
        // cast has targets.
        Assert.True(NetworkFixture.RunUntil(() => game.kBtnSkill.GetComponent<UIButton>().isEnabled && Enemies().Count > 0));
        // The expected drop is the enemy count times skill 103's damage. For example, with 2
        // enemies and a damage of 50, the enemies' total HP must fall by at least 100.
        int life = Enemies().Sum(u => u.KAttr.IUnitHp), burnt = Enemies().Count * Logic.StaticData.KSkillTableInfo.Get(103).iSkillDamageNum;
        int cast = Logic.BeMain.KLogicMain.IGameTime;

        Click(game.kBtnSkill.gameObject);

        // One use moves the counter label to "(2/3)".
        Assert.True(NetworkFixture.RunUntil(() => game.FindChild<UILabel>("MagicNum").text == "(2/3)"));
        // Waits for the burn or for 4000 of game time past the cast, whichever comes first; the
        // assert that follows decides the result.
        NetworkFixture.RunUntil(() => Enemies().Sum(u => u.KAttr.IUnitHp) <= life - burnt || Logic.BeMain.KLogicMain.IGameTime > cast + 4000);
        Assert.True(Enemies().Sum(u => u.KAttr.IUnitHp) <= life - burnt);
    }

    // The briefing's start, then a card every second, in turn, as the player taps them, to the result.
    void PlayToResult(bool castMagic = false)
    {
        // Once GameUI shows, no wait screen may remain. Cards are tapped until the client sends
        // the game end, then the test waits for the result screen and the reward, and expects a
        // win.
        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("startBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<GameUI>));
        Assert.False(Shown<WaitUI>());
        GameUI game = UISystem.GetUI<GameUI>();
        if (castMagic) CastFireMagic(game);
        net.TapCardsUntilGameEnd(game);
        Assert.True(NetworkFixture.RunUntil(() => Shown<BattleResultUIPVE>() && BattleResultMgr.Instance.BRewardReveived));
        Assert.Equal(GAMERESULT.GameWin, LevelDataMgr.Instance.CurrentResultType);
    }

    // The briefing's close button, then the map's return button.
    static void BackToTown()
    {
        // After the result screen's exit the briefing may already be gone, so it is closed only if
        // it exists.
        if (UISystem.IsUIExist<TaskDescriptionUI>())
        {
            Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("BtnClose"));
        }
        Click(UISystem.GetUI<LevelChooseUI>().FindChild("Btn_Return"));
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
    }

    [Fact]
    public void A_LevelWonFromTownWithTheFireMagicCastGivesStarsGoldAndTakesStamina()
    {
        // Gold and stamina are taken before the level, so the changes can be measured against
        // them.
        int gold = CharacterDataMgr.Instance.GetGold();
        int power = CharacterDataMgr.Instance.GetPower();
        OpenLevel();
        // The second level must still be locked here; test D checks that it opens after this win.
        Assert.False(Open(NextLevel));
        FillLineup();
        Assert.Equal(3, Singleton<ArmsDataMgr>.Instance.SelectArmsList.Count);
        // The briefing's magic list: its first card, the record's first magic, the fire magic.
        Click(UISystem.GetUI<SetUnitInfoUI>().FindChild("MagicBtn"));
        // The grid's first entry is expected to be magic id 3.
        Click(UISystem.GetUI<SetUnitInfoUI>().FindChild("GoodGrid").transform.GetChild(0).gameObject);
        Assert.Equal(3u, Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID);

        PlayToResult(true);

        Assert.Contains((ushort)SeCLCmd.CMD_CL_STARTBARRIER, net.Server.Received());
        // Stamina drops by exactly the barrier's iPower.
        Assert.Equal(power - Logic.StaticData.KBarrierTableInfo.Get(Level).iPower, CharacterDataMgr.Instance.GetPower());
        Assert.Equal(7, LevelDataMgr.Instance.GetBarrierStar()[Level]);
        Assert.True(BattleResultMgr.Instance.iGold > 0);
        // Gold reaches the client after the result, so the test waits for it rather than reading
        // it at once.
        Assert.True(NetworkFixture.RunUntil(() => CharacterDataMgr.Instance.GetGold() == gold + BattleResultMgr.Instance.iGold));

        Click(UISystem.GetUI<BattleResultUIPVE>().FindChild("exitBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<LevelChooseUI>));
        BackToTown();
    }

    [Fact]
    public void B_MopUpOfClearedLevelSpendsCardGivesRewardAndIsCountedAfterRelogin()
    {
        int gold = CharacterDataMgr.Instance.GetGold();
        int power = CharacterDataMgr.Instance.GetPower();
        int cards = ItemDataManager.GetItemNumFromIID(MopUpCard);
        OpenLevel();

        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("MopUpOneBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<MopUpRewardUI>));

        // The one-time mop-up sends CLEARBARRIER, shows the barrier's bonus gold, takes one card
        // and the level's stamina, and counts one mop-up for the level.
        Assert.Contains((ushort)SeCLCmd.CMD_CL_CLEARBARRIER, net.Server.Received());
        Table.Barrier barrier = Logic.StaticData.KBarrierTableInfo.Get(Level);
        Assert.Equal(barrier.iBonusRewardGold.ToString(), UISystem.GetUI<MopUpRewardUI>().FindChild<UILabel>("GoldLabel").text);
        Assert.True(NetworkFixture.RunUntil(() => CharacterDataMgr.Instance.GetGold() == gold + barrier.iBonusRewardGold));
        Assert.Equal(cards - 1, ItemDataManager.GetItemNumFromIID(MopUpCard));
        Assert.Equal(power - barrier.iPower, CharacterDataMgr.Instance.GetPower());
        Assert.Equal(1, Singleton<MopUpDataMgr>.Instance.GetMopUpCount(Level));

        Click(UISystem.GetUI<MopUpRewardUI>().FindChild("SureBtn"));
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<MopUpRewardUI>()));
        BackToTown();
        Assert.False(UISystem.IsUIExist<TaskDescriptionUI>());

        // After a relogin the level still shows today's mop-ups left.
        net.Relogin("tester");
        Assert.True(NetworkFixture.RunUntil(Shown<TownUI>));
        OpenLevel();
        // After the relogin the counter reads used-of-max. For example, iTimeMax 5 with one mop-up
        // done shows "4/5".
        Assert.Equal(barrier.iTimeMax - 1 + "/" + barrier.iTimeMax, UISystem.GetUI<TaskDescriptionUI>().FindChild<UILabel>("SurplusCountLabel").text);
        BackToTown();
    }

    [Fact]
    public void C_MopUpOfMoreTimesThanCardsIsRefusedWithoutRequest()
    {
        int cards = ItemDataManager.GetItemNumFromIID(MopUpCard);
        int sent = net.Server.Received().Length;
        OpenLevel();

        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("MopUpTenBtn"));

        // Ten mop-ups need ten cards, so the refusal holds only while fewer than ten are owned.
        Assert.True(cards < 10);
        Assert.Contains(UISystem.UIRootGameObject.GetComponentsInChildren<UILabel>(), l => l.name == "msg" && l.text.Contains("扫荡卡不足"));
        Stopwatch clock = Stopwatch.StartNew();
        // Used only as a half-second wait of frames, giving any request time to go out; its result
        // is not checked.
        NetworkFixture.RunUntil(() => clock.ElapsedMilliseconds > 500);
        // Only commands past the earlier count are searched, so A's and B's CLEARBARRIER don't
        // count here.
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_CLEARBARRIER, net.Server.Received().Skip(sent));
        Assert.False(UISystem.IsUIExist<MopUpRewardUI>());
        Assert.Equal(cards, ItemDataManager.GetItemNumFromIID(MopUpCard));
        BackToTown();
    }

    [Fact]
    public void D_SecondLevelOpensAfterTheFirstIsWonAndPlaysItsOwnMap()
    {
        OpenLevel(NextLevel);
        Assert.True(Open(NextLevel));

        PlayToResult();

        // The barrier's uMapID picks the map row, and the logic's BaseMap type must carry that
        // row's class name.
        Table.Map map = Logic.StaticData.KMapTableInfo.Get((int)Logic.StaticData.KBarrierTableInfo.Get(NextLevel).uMapID);
        Assert.Equal("MapLevel_1_2", map.sMapClass);
        Assert.Equal(map.sMapClass, Logic.BeMain.KLogicMain.BaseMap.GetType().Name);
        // The star record arrives after the result, so the test waits for the key before reading
        // it.
        Assert.True(NetworkFixture.RunUntil(() => LevelDataMgr.Instance.GetBarrierStar().ContainsKey(NextLevel)));
        Assert.Equal(7, LevelDataMgr.Instance.GetBarrierStar()[NextLevel]);
        Click(UISystem.GetUI<BattleResultUIPVE>().FindChild("exitBtn"));
        Assert.True(NetworkFixture.RunUntil(Shown<LevelChooseUI>));
        BackToTown();
    }

    [Fact]
    public void E_LevelWithoutStaminaIsRefused()
    {
        // The record's stamina (19) paid for the first level, a mop-up and the second level.
        OpenLevel(ThirdLevel);
        // Precondition: the stamina left is below the third level's cost.
        Assert.True(CharacterDataMgr.Instance.GetPower() < Logic.StaticData.KBarrierTableInfo.Get(ThirdLevel).iPower);
        int sent = net.Server.Received().Length;

        Click(UISystem.GetUI<TaskDescriptionUI>().FindChild("startBtn"));

        // Starting without enough stamina opens the stamina screen instead of the battle, and no
        // STARTBARRIER follows.
        Assert.True(NetworkFixture.RunUntil(Shown<PlayerPowerInfoUI>));
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_STARTBARRIER, net.Server.Received().Skip(sent));
        Assert.False(Shown<GameUI>());
        Click(UISystem.GetUI<PlayerPowerInfoUI>().FindChild("CloseBtn"));
        BackToTown();
    }

    [Fact]
    public void F_MapBuiltAgainForTheSameDifficultyHoldsEachLevelOnce()
    {
        Click(UISystem.GetUI<TownUI>().FindChild("Btn_Adventure"));
        Assert.True(NetworkFixture.RunUntil(Shown<LevelChooseUI>));
        LevelChooseUI map = UISystem.GetUI<LevelChooseUI>();
        int levels = map.FindChild("MapRoot").GetComponentsInChildren<PVELevel>().Length;

        // Rebuilds the map for the difficulty already shown; the level count must stay the same
        // and no entry may be left with Level 0.
        map.PveMapUI.Initialization(LevelChooseMgr.Instance.MapLevelType);

        PVELevel[] built = map.FindChild("MapRoot").GetComponentsInChildren<PVELevel>();
        Assert.Equal(levels, built.Length);
        Assert.DoesNotContain(built, l => l.Level == 0);
        BackToTown();
    }
}
