using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol;
using UnityEngine;
using Xunit;

// A new account (nickname, the guide skipped and saved), the town's Lua activity hint, the music setting, the saved lineup.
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

    // Back to the login screen through the settings' relogin, then logs in.
    void Relogin(string account, string password)
    {
        Click<PlayerDateUI>("Btn_SystemSet");
        Assert.True(NetworkFixture.RunUntil(() => Shown<SystemSetUI>()));
        Click<SystemSetUI>("Btn_Relogin");
        Assert.True(NetworkFixture.RunUntil(() => Shown<LogInUI>()));
        net.LogIn = UISystem.GetUI<LogInUI>();
        net.LogInWith(account, password);
    }

    [Fact]
    public void A_NewAccountPicksNicknameThenGetsGuide()
    {
        ushort register = (ushort)SeCLCmd.CMD_CL_FIRSTREGISTER;
        int sent = net.Server.Received().Count(c => c == register);
        Relogin("newbie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => net.LogIn.goNickName.activeSelf));
        Assert.False(net.LogIn.goLogIn.activeSelf);

        string form = "UI Root/" + net.LogIn.name + "/goNickName/";
        Program.Input("type " + form + "Nickname N");
        Program.Input("click " + form + "SureBtn");
        Assert.Equal(LoginDes.m_szNameShortErr, net.LogIn.NetInfo_LB.text);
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
        Relogin("newbie", "pw");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>()));
        Assert.False(UISystem.IsUIExist<SkipGuideUI>());
        Assert.Equal("Newbie", CharacterDataMgr.Instance.GetName());

        Relogin("tester", "secret");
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
        int unit = 'U' << 24 | 'A' << 16 | '0' << 8 | '1';
        UISystem.ShowUI<ArmsIntoUI>();
        Assert.True(NetworkFixture.RunUntil(() => Shown<ArmsIntoUI>()));
        ArmsIntoUI screen = UISystem.GetUI<ArmsIntoUI>();
        screen.ArmsCurrentList.Clear();
        screen.ArmsCurrentList.Add(unit);
        Click<ArmsIntoUI>("StartBtn");
        Assert.Equal(new List<int> { unit }, ArmsDataMgr.Instance.SelectArmsList);
        string saved = Path.Combine(Application.persistentDataPath, CharacterDataMgr.Instance.GetAccountID() + ".json");
        Assert.Contains(unit.ToString(), File.ReadAllText(saved));

        // As after a restart: nothing in memory, the next login reads the saved lineup back.
        ArmsDataMgr.Instance.ClearData();
        Relogin("tester", "secret");
        Assert.True(NetworkFixture.RunUntil(() => Shown<TownUI>() && ArmsDataMgr.Instance.SelectArmsList.Count > 0));
        Assert.Equal(new List<int> { unit }, ArmsDataMgr.Instance.SelectArmsList);
    }
}
