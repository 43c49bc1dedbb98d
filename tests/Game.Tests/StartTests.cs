using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The start as Host runs it, once per process (the game's singletons live as long as the process):
// the scene roots and Main, then frames until the login screen is up.
public class StartFixture
{
    public const string Account = "tester";
    public const string Password = "secret";
    public LogInUI LogIn;
    public string AccountShown, PasswordShown;

    public StartFixture()
    {
        Environment.CurrentDirectory = RepoRoot();
        string persistent = Path.Combine(Path.GetTempPath(), "start_tests_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(persistent);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", persistent);
        File.WriteAllText(Path.Combine(persistent, "DebugCfg.json"), "{\"kIpAddr\":\"127.0.0.1:1\",\"bSkipGuide\":true}");
        LoadRealization.WriteJson(Path.Combine(persistent, "UserInfomation.json"),
            new UserInfomationRecord { CurAccount = Account, CurPassword = Password });

        PlayerLoop.Reset();
        Program.CreateStartScene();
        // Frames in real time, as Host runs them: the tables load on a thread of their own.
        for (int i = 0; i < 3000 && (LogIn == null || !LogIn.IsVisible()); i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
            if (GameStateManager.Instance.GetCurrentStateType() == GameStateType.GST_Login && UISystem.IsUIExist<LogInUI>())
            {
                LogIn = UISystem.GetUI<LogInUI>();
            }
        }
        AccountShown = LogIn?.FindChild<UIInput>("ItxtAccount").value;
        PasswordShown = LogIn?.FindChild<UIInput>("ItxtPassword").value;
    }

    static string RepoRoot([CallerFilePath] string file = "")
    {
        return Environment.GetEnvironmentVariable("GAME_ROOT") ?? Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
    }
}

public class StartTests : IClassFixture<StartFixture>
{
    readonly StartFixture start;

    public StartTests(StartFixture fixture)
    {
        start = fixture;
    }

    [Fact]
    public void StartReachesLoginScreenWithSavedAccount()
    {
        Assert.Equal(GameStateType.GST_Login, GameStateManager.Instance.GetCurrentStateType());
        Assert.NotNull(start.LogIn);
        Assert.True(start.LogIn.IsVisible());
        Assert.Equal(StartFixture.Account, start.AccountShown);
        Assert.Equal(StartFixture.Password, start.PasswordShown);
    }

    [Fact]
    public void LoginClickWithEmptyAccountSendsNothing()
    {
        Program.Input("click UI Root/" + start.LogIn.name + "/Initlogin/StartLogin_Btn");
        Program.Input("type UI Root/" + start.LogIn.name + "/goLogIn/ItxtAccount ");
        Assert.Equal(string.Empty, start.LogIn.FindChild<UIInput>("ItxtAccount").value);

        Program.Input("click UI Root/" + start.LogIn.name + "/goLogIn/JustPVE");
        PlayerLoop.RunFrame();

        Assert.Equal(string.Empty, ClientMain.Instance.m_UIMain.LoginTime);
        Assert.False(UISystem.GetUI<WaitUI>().ContainsWaitType(WaitUI.WaitType.WAIT_LOGIN));
        Assert.True(start.LogIn.goLogIn.activeSelf);
    }

    // A late screen whose download brings no screen (no file for it) ends the wait, and a second ask downloads again.
    [Fact]
    public void LateUIDownloadWithoutScreenClosesTheWait()
    {
        WaitUI wait = UISystem.GetUI<WaitUI>();
        UISystem.LateUIList.Add("NoSuchLateUI");
        for (int n = 0; n < 2; n++)
        {
            Assert.Null(LoadRealization.Instance.LoadUI("NoSuchLateUI"));
            Assert.True(wait.ContainsWaitType(WaitUI.WaitType.WAIT_LOADUI));
            for (int i = 0; i < 300 && wait.ContainsWaitType(WaitUI.WaitType.WAIT_LOADUI); i++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.False(wait.ContainsWaitType(WaitUI.WaitType.WAIT_LOADUI));
        }
        UISystem.LateUIList.Remove("NoSuchLateUI");
    }
}
