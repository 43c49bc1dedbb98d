/*
 * Runs the game's battle logic without a client, through BeMain, for xUnit tests. Each test
 * instance loads the static tables once per process, then builds a BeMain and begins a one-player
 * game on map 201 with a fixed seed before the test body runs. Tests step the logic with
 * UpdateLogic, place units and skills directly, and read results back from the unit list, the
 * player data and the ResultClient that receives game over. Dispose hands SetLogicMain the BeMain
 * that KLogicMain held when the instance was built, undoing Begin's switch.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Logic;
using Protocol;
using Xunit;

// Battles on the map of MapLevel_2_1 (Map 201), driven through BeMain as the client drives it,
// from the tables shipped under Assets/Data.
public class LogicTests : IDisposable
{
    /// <summary>
    /// Passed as both iMap and uBID in Begin.
    /// </summary>
    const int MapLevel_2_1 = 201;

    // Records what the logic reports to the client at game over.
    class ResultClient : IClientMainNull, IClientMain
    {
        /// <summary>
        /// -2 means ClientGameOver never ran; the tests expect camp 0 or 1 once it has.
        /// </summary>
        public int iWinCamp = -2;
        void IClientMain.ClientGameOver(int iWin, int iGameEndDelay, bool bNoGameAward) { iWinCamp = iWin; }
    }

    static readonly object s_kTablesLock = new object();
    static bool s_bTablesLoaded;

    readonly BeMain m_kMain = new BeMain();
    readonly ResultClient m_kClient = new ResultClient();
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the global logic main
    /// before Begin replaces it.
    /// </summary>
    readonly BeMain m_kPrevMain = BeMain.KLogicMain;

    public LogicTests()
    {
        // The tables are read relative to the current directory, so it must point at the
        // repository root before StaticData.Init.
        Environment.CurrentDirectory = RepoRoot();
        // The static flag under the lock makes the table load happen once per process, however
        // many instances are built.
        lock (s_kTablesLock)
        {
            if (!s_bTablesLoaded)
            {
                ManualResetEventSlim kLoaded = new ManualResetEventSlim();
                // Init reports completion through its callback; the wait caps it at 30 s, and a
                // failed assert leaves the flag false so the next instance tries again.
                StaticData.Init(() => kLoaded.Set());
                Assert.True(kLoaded.Wait(TimeSpan.FromSeconds(30)));
                s_bTablesLoaded = true;
            }
        }

        // Every test starts with a game already begun on m_kMain; tests that need a different
        // player build and begin their own BeMain.
        Begin(m_kMain, Player());
    }

    // One player with two cards and a hero; the enemy camp gets the map's waves.
    static SeGamePlayerInfo Player()
    {
        SeGamePlayerInfo kPlayer = new SeGamePlayerInfo();
        kPlayer.iPlayerType = 1;
        kPlayer.kInitData.iArmy[0] = BeSupport.IDStrToInt("UA01");
        kPlayer.kInitData.iArmy[1] = BeSupport.IDStrToInt("UA02");
        kPlayer.kInitData.kHero.uHeroTypeID = (uint)BeSupport.IDStrToInt("UH01");
        // Every army slot gets level and rank 1, not only the two filled cards.
        for (int i = 0; i < kPlayer.kAddedData.iArmyLevel.Length; i++)
        {
            kPlayer.kAddedData.iArmyLevel[i] = 1;
            kPlayer.kAddedData.iArmyRank[i] = 1;
        }
        kPlayer.kAddedData.iHeroLevel = 1;
        return kPlayer;
    }

    /// <summary>
    /// Sets kMain as the logic main and m_kClient as its client before InitLogic, then picks player
    /// 0 to control and begins; tests that call this with their own BeMain share m_kClient.
    /// </summary>
    void Begin(BeMain kMain, SeGamePlayerInfo kPlayer)
    {
        kMain.SetLogicMain(kMain);
        kMain.SetClientMain(m_kClient);
        BeInitLogicParam kParam = new BeInitLogicParam();
        kParam.iMap = MapLevel_2_1;
        kParam.iSeed = 55555;
        kParam.akPlayer = new SeGamePlayerInfo[] { kPlayer };
        kParam.uBID = MapLevel_2_1;
        kParam.iPlayerRank = 1;
        kMain.InitLogic(kParam);
        kMain.SetControlPlayer(0);
        kMain.GameBegin();
    }

    public void Dispose()
    {
        m_kMain.SetLogicMain(m_kPrevMain);
    }

    static string RepoRoot([CallerFilePath] string file = "")
    {
        // For a file at <root>/tests/Game.Tests/LogicTests.cs, the directory is tests/Game.Tests
        // and two steps up give <root>.
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
    }

    // Steps the logic in 33 ms frames until the game is over or iMaxMs of game time has passed.
    void Run(int iMaxMs, bool bSendUnits = false)
    {
        // The limit is game time, not frames: with 33 ms steps, 300000 ms allows about 9091 frames
        // unless the game ends first.
        for (int iFrame = 0; !m_kMain.BGameOver && m_kMain.IGameTime < iMaxMs; iFrame++)
        {
            // Frame 0 and every 60th frame after it, about every 1980 ms of game time, call
            // CreateNewUnit(0, 0) and CreateNewUnit(0, 1).
            if (bSendUnits && iFrame % 60 == 0)
            {
                m_kMain.CreateNewUnit(0, 0);
                m_kMain.CreateNewUnit(0, 1);
            }
            m_kMain.UpdateLogic(33);
        }
    }

    int CountAlive(int iCamp, string sUnitType)
    {
        int iCount = 0;
        // Entries may hold null, so each is checked before its camp and type are compared.
        FreeList kUnits = m_kMain.GetAllUnitList();
        for (int i = 0; i < kUnits.Count; i++)
        {
            BeUnit kUnit = (BeUnit)kUnits[i].v;
            if (kUnit != null && kUnit.IsAlive() && kUnit.KAttr.ICamp == iCamp && kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt(sUnitType))
                iCount++;
        }
        return iCount;
    }

    [Fact]
    public void Battle_PlayerSendingUnits_DestroysTheEnemyBaseAndWins()
    {
        int[] aiDamageTaken = new int[2];
        // Sums damage per camp, counting only hits with a source on non-building units of camps 0
        // and 1.
        DelegateMethod.kDelegateOnUnitAfterDamage += (kSrc, kTar, iDamage, iFlag) =>
        {
            if (kSrc != null && kTar.KAttr.ICamp < 2 && kTar.KAttr.uUnitRace != UnitRaceType.U_Building)
                aiDamageTaken[kTar.KAttr.ICamp] += iDamage;
        };

        Run(300000, true);

        Assert.True(m_kMain.BGameOver);
        Assert.Equal(0, m_kClient.iWinCamp);
        Assert.True(m_kMain.BaseMap.BMapGameWin);
        // Ends before 184000 ms, the timeout that the lost-on-timeout test checks for.
        Assert.True(m_kMain.IGameTime < 184000);
        Assert.True(aiDamageTaken[0] > 0);
        Assert.True(aiDamageTaken[1] > 0);
    }

    [Fact]
    public void Battle_WithoutWinningInTime_IsLostOnTimeout()
    {
        // The enemy's tower can't be taken, so its base never opens to the player's hero.
        FindUnit(1, "U005").ActSetUnitInvincible(true);

        Run(300000);

        Assert.True(m_kMain.BGameOver);
        Assert.Equal(1, m_kClient.iWinCamp);
        Assert.True(m_kMain.BaseMap.BMapGameLose);
        // 180 s of waves after the 4 s wait, with the player's base still standing.
        Assert.InRange(m_kMain.IGameTime, 184000, 186000);
        Assert.Equal(1, CountAlive(0, "U001"));
    }

    [Fact]
    public void Battle_LostOnTimeout_StaysLostWhenTheEnemyBaseFallsBeforeTheResultIsSent()
    {
        FindUnit(1, "U005").ActSetUnitInvincible(true);
        // Loops on the map's over flag instead of BGameOver, so stepping stops as soon as the map
        // decides the result.
        while (!m_kMain.BaseMap.BMapGameOver)
            m_kMain.UpdateLogic(33);

        // Zero HP makes the enemy base fall at the next update, after the map has already decided.
        FindUnit(1, "U006").KAttr.IUnitHp = 0;
        Run(300000);

        Assert.Equal(1, m_kClient.iWinCamp);
        Assert.True(m_kMain.BaseMap.BMapGameLose);
    }

    [Fact]
    public void Battle_PlayerWithASuperUnitWhoseScriptHasNoSkillRow_Starts()
    {
        // SuperUnit.xml's US01 names no script skill.
        SeGamePlayerInfo kPlayer = Player();
        kPlayer.kInitData.uSuperID = (uint)BeSupport.IDStrToInt("US01");
        kPlayer.kAddedData.iSuperLevel = 1;
        // Begin makes this BeMain global for the rest of the test; Dispose restores the previous
        // one.
        BeMain kMain = new BeMain();

        Begin(kMain, kPlayer);
        for (int i = 0; i < 100; i++)
            kMain.UpdateLogic(33);

        Assert.False(kMain.BGameOver);
    }

    [Fact]
    public void Battle_PlayerWithACardWhoseUnitHasNoFeatures_StartsAndUpgradesTheOtherCard()
    {
        // Unit_Feature.xml has no row for UA04; UA02's column stays column 1, its card's.
        SeGamePlayerInfo kPlayer = Player();
        kPlayer.kInitData.iArmy[0] = BeSupport.IDStrToInt("UA04");
        BeMain kMain = new BeMain();

        Begin(kMain, kPlayer);
        // Money is raised first so the upgrade is paid for.
        kMain.GetPlayerData(0).iCurPlayerMoney = 1000;
        // The packed value is 65537: 1 in the high 16 bits and 1 in the low 16.
        kMain.OnChooseUnitScience(0, (1 << 16) | 1);

        // Card 1 holds UA02, whose upgrade becomes UA12.
        Assert.Equal(BeSupport.IDStrToInt("UA12"), kMain.GetPlayerData(0).kCards[1].iUnitTypeID);
    }

    [Fact]
    public void Waves_OfMapArmy_SpawnForTheEnemyAtTheirSecond()
    {
        // Row iSec 1 of MapArmy 201 comes one second after the 4 s wait: 3 UE01.
        Run(4900);
        Assert.Equal(0, CountAlive(1, "UE01"));

        // m_kMain keeps its state, so this run continues from about 4900 ms to 5100 ms.
        Run(5100);
        Assert.Equal(3, CountAlive(1, "UE01"));
    }

    [Fact]
    public void Damage_ScalesWithTheRestraintOfAttackerOnDefender()
    {
        // The last argument is the camp: 0 for the player, 1 for the enemy; the enemy is also
        // given an angle of Math.PI.
        BeUnit kTanker = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);
        BeUnit kShooter = m_kMain.ActCreateUnit("UE02", 3200, 4800, Math.PI, 1);

        kShooter.OnBeDamaged(100, kTanker);
        kTanker.OnBeDamaged(100, kShooter);

        // Unit_restraint: Tanker on Shooter 150%, Shooter on Tanker 80%.
        Assert.Equal(200 - 150, kShooter.CurHp);
        Assert.Equal(400 - 80, kTanker.CurHp);
    }

    [Fact]
    public void AbilityTargets_RangedFlag_KeepsOnlyRangedUnitsInRadius()
    {
        BeUnit kCaster = m_kMain.ActCreateUnit("UA01", 4000, 4800, 0, 0);
        BeUnit kArcher = m_kMain.ActCreateUnit("UA02", 4200, 4800, 0, 0);
        m_kMain.ActCreateUnit("UA02", 5000, 4800, 0, 0);
        BeAbility kAbility = new BeAbility();
        kAbility.SetCaster(kCaster);

        // The radius of 400 is centred on the caster at 4000. The archer at 4200 is 200 away; the
        // second archer at 5000 is 1000 away, and the caster itself is no ranged unit.
        var kTargets = kAbility.GetTargetList(new BeTargetInfo(400, BeTargetCenter.CASTER, BeTargetTeam.FRIENDLY, BeTargetFlag.Ranged, BeTargetRace.SOLDIER));

        Assert.Equal(new[] { kArcher }, kTargets);
    }

    [Fact]
    public void Buff_RaisesAttackWhileItLastsThenExpires()
    {
        BeUnit kUnit = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);

        kUnit.AddUnitBuff(kUnit, 1001);
        // One update applies the buff.
        kUnit.Update(33);
        // Buffer 1001: attack +50% for 3000 ms.
        Assert.Equal(60, kUnit.KAttr.iUnitAtkNum);

        // iTime runs 0, 33 … 2970, so 91 updates, 3003 ms. With the first update, 3036 ms pass,
        // beyond the buff's 3000 ms.
        for (int iTime = 0; iTime <= 3000; iTime += 33)
            kUnit.Update(33);
        Assert.Equal(40, kUnit.KAttr.iUnitAtkNum);
    }

    [Fact]
    public void Move_UnitAttackingInRange_StopsWhereItStands()
    {
        // U005 stands at 7000 on this map; the archer (range 400) walks toward the enemy base at
        // 7500 and stops once the tower is in range, edge to edge.
        BeUnit kArcher = m_kMain.ActCreateUnit("UA02", 6300, 4800, 0, 0);
        kArcher.SetUnitMoveTargetPos(7500, 4800);
        BeUnit kTower = FindUnit(1, "U005");

        Run(8000);

        Assert.True(kTower.CurHp < kTower.KAttr.iUnitMaxHp);
        Assert.InRange(kArcher.PosX, 6400, 6600);
    }

    [Fact]
    public void WeaknessSkill_CastsOnlyWithAnEnemyInRange()
    {
        BeUnit kHero = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);
        m_kMain.ActCreateUnit("UA01", 3100, 4800, 0, 0);
        // Bind gives a range of 400. The ally at 3100 does not count; the enemy added at 3200 is
        // 200 away.
        UA08_skill_1 kSkill = Bind<UA08_skill_1>(kHero, 2008);

        Assert.False(kSkill.ShouldUseSkill());
        m_kMain.ActCreateUnit("UE01", 3200, 4800, Math.PI, 1);
        Assert.True(kSkill.ShouldUseSkill());
    }

    [Fact]
    public void StunSkill_EnemyHeldByOneCaster_IsNotTakenByAnother()
    {
        BeUnit kFirst = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);
        BeUnit kSecond = m_kMain.ActCreateUnit("UA01", 3000, 4900, 0, 0);
        m_kMain.ActCreateUnit("UE01", 3200, 4800, Math.PI, 1);
        BeSkill kHolder = Bind<UnitSkill_303601>(kFirst, 303601);
        BeSkill kOther = Bind<UnitSkill_303601>(kSecond, 303601);

        // The holder is updated first and takes the only enemy; the second caster then finds it
        // held and stays ready.
        kHolder.Update(33);
        kOther.Update(33);

        Assert.Equal(BeSkill.SkillState.SS_CASTING, kHolder.eSkillState);
        Assert.Equal(BeSkill.SkillState.SS_READY, kOther.eSkillState);
    }

    [Fact]
    public void EventAbility_OfAUnitRemovedAfterItsDeath_LeavesTheDamageEvent()
    {
        // UnitSkill_300201 earns money through an after-hit ability.
        BeUnit kUnit = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);
        Bind<UnitSkill_300201>(kUnit, 300201);
        // Looks for a handler whose target is an ability cast by this unit, proving the skill
        // subscribed before the unit dies.
        Assert.True(Subscribed(DelegateMethod.kDelegateOnUnitAfterDamage, o => o is BeAbility a && a.caster == kUnit));

        kUnit.KAttr.IUnitHp = 0;
        // One update after HP reaches 0 removes the unit from the logic.
        m_kMain.UpdateLogic(33);

        Assert.Null(m_kMain.ActGetUnitByID(kUnit.ActGetUnitID()));
        Assert.False(Subscribed(DelegateMethod.kDelegateOnUnitAfterDamage, o => o is BeAbility a && a.caster == kUnit));
    }

    [Fact]
    public void SplashSkill_OfAUnitRemovedAfterItsDeath_LeavesTheDamageEvent()
    {
        BeUnit kUnit = m_kMain.ActCreateUnit("UA01", 3000, 4800, 0, 0);
        BeSkill kSkill = Bind<UnitSkill_304703>(kUnit, 304703);

        kUnit.KAttr.IUnitHp = 0;
        m_kMain.UpdateLogic(33);

        Assert.False(Subscribed(DelegateMethod.kDelegateOnUnitAfterDamage, o => o == kSkill));
    }

    // Gives the unit a skill as BeUnit.CreateSkill does, from a row the shipped Skill.xml lacks:
    // a 400 range and radius, a 5 s cast.
    static T Bind<T>(BeUnit kUnit, int iSkillTypeID) where T : BeSkill, new()
    {
        // SetRes before SetBaseUnit and AttachSkill, so the skill has its row before it is tied to
        // the unit.
        T kSkill = new T();
        kSkill.SetRes(new Table.Skill { iSkillTypeID = iSkillTypeID, sSkillName = "", sSkillEffect = "", iSkillSpellDis = 400, iSkillScope = 400, iSkillEnterCdTime = 5000 });
        kSkill.SetBaseUnit(kUnit);
        kUnit.AttachSkill(kSkill);
        return kSkill;
    }

    static bool Subscribed(Delegate kEvent, Predicate<object> fnOwner)
    {
        // A null event has no handlers. Target is the handler's instance (null for a static
        // method), which fnOwner matches against.
        return kEvent != null && Array.Exists(kEvent.GetInvocationList(), d => fnOwner(d.Target));
    }

    BeUnit FindUnit(int iCamp, string sUnitType)
    {
        FreeList kUnits = m_kMain.GetAllUnitList();
        for (int i = 0; i < kUnits.Count; i++)
        {
            BeUnit kUnit = (BeUnit)kUnits[i].v;
            // Returns the first match, or null if there is none; callers use the result without a
            // null check.
            if (kUnit != null && kUnit.KAttr.ICamp == iCamp && kUnit.KAttr.iUnitTypeID == BeSupport.IDStrToInt(sUnitType))
                return kUnit;
        }
        return null;
    }
}
