/*
 * Measures round-trip delay by sending time-query packets 0.2 s apart and averaging how long their
 * replies take. Breath is called each tick. Once testing is enabled, it starts a new test whenever
 * the 15-second test timer passes, and it sends queries while a test runs. OnQueryTime pairs each
 * reply with the sample at the same position. After the last reply, CalculateTimeDelay averages
 * the samples into milliseconds and passes a derived cache package count to GeMain.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;


public class NetWorkTimeDelay : Singleton<NetWorkTimeDelay>
{
    private bool m_isTestingTimeDelay = false;
    /// <summary>
    /// Milliseconds; the 50 used before any test completes gives a cache package count of 15.
    /// </summary>
    private int m_nCurNetDelay = 50;

    private int m_nSendTimes = 0;
    private int m_nReviceTimes = 0;
    private float m_fIntervalTime = 0.2f;
    private int m_nMaxTestTimes = 6;

    private GameTimer m_pingTimer;
    private GameTimer m_testTimer;

    //记录每一次 间隔开始 和 间隔时间
    private class TimeDelayWrap
    {
        public float fStartTime;
        public float fDelayime;
    }

    /// <summary>
    /// Samples are appended in send order and filled in by reply count, so the n-th reply is
    /// charged to the n-th send.
    /// </summary>
    private List<TimeDelayWrap> m_timeDelayWarps = new List<TimeDelayWrap>();

    //降序排序
    private class NetWorkTimeDelaySort : IComparer<TimeDelayWrap>
    {
        public int Compare(TimeDelayWrap x, TimeDelayWrap y)
        {
            if (x.fDelayime > y.fDelayime)
                return -1;

            return 1;
        }
    }

    public NetWorkTimeDelay()
    {
        m_pingTimer = new GameTimer(m_fIntervalTime);
        m_testTimer = new GameTimer(15);
        // Disabled at start, so Breath starts no test until BeginTestTimeDelay enables it; from
        // then on tests repeat.
        m_testTimer.isValid = false;
    }

    public void SendQueryTime()
    {
        Protocol.SeCL_QueryTime protocolData = new Protocol.SeCL_QueryTime();
        NetWork.Instance.SendProtocolImmediate(protocolData);
    }

    public void BeginTestTimeDelay()
    {
        m_isTestingTimeDelay = true;
        m_nSendTimes = 0;
        m_nReviceTimes = 0;
        m_timeDelayWarps.Clear();
        m_pingTimer.Reset();
        m_testTimer.Reset();
        m_testTimer.isValid = true;
    }

    public void OnQueryTime(Protocol.SeLC_QueryTime data)
    {
        if (m_isTestingTimeDelay)
        {
            int i = m_nReviceTimes;
            ++m_nReviceTimes;
            m_timeDelayWarps[i].fDelayime = Time.realtimeSinceStartup - m_timeDelayWarps[i].fStartTime;
            if (m_nReviceTimes == m_nMaxTestTimes)
            {
                CalculateTimeDelay();
                m_isTestingTimeDelay = false;
            }
        }
        else
        {
            return;
        }
    }

    private void CalculateTimeDelay()
    {
        float totalDelayTime = 0.0f;
        for (int i = 0; i < m_timeDelayWarps.Count; ++i)
        {
            totalDelayTime += m_timeDelayWarps[i].fDelayime;
        }
        // Average in seconds times 1000, truncated: six samples totalling 0.36 s give 0.06 s, so
        // 60 ms.
        m_nCurNetDelay = (int)(totalDelayTime / m_timeDelayWarps.Count * 1000);

        GeMain.Instance.SetCachePackageNum(GetCachePackageNum());
        Log.Debug("!!!!!!!!!!!!!!!!!! nCurNetDelay " + m_nCurNetDelay);
    }

    /// <summary>
    /// 返回服务器缓存包数
    /// </summary>
    public int GetCachePackageNum()
    {
        // Integer division: 60 ms gives 10 + 6 = 16, and 59 ms gives 15.
        int curPackageNum = 10 + m_nCurNetDelay / 10;

        return curPackageNum;
    }

    public void Breath()
    {
        if (!m_isTestingTimeDelay)
        {
            if (m_testTimer.isValid && m_testTimer.IsPassed())
            {
                BeginTestTimeDelay();
            }
        }
        if (NetWork.Instance.IsCanSend() && m_isTestingTimeDelay &&
            m_nSendTimes < m_nMaxTestTimes && m_pingTimer.IsPassed())
        {
            ++m_nSendTimes;
            TimeDelayWrap newTD = new TimeDelayWrap();
            newTD.fStartTime = Time.realtimeSinceStartup;
            m_timeDelayWarps.Add(newTD);
            SendQueryTime();

            // Restarting the interval only after a send keeps queries at least 0.2 s apart.
            m_pingTimer.Reset();
        }
    }
}
