/*
 * Drives the switch from matchmaking into a PVP battle. ChangeUIToPVPLoading starts the game once,
 * and a frame later it closes the PVP wait, sets game and UI state and hides the loading screen.
 * OnLoadEnd then tells the server that loading is done and reopens the wait until the battle
 * syncs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 处理pvp loading流程
/// </summary>
class PVPLoading
{
    bool bChangeMap = false;

    static PVPLoading kLoading = null;
	public static PVPLoading Instance
    {
		get
        {
            if (kLoading == null)
		    {
			  kLoading = new PVPLoading();
		    }
		    return kLoading;
	    }	
    }

    public void ChangeUIToPVPLoading()
    {
        // bChangeMap blocks repeated starts until OnLoadEnd clears it.
        if (bChangeMap)
            return;
        bChangeMap = true;
        ClientMain.Instance.StartGame();

        Main.Instance.StartCoroutine(WaitGamUIStart());
    }

    IEnumerator WaitGamUIStart() 
    {
        yield return null;
        UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_PVPWAIT);
        ClientMain.Instance.EGameState = GameState.GS_PVP;
        UISystem.GetUI<LoadingUI>().SetLogoVisible(false);
        UISystem.GetUI<LoadingUI>().Hide();
        UIMain.Instance.EUIState = UIMain.UIState.US_GAME;
    }

    // 资源加载完成，发个消息给后台，pvp需要同步战斗。
    public void OnLoadEnd()
    {
        bChangeMap = false;
        NetSend.Instance.SendPvpLoadOk();

        UISystem.GetUI<WaitUI>().OpenWait(WaitUI.WaitType.WAIT_PVPWAIT, 100.0f);
    }
}
