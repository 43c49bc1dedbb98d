/*
 * Static helpers that compute the next reset time of a repeating schedule from a given current
 * time: every N seconds, daily at an hour and minute, weekly on a weekday, or monthly on a date.
 * Each strips part of the current time to get a base, adds the offset to the target, and adds one
 * full cycle when the target is not strictly later. The EventBase subclasses call the daily and
 * weekly versions with TimeManager.Now. UnixTime holds the 1970 epoch.
 */
using System;

/// <summary>
/// 时间操作工具
/// </summary>
static class TimerUtil
{
    // unix时间起始值
    static public DateTime UnixTime = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// 计算下一次时间间隔循环时间
    /// </summary>
    /// <param name="nRstCycle">循环最小周期（单位：秒）</param>
    /// <returns></returns>
    static public DateTime SecdRst_CalcNextTime(int nRstCycle, DateTime now)
    {
        // The remainder is the number of seconds since the last cycle boundary, counted from
        // midnight. Example: now 10:00:07 and a cycle of 60 gives 36007 % 60 = 7, so the result is
        // 10:01:07 − 7 s = 10:01:00. A cycle of 0 throws DivideByZeroException.
        TimeSpan nowTtimeSpan = new TimeSpan(0, 0, (now.Hour * 3600 + now.Minute * 60 + now.Second) % nRstCycle);

        // Uses the now argument for the base time.
        return now.AddSeconds(nRstCycle) - nowTtimeSpan;
    }

    /// <summary>
    /// 计算下一次按每日几点循环时间
    /// </summary>
    /// <param name="nHourOfDay">循环在一天的几点执行(24小时制) onchange2014/10/9 13点00分修改为：nHourOfDay=13,nMinute=0</param>
    /// <param name="nMinute">分钟数 onchange2014/10/9 13点00分修改为：nHourOfDay=13,nMinute=0</param>
    /// <param name="CurrTime">当前时间</param>
    /// <returns></returns>
    static public DateTime HourOfDayRst_CalcNextTime(int nHourOfDay, int nMinute, DateTime CurrTime)
    {
        TimeSpan CurrTimeOfDay = new TimeSpan(CurrTime.Hour, CurrTime.Minute, CurrTime.Second);
        // Milliseconds are not subtracted, so the result keeps the same sub-second part as
        // CurrTime.
        DateTime CurrDayOfBegin = CurrTime - CurrTimeOfDay;

        TimeSpan RstTimeOfDay = new TimeSpan(nHourOfDay, nMinute, 0);

        TimeSpan ts = RstTimeOfDay;

        // An exact match counts as passed. At 13:00:30, a 13:00 target moves to 13:00 the next
        // day.
        if (RstTimeOfDay <= CurrTimeOfDay)
            ts = ts.Add(new TimeSpan(24, 0, 0));

        DateTime ret = CurrDayOfBegin + ts;
        return ret;
    }

    /// <summary>
    /// 计算每周几点循环时间
    /// </summary>
    /// <param name="nDayOfWeek">周几（周日到周六 依次为 0~6）</param>
    /// <param name="nHourOfDay">几点（24小时制）nMinute=0</param>
    /// <param name="CurrTime">当前时间</param>
    /// <returns></returns>
    static public DateTime DayOfWeekRst_CalcNextTime(int nDayOfWeek, int nHourOfDay,int nMinute, DateTime CurrTime)
    {
        // Only the seconds are dropped, so the rest of the calculation works in whole minutes.
        DateTime CurrDay = CurrTime - new TimeSpan(0, 0, CurrTime.Second);

        int nDayMinute = nHourOfDay * 60 + nMinute - CurrDay.Hour * 60 - CurrDay.Minute;

        int nWeekDay = nDayOfWeek - (int)CurrDay.DayOfWeek;

        int nMinutes = 0;
        // Example: target Monday (1) at 9:00 and now Wednesday (3) at 10:30. Then nWeekDay is −2
        // and nDayMinute is −90, so −90 + 5·1440 = 7110 minutes, which lands on the next Monday at
        // 9:00.
        if (nWeekDay < 0 || nWeekDay == 0 && nDayMinute <= 0)
        {
            nMinutes = nDayMinute + (7 + nWeekDay) * 24 * 60;
        }
        else
        {
            nMinutes = nDayMinute + nWeekDay * 24 * 60;
        }

        return CurrDay.AddMinutes(nMinutes);
    }

    /// <summary>
    /// 计算每月几号几点循环时间
    /// </summary>
    /// <param name="nDayOfMonth">几号（[1,28]）</param>
    /// <param name="nHourOfDay">几点（24小时制）</param>
    /// <param name="CurrTime">当前时间</param>
    /// <returns></returns>
    static public DateTime DayOfMonthRst_CalcNextTime(int nDayOfMonth, int nHourOfDay, DateTime CurrTime)
    {
        // Days are limited to 1–28 so that the target date exists in every month.
        Log.Assert(nDayOfMonth >= 1 && !(nDayOfMonth > 28), "nDayOfMonth no in [1,28]");

        DateTime CurrHour = CurrTime - new TimeSpan(0, CurrTime.Minute, CurrTime.Second);

        int nDaysInMonth = DateTime.DaysInMonth(CurrHour.Year, CurrHour.Month);

        int nDayHour = nHourOfDay - CurrHour.Hour;

        int nMonthDay = nDayOfMonth - CurrHour.Day;

        int nHours = 0;
        // Example: target day 5 at hour 0 and now Jan 20 at 15:xx. Then nMonthDay is −15 and
        // nDayHour is −15, so −15 + (31 − 15)·24 = 369 hours, giving Feb 5 00:00. The current
        // month's length is added, not the next month's.
        if (nMonthDay < 0 || nMonthDay == 0 && nDayHour <= 0)
        {
            nHours = nDayHour + (nDaysInMonth + nMonthDay) * 24;
        }
        else
        {
            nHours = nDayHour + nMonthDay * 24;
        }

        return CurrHour.AddHours(nHours);
    }
}
