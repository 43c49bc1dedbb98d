/*
 * Expedition stop strategy that FighterView selects for GS_EXPEDION; each action either tears the
 * battle down and sends the player back to ExpeditionUI, or resumes it.
 */
using UnityEngine;
using Protocol;
using Logic;

public class IExpeditionStop : UIBaseInterface
{
    public void DoEnterNextLevel()
    {
        // DoGameOver runs first, so FighterView is already reset and ExpeditionUI shown before the
        // next-level check.
        DoGameOver(true);      
       
     
        // The next level is taken as the current ID plus one; when the barrier table has no entry
        // for it, only the all-levels-cleared tip is shown.
        if (StaticData.KBarrierTableInfo.Get((uint)(Singleton<LevelDataMgr>.Instance.ICurLevelID + 1)) != null)
        {
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
            {
                if (UISystem.IsUIExist<ExpeditionUI>())
                {
                }
            }
            else if (UISystem.IsUIExist<ExpeditionUI>())
            {
                uint uLevelID = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
            }
            SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        }
        else
        {
            TextTip.Instance.ShowTextTips("你已通关所有关卡");
        }
    }

    public void DoGameOver(bool bReturnLevelChooseUI = true)
    {
        FighterView.Instance.Reset();
        AudioManager.instance.CloseExp_Growth();
        // Whatever bReturnLevelChooseUI holds, ExpeditionUI is shown.
        UISystem.ShowUI<ExpeditionUI>();
        if (UISystem.IsUIExist<PlayerDateUI>())
            UISystem.GetUI<PlayerDateUI>().MoveHead(TargetUI.TARGET_CAMP);
        GameObject uiCameraGo = new GameObject();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
    }

    public void DoGameSurrender(bool bChangeToLogin = false)
    {
        FighterView.Instance.Reset();
        // ActOnSurrender gets false here, as in the PVE surrender, while the treasure surrender
        // passes true.
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(false);
        GameObject uiCameraGo = new GameObject();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NONE;

        UISystem.ShowUI<ExpeditionUI>();

        Singleton<ExpeditionMgr>.Instance.SetDeadUnitList();
    }

    public void DoGameContinue()
    {
        UISystem.HideUI<ExpeditionStopUI>();
        // Hides the expedition pause screen, then resumes the game.
        GeMain.Instance.Continue();
    }

    public void DoPlayAgain()
    {

    }
}
