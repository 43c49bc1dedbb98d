/*
 * Reads Guide rows from XML text, keeping every row in document order for At and GetSize and the
 * first row per iID in a dictionary for Get. Each attribute of a child of root fills the matching
 * field, defaulting to 0 or an empty string when absent. Load has to run before lookups and
 * appends on every call.
 */
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    /// <summary>
    /// One guide row of twenty-one public fields, integers and strings only.
    /// </summary>
    public class Guide
    {
        public int iID;
        public int iStep;
        public int iIndex;
        public int iType;
        public int iStartId;
        public int iEndID;
        public string sUIName;
        public string sBrightName;
        public int iStartX;
        public int iStartY;
        public int iArrowX;
        public int iArrowY;
        /// <summary>
        /// Declared as a string, so Load copies its attribute text without parsing.
        /// </summary>
        public string iNeedText;
        public string sPreFunName;
        public string sFunName;
        public int iFrameID;
        public int iModelTowards;
        public int iFingerShow;
        public string sModelName;
        public int iSize;
        public string sMusicName;
    }

    public class GuideConfig
    {
        #region Auto Generate
        

        private List<Guide> m_kDatas = new List<Guide>();
        /// <summary>
        /// Keyed by iID alone; rows sharing an iID but differing in iStep or iIndex keep only the
        /// first in this map.
        /// </summary>
        private Dictionary<int, Guide> m_kMapDatas = new Dictionary<int, Guide>();

        public GuideConfig()
        {
        }

        public string GetXmlName()
        {
            return "Guide";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Malformed XML throws XmlException here before any row is added.
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            // The typed loop casts each child of root to XmlElement, so a comment node there
            // throws InvalidCastException.
            foreach (XmlElement xmlElement in list)
            {
                Guide data = new Guide();
                // A missing attribute yields 0; empty or non-numeric text makes int.Parse throw,
                // leaving rows from earlier elements already stored.
                data.iID = xmlElement.Attributes["iID"] == null ? 0 : int.Parse(xmlElement.Attributes["iID"].Value);
                data.iStep = xmlElement.Attributes["iStep"] == null ? 0 : int.Parse(xmlElement.Attributes["iStep"].Value);
                data.iIndex = xmlElement.Attributes["iIndex"] == null ? 0 : int.Parse(xmlElement.Attributes["iIndex"].Value);
                data.iType = xmlElement.Attributes["iType"] == null ? 0 : int.Parse(xmlElement.Attributes["iType"].Value);
                data.iStartId = xmlElement.Attributes["iStartId"] == null ? 0 : int.Parse(xmlElement.Attributes["iStartId"].Value);
                data.iEndID = xmlElement.Attributes["iEndID"] == null ? 0 : int.Parse(xmlElement.Attributes["iEndID"].Value);
                data.sUIName = xmlElement.Attributes["sUIName"] == null ? string.Empty : (xmlElement.Attributes["sUIName"].Value);
                data.sBrightName = xmlElement.Attributes["sBrightName"] == null ? string.Empty : (xmlElement.Attributes["sBrightName"].Value);
                data.iStartX = xmlElement.Attributes["iStartX"] == null ? 0 : int.Parse(xmlElement.Attributes["iStartX"].Value);
                data.iStartY = xmlElement.Attributes["iStartY"] == null ? 0 : int.Parse(xmlElement.Attributes["iStartY"].Value);
                data.iArrowX = xmlElement.Attributes["iArrowX"] == null ? 0 : int.Parse(xmlElement.Attributes["iArrowX"].Value);
                data.iArrowY = xmlElement.Attributes["iArrowY"] == null ? 0 : int.Parse(xmlElement.Attributes["iArrowY"].Value);
                // Copied verbatim, so numeric-looking text such as "12" stays the string "12".
                data.iNeedText = xmlElement.Attributes["iNeedText"] == null ? string.Empty : (xmlElement.Attributes["iNeedText"].Value);
                data.sPreFunName = xmlElement.Attributes["sPreFunName"] == null ? string.Empty : (xmlElement.Attributes["sPreFunName"].Value);
                data.sFunName = xmlElement.Attributes["sFunName"] == null ? string.Empty : (xmlElement.Attributes["sFunName"].Value);
                data.iFrameID = xmlElement.Attributes["iFrameID"] == null ? 0 : int.Parse(xmlElement.Attributes["iFrameID"].Value);
                data.iModelTowards = xmlElement.Attributes["iModelTowards"] == null ? 0 : int.Parse(xmlElement.Attributes["iModelTowards"].Value);
                data.iFingerShow = xmlElement.Attributes["iFingerShow"] == null ? 0 : int.Parse(xmlElement.Attributes["iFingerShow"].Value);
                data.sModelName = xmlElement.Attributes["sModelName"] == null ? string.Empty : (xmlElement.Attributes["sModelName"].Value);
                data.iSize = xmlElement.Attributes["iSize"] == null ? 0 : int.Parse(xmlElement.Attributes["iSize"].Value);
                data.sMusicName = xmlElement.Attributes["sMusicName"] == null ? string.Empty : (xmlElement.Attributes["sMusicName"].Value);

                m_kDatas.Add(data);

                // ContainsKey guards the map so a duplicate iID never overwrites the earlier row.
                if (!m_kMapDatas.ContainsKey(data.iID))
                {
                    m_kMapDatas[data.iID] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Returns null for an unknown iID rather than throwing.
        /// </summary>
        public Guide Get(int iID)
        {
            Dictionary<int, Guide> retDic = m_kMapDatas;
            Guide retObj = null;
            if (!retDic.TryGetValue(iID, out retObj))
            {
                return null;
            }
            return retObj;
        }

        /// <summary>
        /// Document-order position; any index below 0 or at least GetSize() throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Guide At(int index)
        {
            return m_kDatas[index];
        }
        /// <summary>
        /// Counts all loaded rows, duplicates included, so it can exceed the number of distinct
        /// iIDs.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
