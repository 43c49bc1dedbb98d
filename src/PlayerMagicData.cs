/// <summary>
/// One spell ID and its level, starting at ID 0 and level 1; UpdateMagicData rejects ID 0.
/// </summary>
public class PlayerMagicData {
    public uint uMagicID;
    public int iLevel;
    public PlayerMagicData() {
        uMagicID = 0;
        iLevel = 1;
    }
}
