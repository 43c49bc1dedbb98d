/*
 * Parses an XML table whose root element holds one child element per row, turning each element's
 * attributes into a UnitFeature. Rows are kept twice: in document order in a list, and in a
 * three-level lookup keyed by uID, then iIndex, then iLevel. Load must run before Get, At or
 * GetSize return anything, and each call appends to the same list and map rather than replacing
 * them. The three Get overloads walk that nested map one level deeper each and return null at the
 * first missing key, while At and GetSize expose the flat list.
 */
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Table {
    public class UnitFeatureConfig {
        /// <summary>
        /// Every parsed row in document order, including rows whose key triple repeats one already
        /// stored in the map.
        /// </summary>
        private List<UnitFeature>             m_kDatas    = new List<UnitFeature>();
        /// <summary>
        /// uID → iIndex → iLevel → row; only the first row seen for a given triple is stored here.
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, UnitFeature>>> m_kMapDatas = new Dictionary<int, Dictionary<int, Dictionary<int, UnitFeature>>>();

        public UnitFeatureConfig(){
        }

        public string GetXmlName(){
            return "Unit_Feature";
        }

        /// <summary>
        /// Returns true or throws. LoadXml rejects malformed text, a missing root element makes
        /// SelectSingleNode return null, and int.Parse or uint.Parse throw on non-numeric text.
        /// Every child of root must be an element, because the loop casts each node to XmlElement
        /// and a comment node would fail that cast.
        /// </summary>
        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList) {
                UnitFeature kData = new UnitFeature();
                // uID is not parsed as a number: the attribute's UTF-8 bytes are packed big-endian
                // when there are exactly four of them. "ABCD" gives 0x41424344, the digits "1001"
                // give 0x31303031 rather than 1001, and "12345" or a missing attribute give 0.
                byte[] FieldBytes0 = xe.Attributes["uID"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uID"].Value);
                if (FieldBytes0.Length == 4)
                {
                    // A first byte of 0x80 or more lands in the sign bit, so a value containing
                    // multi-byte UTF-8 characters can produce a negative key.
                    kData.uID = (((int)FieldBytes0[0]) << 24 | ((int)FieldBytes0[1]) << 16 | ((int)FieldBytes0[2]) << 8 | ((int)FieldBytes0[3]));
                }
				else
				{
					kData.uID = 0;
				}
                kData.iIndex = xe.Attributes["iIndex"] == null ? 0 : int.Parse(xe.Attributes["iIndex"].Value);
                kData.iLevel = xe.Attributes["iLevel"] == null ? 0 : int.Parse(xe.Attributes["iLevel"].Value);
                // Same four-byte packing as uID; uFeatureID is not part of any lookup key.
                byte[] FieldBytes3 = xe.Attributes["uFeatureID"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uFeatureID"].Value);
                if (FieldBytes3.Length == 4)
                {
                    kData.uFeatureID = (((int)FieldBytes3[0]) << 24 | ((int)FieldBytes3[1]) << 16 | ((int)FieldBytes3[2]) << 8 | ((int)FieldBytes3[3]));
                }
				else
				{
					kData.uFeatureID = 0;
				}
                kData.iRank = xe.Attributes["iRank"] == null ? 0 : int.Parse(xe.Attributes["iRank"].Value);
                kData.iNeedLevel = xe.Attributes["iNeedLevel"] == null ? 0 : int.Parse(xe.Attributes["iNeedLevel"].Value);
                kData.acName = xe.Attributes["acName"] == null ? string.Empty : xe.Attributes["acName"].Value;
                kData.acDesc = xe.Attributes["acDesc"] == null ? string.Empty : xe.Attributes["acDesc"].Value;
                kData.iNeedGold = xe.Attributes["iNeedGold"] == null ? 0 : int.Parse(xe.Attributes["iNeedGold"].Value);
                kData.sFeatureIcon = xe.Attributes["sFeatureIcon"] == null ? string.Empty : xe.Attributes["sFeatureIcon"].Value;
                // Absent numeric attributes default to 0 and absent strings to string.Empty, so no
                // text field is ever left null.
                kData.uUnlockItemID = xe.Attributes["uUnlockItemID"] == null ? 0 : uint.Parse(xe.Attributes["uUnlockItemID"].Value);
                kData.uUnlockItemNum = xe.Attributes["uUnlockItemNum"] == null ? 0 : int.Parse(xe.Attributes["uUnlockItemNum"].Value);
                kData.uUnlockItemID1 = xe.Attributes["uUnlockItemID1"] == null ? 0 : uint.Parse(xe.Attributes["uUnlockItemID1"].Value);
                kData.uUnlockItemNum1 = xe.Attributes["uUnlockItemNum1"] == null ? 0 : int.Parse(xe.Attributes["uUnlockItemNum1"].Value);
                kData.uUnlockItemID2 = xe.Attributes["uUnlockItemID2"] == null ? 0 : uint.Parse(xe.Attributes["uUnlockItemID2"].Value);
                kData.uUnlockItemNum2 = xe.Attributes["uUnlockItemNum2"] == null ? 0 : int.Parse(xe.Attributes["uUnlockItemNum2"].Value);
                kData.iGold = xe.Attributes["iGold"] == null ? 0 : int.Parse(xe.Attributes["iGold"].Value);
                // The row is added to the list before the map checks, so At can reach duplicates
                // that Get cannot.
                m_kDatas.Add(kData);
                
                // Inner dictionaries are created on the first use of each uID and each iIndex. An
                // existing entry for the full triple is left untouched, so the first row wins.
                if (!m_kMapDatas.ContainsKey(kData.uID))
                {
                    m_kMapDatas[kData.uID] = new Dictionary<int, Dictionary<int, UnitFeature>>();
                }
                if (!m_kMapDatas[kData.uID].ContainsKey(kData.iIndex))
                {
                    m_kMapDatas[kData.uID][kData.iIndex] = new Dictionary<int, UnitFeature>();
                }
                if (!m_kMapDatas[kData.uID][kData.iIndex].ContainsKey(kData.iLevel))
                {
                    m_kMapDatas[kData.uID][kData.iIndex][kData.iLevel] = kData;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the stored iIndex → iLevel map itself, not a copy, so changes the caller makes
        /// affect later lookups; returns null when uID is absent.
        /// </summary>
        public Dictionary<int, Dictionary<int, UnitFeature>> Get(int uID)
        {
            Dictionary<int, Dictionary<int, Dictionary<int, UnitFeature>>> _temp1 = m_kMapDatas;
            Dictionary<int, Dictionary<int, UnitFeature>> value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            return value;
        }
        
        public Dictionary<int, UnitFeature> Get(int uID, int iIndex)
        {
            Dictionary<int, Dictionary<int, Dictionary<int, UnitFeature>>> _temp1 = m_kMapDatas;
            Dictionary<int, Dictionary<int, UnitFeature>> value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            Dictionary<int, UnitFeature> value1 = null;
            if (!value.TryGetValue(iIndex, out value1))
            {
                return null;
            }
            return value1;
        }

        /// <summary>
        /// Example: with a single row (uID 5, iIndex 1, iLevel 2), Get(5, 1, 3) returns null at the
        /// last step and Get(5, 2, 2) returns null at the second.
        /// </summary>
        public UnitFeature Get(int uID, int iIndex, int iLevel)
        {
            Dictionary<int, Dictionary<int, Dictionary<int, UnitFeature>>> _temp1 = m_kMapDatas;
            Dictionary<int, Dictionary<int, UnitFeature>> value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            Dictionary<int, UnitFeature> value1 = null;
            if (!value.TryGetValue(iIndex, out value1))
            {
                return null;
            }
            UnitFeature value2 = null;
            if (!value1.TryGetValue(iLevel, out value2))
            {
                return null;
            }
            return value2;
        }
        
        /// <summary>
        /// index is a position in load order from 0 to GetSize() − 1; the List indexer throws
        /// ArgumentOutOfRangeException outside that range.
        /// </summary>
        public UnitFeature At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
