/*
 * Tracks kill streaks and flashes a matching banner sprite. ResetUI counts a kill and, when no
 * streak is running, starts a once-per-second counter. On its ninth tick KillSpreeCounter picks a
 * banner from the kill count and ends the streak. ShowKillPanel hides any visible banner and
 * starts a 0.1 second repeating fade for the chosen sprite. Init must collect the child sprites
 * first.
 */
using UnityEngine;

public class KillRewardUI : MonoBehaviour {

    private UISprite[] m_KillSpreeList;
    private UISprite showSprite;
    private int skillPnaleTimer;
    public bool m_continueKillFlag;
    private int m_killSpreeTimerCounter;
    private int m_killSpreeEnemyCounter;

	public void Init () 
    {
        m_KillSpreeList = this.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < m_KillSpreeList.Length; i++)
        {
            m_KillSpreeList[i].enabled = false;
        }
	}
	
    public void ShowKillPanel(int SpriteNum)
    {
        for (int i = 0; i < m_KillSpreeList.Length; i++)
        {
            if (m_KillSpreeList[i].enabled)
            {
                m_KillSpreeList[i].enabled = false;
                CancelInvoke("ShowKillPanelOnScreem");
            }
        }
        // SpriteNum indexes the child sprites gathered in Init; the streak code passes 1, 2 or 3.
        showSprite = m_KillSpreeList[SpriteNum];
        showSprite.enabled = false;
        skillPnaleTimer = 0;
        showSprite.color = new Color(1, 1, 1, 1);
        InvokeRepeating("ShowKillPanelOnScreem", 0, 0.1f);
    }


    private void ShowKillPanelOnScreem()
    {
        showSprite.enabled = true;
        // At 0.1 seconds per tick, the sprite stays solid for about 2 seconds. From tick 21 it
        // moves 18% closer to clear each tick, and on tick 35 it is hidden and the repeat stops.
        skillPnaleTimer++;
        if (skillPnaleTimer > 20)
        {
            showSprite.color = Color.Lerp(showSprite.color, Color.clear, 0.18f);
        }
        if (skillPnaleTimer > 34)
        {
            showSprite.enabled = false;
            CancelInvoke("ShowKillPanelOnScreem");
        }
    }

    
    public void ResetUI()
    {
        // Only the first kill of a streak starts the counter; every later kill just adds to the
        // count.
        if (!m_continueKillFlag)
        {
            m_continueKillFlag = true;
            m_killSpreeTimerCounter = 0;
            m_killSpreeEnemyCounter = 0;
            InvokeRepeating("KillSpreeCounter", 0, 1);
        }
        m_killSpreeEnemyCounter++;
    }
    private void KillSpreeCounter()
    {
        m_killSpreeTimerCounter++;
        // The first call runs at once, so the ninth call, about 8 seconds in, closes the streak.
        if (m_killSpreeTimerCounter > 8)
        {
            // With 3 to 4 kills, sprite 1 is shown; with 6 to 8 kills, sprite 2; with 10 or more
            // kills, sprite 3.
            if (m_killSpreeEnemyCounter >= 3 && m_killSpreeEnemyCounter < 5)
            {
                ShowKillPanel(1);
                Log.Debug("COOL " + m_killSpreeEnemyCounter);
            }
            else
                if (m_killSpreeEnemyCounter >= 6 && m_killSpreeEnemyCounter < 9)
                {
                    ShowKillPanel(2);
                    Log.Debug("GOOD " + m_killSpreeEnemyCounter);
                }
                else
                    if (m_killSpreeEnemyCounter >= 10)
                    {
                        ShowKillPanel(3);
                        Log.Debug("GOOD " + m_killSpreeEnemyCounter);
                    }
            // Clearing the flag lets the next ResetUI start a new streak from zero.
            m_continueKillFlag = false;
            CancelInvoke("KillSpreeCounter");
        }
    }
}
