/*
 * Declares UnitStar, a plain row of public fields with no parsing or lookup logic of its own.
 */
namespace Table {
    /// <summary>
    /// Until something assigns them, the numeric fields hold 0 and sEffectDescribe holds null.
    /// </summary>
    public class UnitStar {
        public int   uID   ;
        public int   iLevel;
        public int   iColor;
        public int   iColorLevel;
        public int   iNeedLevel;
        public int   iNeedGold;
        public uint   uBuffID1;
        public uint   uBuffID2;
        public int    iSkillID;
        public string sEffectDescribe;
        public uint  uUnlockItemID;
        public int   iUnlockItemNum;
        public uint  uUnlockItemID1;
        public int   iUnlockItemNum1;
        public uint  uUnlockItemID2;
        public int   iUnlockItemNum2;
        public uint  uUnlockItemID3;
        public int   iUnlockItemNum3;
    }
}
