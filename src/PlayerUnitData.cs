/// <summary>
/// One unit's level, rank, feature index and next-level start time; the constructor sets all but
/// iFeatureIndex to zero.
/// </summary>
public class PlayerUnitData
{
    public uint uUnitID;
    public int iLevel;
    public uint uNextLevelBeginTime;
    public int iRankLevel;
    public int iFeatureIndex;
    public PlayerUnitData()
    {
        uUnitID = 0;
        iLevel = 0;
        iRankLevel = 0;
        uNextLevelBeginTime = 0;
    }
}
