/*
 * Reads an XML table of UnitRelease rows and groups them by uMapID, with each group keyed by the
 * packed uUnlockUnitID. Load puts every row in the list and the first row per pair in the map.
 * Get(uMapID) returns a whole group and Get(uMapID, uUnlockUnitID) a single row, both null when
 * not found.
 */
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Table {
    public class UnitRelease {
        /// <summary>
        /// Parsed as decimal uint, while uUnlockUnitID is packed from bytes.
        /// </summary>
        public uint  uMapID;
        public int   uUnlockUnitID;
    }

    public class UnitReleaseConfig {
        private List<UnitRelease>             m_kDatas    = new List<UnitRelease>();
        private Dictionary<uint, Dictionary<int, UnitRelease>>  m_kMapDatas = new Dictionary<uint, Dictionary<int, UnitRelease>>();

        public UnitReleaseConfig(){
        }

        public string GetXmlName(){
            return "Unit_Release";
        }

        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList) {
                UnitRelease kData = new UnitRelease();
                kData.uMapID   = xe.Attributes["uMapID"]   == null ? 0 : uint.Parse(xe.Attributes["uMapID"].Value);
                // A four-byte UTF-8 value packs big-endian ("ABCD" → 0x41424344); any other
                // length, including a missing attribute, gives 0.
                byte[] FieldBytes1 = xe.Attributes["uUnlockUnitID"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uUnlockUnitID"].Value);
                if (FieldBytes1.Length == 4)
                {
                    kData.uUnlockUnitID = (((int)FieldBytes1[0]) << 24 | ((int)FieldBytes1[1]) << 16 | ((int)FieldBytes1[2]) << 8 | ((int)FieldBytes1[3]));
                }
				else
				{
					kData.uUnlockUnitID = 0;
				}
                m_kDatas.Add(kData);
                
                if (!m_kMapDatas.ContainsKey(kData.uMapID))
                {
                    m_kMapDatas[kData.uMapID] = new Dictionary<int, UnitRelease>();
                }
                // A repeated map/unit pair keeps the first row; the duplicate remains reachable
                // only through At.
                if (!m_kMapDatas[kData.uMapID].ContainsKey(kData.uUnlockUnitID))
                {
                    m_kMapDatas[kData.uMapID][kData.uUnlockUnitID] = kData;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the stored inner dictionary, not a copy.
        /// </summary>
        public Dictionary<int, UnitRelease> Get(uint uMapID)
        {
            Dictionary<uint, Dictionary<int, UnitRelease>> _temp1 = m_kMapDatas;
            Dictionary<int, UnitRelease> value = null;
            if (!_temp1.TryGetValue(uMapID, out value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Returns null when the map ID or the unit key is missing.
        /// </summary>
        public UnitRelease Get(uint uMapID, int uUnlockUnitID)
        {
            Dictionary<uint, Dictionary<int, UnitRelease>> _temp1 = m_kMapDatas;
            Dictionary<int, UnitRelease> value = null;
            if (!_temp1.TryGetValue(uMapID, out value))
            {
                return null;
            }
            UnitRelease value1 = null;
            if (!value.TryGetValue(uUnlockUnitID, out value1))
            {
                return null;
            }
            return value1;
        }
        
        public UnitRelease At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
