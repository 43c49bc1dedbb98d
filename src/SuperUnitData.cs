/// <summary>
/// One super unit ID and its level, both zero until set.
/// </summary>
public class SuperUnitData
{
    public uint uUintID;
    public int iLevel;
    public SuperUnitData()
    {
        uUintID = 0;
        iLevel = 0;
    }
}
