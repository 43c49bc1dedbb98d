/*
 * PVE stop strategy that FighterView selects for GS_PVE. Game over, surrender and replay each
 * reset FighterView, clear the camera blur, unload the level and clear unit pop-ups. They differ
 * in where the player ends up: game over may return to level choice, and surrender returns there
 * and tells the server the game was given up. Replay reopens level choice on the same level and
 * may start it again. DoEnterNextLevel builds on DoGameOver, then asks LevelChooseUI for either
 * the next level or the same one.
 */
using UnityEngine;
using Protocol;
using Logic;

public class IPveStop : UIBaseInterface
{
    public void DoEnterNextLevel()
    {
        // The battle is torn down and level choice shown again, because the next level is picked
        // below from its screen.
        DoGameOver(true);        

        // After a win the next level is uNextID of the current entry; without a table entry for it,
        // the player is told that every level is cleared.
        if (Singleton<LevelDataMgr>.Instance.CurrentResultType != GAMERESULT.GameWin ||
            StaticData.KBarrierTableInfo.Get(StaticData.KBarrierTableInfo.
                Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).uNextID) != null)
        {
            // On a win LevelChooseUI gets the next level's ID; otherwise it gets the current level
            // ID, so the same level is offered again.
            if (Singleton<LevelDataMgr>.Instance.CurrentResultType == GAMERESULT.GameWin)
            {
                if (UISystem.IsUIExist<LevelChooseUI>())
                {
                    UISystem.GetUI<LevelChooseUI>().OnPveLevelHandler(StaticData.KBarrierTableInfo.
                        Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).uNextID);
                }
            }
            else if (UISystem.IsUIExist<LevelChooseUI>())
            {
                uint uLevelID = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
                UISystem.GetUI<LevelChooseUI>().OnPveLevelHandler(uLevelID);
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
        GameObject uiCameraGo = new GameObject();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);

        // DoEnterNextLevel always passes true, so level choice is restored before it picks a
        // level.
        if(bReturnLevelChooseUI)
        {
            UIMain.Instance.ReturnPVPorPVE();
        }
    }

    public void DoGameSurrender(bool bChangeToLogin = false)
    {
        FighterView.Instance.Reset();
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(false);
        GameObject uiCameraGo = new GameObject();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        Singleton<ClientMain>.Instance.m_UIMain.ReturnPVPorPVE();
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
        // The give-up message is sent last, after the local battle is torn down.
        NetSend.Instance.SeCL_GiveUPGame();
    }

    public void DoPlayAgain()
    {
        FighterView.Instance.Reset();
        // Unlike surrender, replay passes true to ActOnSurrender and also clears all units before
        // unloading.
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(true);
        GeUnitMgr.Instance.ClearAllUnit();
        GameObject uiCameraGo = new GameObject();
        CameraManager.Instance.ClearCameraBlur(uiCameraGo);
        SingletonBehaviourGO<LoadRealization>.Instance.UnLoadLevel();
        UnitPopMGR.Instance.ClearUnitPop();
       
        UISystem.ShowUI<LevelChooseUI>();
        // The town state is set to PVE level choice before the current level is reopened in
        // LevelChooseUI.
        Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVE_CHOOSE;
        uint uLevelID = (uint)Singleton<LevelDataMgr>.Instance.ICurLevelID;
        UISystem.GetUI<LevelChooseUI>().OnPveLevelHandler(uLevelID);
      
        GeMain.Instance.Continue();
        NetSend.Instance.SeCL_GiveUPGame();
        // A new game is requested only when the level's iPower is at most the player's power; with
        // iPower 500 and power 480, nothing is sent and the player stays on level choice.
        if(StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID).iPower <= Singleton<CharacterDataMgr>.Instance.GetPower())
            Singleton<ClientMain>.Instance.SendSartGame();

    }
    public void DoGameContinue()
    {
        // Hides PVEResultUI, the screen FighterView uses as the PVE pause screen, then resumes the
        // game.
        UISystem.HideUI<PVEResultUI>();
        GeMain.Instance.Continue();
    }
}
