/*
 * Matchmaking wait screen showing the mode title, the player count and elapsed time, and a
 * three-level ping indicator. FirstInit looks up the widgets, and Breath refreshes the ping
 * indicator when PVPCmdDelay reports a new matching ping. The static bStart flag is shared by all
 * instances: ShowPVPType clears it, and CancelMatching does nothing while it is set.
 */
using UnityEngine;
using Client;
using Protocol;

public class PVPWaitingUI : UIBase 
{
    /// <summary>
    /// Static, so the value is shared across instances and outlives any single screen.
    /// </summary>
    private static bool m_bStart = false;
    public static bool bStart 
    {
        get 
        {
            return m_bStart;
        }
        set 
        {
            m_bStart = value;
        }
    }
    /// <summary>
    /// Not looked up in FirstInit, so it has to be assigned on the component before ShowWaitingTime
    /// runs.
    /// </summary>
    public UILabel WaitingTimeLabel;
    private float fMatchingTime;
    public float FMatchingTime 
    {
        get 
        {
            return fMatchingTime;
        }
        set
        {
            fMatchingTime = value;
        }
    }
    private UILabel m_Title;
    private UIButton m_kClose;
    private UIButton m_Minimize;

    //AP显示
    private UILabel m_Ping1;
    private UILabel m_Ping2;
    private UILabel m_Ping3;
    /// <summary>
    /// Last ping shown. It starts at 0, so a reported ping of 0 triggers no refresh and the labels
    /// keep their initial states.
    /// </summary>
    private int m_iCurPing;

    //匹配人数
    private int iMatchNum = 0;
    public int MatchPlayerNum 
    {
        get 
        {
            return iMatchNum;
        }
        set 
        {
            iMatchNum = value;
        }
    }
    /// <summary>
    /// pvp等待界面
    /// </summary>
    /// <returns></returns>
    public static new string GetUIName_Impl()
    {
        return "PVPUI/PVPWaitingUI";
    }

    public override void FirstInit(params object[] arg)
    {
        m_Title = FindChild<UILabel>("Title");
        m_kClose = FindChild<UIButton>("CancelBtn");
        m_kClose.ButtonSound = "UISound/BigButton";
        m_Minimize = FindChild<UIButton>("Minimize");
        UIEventListener.Get(m_Minimize.gameObject).onClick = MinimizeMatching;
        m_Ping1 = FindChild<UILabel>("Ping1");
        m_Ping2 = FindChild<UILabel>("Ping2");
        m_Ping3 = FindChild<UILabel>("Ping3");
    }

    public override void Breath()
    {
        base.Breath();
        // Refreshes only when the ping changes: all three labels are hidden, then one is shown.
        // For example, 450 is above 300 and at most 600, so Ping2 is shown.
        if (m_iCurPing != Singleton<PVPCmdDelay>.Instance.GetMatchingPing())
        {
            m_Ping1.gameObject.SetActive(false);
            m_Ping2.gameObject.SetActive(false);
            m_Ping3.gameObject.SetActive(false);

            m_iCurPing = Singleton<PVPCmdDelay>.Instance.GetMatchingPing();
            if (m_iCurPing <= 300)
            {
                m_Ping1.gameObject.SetActive(true);
            }
            else if (m_iCurPing <= 600)
            {
                m_Ping2.gameObject.SetActive(true);
            }
            else
            {
                m_Ping3.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 取消匹配按钮
    /// </summary>
    public void CancelMatching() 
    {
        // While bStart is set, cancelling is ignored.
        if (m_bStart)
        {
            return;
        }
        // The captain cancels the whole match request, while other members only withdraw their
        // ready state.
        if (Singleton<PVPMatchUIDataMgr>.Instance.IsTeamCaptain())
        {
            NetSend.Instance.SendCancelMatching();
        }
        else 
        {
            Singleton<Protocol.PVPMatchNetWork>.Instance.SendTeamReadyCancel();
        }
        m_bStart = false;
    }

    private void MinimizeMatching(GameObject go) 
    {
        this.gameObject.SetActive(false);
    }
    //匹配显示人数和时间
    public void ShowWaitingTime(int iMatchNum = 0, int iMin = 0, int iSec = 0) 
    {
        // Minutes and seconds are padded to two digits by printing the tens and units separately,
        // so 5 minutes 7 seconds shows 05 : 07.
        WaitingTimeLabel.text = "当前人数： " + iMatchNum + "\n时间：" + (iMin / 10).ToString() + (iMin % 10).ToString() + " : " + (iSec / 10).ToString() + (iSec % 10).ToString();
    }

    /// <summary>
    /// 哪种类型的PvP
    /// </summary>
    public void ShowPVPType() 
    {
        bStart = false;
        // Only the 1V1 and 3V3 modes, normal or NOBAL, set the title; any other type leaves it
        // unchanged.
        if (Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_1V1 || Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.NOBAL_PVPST_1V1)
        {
            string kPvpType = "1V1正在努力寻找对手...";
            m_Title.text = kPvpType;
        }
        else if (Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.PVPST_3V3 || Singleton<LevelDataMgr>.Instance.PVPType == LevelDataMgr.PVPTYPE.NOBAL_PVPST_3V3)
        {
            string kPvpType = "3V3正在努力寻找对手...";
            m_Title.text = kPvpType;
        }
    }
}
