/// <summary>
/// Address choices are 0 to 4; IP_Count lands on 5, which equals the number of entries before it.
/// </summary>
public enum IPLIST
{
    IP_TEST = 0,
    IP_PAD,
    IP_PRIVAVIA,
    IP_IXRENIA,
    IP_External,
    IP_Count
}
