/*
 * Treasure stop strategy that FighterView selects for both treasure game states. Game over and
 * surrender both reset FighterView, unload the level and return to town; surrender also tells the
 * server the game was given up and reopens TreasureUI.
 */
using UnityEngine;
using Protocol;
using Logic;

public class ITreasureStop : UIBaseInterface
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
        // Treasure surrender passes true to ActOnSurrender, as PVE replay does.
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(true);
        Protocol.GameOverNetWork.Instance.SendSeCL_GiveUPGame();
        GameObject uiCameraGo = new GameObject();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        UIMain.Instance.ReturnToTown();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        // TreasureUI is shown as the last step, after ReturnToTown and the unload.
        UISystem.ShowUI<TreasureUI>();
    }

    public void DoPlayAgain()
    {
        
    }

    public void DoGameContinue()
    {
        UISystem.HideUI<PVPStopUI>();
        GeMain.Instance.Continue();
    }
}
