/*
 * A polling countdown on wall-clock time. The deadline is DateTime.Now plus the interval; it is
 * set at construction and again by Reset, and IsPassed and LeftTime compare the current time
 * against it. Setting Interval does not move the deadline until Reset is called. The isValid flag
 * is only stored and read; the timing code never checks it.
 */
using System;
/**
 * 游戏内简易计时器
 * */
public class GameTimer
{
    /** 间隔 */
    private double m_fInterval;
    /** 计时到期的时间点 */
    private DateTime m_fPassTime = DateTime.Now;
    /** 记时是否有效 */
    private bool m_bIsValid = true;
    /**
     * 构造，间隔默认为0.0
     * */
    public GameTimer()
    {
        // m_fInterval is still 0 here, so the deadline is the moment of construction and IsPassed
        // is true at once.
        m_fPassTime = DateTime.Now.AddSeconds(m_fInterval);
    }
    /**
     * 设置时间间隔
     * */
    public GameTimer(double fInterval)
    {
        m_fInterval = fInterval;
        m_fPassTime = DateTime.Now.AddSeconds(m_fInterval);
    }
    public GameTimer(double fInterval, bool bIsValid)
    {
        m_bIsValid = bIsValid;
        m_fInterval = fInterval;
        m_fPassTime = DateTime.Now.AddSeconds(m_fInterval);
    }
    /**
     * 是否经过间隔的时间
     * */
    public bool IsPassed()
    {
        return DateTime.Now >= m_fPassTime;
    }
    /**
     * 重置时间状态
     * */
    public void Reset()
    {
        m_fPassTime = DateTime.Now.AddSeconds(m_fInterval);
    }
    /**
     * get/set 计时间隔
     * */
    public double Interval
    {
        get { return m_fInterval; }
        set { m_fInterval = value; }
    }
    public double LeftTime
    {
        get
        {
            // Once the deadline has passed, this returns 0 instead of a negative value.
            if (m_fPassTime <= DateTime.Now)
                return 0.0;
            return (float)(m_fPassTime - DateTime.Now).TotalSeconds;
        }
    }

    public bool isValid
    {
        get { return m_bIsValid; }
        set { m_bIsValid = value; }
    }

    public override string ToString()
    {
        return "interval:" + m_fInterval + " passtime:" + m_fPassTime + " currtime:" + UnityEngine.Time.realtimeSinceStartup + " lefttime:" + LeftTime;
    }
}
