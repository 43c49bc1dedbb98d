/*
 * A wait overlay that tracks the wait reasons still pending. OpenWait adds a reason, ignoring
 * duplicates, shows the panel and sets the label from the newest reason. CloseWait removes one
 * reason and hides the panel only when none remain. While reasons are pending, Update adds up
 * frame time. After m_fMaxWaitTime it adds WAIT_FAILED, which stops the count and shows a return
 * button; clicking it asks UIMain to re-login and clears every reason.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class WaitUI : UIBase
{
    public enum WaitType
	{
        WAIT_NONE,
        WAIT_PVESTART,//开始pve
        WAIT_PVPEND,
        WAIT_PVEEND,
        WAIT_PVPWAIT,
        WAIT_FAILED,
        WAIT_LOADUI,
        WAIT_LOGIN,
        WAIT_RELOGIN,
	}

    /// <summary>
    /// Order matters: after a close, the last remaining entry becomes m_lastWaitType.
    /// </summary>
    List<WaitType> ltWaitType = new List<WaitType>();
    /// <summary>
    /// Timeout in seconds. Each OpenWait replaces it, so the latest call's value applies to all
    /// pending reasons.
    /// </summary>
    float m_fMaxWaitTime = 60.0f;

    UILabel m_Text_lb;
    UIButton m_Return_btn;

    WaitType m_lastWaitType = WaitType.WAIT_NONE;
    /// <summary>
    /// Seconds since the last OpenWait; reset when the list empties or a timeout is recorded.
    /// </summary>
    float m_fDeleTime = 0.0f;

    static public string GetUIName_Impl()
    {
        return "Widgets/WaitUI";
    }

    public override void FirstInit(params System.Object[] arg)
    {
        m_bDestroy = false;
        Initialization();
    }
    protected override void Init()
    {
        base.Init();
        m_Text_lb   = FindChild<UILabel>("lb_Message");
        m_Return_btn = FindChild<UIButton>("Btn_Return");

        // The return button stays hidden until WAIT_FAILED is pending.
        m_Return_btn.gameObject.SetActive(false);
        UIEventListener.Get(m_Return_btn.gameObject).onClick = OnClickReturn;
    }
    public override void Initialization()
    {
        Init();
    }

    void OnClickReturn(GameObject go)
    {
        UIMain.Instance.ReLogin();
        CloseWait_Unknow();
    }

    public void CloseWait(WaitType wType)
    {
        // Closing an absent type only logs a warning; the empty check below still runs, so it
        // hides the panel when nothing is pending.
        if (!ltWaitType.Contains(wType))
        {
            Log.Warning(" Wait Type is not equal " + wType + " " + m_lastWaitType);
        }
        else if (ltWaitType.Contains(wType))
        {
            ltWaitType.Remove(wType);
        }

        if (ltWaitType.Count == 0)
        {
            m_fDeleTime = 0.0f;
            Hide();
            m_lastWaitType = WaitType.WAIT_NONE;
        }
        else
        {
            // The newest remaining reason becomes current, but the label text is only updated by
            // SetText.
            m_lastWaitType = ltWaitType[ltWaitType.Count - 1];
        }
    }

    /// <summary>
    /// Unlike ClearWatiUIState, this leaves m_lastWaitType unchanged.
    /// </summary>
    public void CloseWait_Unknow()
    {
        Log.Debug("Close Unknow Wait Type");
        for(int i=0;i<ltWaitType.Count;i++)
        {
            Log.Warning("type is :" + ltWaitType[i]);
        }
        ltWaitType.Clear();
        m_fDeleTime = 0.0f;
        Hide();
    }

    public void ClearWatiUIState()
    {
        ltWaitType.Clear();
        m_lastWaitType = WaitType.WAIT_NONE;
        m_fDeleTime = 0.0f;
        Hide();
    }

    public void OpenWait(WaitType wType, float fMaxWaitTime = 60.0f)
    {
        Log.Debug("Open Wait Type is " + wType);
        if (ltWaitType.Contains(wType))
        {
            //当前等待UI中存在了WaitType类型,不能重复添加.
            Log.Warning(" Wait Type is readly in list " + wType);
            return;
        }
        ltWaitType.Add(wType);
        m_fMaxWaitTime = fMaxWaitTime;
        m_fDeleTime = 0.0f;
        m_lastWaitType = wType;

        // Set on every open, so the button stays visible while WAIT_FAILED is in the list.
        m_Return_btn.gameObject.SetActive(ltWaitType.Contains(WaitType.WAIT_FAILED));
        Show();
        SetText();
    }

    public void SetText()
    {
        if (m_lastWaitType == WaitType.WAIT_LOGIN)
        {
            m_Text_lb.text = "连接中...";
        }
        else if (m_lastWaitType == WaitType.WAIT_RELOGIN)
        {
            m_Text_lb.text = "重连中...";
        }
        else if (m_lastWaitType == WaitType.WAIT_PVPWAIT)
        {
            m_Text_lb.text = "等待其他玩家...";
        }
        else
        {
            m_Text_lb.text = "加载中...";
        }
    }

    public bool ContainsWaitType(WaitType type)
    {
        if (ltWaitType.Contains(type))
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        // Once WAIT_FAILED is in the list, the count stops, and closing the other reasons leaves
        // the panel up because the list is not empty.
        if (ltWaitType.Contains(WaitType.WAIT_FAILED) || ltWaitType.Count == 0)
        {
            return;
        }

        m_fDeleTime += Time.deltaTime;
        if (m_fDeleTime > m_fMaxWaitTime)
        {
            // Added directly rather than through OpenWait, so m_lastWaitType and the label keep
            // their values.
            ltWaitType.Add(WaitType.WAIT_FAILED);
            m_fDeleTime = 0.0f;
            m_Return_btn.gameObject.SetActive(true);
        }
    }

}
