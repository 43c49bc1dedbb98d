/*
 * Keeps the next battle window from the static schedule table and updates its state on each
 * GUpdate. The chosen schedule is cached in m_OccupyScheduleData and replaced once it has
 * finished. Its time text and running flag are also copied to the static szDes and bOn for other
 * code to read.
 */
using UnityEngine;

public class OccupySchedule : UIBase
{
    public static string szDes = string.Empty;
    private UILabel m_TimeLb;
    public static bool bOn = false;
    private bool m_bOpen = false;
    public override void Initialization()
    {
        m_TimeLb = UISystem.FindChild<UILabel>(this.gameObject,"LB_CD");
        GetCurrData();
    }

    #region 攻城战开启结束处理
    private OccupyScheduleData m_OccupyScheduleData;

    /// <summary>
    /// Picks the first row whose iStartWeekDay is at or after today's DayOfWeek value (Sunday 0 to
    /// Saturday 6) and whose window has not finished. On Wednesday (3), with rows for days 2, 4 and
    /// 6, day 2 is skipped and day 4 is taken unless it is over, in which case day 6 is taken. If
    /// no row fits, row 0 is used.
    /// </summary>
    public void GetCurrData()
    {
        System.DateTime now = TimeManager.Now;
        int iCount = Logic.StaticData.kOccupyscheduleInfo.GetSize();
        int currWeek = (int)now.DayOfWeek;
        if (currWeek == 0)
        {
            currWeek = 7;
        }
        for (int i = 0; i < iCount; i++)
        {
            Table.Occupyschedule scheduleInfo = Logic.StaticData.kOccupyscheduleInfo.At(i);
            if (scheduleInfo == null)
            {
                continue;
            }
            if ((int)now.DayOfWeek <= scheduleInfo.iStartWeekDay)
            {
                OccupyScheduleData kOccupyScheduleData = new OccupyScheduleData();

                kOccupyScheduleData.Init(scheduleInfo.iStartHour, scheduleInfo.iDuration, scheduleInfo.iStartWeekDay);
                if (kOccupyScheduleData.bFinishOccupy())
                {
                    continue;
                }
                m_OccupyScheduleData = kOccupyScheduleData;
                break;

            }

        }
        if (m_OccupyScheduleData == null)
        {
            Table.Occupyschedule scheduleInfo = Logic.StaticData.kOccupyscheduleInfo.At(0);
            OccupyScheduleData kOccupyScheduleData = new OccupyScheduleData();
            kOccupyScheduleData.Init(scheduleInfo.iStartHour, scheduleInfo.iDuration, scheduleInfo.iStartWeekDay);
            m_OccupyScheduleData = kOccupyScheduleData;
        }
    }

    public void GUpdate()
    {
        if (m_OccupyScheduleData == null || m_OccupyScheduleData.bFinishOccupy())
        {
            // Clearing the field first matters: GetCurrData falls back to row 0 only when it is
            // null, so otherwise a finished schedule would be kept.
            m_OccupyScheduleData = null;
            GetCurrData();
        }

        szDes = m_OccupyScheduleData.GetTime();
        if (m_OccupyScheduleData.bOnOccupy())
        {
            bOn = true;
            m_TimeLb.text = szDes;    
            m_TimeLb.gameObject.SetActive(true);
        }
        else
        {
            bOn = false;
            // The label is hidden while no battle is on and shown again when one starts.
            m_TimeLb.gameObject.SetActive(false);
        }
    }
    #endregion

}
