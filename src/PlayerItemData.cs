/// <summary>
/// One item stack identified by GUID and item ID, with a count that starts at 1.
/// </summary>
public class PlayerItemData
{
    public ulong uItemGUID;
    public uint uItemID;
    public int iCount;

    public PlayerItemData()
    {
        uItemGUID = 0;
        uItemID = 0;
        iCount = 1;
    }
}
