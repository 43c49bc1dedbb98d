/*
 * Holds one Glory row as public fields and has no behavior of its own; until code assigns them,
 * the string fields and uTriggers are null and the numeric fields are zero.
 */
using System.Collections.Generic;

namespace Table
{
    public class Glory
    {
        public ushort uGloryID;
        public short iIndex;
        public string acName;
        public string sTaskIcon;
        public ushort uType;
        public string acDesc;
        public int iNeedLevel;
        public int iTriggerLevel;
        public int iTriggerCnt;
        public uint uBarrierID;
        public int iAwardExp;
        public int iAwardGold;
        public int iDiamond;
        public int iPhysical;
        public string acScript;
        public string acCheckScript;
        public List<uint> uTriggers;
        public string sLink;
        public short bContainLowCnt;
        public int uHeroID;
        public uint uHeroPropID;
        public string acBigDesc;
    };
}
