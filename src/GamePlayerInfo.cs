/*
 * Shows one player's entry in a player list, with a name label on this object plus child icon,
 * marker and state label. Initialization must run before any setter, since every setter uses the
 * components it finds.
 */
using UnityEngine;
using Logic;

public class GamePlayerInfo : MonoBehaviour
{
    private UILabel m_Name_lb;
    private UILabel m_State_lb;
    private UISprite m_Icon;
    private GameObject m_Point_go;

    /// <summary>
    /// The name label is the component on this object itself; the others are children found by
    /// name.
    /// </summary>
    public void Initialization()
    {
        m_Name_lb = GetComponent<UILabel>();
        m_Icon = UISystem.FindChildInGameObject<UISprite>(gameObject, "Sp_ICon");
        m_Point_go = UISystem.FindChildInGameObject(gameObject, "Sp_Point");
        m_State_lb = UISystem.FindChildInGameObject<UILabel>(gameObject, "Sp_State");
    }

    public void SetName(string sName, int iIndex)
    {
        m_Name_lb.text = sName;
        // The local player's name is white and every other player's is black.
        if (iIndex == GeMain.Instance.iPvPLocalIndex)
        {
            m_Name_lb.color = GameDefine.COLOR_WHITE;
        }
        else
        {
            m_Name_lb.color = GameDefine.COLOR_BLACK;
        }
    }

    public void SetIcon(string sIcon)
    {
        m_Icon.spriteName = sIcon;
    }

    public void SetPointVisible(bool bShow)
    {
        m_Point_go.SetActive(bShow);
    }

    /// <summary>
    /// Clears the state text for the three known states; any other value leaves the display
    /// unchanged.
    /// </summary>
    public void SetPlayerState(PlayerState pState)
    {
        if (pState == PlayerState.PS_NONE)
        {
            m_Point_go.SetActive(false);
            m_State_lb.text = string.Empty;
            m_Name_lb.effectStyle = UILabel.Effect.None;
        } 
        else if (pState == PlayerState.PS_CURRENT)
        {
            // Only the current player gets the marker and a red outline on the name.
            m_Point_go.SetActive(true);
            m_State_lb.text = string.Empty;
            m_Name_lb.effectStyle = UILabel.Effect.Outline;
            m_Name_lb.effectColor = GameDefine.COLOR_RED;
        }
        else if (pState == PlayerState.PS_NEXT)
        {
            m_Point_go.SetActive(false);
            m_State_lb.text = string.Empty;
            m_Name_lb.effectStyle = UILabel.Effect.None;
        }
    }
}
