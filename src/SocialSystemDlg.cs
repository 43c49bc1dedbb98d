/// <summary>
/// Prompt table (Promot) ids of the social and guide tips.
/// </summary>
public static class SocialSystemDlg
{
    public enum SocialTipType
    {
        /// <summary>One button: the barracks guide is done, its close leads into the second learning map.</summary>
        SocialTip_BarrackLevel = 3,
    }
}
