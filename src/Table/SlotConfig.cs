/*
 * Parses the Slot XML table into Slot rows kept in a document-order list and a two-level map from
 * uID to iLevel to row. Load fills both for each child of the root element. Get returns either all
 * levels of one uID or a single level, while At and GetSize walk the list; all of them depend on
 * Load having run.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析老虎机
    /// 对应Table/Slot.xml
    /// </summary>
    public class Slot
    {
        public uint uID;
        public int iLevel;
        public string acName;
        public int iGlodPrice;
        public int iDiamond;
        public uint uCostItemID;
        public int iDiscountTimes;
        public int iDiscount;
        /// <summary>
        /// Parsed as int, so negative values load without error.
        /// </summary>
        public int uRandLibID;
        public int uMultiRandLibID;
        public int iMaxTimePerDay;
        public int iFreeInterval;
    }

    public class SlotConfig
    {
        List<Slot> m_kDatas = new List<Slot>();
        /// <summary>
        /// Maps uID to iLevel to row; the first row for a pair wins, so a repeated (uID, iLevel)
        /// pair is reachable only through At.
        /// </summary>
        Dictionary<uint, Dictionary<int, Slot>> m_kMapDatas = new Dictionary<uint, Dictionary<int, Slot>>();

        public SlotConfig() { }
        public string GetXmlName()
        {
            return "Slot";
        }

        /// <summary>
        /// Appends on each call. Returns true, or throws on bad XML, a missing root element, or an
        /// unparsable number such as a negative uID or uCostItemID.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Slot data = new Slot();
                data.uID = element.Attributes["uID"] == null ? (uint)0 : uint.Parse(element.Attributes["uID"].Value);
                data.iLevel = element.Attributes["iLevel"] == null ? 0 : int.Parse(element.Attributes["iLevel"].Value);
                data.acName = element.Attributes["acName"] == null ? string.Empty : element.Attributes["acName"].Value;
                data.iGlodPrice = element.Attributes["iGlodPrice"] == null ? 0 : int.Parse(element.Attributes["iGlodPrice"].Value);
                data.iDiamond = element.Attributes["iDiamond"] == null ? 0 : int.Parse(element.Attributes["iDiamond"].Value);
                data.uCostItemID = element.Attributes["uCostItemID"] == null ? (uint)0 : uint.Parse(element.Attributes["uCostItemID"].Value);
                data.iDiscountTimes = element.Attributes["iDiscountTimes"] == null ? 0 : int.Parse(element.Attributes["iDiscountTimes"].Value);
                data.iDiscount = element.Attributes["iDiscount"] == null ? 0 : int.Parse(element.Attributes["iDiscount"].Value);
                data.uRandLibID = element.Attributes["uRandLibID"] == null ? 0 : int.Parse(element.Attributes["uRandLibID"].Value);
                data.uMultiRandLibID = element.Attributes["uMultiRandLibID"] == null ? 0 : int.Parse(element.Attributes["uMultiRandLibID"].Value);
                data.iMaxTimePerDay = element.Attributes["iMaxTimePerDay"] == null ? 0 : int.Parse(element.Attributes["iMaxTimePerDay"].Value);
                data.iFreeInterval = element.Attributes["iFreeInterval"] == null ? 0 : int.Parse(element.Attributes["iFreeInterval"].Value);

                m_kDatas.Add(data);
                // Creates the inner map on the first row for a uID, so every stored uID has at
                // least one level.
                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = new Dictionary<int, Slot>();
                }
                // Rows for levels 1 and 2 of uID 5 land in one inner map under keys 1 and 2; a
                // second level-1 row for uID 5 is skipped here.
                if (!m_kMapDatas[data.uID].ContainsKey(data.iLevel))
                {
                    m_kMapDatas[data.uID][data.iLevel] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the stored inner map itself, so a caller that adds or removes levels changes
        /// what later lookups see; null when uID is absent.
        /// </summary>
        public Dictionary<int, Slot> Get(uint uID)
        {
            Dictionary<uint,Dictionary<int, Slot>> kMap = m_kMapDatas;
            Dictionary<int, Slot> retValue = null;
            if (!kMap.TryGetValue(uID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Null when either uID or iLevel misses.
        /// </summary>
        public Slot Get(uint uID, int iLevel)
        {
            Dictionary<uint,Dictionary<int, Slot>> kMap = m_kMapDatas;
            Dictionary<int, Slot> serachMap = null;
            if (!kMap.TryGetValue(uID , out serachMap))
            {
                return null;
            }
            Slot retValue = null;
            if (!serachMap.TryGetValue(iLevel , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Slot At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
