/*
 * Parses the RandName XML table of uID, family-name and first-name rows into a list kept in
 * document order and a uID map, which Get, At and GetSize read after Load has run. Missing
 * attributes become 0 or an empty string.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析登录随机名
    /// 对应Table/RandName.xml
    /// </summary>
    public class Randname
    {
        public uint uID;
        public string sFamilyName;
        public string sFirstName;
    }

    public class RandnameConfig
    {
        List<Randname> m_kDatas = new List<Randname>();
        /// <summary>
        /// Holds only the first row for each uID; a repeated uID is reachable only through At.
        /// </summary>
        Dictionary<uint, Randname> m_kMapDatas = new Dictionary<uint, Randname>();

        public RandnameConfig() { }
        public string GetXmlName()
        {
            return "RandName";
        }

        /// <summary>
        /// Appends on each call and returns true; a missing root element or a non-numeric uID
        /// throws.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Randname data = new Randname();
                // uID="-1", or a value above uint.MaxValue, throws OverflowException.
                data.uID = element.Attributes["uID"] == null ? (uint)0 : uint.Parse(element.Attributes["uID"].Value);
                data.sFamilyName = element.Attributes["sFamilyName"] == null ? string.Empty : element.Attributes["sFamilyName"].Value;
                data.sFirstName = element.Attributes["sFirstName"] == null ? string.Empty : element.Attributes["sFirstName"].Value;

                m_kDatas.Add(data);
                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Null when uID was never loaded.
        /// </summary>
        public Randname Get(uint uID)
        {
            Dictionary<uint, Randname> kMap = m_kMapDatas;
            Randname retValue = null;
            if (!kMap.TryGetValue(uID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Randname At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
