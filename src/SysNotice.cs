/// <summary>
/// Prompt table (Promot) ids of the notices the code names instead of numbering.
/// </summary>
public static class SysNotice
{
    /// <summary>Two buttons: confirm quitting the game, or stay.</summary>
    public const int OK_OR_NO = 1;
    /// <summary>One button: the server picked is the one already in use.</summary>
    public const int SAME_IP = 2;
}
