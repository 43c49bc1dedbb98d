/// <summary>
/// Values for PlayerDateUI.MoveHead: the town shows the settings button, the other screens hide it.
/// </summary>
public static class TargetUI
{
    public const int TARGET_CAMP = 0;
    public const int TARGET_TOWN = 1;
}
