/*
 * Fills a 3v3 player panel made of two scroll lists and a name label. Init finds and initializes
 * them and must run first. SetLeftPlayerInfo and SetRightPlayerInfo load player indices 0 and 1,
 * or 3 and 4, into the two lists. SetPlayerState shows the given player's name and starts both
 * lists' tween for that player's ID.
 */
using UnityEngine;

public class Player3V3Info : MonoBehaviour
{
    const int s_PlayerNum = 3;

    private PvpScrollUI m_FirstScroll = null;
    private PvpScrollUI m_SecondScroll = null;
    private UILabel m_NameLabel = null;

    public void Init()
    {
        m_FirstScroll = UISystem.FindChild<PvpScrollUI>(gameObject, "ScrollRoot0/Player_Scroll0");
        m_SecondScroll = UISystem.FindChild<PvpScrollUI>(gameObject, "ScrollRoot1/Player_Scroll1");
        m_NameLabel = UISystem.FindChild<UILabel>(gameObject, "PlayerName");
        m_NameLabel.text = string.Empty;
        if (m_FirstScroll != null)
        {
            m_FirstScroll.Init();
        }
        if (m_SecondScroll != null)
        {
            m_SecondScroll.Init();
        }
    }

    public void SetLeftPlayerInfo()
    {
        if (m_FirstScroll == null)
        {
            return;
        }
        m_FirstScroll.SetFirstPlayerInfo(0);
        m_SecondScroll.SetSecondPlayerInfo(1);
    }

    public void SetRightPlayerInfo()
    {
        if (m_FirstScroll == null)
        {
            return;
        }
        m_FirstScroll.SetSecondPlayerInfo(3);
        m_SecondScroll.SetSecondPlayerInfo(4);
    }

    // 玩家死亡或者复活等情况用来更新玩家信息
    public void SetPlayerState(int index)
    {
        // The index resolves both the displayed name and the player ID passed to the tweens.
        m_NameLabel.text = Singleton<PvpDataMgr>.Instance.GetPlayerNameByIndex(index);
        if (m_FirstScroll != null)
        {
            m_FirstScroll.SetTweenStart(Singleton<PvpDataMgr>.Instance.GetPlayerID(index));
        }
        if (m_SecondScroll != null)
        {
            m_SecondScroll.SetTweenStart(Singleton<PvpDataMgr>.Instance.GetPlayerID(index));
        }
    }
}
