/// <summary>
/// Map kinds numbered 0 to 4 in declaration order, Map_Pvp through Map_WorldBoss.
/// </summary>
public enum EnumMapType
{
    Map_Pvp = 0,
    Map_Advance,
    Map_Normal,
    Map_Expedition,
    Map_WorldBoss
}
