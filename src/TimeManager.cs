/*
 * Keeps a client clock aligned with the server and converts between DateTime values, formatted
 * strings and whole-second counts since the Unix epoch. SetServerTime stores the
 * server-minus-local offset in s_ServerTime. Now, UtcNow, FixByServerTime, GetNowTimeString and
 * the members built on Now add that offset, which stays zero until SetServerTime is called.
 * Conversions from second counts start from s_PrivateTime, the epoch already moved into local
 * time.
 */
using System;
using UnityEngine;

public class TimeManager
{
    // 服务器时间与本地时间的差值
    private static System.TimeSpan s_ServerTime;

    //时间转换用的内部临时变量
    private static readonly DateTime s_PrivateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));

    // 校正服务器时间
    public static void SetServerTime(int t)
    {
        // Offset example: if the server count lands 30 seconds after the local clock, s_ServerTime
        // becomes +30 s and Now reads 30 s ahead of DateTime.Now.
        DateTime date = TimeManager.s_PrivateTime.AddSeconds((double)t);
        TimeManager.s_ServerTime = date.Subtract(DateTime.Now);
    }

    // 构造时间
    public static DateTime CreateDateTime(int nSecond)
    {
        DateTime date = TimeManager.s_PrivateTime.AddSeconds((double)nSecond);
        return date.ToLocalTime();
    }

    // 转到 HH:mm:ss
    public static string CoventToHms(int nSecond)
    {
        // Example: 3725 gives 1 hour, (3725-3600)/60 = 2 minutes and 125 % 60 = 5 seconds, so
        // "01:02:05". Hours are not wrapped at 24, so 90000 gives "25:00:00".
        int hour = nSecond / 3600;
        int minit = (nSecond - hour * 3600) / 60;
        int second = (nSecond - hour * 3600) % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minit, second);
    }

    // 当前与服务器对齐后的时间
    public static DateTime Now
    {
        get
        {
            DateTime date = DateTime.Now;
            date = date.Add(TimeManager.s_ServerTime);
            return date;
        }
    }
    // 比较两个时间字符串
    public static int Compare(string t1, string t2)
    {
        // DateTime.Parse throws FormatException on text it cannot read. The result is negative,
        // zero or positive as t1 is earlier than, equal to or later than t2.
        DateTime date = DateTime.Parse(t1);
        DateTime date2 = DateTime.Parse(t2);
        return DateTime.Compare(date, date2);
    }
    // 本月有多少天
    public static int DaysInThisMonth
    {
        get
        {
            DateTime now = TimeManager.Now;
            return DateTime.DaysInMonth(now.Year, TimeManager.Now.Month);
        }
    }
    // 由任意的一个时间产生一个与当前同步的时间
    public static DateTime FixByServerTime(DateTime t)
    {
        DateTime first = t.Add(TimeManager.s_ServerTime);
        return first;
    }

    // 标准时区的时间
    public static DateTime UtcNow
    {
        get
        {
            DateTime date = DateTime.UtcNow;
            date = date.Add(TimeManager.s_ServerTime);
            return date;
        }
    }

    // 当前标准时区的UTC时间 转 ANSI时间
    public static int GetANSITime()
    {
        return TimeManager.ConvertToANSITime(TimeManager.UtcNow);
    }

    // 任意一个时间 转 ANSI时间
    public static int ConvertToANSITime(DateTime dt)
    {
        // Both sides go to UTC before subtracting, so the count does not depend on the local time
        // zone. The int cast truncates the fractional part.
        return (int)dt.ToUniversalTime().Subtract(TimeManager.s_PrivateTime.ToUniversalTime()).TotalSeconds;
    }

    // 根据时间戳(秒)，获得客户端的本地时间
    public static string GetTimeString(int nTime)
    {
        return TimeManager.GetLoaclTime(nTime).ToString("yyyy-MM-dd HH:mm:ss");
    }
    public static string GetTimeStringWithoutHour(int nTime)
    {
        return TimeManager.GetLoaclTime(nTime).ToString("yyyy-MM-dd");
    }
    public static DateTime GetLoaclTime(int nTime)
    {
        DateTime date = TimeManager.s_PrivateTime.AddSeconds((double)nTime);
        date = date.ToLocalTime();
        return date;
    }
    // 获得当前时间yyyy-MM-dd HH:mm:ss
    public static string GetNowTimeString()
    {
        DateTime date = DateTime.Now;
        date = date.Add(TimeManager.s_ServerTime);
        return date.ToString("yyyy-MM-dd HH:mm:ss");
    }
    // 打印日志当前时间MM-dd HH:mm:ss
    public static string GetLogTimeString()
    {
        // Log stamps use the raw local clock, without the server offset.
        return DateTime.Now.ToString("[MM-dd HH:mm:ss]");
    }
    // 获得当前时间HH:mm:ss
    public static string GetNowTimeStringHMS()
    {
        return DateTime.Now.ToString("HH:mm:ss");
    }

    // 当天0点
    public static DateTime ZeroHourOfToday
    {
        get
        {
            DateTime now = TimeManager.Now;
            return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        }
    }
    //距离1970年的秒数和天数
    public static double NowSecs
    {
        get
        {
            // The int cast drops fractional seconds before the value is widened back to double.
            return (double)((int)TimeManager.Now.Subtract(s_PrivateTime).TotalSeconds);
        }
    }

    public static int NowDays
    {
        get
        {
            return (int)TimeManager.Now.Subtract(s_PrivateTime).TotalDays;
        }
    }
}
