/*
 * Parses the RandLib XML table and serves its rows by load position or by the key pair uID and
 * iIndex. Load turns each child element of the root element into one Randlib, appends it to a flat
 * list and files it in a nested dictionary. Get, At and GetSize only read those two collections,
 * so Load must run first.
 */
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace Table
{
    /// <summary>
    /// 解析抽奖表数据
    /// 对应Table/RandLib.xml
    /// </summary>
    public class RandlibConfig
    {
        /// <summary>
        /// All rows in document order, duplicates included, so GetSize can exceed the number of
        /// distinct keys.
        /// </summary>
        List<Randlib> m_kDatas = new List<Randlib>();
        /// <summary>
        /// Maps uID to iIndex to row; the first row seen for a pair wins, and later duplicates
        /// exist only in m_kDatas.
        /// </summary>
        Dictionary<uint, Dictionary<int, Randlib>> m_kMapDatas = new Dictionary<uint, Dictionary<int, Randlib>>();

        public RandlibConfig() { }
        public string GetXmlName()
        {
            return "RandLib";
        }

        /// <summary>
        /// Appends to the existing collections on every call. Returns true, or throws on malformed
        /// XML, a missing root element, a non-element child, or an unparsable number.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Randlib data = new Randlib();
                data.uID = element.Attributes["uID"] == null ? (uint)0 : uint.Parse(element.Attributes["uID"].Value);
                data.iIndex = element.Attributes["iIndex"] == null ? 0 : int.Parse(element.Attributes["iIndex"].Value);
                data.uType = element.Attributes["uType"] == null ? (ushort)0 : ushort.Parse(element.Attributes["uType"].Value);
                data.uAwardType = element.Attributes["uAwardType"] == null ? (ushort)0 : ushort.Parse(element.Attributes["uAwardType"].Value);
                // This is not a numeric parse: exactly four UTF-8 bytes are packed big-endian into
                // an int, e.g. "1001" gives 0x31303031 = 825241649. Any other length, or a missing
                // attribute, gives 0.
                byte[] uHeroIDbytes = element.Attributes["uHeroID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uHeroID"].Value);
                if (uHeroIDbytes.Length == 4)
                {
                    data.uHeroID = ((((0|(int)uHeroIDbytes[0])<<24)|(((int)uHeroIDbytes[1])<<16)|(((int)uHeroIDbytes[2])<<8)|((int)uHeroIDbytes[3])));
                }
                else
                {
                    data.uHeroID = 0;
                }
                // Same packing as uHeroID; a first byte of 0x80 or more sets the sign bit and
                // yields a negative value.
                byte[] uUnitIDbytes = element.Attributes["uUnitID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["uUnitID"].Value);
                if (uUnitIDbytes.Length == 4)
                {
                    data.uUnitID = ((((0|(int)uUnitIDbytes[0])<<24)|(((int)uUnitIDbytes[1])<<16)|(((int)uUnitIDbytes[2])<<8)|((int)uUnitIDbytes[3])));
                }
                else
                {
                    data.uUnitID = 0;
                }
                data.uItemID = element.Attributes["uItemID"] == null ? 0 : int.Parse(element.Attributes["uItemID"].Value);
                data.iItemCount = element.Attributes["iItemCount"] == null ? 0 : int.Parse(element.Attributes["iItemCount"].Value);
                data.iProbability = element.Attributes["iProbability"] == null ? 0 : int.Parse(element.Attributes["iProbability"].Value);
                data.cTips = element.Attributes["cTips"] == null ? string.Empty : element.Attributes["cTips"].Value;
                data.cTips2 = element.Attributes["cTips2"] == null ? string.Empty : element.Attributes["cTips2"].Value;

                m_kDatas.Add(data);
                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = new Dictionary<int, Randlib>();
                }
                if (!m_kMapDatas[data.uID].ContainsKey(data.iIndex))
                {
                    m_kMapDatas[data.uID][data.iIndex] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the stored inner map itself, or null when uID is absent.
        /// </summary>
        public Dictionary<int, Randlib> Get(uint uID)
        {
            Dictionary<uint,Dictionary<int, Randlib>> kMap = m_kMapDatas;
            Dictionary<int, Randlib> retValue = null;
            if (!kMap.TryGetValue(uID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Null when either key misses, so the result does not say which one.
        /// </summary>
        public Randlib Get(uint uID, int iIndex)
        {
            Dictionary<uint,Dictionary<int, Randlib>> kMap = m_kMapDatas;
            Dictionary<int, Randlib> serachMap = null;
            if (!kMap.TryGetValue(uID , out serachMap))
            {
                return null;
            }
            Randlib retValue = null;
            if (!serachMap.TryGetValue(iIndex , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Randlib At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
