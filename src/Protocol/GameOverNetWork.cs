/*
 * A lazily created singleton for ending a battle. SendSurrenderOver tears the battle down locally
 * and returns to town: it clears the UI root, applies the surrender, clears the camera blur,
 * unloads the level and clears the unit pop-ups. SendSeCL_GiveUPGame only sends an abandon message
 * to the server.
 */
using UnityEngine;
namespace Protocol
{
    class GameOverNetWork
    {
        static GameOverNetWork m_NetWork = null;

        public static GameOverNetWork Instance
        {
            get
            {
                if (m_NetWork == null)
                {
                    m_NetWork = new GameOverNetWork();
                }

                return m_NetWork;
            }
        }

        //主动认输
        public void SendSurrenderOver()
        {
            ClientMain.Instance.m_UIMain.ClearUIRootTr();

            ClientMain.Instance.m_mLogic.ActOnSurrender(false);

            GameObject go = new GameObject();
            CameraManager.Instance.ClearCameraBlur(go);

            ClientMain.Instance.m_UIMain.ReturnToTown();

            LoadRealization.Instance.UnLoadLevel();

            UnitPopMGR.Instance.ClearUnitPop();

            // Resetting the PVP type to none means no PVP mode stays set once the player is back
            // in town.
            Singleton<LevelDataMgr>.Instance.PVPType = LevelDataMgr.PVPTYPE.PVPST_NONE;

            UISystem.GetUI<WaitUI>().Hide();
        }


        public void SendSeCL_GiveUPGame()
        {
            SeCL_AbandonGame kMsg = new SeCL_AbandonGame();

            NetWork.Instance.SendProtocol(kMsg);
        }

    }
}
