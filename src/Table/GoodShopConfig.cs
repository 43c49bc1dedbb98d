/*
 * Loads Good_Shop rows from XML text into a document-order list and a dictionary keyed by uID,
 * then serves them by key, by position, or by count. Load must precede lookups, and repeated Loads
 * accumulate rows.
 */
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    /// <summary>
    /// One shop row; a missing attribute leaves a field at 0 or an empty string.
    /// </summary>
    public class GoodShop
    {
        public uint uID;
        public string acName;
        public ushort uType;
        public ushort uItemID;
        public int iNum;
        public int iPresentNum;
        public int iFirstPresentNum;
        public string sIcon;
        public ushort uPriceType;
        public int iPrice;
    }

    public class GoodShopConfig
    {
        #region Auto Generate
        

        private List<GoodShop> m_kDatas = new List<GoodShop>();
        /// <summary>
        /// First row per uID wins; later rows with the same uID stay only in the list.
        /// </summary>
        private Dictionary<uint, GoodShop> m_kMapDatas = new Dictionary<uint, GoodShop>();

        public GoodShopConfig()
        {
        }

        public string GetXmlName()
        {
            return "Good_Shop";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            // Every child of root must be an element, as the typed loop casts it; a missing root
            // element makes ChildNodes throw NullReferenceException first.
            foreach (XmlElement xmlElement in list)
            {
                GoodShop data = new GoodShop();
                // Empty or non-numeric attribute text throws from Parse, as does a value outside
                // the field's range, such as 70000 for a ushort.
                data.uID = xmlElement.Attributes["uID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uID"].Value);
                data.acName = xmlElement.Attributes["acName"] == null ? string.Empty : (xmlElement.Attributes["acName"].Value);
                data.uType = xmlElement.Attributes["uType"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uType"].Value);
                data.uItemID = xmlElement.Attributes["uItemID"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uItemID"].Value);
                data.iNum = xmlElement.Attributes["iNum"] == null ? 0 : int.Parse(xmlElement.Attributes["iNum"].Value);
                data.iPresentNum = xmlElement.Attributes["iPresentNum"] == null ? 0 : int.Parse(xmlElement.Attributes["iPresentNum"].Value);
                data.iFirstPresentNum = xmlElement.Attributes["iFirstPresentNum"] == null ? 0 : int.Parse(xmlElement.Attributes["iFirstPresentNum"].Value);
                data.sIcon = xmlElement.Attributes["sIcon"] == null ? string.Empty : (xmlElement.Attributes["sIcon"].Value);
                data.uPriceType = xmlElement.Attributes["uPriceType"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uPriceType"].Value);
                // iPrice is read as a signed int, so a negative price parses without error.
                data.iPrice = xmlElement.Attributes["iPrice"] == null ? 0 : int.Parse(xmlElement.Attributes["iPrice"].Value);

                m_kDatas.Add(data);

                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Null when uID was never loaded, never an exception.
        /// </summary>
        public GoodShop Get(uint uID)
        {
            Dictionary<uint, GoodShop> retDic = m_kMapDatas;
            GoodShop retObj = null;
            if (!retDic.TryGetValue(uID, out retObj))
            {
                return null;
            }
            return retObj;
        }

        /// <summary>
        /// Position follows document order and includes duplicate uIDs; an out-of-range index
        /// throws.
        /// </summary>
        public GoodShop At(int index)
        {
            return m_kDatas[index];
        }
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
