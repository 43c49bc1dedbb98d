/*
 * Popup for claiming stamina in two daily time windows read from the global table. Show asks the
 * server for the current claim info, blurs the background and redraws the button from the static
 * m_LastState. The claim button sends a request only in state 1. Because m_LastState is static,
 * every instance reads the same value, and UpdateStateInfo must be called again after it changes
 * to refresh the button.
 */
using UnityEngine;
using Logic;

public class EatChickenUI : UIBase
{
    private UIButton m_CloseBtn;
    private UIButton m_GoEatBtn;
    /// <summary>
    /// Per-instance copy of the last drawn state. It starts at 0 like m_LastState, so a popup
    /// opened in state 0 is never redrawn and keeps the prefab's label and colours.
    /// </summary>
    public int m_PreState = 0;
    private UILabel m_TitleLabel;
    private GameObject m_MaskingBg;

    public static int m_LastState = 0;  //0 时间没到     1未吃     2 已经吃

    public static string GetUIName_Impl()
    {
        return "TownUI/GetStrength";
    }

    public override void FirstInit(params object[] arg)
    {
        Init();
    }

    public override void Show()
    {
        NetSend.Instance.SendQueryEatLaunchInfo();
        ShowBlur();
        base.Show();
        UpdateStateInfo();
    }

    protected override void Init()
    {
        m_CloseBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "ClolseBtn");
        m_CloseBtn.ButtonSound = "UISound/Close";
        UIEventListener.Get(m_CloseBtn.gameObject).onClick = this.CloseUI;
        m_MaskingBg = FindChild("MaskingBg");
        UIEventListener.Get(m_MaskingBg.gameObject).onClick = this.CloseUI;
        m_GoEatBtn = UISystem.FindChildInGameObject<UIButton>(this.gameObject, "ChongzhiBtn");
        UIEventListener.Get(m_GoEatBtn.gameObject).onClick = this.GoEat;
        m_TitleLabel = FindChild<UILabel>("TitleLabel");

        SetLabel();
    }

    private void SetLabel()
    {
        // Builds the title from row 0 of the global table using NGUI colour tags. With windows
        // 12-14 and 18-20 and an amount of 50, it reads
        // 每日[ffff00]12-14[-]点和[ffff00]18-20[-]点可吃鸡补充体力[80ff40]50[-]点.
        m_TitleLabel.text = "每日[ffff00]"+Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime1A 
                    + "-" + Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime1B 
                    + "[-]点和[ffff00]" + Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime2A 
                    + "-" + Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime2B 
                    + "[-]点可吃鸡补充体力[80ff40]" + Logic.StaticData.KGlobalTableInfo.At(0).iPowercomplementary+"[-]点";
    }

    private void CloseUI(GameObject go)
    {
        UISystem.DestroyUI<EatChickenUI>();
    }

    private void GoEat(GameObject go)
    {
        // State 2 falls through with no action, and the button is also disabled in that state.
        if(m_LastState == 0)
        {
            TextTip.Instance.ShowTextTips("还没开饭呢！");
        }
        else if(m_LastState == 1)
        {
            NetSend.Instance.SendEatLaunch();
        }
    }

    public void UpdateStateInfo()
    {
        if(m_PreState == m_LastState)
        {
            return;
        }
        m_PreState = m_LastState;
        if(m_LastState == 0)
        {
            m_GoEatBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "补充体力";
        }
        else if(m_LastState == 1)
        {
            m_GoEatBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "补充体力";
        }
        else if(m_LastState == 2)
        {
            m_GoEatBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "已补充";
            // The claimed-amount toast shows only when this popup's drawn state changes to 2.
            TextTip.Instance.ShowTextTips("已补充" + Logic.StaticData.KGlobalTableInfo.At(0).iPowercomplementary);
        }



        // Disabling the button alone keeps its last colour, so all three state colours are copied
        // from disabledColor to make it look greyed. The else branch restores plain white.
        if(m_LastState == 2)
        {
            m_GoEatBtn.enabled = false;
            m_GoEatBtn.defaultColor = m_GoEatBtn.pressed = m_GoEatBtn.hover = m_GoEatBtn.disabledColor;
        }
        else
        {
            m_GoEatBtn.enabled = true;
            m_GoEatBtn.defaultColor = m_GoEatBtn.pressed = m_GoEatBtn.hover = new Color(1, 1, 1);
        }
    }
}
