/*
 * Reacts to the app being paused and resumed: it stores the pause flag on ClientMain and resets
 * LuckDrawMgr's OnBuy flag. On pause it shows the stop screen during an unfinished, non-PvP game
 * once the guide demo is done, and it schedules local notifications. On resume and at startup it
 * clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic;

public class ApplicationPause : MonoBehaviour
{
    void Awake()
    {
        LocalNotificationPush.Instance.ClearNotification();
    }

    void OnApplicationFocus(bool focusStatus)
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        Client.LuckDrawMgr.Instance.OnBuy = false;
        Singleton<ClientMain>.Instance.BAppcationPause = pauseStatus;
        Log.Debug("OnApplicationPause " + pauseStatus + " " + Singleton<ClientMain>.Instance.EGameState);

        if(!pauseStatus)
        {
            if (Singleton<CharacterDataMgr>.Instance.GetRandCode() != 0 && Application.internetReachability == NetworkReachability.NotReachable)
            {
            }
        }
        else if(UIMain.Instance.EUIState == UIMain.UIState.US_GAME && !Singleton<ClientMain>.Instance.m_mLogic.BGameOver && GuideManager.Instance.IsGuideDemoFinish()
            && Singleton<ClientMain>.Instance.EGameState != GameState.GS_PVP)
        {
            FighterView.Instance.ShowStopUI();
        }

        if(!pauseStatus)
        {
            LocalNotificationPush.Instance.ClearNotification();
        }
        else
        {
            LocalNotificationPush.Instance.SetNotification();
        }
    }
}
