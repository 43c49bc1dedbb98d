/*
 * Schedules timed events and runs the ones that are due. Each EventBase subclass sets its next
 * fire time in CalcNextTime, and EventProcessor keeps all events in one list sorted by that time
 * through CompareTo. Add computes the time and then re-sorts. Breath, called repeatedly, takes
 * every event whose time is at or before TimeManager.Now and calls Excute. It then recomputes the
 * time of each LOOP event and puts it back, so only ONCE events leave the schedule for good.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// timer的基类
/// </summary>
abstract class EventBase : IComparable<EventBase>
{
    public enum LoopType
    {
        ONCE,
        LOOP
    }

    /// <summary>
    /// The loop type is not set here, so it keeps its default, ONCE, the first enum member.
    /// </summary>
    public EventBase()
    {
    }


    public EventBase(LoopType lt)
    {
        m_eLoopType = lt;
    }

    public DateTime IntendTime
    {
        get { return m_IntendTime; }
    }

    public LoopType eLoopType
    {
        get { return m_eLoopType; }
    }

    /// <summary>
    /// Orders events by IntendTime, so List.Sort puts the earliest first; Breath relies on index 0
    /// being the next event due.
    /// </summary>
    public int CompareTo(EventBase other)
    {
        return m_IntendTime.CompareTo(other.IntendTime);
    }

    public abstract void CalcNextTime();
    public abstract void Excute();

    /// <summary>
    /// Set by a subclass's CalcNextTime, or once by the DateTimeEvent constructor.
    /// </summary>
    protected DateTime m_IntendTime;
    LoopType m_eLoopType;
}

/// <summary>
/// 间隔时间timer，一定时间后触发计时器
/// </summary>
class IntervalEvent : EventBase
{
    /// <summary>
    /// Chains to the parameterless base constructor, so this event is ONCE.
    /// </summary>
    public IntervalEvent(double interval)
    {
        m_fInterval = interval;
    }

    public IntervalEvent(double interval, LoopType lt) : base(lt)
    {
        m_fInterval = interval;
    }

    public override void CalcNextTime()
    {
        // Counted from the moment CalcNextTime runs, not from the previous intended time. For
        // example, with an interval of 5 and a 10:00:05 event handled at 10:00:07, the next time
        // is 10:00:12.
        m_IntendTime = TimeManager.Now.AddSeconds(m_fInterval);
    }

    public override void Excute()
    {
    }

    double m_fInterval;
}

/// <summary>
/// 周重置timer，每周几几点几分，触发计时器
/// </summary>
class DayOfWeekRstEvent : EventBase
{
    public DayOfWeekRstEvent(int nWeek, int nHourOfDay, int nMinute, LoopType lt) : base(lt)
    {
        m_nWeek = nWeek;
        m_nHourOfDay = nHourOfDay;
        m_nMinute = nMinute;
    }

    public override void CalcNextTime()
    {
        m_IntendTime = TimerUtil.DayOfWeekRst_CalcNextTime(m_nWeek, m_nHourOfDay, m_nMinute, TimeManager.Now);
    }

    public override void Excute()
    {
    }

    int m_nWeek;
    int m_nHourOfDay;
    int m_nMinute;
}

/// <summary>
/// 天重置timer，每天几点几分，触发计时器
/// </summary>
class HourOfDayRstEvent : EventBase
{
    public HourOfDayRstEvent(int nHourOfDay, int nMinute, LoopType lt) : base(lt)
    {
        m_nHourOfDay = nHourOfDay;
        m_nMinute = nMinute;
    }

    public override void CalcNextTime()
    {
        m_IntendTime = TimerUtil.HourOfDayRst_CalcNextTime(m_nHourOfDay, m_nMinute, TimeManager.Now);
    }

    public override void Excute()
    {
    }

    int m_nHourOfDay;
    int m_nMinute;
}


/// <summary>
/// 特定时间timer
/// </summary>
class DateTimeEvent : EventBase
{
    /// <summary>
    /// CalcNextTime is empty, so Add keeps dt unchanged; a dt already in the past fires on the next
    /// Breath.
    /// </summary>
    public DateTimeEvent(DateTime dt) : base(LoopType.ONCE)
    {
        m_IntendTime = dt;
    }

    public override void CalcNextTime()
    {
    }

    public override void Excute()
    {
    }
}

/// <summary>
/// 特定时间Timer执行器
/// 用于每帧从列表中取出到时的timer，并执行
/// </summary>
class EventProcessor
{

    List<EventBase> m_Events = new List<EventBase>();
    /// <summary>
    /// Holds LOOP events between removal and reinsertion, so the while loop in Breath never sees
    /// them again in the same pass. With an interval of 0, an event put back at once would stay due
    /// and loop forever.
    /// </summary>
    List<EventBase> m_TmpList = new List<EventBase>();

    public EventProcessor()
    {
    }

    /// <summary>
    /// 添加Timer，保证m_Event随时按照时间排序
    /// </summary>
    public void Add(EventBase ev)
    {
        // The time must be computed before Sort, because Sort orders by it.
        ev.CalcNextTime();
        m_Events.Add(ev);

        m_Events.Sort();
    }

    /// <summary>
    /// trigger timer event
    /// </summary>
    public void Breath()
    {
        DateTime dtNow = TimeManager.Now;

        // Because the list is sorted, the first event that is not yet due ends the scan.
        while (m_Events.Count > 0 && m_Events[0].IntendTime <= dtNow)
        {
            EventBase ev = m_Events[0];
            ev.Excute();

            m_Events.RemoveAt(0);

            if (ev.eLoopType == EventBase.LoopType.LOOP)
            {
                m_TmpList.Add(ev);
            }
        }

        if (m_TmpList.Count != 0)
        {
            foreach (EventBase e in m_TmpList)
            {
                e.CalcNextTime();
                m_Events.Add(e);
            }

            // A single sort after all reinsertions restores the order.
            m_Events.Sort();

            m_TmpList.Clear();
        }
    }
}
