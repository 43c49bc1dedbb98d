/*
 * Drives the science button on the battle HUD: clicking it opens the ScienceSetting window, and
 * during a cooldown it shows a shrinking fill and the seconds left. The state and cooldown bounds
 * are static, so every instance shares them and each Init resets them. Breath must be called
 * repeatedly to advance the display.
 */
using System;
using UnityEngine;
using Logic;
public class GameScience : MonoBehaviour
{
    public enum ScienceState
    {
        Enum_Normal,
        Enum_InCD,
    }

    public static ScienceState m_State = ScienceState.Enum_Normal;

    private UISprite m_SpCD;
    private UILabel m_TimeLabel;
    private UIButton m_BgBtn;
    /// <summary>
    /// Start and end of the cooldown, in the whole-second unit Breath derives from the logic game
    /// time.
    /// </summary>
    public static int m_CDStartTime = 0;
    public static int m_CurrentCDTime = 0;

    public void Init()
    {
        m_State = ScienceState.Enum_Normal;
        m_CDStartTime = 0;
        m_CurrentCDTime = 0;
        m_SpCD = UISystem.FindChild<UISprite>(gameObject, "ScienceBg/SpCD");
        m_SpCD.fillAmount = 0.0f;
        m_TimeLabel = UISystem.FindChild<UILabel>(gameObject, "ScienceBg/Time");
        m_TimeLabel.text = string.Empty;
        m_BgBtn = UISystem.FindChild<UIButton>(gameObject, "ScienceBg");
        UIEventListener.Get(m_BgBtn.gameObject).onClick = OnClickShowScienceUI;
    }

    public void SetEnable(bool bEnable)
    {
        if (null != m_BgBtn)
        {
            if (bEnable)
            {
                m_BgBtn.SetState(UIButtonColor.State.Normal, true);
                m_BgBtn.collider.enabled = true;
            }
            else
            {
                m_BgBtn.SetState(UIButtonColor.State.Disabled, true);
                m_BgBtn.collider.enabled = false;
            }
        }
    }

    private void SetNumLabel()
    {
    }

    private void OnClickShowScienceUI(GameObject go)
    {
        // Returns early if the window is already shown, so repeated clicks open only one.
        if (UISystem.IsUIExist<ScienceSetting>())
        {
            return;
        }

        UISystem.ShowUI<ScienceSetting>();
    }

    public void Breath()
    {
        if (m_State == ScienceState.Enum_InCD)
        {
            // Game time is divided by 1000 into the cooldown's second unit. For example, start 10,
            // end 40 and game time 25000 give fill 1 - 15/30 = 0.5 and label 15. Once the current
            // second passes the end, the fill and label clear and the state returns to Normal.
            Int32 iCurSecond = BeMain.KLogicMain.IGameTime / 1000;
            if (iCurSecond <= m_CurrentCDTime)
            {
                if (null != m_SpCD)
                {
                    m_SpCD.fillAmount = 1.0f - ((float)(iCurSecond - m_CDStartTime) / (float)(m_CurrentCDTime - m_CDStartTime));
                }
                m_TimeLabel.text = (m_CurrentCDTime - iCurSecond).ToString();
            }
            else
            {
                m_SpCD.fillAmount = 0.0f;
                m_State = ScienceState.Enum_Normal;
                m_TimeLabel.text = string.Empty;
            }
        }
    }
}
