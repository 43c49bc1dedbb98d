using UnityEngine;

/// <summary>
/// Implicit values 0 to 3 in declared order; DailyState keeps the same order.
/// </summary>
public enum AchievementState
{
    UNACTITIVE,       //未激活状态
    UNCOMPLETE,       //未完成状态
    COMPLTET,         //已经完成状态
    HAS_AWARD,        //已经领取奖励状态
}
