/*
 * Queues system notices by increasing index starting at 1 and shows them one at a time on the
 * marquee. AddSystemNotice stores each message with a play time worked out from its length.
 * UpdateNotice is called repeatedly and switches on the timer's isValid flag: when the flag is set
 * it starts the notice at m_ShowIdex, and once the interval has passed it removes that notice and
 * moves on to the next index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SystemNoticeDataMgr : Singleton<SystemNoticeDataMgr>
{
    int m_index;
    bool bIsShowing;
    public bool BIsShowing
    {
        get { return bIsShowing; }
    }
    float m_NoticeBGHalfLength = 380f;
    int m_Speed = 500; //速率
    float m_Dealy = 3f;
    private Dictionary<int, string> m_SystemNoticeData = new Dictionary<int, string>();
    private Dictionary<int, float> m_NoticeNeedTime = new Dictionary<int, float>(); //每条公告的总共需要播放的时间
    public float NoticeBGHalfLength
    {
        get { return m_NoticeBGHalfLength; }
    }

    int m_ShowIdex = 1;
    // 计时
    private GameTimer m_Timer = new GameTimer();

    #region 公告的队列

    public void UpdateNotice()
    {
        if (m_SystemNoticeData.Count <= 0)
            return;
        if (m_Timer.isValid == true)
        {
            m_Timer.isValid = false;
            // Example: a 20-character notice stores (380 + 20) / 500 × 2 + 3 = 4.6 s, so the
            // interval is 4.6 × 2 + 3 = 12.2 s. The lookup needs an entry at m_ShowIdex, which
            // holds while notices are added and shown in index order.
            m_Timer.Interval = m_NoticeNeedTime[m_ShowIdex]*2+ m_Dealy;
            m_Timer.Reset();
            ShowSystemNoticeMsg();
            bIsShowing = true;
        }
        else if (m_Timer.IsPassed())
        {
            m_Timer.isValid = true;
            RemoveShowNotice();
            m_ShowIdex += 1;
            bIsShowing = false;
        }
    }
    #endregion

    void ShowSystemNoticeMsg()
    {
        if (UISystem.IsUIExist<UINoticeMarquee>())
            UISystem.GetUI<UINoticeMarquee>().SetMsgVisiable(m_SystemNoticeData[m_ShowIdex], m_NoticeNeedTime[m_ShowIdex], m_Dealy);
    }

    public void AddSystemNotice(string msg)
    {
        // The index is bumped before the check, so keys continue from the last value used.
        m_index += 1;
        if (m_SystemNoticeData.ContainsKey(m_index))
        {
            Log.Warning("AddSystemNotice  Index重复"+ m_index);
            return;
        }
        float actualTime = (m_NoticeBGHalfLength + msg.Length) / m_Speed;  //实际需要时间
        m_NoticeNeedTime.Add(m_index, actualTime*2+ m_Dealy);
        m_SystemNoticeData.Add(m_index, msg);
    }
    public void RemoveShowNotice()
    {
        if (m_SystemNoticeData.ContainsKey(m_ShowIdex))
        {
            m_SystemNoticeData.Remove(m_ShowIdex);
            m_NoticeNeedTime.Remove(m_ShowIdex);
        }
    }
    public void ClearData()
    {
        m_SystemNoticeData.Clear();
        m_NoticeNeedTime.Clear();
        m_ShowIdex = 1;
        // Both counters go back to their starting values, so numbering and display restart from
        // index 1.
        m_index = 0;
        bIsShowing = false;
    }
}
