/*
 * Shows the current command delay as a coloured ping label, visible only in the PvP game state;
 * Breath adds elapsed time and refreshes the label once the total reaches 1000.
 */
using UnityEngine;

public class PvpPing : MonoBehaviour
{
    UILabel m_PingLb;
    int iSpendTime = 0;

    public void Initialization()
    {
        m_PingLb = UISystem.FindChild<UILabel>(gameObject.transform.parent.gameObject, "PingLabel");
        SetPingLb();
        if (Singleton<ClientMain>.Instance.EGameState == GameState.GS_PVP)
        {
            SetVisible(true);
        }
        else
        {
            SetVisible(false);
        }
    }

    public void Breath(int iDeltaTime)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        // The counter restarts at 0 and drops any overshoot; deltas of 400 refresh on the third
        // call.
        iSpendTime += iDeltaTime;
        if (iSpendTime >= 1000)
        {
            iSpendTime = 0;
            SetPingLb();
        }
    }

    public void SetPingLb()
    {
        int iPingValue = Singleton<PVPCmdDelay>.Instance.GetCMDDelay();

        // The bracketed hex prefix sets the NGUI text colour: up to 200 is green, above 1000 red,
        // anything between yellow, so 350 shows yellow.
        if (iPingValue <= 200)
        {
            m_PingLb.text = "[00FF00]Ping:" + iPingValue;
        }
        else if (iPingValue > 1000)
        {
            m_PingLb.text = "[FF0000]Ping:" + iPingValue;
        }
        else
        {
            m_PingLb.text = "[FFFF00]Ping:" + iPingValue;
        }

    }

    public void SetVisible(bool bState)
    {
        gameObject.SetActive(bState);
    }


}
