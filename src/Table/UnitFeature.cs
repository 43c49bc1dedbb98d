/*
 * Holds one unit feature row as public fields with no behaviour; each field keeps its type's
 * default, 0 or null, until something assigns it.
 */
namespace Table
{
	using UnityEngine;

	public class UnitFeature
	{
		public int uID;
		public int iIndex;
		public int iLevel;
		public int uFeatureID;
		public int iRank;
		public int iNeedLevel;
		public string acName;
		public string acDesc;
		public int iNeedGold;
		public string sFeatureIcon;
		public uint uUnlockItemID;
		public int uUnlockItemNum;
		public uint uUnlockItemID1;
		public int uUnlockItemNum1;
		public uint uUnlockItemID2;
		public int uUnlockItemNum2;
		public int iGold;
	}
}
