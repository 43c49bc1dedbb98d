/*
 * Carries out the world-boss pause menu's outcomes. Ending or giving up the battle resets the
 * fighter view, unloads the level, clears unit pops and camera blur, and returns to town.
 * Continuing hides the pause screen and resumes GeMain, while the next-level and replay actions do
 * nothing.
 */
using UnityEngine;
using Protocol;
using Logic;

/// <summary>
/// Pause and exit actions of the world-boss battle; leaving always returns to town.
/// </summary>
public class WorldBossStop : UIBaseInterface
{
    public void DoEnterNextLevel()
    {
    }

    public void DoGameOver(bool bReturnLevelChooseUI = true)
    {
        FighterView.Instance.Reset();
        GameObject uiCameraGo = new GameObject();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        UIMain.Instance.ReturnToTown();
    }

    public void DoGameSurrender(bool bChangeToLogin = false)
    {
        FighterView.Instance.Reset();
        // Surrender informs the logic and the server before the teardown; unlike DoGameOver, the
        // town is entered before the level is unloaded.
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(true);
        Protocol.GameOverNetWork.Instance.SendSeCL_GiveUPGame();
        GameObject uiCameraGo = new GameObject();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        UIMain.Instance.ReturnToTown();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
    }

    public void DoPlayAgain()
    {
    }

    public void DoGameContinue()
    {
        UISystem.HideUI<WorldBossStopUI>();
        GeMain.Instance.Continue();
    }
}
