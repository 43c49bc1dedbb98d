/*
 * Holds plain data for the daily task list. RewardInfo pairs a reward amount with the sprite name
 * of its icon, and DailyTaskData carries one task's table settings together with its progress and
 * state. DailyInfo reads both: it builds one RewardInfo per reward type from a DailyTaskData and
 * hides any reward whose count is zero.
 */
using UnityEngine;
using Logic;
public class RewardInfo
{
    public int m_iCount;
    public string m_szName;
    /// <summary>
    /// Both parameters are optional, so new RewardInfo() gives a zero count and a null sprite name.
    /// </summary>
    public RewardInfo(int iCount =0, string szName =null)
    {
        m_iCount = iCount;
        m_szName = szName;
    }
}
/// <summary>
/// 每日信息的数据
/// </summary>
public class DailyTaskData
{
    public ushort iType;                                                            //每日任务类型
    public ushort uID;                                                              //任务id
    public int iTriggerCount;                                                       //完成这项任务的目标数
    public int iFinishCount;                                                        //当前完成任务的次数
    public int iRewardGold;                                                         //任务完成时发的金币数量
    public int iRewardDiamond;                                                      //任务完成时发的钻石数量
    public int iRewardExp;                                                          //任务完成时发的经验数量
    public int iRewardPower;                                                        //任务完成时发的体力数量
    public int iNeedLevel;                                                          //等级到达多少开启任务
    public int iNeedMaxLevel;                                                       //等级到达多少关闭任务
    /// <summary>
    /// Starts at 1 and is sent along with the daily reward claim.
    /// </summary>
    public ushort iIndex = 1;                                                       //多次任务时使用
    public string sIcon = string.Empty;                                             //每日任务图标
    public string sDailyTitle = string.Empty;                                       //任务名
    public string sDailyDes = string.Empty;                                         //每日任务的详细描述
    /// <summary>
    /// Link target that DailyInfo checks with TownUI and then dispatches as an event.
    /// </summary>
    public string sLink = string.Empty;                                             
    /// <summary>
    /// New tasks start UNCOMPLETE, so their row shows the go-finish button until the state changes.
    /// </summary>
    public DailyState iDailyTaskState = DailyState.UNCOMPLETE;                      //任务完成的状态
}
