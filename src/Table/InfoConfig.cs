/*
 * Parses Info rows from XML text into a document-order list and a dictionary keyed by iID, serving
 * Get, At and GetSize after Load has run.
 */
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    public class Info
    {
        public int iID;
        public string sText;
        /// <summary>
        /// bShow and bShowTips are ints, not bools, so they must hold integer text such as "0" or
        /// "1".
        /// </summary>
        public int bShow;
        public int bShowTips;
    }

    public class InfoConfig
    {
        #region Auto Generate
        

        private List<Info> m_kDatas = new List<Info>();
        private Dictionary<int, Info> m_kMapDatas = new Dictionary<int, Info>();

        public InfoConfig()
        {
        }

        public string GetXmlName()
        {
            return "Info";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            // Each child of root must be an element, or the typed loop's cast throws.
            foreach (XmlElement xmlElement in list)
            {
                Info data = new Info();
                data.iID = xmlElement.Attributes["iID"] == null ? 0 : int.Parse(xmlElement.Attributes["iID"].Value);
                data.sText = xmlElement.Attributes["sText"] == null ? string.Empty : (xmlElement.Attributes["sText"].Value);
                // Text like "true" makes int.Parse throw FormatException; a missing attribute
                // gives 0.
                data.bShow = xmlElement.Attributes["bShow"] == null ? 0 : int.Parse(xmlElement.Attributes["bShow"].Value);
                data.bShowTips = xmlElement.Attributes["bShowTips"] == null ? 0 : int.Parse(xmlElement.Attributes["bShowTips"].Value);

                m_kDatas.Add(data);

                // First row per iID wins; later duplicates remain only in the list.
                if (!m_kMapDatas.ContainsKey(data.iID))
                {
                    m_kMapDatas[data.iID] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Null for an unknown iID.
        /// </summary>
        public Info Get(int iID)
        {
            Dictionary<int, Info> retDic = m_kMapDatas;
            Info retObj = null;
            if (!retDic.TryGetValue(iID, out retObj))
            {
                return null;
            }
            return retObj;
        }

        /// <summary>
        /// Document-order index; out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public Info At(int index)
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
