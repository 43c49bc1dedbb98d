/*
 * PVP stop strategy that FighterView selects for GS_PVP. Game over returns to town and puts the
 * player back into PVP matching. A waiting state is only cleared; otherwise the team size decides
 * between the team and choose states, and a team cancel is sent when fewer than two players are
 * listed. Surrender only clears awards and notifies the logic, without resetting FighterView.
 */
using UnityEngine;
using System;
using Protocol;
using Logic;

public class IPvpStop : UIBaseInterface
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
        UIMain.Instance.ReturnToTown();
  
        // While the player is still in PVP waiting, the state is cleared and the method returns
        // before any matching or screen logic runs.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_PVP_WAITING)
        {
            Singleton<ClientMain>.Instance.ETownState = TownState.TS_NONE;
            return;
        }
        else
        {
            // More than one listed player keeps the team: with 2 players the state becomes
            // TS_PVP_TEAM and the team is queried; with 1 or 0 it becomes TS_PVP_CHOOSE.
            if (Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count > 1)
            {
                Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_TEAM;
                Singleton<PVPMatchNetWork>.Instance.SendQueryTeamPlayer();
            }
            else
            {
                Singleton<ClientMain>.Instance.ETownState = TownState.TS_PVP_CHOOSE;
            }
        }


        if (Singleton<PVPMatchUIDataMgr>.Instance.DictTeamPlayers.Count < 2)
        {
            //这里调一句队伍取消， 玩家显示的是匹配界面， 但其实不在队伍， 
            Singleton<PVPMatchNetWork>.Instance.SendTeamCancel();
        }

        // Level ID 3 shows UpgradeGoldPvp instead of the PVP match screen.
        if (Singleton<LevelDataMgr>.Instance.ICurLevelID == 3)
        {
            UISystem.ShowUI<UpgradeGoldPvp>();
        }
        else
        {
            UISystem.GetUI<TownUI>().ShowPVPMatchUI(true);            
        }

       
    }

    public void DoGameSurrender(bool bChangeToLogin = false)
    {
        Client.BattleResultMgr.Instance.ClearAward();
        Singleton<ClientMain>.Instance.m_mLogic.ActOnSurrender(false);
    }

    public void DoPlayAgain()
    {
        
    }

    public void DoGameContinue()
    {
        // Only hides the pause screen; unlike the other modes, GeMain.Continue is not called.
        UISystem.HideUI<PVPStopUI>();
    }
}
