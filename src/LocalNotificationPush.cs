/*
 * Schedules local notifications through HGLocalNotification. Instance returns one shared, lazily
 * created object. SetNotification queues a batch: a reminder two days ahead at hour 8, nine more
 * every three days, two daily reminders at table-defined hours for seven days, and a draw reminder
 * if LuckTime was set. Each accepted notification takes the next m_NotificationCount as its id.
 * ClearNotification resets the counter to 0, so ids start again at 1.
 */
using System;
using UnityEngine;

/// <summary>
/// 本地推送通知
/// </summary>
public class LocalNotificationPush
{
    int m_PlayerLoginTime;
    int m_NotificationCount;
    int m_LuckFinishTime;
    bool m_LoginSuccessPushNotification;
    static LocalNotificationPush m_LocalNotificationPush;
    DateTime m_LuckTime = default(DateTime);
    /// <summary>
    /// Never assigned, so it stays default(DateTime) and acts as the "not set" value that
    /// m_LuckTime is compared with.
    /// </summary>
    DateTime m_dataTime = default(DateTime);

    public LocalNotificationPush()
    {
    }

    public DateTime LuckTime
    {
        get { return m_LuckTime; }
        set { m_LuckTime = value; }
    }

    public bool LoginSuccessPushNotification
    {
        get { return m_LoginSuccessPushNotification; }
        set { m_LoginSuccessPushNotification = value; }
    }

    public int PlayerLoginTime
    {
        get { return m_PlayerLoginTime; }
        set { m_PlayerLoginTime = value; }
    }

    public static LocalNotificationPush Instance
    {
        get
        {
            if (m_LocalNotificationPush == null)
            {
                m_LocalNotificationPush = new LocalNotificationPush();
            }
            return m_LocalNotificationPush;
        }
    }

    public void ClearNotification()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only the iPhone branch calls HGLocalNotification.Init; on other platforms only the
            // counter is reset.
            HGLocalNotification.Init();
        }
        m_NotificationCount = 0;
    }

    public void SetNotification()
    {
        OneDayNotLoginNotification();
        ThreeDaysNotLoginNotification();
        GetPowerNotification();
        SetLuckDrawNotification();
    }

    void SetLuckDrawNotification()
    {
        // Skipped while LuckTime still holds its default value.
        if (m_LuckTime != m_dataTime)
        {
            NotificationPush(m_LuckTime, "钻石扭蛋好了，快来抽大奖吧！", false);
        }
    }

    void OneDayNotLoginNotification()
    {
        NotificationPush(2, 8, "魔王正在摧毁玩具世界，快来帮忙吧！", false);
    }

    void ThreeDaysNotLoginNotification()
    {
        // For i from 0 to 8 this gives days 4, 7, 10 … 28, each at hour 8.
        for (int i = 0; i < 9; i++)
        {
            NotificationPush(4 + i * 3, 8, "魔王正在摧毁玩具世界，快来帮忙吧！", false);
        }
    }

    /// <summary>
    /// The argument is the number of seconds left. For example, 3725 splits into 1 h, 2 min, 5 s. A
    /// value of 0 returns early, leaving m_LuckTime unchanged and scheduling nothing.
    /// </summary>
    public void LuckDrawNotification(int LuckFinishTime)
    {
        m_LuckFinishTime = LuckFinishTime;
        if (m_LuckFinishTime == 0)
        {
            return;
        }
        int nHour = m_LuckFinishTime / 3600;
        int nMinute = m_LuckFinishTime % 3600 / 60;
        int nSecond = m_LuckFinishTime % 3600 % 60;
        TimeSpan ts = new TimeSpan(nHour, nMinute, nSecond);
        m_LuckTime = DateTime.Now.Add(ts);
        // m_LuckTime is written to the persisted user data before the notification is queued.
        Singleton<PersistenceDataMgr>.Instance.WriteUserData(WriteDateType.WDT_LuckTime);
        SetLuckDrawNotification();
    }

    void GetPowerNotification()
    {
        // If the global table is missing or empty, no energy reminders are scheduled.
        if (Logic.StaticData.KGlobalTableInfo == null || Logic.StaticData.KGlobalTableInfo.GetSize() == 0)
        {
            return;
        }
        int nPowerTime1 = Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime1A;
        int nPowerTime2 = Logic.StaticData.KGlobalTableInfo.At(0).iPowerChickenTime2A;
        // i = 0 means today, so the hour check in NotificationPush drops today's hours that have
        // already passed.
        for (int i = 0; i < 7; i++)
        {
            NotificationPush(i, nPowerTime1, "到时间补充体力了，快来吧！", false);
            NotificationPush(i, nPowerTime2, "到时间补充体力了，快来吧！", false);
        }
    }

    void NotificationPush(DateTime newDate, string PushMessage, bool bRepeatDay = false)
    {
        // A past date is dropped before the counter is incremented, so it does not use up an id.
        if (newDate < DateTime.Now)
        {
            Log.Debug("扭蛋完成时间小于当前时间");
            return;
        }
        m_NotificationCount++;
        // On iPhone the title argument is empty; other platforms pass a fixed title string.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            HGLocalNotification.Notification(m_NotificationCount, newDate, string.Empty, PushMessage, bRepeatDay, string.Empty, string.Empty);
        }
        else
        {
            HGLocalNotification.Notification(m_NotificationCount, newDate, "玩具联盟2之新纪元", PushMessage, bRepeatDay, string.Empty, string.Empty);
        }
    }

    public void NotificationPush(int Delayday, int PushHour, string PushMessage, bool bRepeatDay = false)
    {
        int nYear = DateTime.Now.Year;
        int nMonth = DateTime.Now.Month;
        int nDay = DateTime.Now.Day;
        int nHour = DateTime.Now.Hour;
        if (Delayday < 0)
        {
            Log.Debug("推送延时时期不能小于0天 ");
            return;
        }
        // Only today's pushes are checked against the clock, and only by whole hours. At 8:10 a
        // PushHour of 8 is rejected; at 7:59 it is accepted.
        if (Delayday == 0 && PushHour <= nHour)
        {
            Log.Debug("推送时间必须大于现在时间");
            return;
        }
        m_NotificationCount++;
        // The minute is fixed at 0, and the days are added afterwards, so month and year rollover
        // come from AddDays. A PushHour outside 0–23 makes this constructor throw
        // ArgumentOutOfRangeException.
        DateTime pushDate = new DateTime(nYear, nMonth, nDay, PushHour, 0, 0);
        pushDate = pushDate.AddDays(Delayday);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            HGLocalNotification.Notification(m_NotificationCount, pushDate, string.Empty, PushMessage, bRepeatDay, string.Empty, string.Empty);
        }
        else
        {
            HGLocalNotification.Notification(m_NotificationCount, pushDate, "玩具联盟2之新纪元", PushMessage, bRepeatDay, string.Empty, string.Empty);
        }
    }
}
