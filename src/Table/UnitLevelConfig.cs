/*
 * Reads an XML table into UnitLevel rows and indexes them by uID, then iLevel. uID uses the same
 * four-byte packing as the other tables here, while iLevel is decimal text. Load appends every row
 * to the list and keeps the first row for each (uID, iLevel) pair. Get(uID) returns a unit's level
 * map and Get(uID, iLevel) a single row, each null when a key is missing.
 */
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Table {
    /// <summary>
    /// uID is an int holding packed attribute bytes, not a parsed number.
    /// </summary>
    public class UnitLevel {
        public int   uID;
        public int   iLevel;
        public int   iCostGold;
        public int   iCostDiamond;
        public int   iCostTime;
        public int   iCostItemType;
        public int   iCostItemNum;
        public int   iAttackNum;
        public int   iAttackCD;
        public int   iHp;
    }

    public class UnitLevelConfig {
        private List<UnitLevel>             m_kDatas    = new List<UnitLevel>();
        /// <summary>
        /// uID → iLevel → first row for that pair.
        /// </summary>
        private Dictionary<int, Dictionary<int, UnitLevel>>  m_kMapDatas = new Dictionary<int, Dictionary<int, UnitLevel>>();

        public UnitLevelConfig(){
        }

        public string GetXmlName(){
            return "Unit_Level";
        }

        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList) {
                UnitLevel kData = new UnitLevel();
                // Exactly four UTF-8 bytes are packed big-endian, so "U001" yields 0x55303031.
                // Anything shorter, longer or absent yields 0, and all such rows share the key 0.
                byte[] FieldBytes0 = xe.Attributes["uID"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uID"].Value);
                if (FieldBytes0.Length == 4)
                {
                    kData.uID = (((int)FieldBytes0[0]) << 24 | ((int)FieldBytes0[1]) << 16 | ((int)FieldBytes0[2]) << 8 | ((int)FieldBytes0[3]));
                }
				else
				{
					kData.uID = 0;
				}
                kData.iLevel = xe.Attributes["iLevel"] == null ? 0 : int.Parse(xe.Attributes["iLevel"].Value);
                kData.iCostGold = xe.Attributes["iCostGold"] == null ? 0 : int.Parse(xe.Attributes["iCostGold"].Value);
                kData.iCostDiamond = xe.Attributes["iCostDiamond"] == null ? 0 : int.Parse(xe.Attributes["iCostDiamond"].Value);
                kData.iCostTime = xe.Attributes["iCostTime"] == null ? 0 : int.Parse(xe.Attributes["iCostTime"].Value);
                kData.iCostItemType = xe.Attributes["iCostItemType"] == null ? 0 : int.Parse(xe.Attributes["iCostItemType"].Value);
                kData.iCostItemNum = xe.Attributes["iCostItemNum"] == null ? 0 : int.Parse(xe.Attributes["iCostItemNum"].Value);
                kData.iAttackNum = xe.Attributes["iAttackNum"] == null ? 0 : int.Parse(xe.Attributes["iAttackNum"].Value);
                kData.iAttackCD = xe.Attributes["iAttackCD"] == null ? 0 : int.Parse(xe.Attributes["iAttackCD"].Value);
                kData.iHp = xe.Attributes["iHp"] == null ? 0 : int.Parse(xe.Attributes["iHp"].Value);
                m_kDatas.Add(kData);
                
                // Creates the level map on the first row for each uID; a later row with the same
                // uID and iLevel is kept only in the list.
                if (!m_kMapDatas.ContainsKey(kData.uID))
                {
                    m_kMapDatas[kData.uID] = new Dictionary<int, UnitLevel>();
                }
                if (!m_kMapDatas[kData.uID].ContainsKey(kData.iLevel))
                {
                    m_kMapDatas[kData.uID][kData.iLevel] = kData;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the stored level map itself, so a caller that modifies it changes what Get(uID,
        /// iLevel) finds afterwards.
        /// </summary>
        public Dictionary<int, UnitLevel> Get(int uID)
        {
            Dictionary<int, Dictionary<int, UnitLevel>> _temp1 = m_kMapDatas;
            Dictionary<int, UnitLevel> value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Returns null if either the unit or the level is absent; for example, a unit loaded with
        /// levels 1 and 2 gives null for level 3.
        /// </summary>
        public UnitLevel Get(int uID, int iLevel)
        {
            Dictionary<int, Dictionary<int, UnitLevel>> _temp1 = m_kMapDatas;
            Dictionary<int, UnitLevel> value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            UnitLevel value1 = null;
            if (!value.TryGetValue(iLevel, out value1))
            {
                return null;
            }
            return value1;
        }
        
        /// <summary>
        /// Valid indexes are 0 to GetSize() − 1 in document order.
        /// </summary>
        public UnitLevel At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
