/*
 * Holds one unit upgrade row with four branches. Each branch has a name, a description, a
 * next-level unit id stored as a string, a required level and a gold cost. The row also holds an
 * unlock barrier id and per-level additions to HP, attack, speed and attack frequency.
 */
namespace Table
{
    public struct UnitDefine
    {
        public int uID;
        public uint uUnlockBarrierID;
        public string sName1;//机枪
        public string sDesc1;
        public string sName2;//火箭
        public string sDesc2;
        public string sName3;//炸弹
        public string sDesc3;
        public string sName4;//治疗
        public string sDesc4;
        public string iUnitID1;//下一级机枪
        public int iNeedUnitLv1;
        public string iUnitID2;//下一级火箭
        public int iNeedUnitLv2;
        public string iUnitID3;//下一级炸弹
        public int iNeedUnitLv3;
        public string iUnitID4;//下一机治疗
        public int iNeedUnitLv4;
        public int iHPLevelAdd;
        public int iAtkLevelAdd;
        public int iSpeedLevelAdd;
        public int iAtkFreAdd;
        //下一级机枪升级金币
        public int igoldUnit1;
        //下一级火箭升级金币
        public int igoldUnit2;
        //下一级炸弹升级金币
        public int igoldUnit3;
        //下一级治疗升级金币
        public int igoldUnit4;
    }
}
