/// <summary>
/// Hero kinds start at 1, so default(HeroType), which is 0, matches no named member.
/// </summary>
public enum HeroType
{

    HT_Shield = 1,
    HT_Export = 2,
    HT_HELP   = 3
}
