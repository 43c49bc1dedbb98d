/// <summary>
/// Has the same four members, in the same order, as AchievementState.
/// </summary>
public enum DailyState
{
    UNACTITIVE,
    UNCOMPLETE,
    COMPLTET,
    HAS_AWARD,
}
