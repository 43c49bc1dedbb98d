using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol;
using UnityEngine;
using Xunit;

// A new account (nickname, the guide skipped and saved), the town's Lua activity hint, the music setting, the saved lineup,
// the rename, and a new account that follows the guide from the intro through the tutorial battle and its town steps to
// the mouse level's magic button (steps 1-23).
[TestCaseOrderer("ByNameOrderer", "Game.Tests")]
public class GuideTests
{
    readonly NetworkFixture net;

    public GuideTests()
    {
        net = NetworkFixture.Current ?? NetworkFixture.InTown();
    }

    static bool Shown<T>() where T : UIBase
    {
        return UISystem.IsUIExist<T>() && UISystem.GetUI<T>().IsVisible();
    }

    static void Click<T>(string child) where T : UIBase
    {
        string path = child;
        for (Transform t = UISystem.GetUI<T>().transform; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        Program.Input("click " + path);
    }

    [Fact]
    public void A_NewAccountPicksNicknameThenGetsGuide()
    {
        ushort register = (ushort)SeCLCmd.CMD_CL_FIRSTREGISTER;
        int sent = net.Server.Received().Count(c => c == register);
        net.Relogin("newbie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => net.LogIn.goNickName.activeSelf));
        Assert.False(net.LogIn.goLogIn.activeSelf);

        string form = "UI Root/" + net.LogIn.name + "/goNickName/";
        Program.Input("type " + form + "Nickname N");
        Program.Input("click " + form + "SureBtn");
        Assert.Equal(LoginDes.m_szNameShortErr, net.LogIn.NetInfo_LB.text);
        Program.Input("type " + form + "Nickname admin7");
        Program.Input("click " + form + "SureBtn");
        Assert.Equal(LoginDes.m_szNameBannedErr, net.LogIn.NetInfo_LB.text);
        Assert.Equal(sent, net.Server.Received().Count(c => c == register));

        Program.Input("type " + form + "Nickname Newbie");
        Program.Input("click " + form + "SureBtn");

        Assert.True(NetworkFixture.RunUntil(() => Shown<SkipGuideUI>()));
        Assert.Equal(sent + 1, net.Server.Received().Count(c => c == register));
        Assert.Equal("Newbie", CharacterDataMgr.Instance.GetName());
        Assert.False(GuideManager.Instance.GetStepDone(1));
        Assert.False(Shown<TownUI>());
    }

    [Fact]
    public void B_SkippedGuideIsSavedAndNotOfferedAgain()
    {
        Assert.True(Shown<SkipGuideUI>());
        Click<SkipGuideUI>("centerGrp/skipGuide");
        Click<SkipGuideUI>("OKBtn");

        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>()));
        Assert.True(GuideManager.Instance.GetStepDone(1));
        Assert.True(NetworkFixture.RunUntil(() => net.Server.Received().Contains((ushort)SeCLCmd.CMD_CL_SAVECLIENTDATA)));

        // The server's saved bytes now end the guide: the next login goes straight to town.
        net.Relogin("newbie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>()));
        Assert.False(UISystem.IsUIExist<SkipGuideUI>());
        Assert.Equal("Newbie", CharacterDataMgr.Instance.GetName());

        net.Relogin("tester", "secret");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>() && CharacterDataMgr.Instance.GetName() == "Tester"));
    }

    [Fact]
    public void C_TownActivityHintFollowsLuaScript()
    {
        NetworkFixture.InTown();
        TownUI town = UISystem.GetUI<TownUI>();
        GameObject hint = town.FindChild("ActivityHint");
        hint.SetActive(true);

        town.Show();

        Assert.Equal(0, Convert.ToInt32(LuaUtil.CallMethod("ActivityData.GetHint")[0]));
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void D_MusicToggleIsSavedInPlayerPrefs()
    {
        NetworkFixture.InTown();
        bool muted = AudioManager.BKSoundMute;
        Click<PlayerDateUI>("Btn_SystemSet");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetUI>()));
        Click<SystemSetUI>("Btn_SystemSet");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetChildUI>()));
        PlayerLoop.RunFrame();

        Click<SystemSetChildUI>("MusicBtn");
        Assert.Equal(!muted, AudioManager.BKSoundMute);
        Assert.Equal(muted ? 1 : 0, PlayerPrefs.GetInt(AudioManager.s_SoundPlayerPrefsKey));

        Click<SystemSetChildUI>("MusicBtn");
        Assert.Equal(muted, AudioManager.BKSoundMute);
        Click<SystemSetChildUI>("Btn_Close");
        Click<SystemSetUI>("Btn_Close");
        Assert.False(UISystem.IsUIExist<SystemSetChildUI>());
        Assert.False(UISystem.IsUIExist<SystemSetUI>());
    }

    [Fact]
    public void E_FormationIsSavedAndReadBackAtNextLogin()
    {
        NetworkFixture.InTown();
        Click<TownUI>("Btn_Adventure");
        Assert.True(NetworkFixture.RunUntil(() => Shown<LevelChooseUI>()));
        Program.Input("click UI Root/LevelChooseUI(Clone)/PveLevelMap/MapRoot/Chapter1/LevelRoot/PVELevel0");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TaskDescriptionUI>()));
        Click<SetUnitInfoUI>("card0");
        Assert.True(NetworkFixture.RunUntil(() => Shown<ArmsIntoUI>()));
        PlayerLoop.RunFrame();
        // The lineup taken off card by card, then filled again from the last card.
        ArmsIntoUI arms = UISystem.GetUI<ArmsIntoUI>();
        CardArms[] cards = arms.GetComponentsInChildren<CardArms>().Where(c => c.CurrentID != 0).ToArray();
        foreach (CardArms card in cards.Where(c => arms.ArmsCurrentList.Contains(c.CurrentID)).Concat(cards.Reverse()))
        {
            if (arms.ArmsCurrentList.Count < ArmsDataMgr.Instance.NeedCardNum || arms.ArmsCurrentList.Contains(card.CurrentID))
            {
                Click<ArmsIntoUI>(card.transform.parent.name + "/" + card.name);
            }
        }
        List<int> lineup = arms.ArmsCurrentList.ToList();
        Assert.Equal(cards.Reverse().Take(lineup.Count).Select(c => c.CurrentID), lineup);
        Click<ArmsIntoUI>("StartBtn");
        Assert.Equal(lineup, ArmsDataMgr.Instance.SelectArmsList);
        string saved = Path.Combine(Application.persistentDataPath, CharacterDataMgr.Instance.GetAccountID() + ".json");
        Assert.Contains(lineup[0].ToString(), File.ReadAllText(saved));
        Click<TaskDescriptionUI>("BtnClose");
        Click<LevelChooseUI>("Btn_Return");

        // As after a restart: nothing in memory, the next login reads the saved lineup back.
        ArmsDataMgr.Instance.ClearData();
        net.Relogin("tester", "secret");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>() && ArmsDataMgr.Instance.SelectArmsList.Count > 0));
        Assert.Equal(lineup, ArmsDataMgr.Instance.SelectArmsList);
    }

    [Fact]
    public void F_RenameShowsAtOnceAndClosesDialog()
    {
        NetworkFixture.InTown();
        Click<PlayerDateUI>("Btn_SystemSet");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetUI>()));
        Click<SystemSetUI>("Btn_ChangeName");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetChangeNameUI>()));
        int sent = net.Server.Received().Length;
        string form = "UI Root/" + UISystem.GetUI<SystemSetChangeNameUI>().name + "/";

        // A banned word is refused without a request.
        Program.Input("type " + form + "Nickname admin7");
        Click<SystemSetChangeNameUI>("Btn_OK");
        Assert.DoesNotContain((ushort)SeCLCmd.CMD_CL_CHANGENAME, net.Server.Received().Skip(sent));

        Program.Input("type " + form + "Nickname Nova");
        Click<SystemSetChangeNameUI>("Btn_OK");
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<SystemSetChangeNameUI>()));
        Assert.Equal("Nova", CharacterDataMgr.Instance.GetName());
        Assert.Equal("Nova", UISystem.GetUI<PlayerDateUI>().FindChild<UILabel>("Lb_PlayerName").text);
        Assert.Equal("Nova", UISystem.GetUI<SystemSetUI>().FindChild<UILabel>("Lb_Name").text);

        Click<SystemSetUI>("Btn_ChangeName");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetChangeNameUI>()));
        Program.Input("type " + form + "Nickname Tester");
        Click<SystemSetChangeNameUI>("Btn_OK");
        Assert.True(NetworkFixture.RunUntil(() => !UISystem.IsUIExist<SystemSetChangeNameUI>() && CharacterDataMgr.Instance.GetName() == "Tester"));
        Click<SystemSetUI>("Btn_Close");
    }

    // What a new account sees with the guide on, in order: a story (click it on), a highlighted screen part (tap the
    // screen), a highlighted button (click it, count times; a path under the lifted part), a unit's card in a lifted
    // barracks grid, the battle played to its result or its next guide step, or a plain click/type on a screen.
    static readonly string[] s_kTutorial =
    {
        "story", "story", "story", "tap timeGuide", "tap moneyGuide",
        "story", "tap Guide_UB09", "click CardArms0 3", "tap Guide_UB18",
        "story", "tap Guide_UB03", "click CardArms1 3", "tap GuideUnitBg", "click CardArms1 5",
        "tap GuideShouHuShou", "tap Guide_UB18", "click CardArms2 5",
        "click exitBtn 1", "click Btn_Return 1", "story", "story",
    };

    // Town: the barracks (steps 2-3), the second tutorial level (4), the draws (5-7), level 1-1 (8), the hero's
    // equipment and star (9-14), levels 1-2..1-4 with the barracks between them (15-21), the rename (22), then levels
    // 1-5 and 1-6, after which the mouse level's story (23) points at that hidden level, played up to its magic button.
    static readonly string[] s_kTown =
    {
        "click Btn_Barracks 1", "card GridShooter UA02", "click TechnologyToggleBtn2 1",
        "click Technology/UnitSkill/UnitSkill1 1", "click Technology/m_BtnSkillUnlock 1", "tap UnitSkill1", "story",
        "click CloseBtn 1", "click BarracksToMainUI_btn 1", "click Btn_Center 1",
        "story", "click CardArms0 5", "tap GuideUpScience", "click ScienceBg 1", "click 1 1", "tap ShowMoJingBg",
        "tap GuideWinBg", "play", "press BattleResultPVE(Clone)/exitBtn",
        "click Btn_Return 1", "story", "story", "click Btn_LuckDraw 1", "click DrawBtn0 1", "click Sure_Btn 1",
        "click DrawBtn2 1", "press RewardUI(Clone)/Sure_T", "click Sure_Btn 1", "click return_Btn 1",
        "click Btn_Adventure 1", "click PVELevel0 1", "click startBtn 1", "story", "play", "click exitBtn 1",
        "click Btn_Return 1", "story", "click Btn_Hero 1", "click GridHero1/card1/HeroCard 1",
        "click Equip0 1", "click m_upLevelBtn 1", "click Equip1 1", "click m_upLevelBtn 1", "click Equip2 1",
        "click m_upLevelBtn 1", "click Equip3 1", "click m_upLevelBtn 1", "story", "click UpStarTab 1",
        "click m_UpStarBtn 1", "click CloseBtn 1", "click closeBtn1 1",
        "click Btn_Adventure 1", "click PVELevel1 1", "click startBtn 1", "play", "click exitBtn 1",
        "click Btn_Return 1", "story", "click Btn_Barracks 1", "card GridAssistor UB06", "click TechnologyToggleBtn2 1",
        "click Technology/UnitSkill/UnitSkill1 1", "click Technology/m_BtnSkillUnlock 1", "tap UnitSkill1",
        "click CloseBtn 1", "click BarracksToMainUI_btn 1",
        "story", "click Btn_Adventure 1", "click PVELevel2 1", "click startBtn 1", "play", "story", "click ScienceBg 1",
        "click 1 1", "play", "click exitBtn 1",
        "click Btn_Return 1", "story", "click Btn_Barracks 1", "card GridTanker UB12", "click TechnologyToggleBtn2 1",
        "click Technology/UnitSkill/UnitSkill1 1", "click Technology/m_BtnSkillUnlock 1", "tap UnitSkill1",
        "click CloseBtn 1", "click BarracksToMainUI_btn 1",
        "story", "click Btn_Adventure 1", "click PVELevel3 1", "click startBtn 1", "play", "click exitBtn 1",
        "click Btn_Return 1", "story", "type SystemSetChangeNameUI(Clone)/Nickname Captain",
        "press SystemSetChangeNameUI(Clone)/Btn_OK", "story", "press LevelUpReward(Clone)/Panel/SureBtn",
        "press TownUI(Clone)/Btn_Adventure", "press " + Level + "PVELevel4", "press TaskDescriptionUI(Clone)/startBtn",
        "play", "press BattleResultPVE(Clone)/exitBtn", "press " + Level + "PVELevel5",
        "press TaskDescriptionUI(Clone)/startBtn", "play", "click exitBtn 1", "story",
        "click HideLevel0 1", "click startBtn 1", "play",
    };

    const string Level = "LevelChooseUI(Clone)/PveLevelMap/MapRoot/Chapter1/LevelRoot/";

    static void FollowGuide(string step)
    {
        string[] words = step.Split(' ');
        UISpeak speak = UISystem.GetUI<UISpeak>();
        NewGuideUI guide = UISystem.GetUI<NewGuideUI>();
        if (words[0] == "story")
        {
            Assert.True(NetworkFixture.RunUntil(() => speak.gameObject.activeSelf && speak.IsSpeakActive()), step);
            Assert.NotEqual(string.Empty, speak.FindChild<UILabel>("MainText").text);
            Click<UISpeak>("bottomTemplate/bg");
            return;
        }
        if (words[0] == "press" || words[0] == "type")
        {
            string path = "UI Root/" + words[1];
            Assert.True(NetworkFixture.RunUntil(() => GameObject.Find(path) != null
                && (words[0] == "type" || GameObject.Find(path).GetComponent<Collider>().enabled)), step);
            Program.Input(words[0] == "press" ? "click " + path : "type " + path + " " + words[2]);
            return;
        }
        if (words[0] == "play")
        {
            PlayUntilResultOrGuide();
            return;
        }
        // The step's part is lifted into the guide's panel, with its hint.
        string part = words[1].Split('/')[0];
        Transform lifted = guide.FindChild("tranPanel").transform;
        Assert.True(NetworkFixture.RunUntil(() => guide.IsGuideActive() && lifted.Find(part) != null), step);
        Assert.NotEqual(string.Empty, guide.FindChild<UILabel>("conductText").text);
        if (words[0] == "tap")
        {
            Click<NewGuideUI>("Spt_CollTop");
            return;
        }
        if (words[0] == "card")
        {
            int unit = Logic.BeSupport.IDStrToInt(words[2]);
            BarracksCard card = lifted.Find(part).GetComponentsInChildren<BarracksCard>().First(c => c.CurrentID == unit);
            Click<NewGuideUI>("tranPanel/" + part + "/" + card.name + "/Card");
            return;
        }
        for (int i = 0; i < int.Parse(words[2]); i++)
        {
            Assert.True(NetworkFixture.RunUntil(() => lifted.Find(part) != null), step);
            Click<NewGuideUI>("tranPanel/" + words[1]);
            PlayerLoop.RunFrame();
        }
    }

    // The battle's cards tapped in turn, as PveTests plays, until its result, or until the guide shows a story or a part.
    static void PlayUntilResultOrGuide()
    {
        int frame = 0;
        Assert.True(NetworkFixture.RunUntil(() =>
        {
            if (++frame % 30 == 0 && Shown<GameUI>())
            {
                Click<GameUI>("ArmsContainer/CardArms" + frame / 30 % 3);
            }
            return Shown<BattleResultUIPVE>() || UISystem.GetUI<UISpeak>().IsSpeakActive() || UISystem.GetUI<NewGuideUI>().IsGuideActive();
        }));
        Assert.True(!Shown<BattleResultUIPVE>() || LevelDataMgr.Instance.CurrentResultType == GAMERESULT.GameWin);
        // The server's answer, which the result's rewards wait for, records the win.
        Assert.True(!Shown<BattleResultUIPVE>() || NetworkFixture.RunUntil(() => LevelDataMgr.Instance.GetLevelSuccess((uint)LevelDataMgr.Instance.ICurLevelID)));
    }

    static void SkipGuide(bool skip)
    {
        string cfg = File.ReadAllText(Path.Combine(Application.persistentDataPath, "DebugCfg.json"));
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "DebugCfg.json"), cfg.Replace("\"bSkipGuide\":" + (!skip).ToString().ToLower(), "\"bSkipGuide\":" + skip.ToString().ToLower()));
        Singleton<DebugCfg>.Instance.Init();
    }

    [Fact]
    public void G_NewAccountFollowsGuideThroughTutorialToTown()
    {
        NetworkFixture.InTown();
        SkipGuide(false);
        net.Relogin("rookie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => net.LogIn.goNickName.activeSelf));
        Program.Input("type UI Root/" + net.LogIn.name + "/goNickName/Nickname Rookie");
        Program.Input("click UI Root/" + net.LogIn.name + "/goNickName/SureBtn");

        // The intro's pages, then the first tutorial level (10000) with the new account's hero.
        Assert.True(NetworkFixture.RunUntil(() => Shown<StartAnimationUI>()));
        for (int i = 0; i < 4; i++)
        {
            Click<StartAnimationUI>("SkipBtn");
        }
        Assert.True(NetworkFixture.RunUntil(() => Shown<GameUI>()));
        Assert.Equal(GameDefine.ILEVELTEACHID, LevelDataMgr.Instance.ICurLevelID);
        foreach (string step in s_kTutorial.Concat(s_kTown))
        {
            FollowGuide(step);
        }

        // The mouse level (Funny_Map_01_2) hands the player its magic 4, and at its frame 600 the guide stops the battle
        // at the magic button. Its magic (MagicalID4) is cast by a press on that button and a release on the battlefield,
        // which a click can't send: the battle is given up there.
        NewGuideUI guide = UISystem.GetUI<NewGuideUI>();
        Assert.True(NetworkFixture.RunUntil(() => guide.FindChild("tranPanel").transform.Find("BtnSkill") != null));
        Assert.Equal("点击使用魔法", guide.FindChild<UILabel>("conductText").text);
        Assert.Equal(4u, Singleton<GameUIDataMgr>.Instance.MagicData.uMagicID);
        Assert.Equal("Captain", CharacterDataMgr.Instance.GetName());
        PlayerHeroData hero = CharacterHeroMgr.Instance.GetPlayerHeroByID((uint)Logic.BeSupport.IDStrToInt("UA04"));
        Assert.All(hero.Skills.Take(4), equip => Assert.Equal(2, Logic.StaticData.KHeroEquipTableInfo.Get(equip).iEquipLevel));
        FollowGuide("press GameUI(Clone)/ExitBtn");
        FollowGuide("press PVEResultUI(Clone)/exitBtn");

        // Given up, the levels show the mouse level's story and pointer again. Steps 1-22 come back done from the server
        // at the next login, where the town restarts step 23 from the adventure button.
        FollowGuide("story");
        Assert.True(NetworkFixture.RunUntil(() => guide.FindChild("HideLevel0") != null));
        FollowGuide("press LevelChooseUI(Clone)/Btn_Return");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>()));

        // The levels' 120 exp (20 a first win) raised the player past level 1's 100.
        Assert.Equal(2, CharacterDataMgr.Instance.GetLevel());
        Assert.Equal(20, CharacterDataMgr.Instance.GetExp());
        net.Relogin("rookie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>() && UISystem.GetUI<NewGuideUI>().IsGuideActive()
            && UISystem.GetUI<NewGuideUI>().FindChild("Btn_Adventure") != null));
        Assert.True(Enumerable.Range(1, 22).All(GuideManager.Instance.GetStepDone));
        Assert.False(GuideManager.Instance.GetStepDone(23));

        SkipGuide(true);
        net.Relogin("tester", "secret");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>() && CharacterDataMgr.Instance.GetName() == "Tester"));
    }
}
