/*
 * Parses the Science XML table into Science rows kept in a document-order list and a uScienceID
 * map. Every attribute is either read as text or parsed as a decimal number, with 0 or an empty
 * string when absent. Get, At and GetSize read the collections after Load.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析科技
    /// 对应Table/Science.xml
    /// </summary>
    public class Science
    {
        public uint uScienceID; // 任务ID
        public string acScienceName; // 名称
        public string acScienceDesc; // 描述
        public string acScienceIcon; // 图标
        public int iScienceType; // 白银、黄金科技
        public int iScienceFrontStar; // 所需要的科技等级
        public uint uScienceFrontId; // 触发的科技
        public int iScienceStar; // 最大等级
        public int iScienceTakeType; // 生效类型
        public int iScienceBuffID; // 提供的BuffID
        public int iSciencelist; // 显示的科技类型
    }

    public class ScienceConfig
    {
        List<Science> m_kDatas = new List<Science>();
        /// <summary>
        /// Holds the first row per uScienceID only; a missing uScienceID attribute files the row
        /// under 0.
        /// </summary>
        Dictionary<uint, Science> m_kMapDatas = new Dictionary<uint, Science>();

        public ScienceConfig() { }
        public string GetXmlName()
        {
            return "Science";
        }

        /// <summary>
        /// Appends on each call. Returns true, or throws, for example on a negative uScienceID or
        /// uScienceFrontId, which overflows uint.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            // SelectSingleNode returns null without a root element, so ChildNodes then throws
            // NullReferenceException.
            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            // The cast in foreach requires every child of the root to be an element; an XML
            // comment there throws InvalidCastException.
            foreach (XmlElement element in root)
            {
                Science data = new Science();
                // uScienceID="-1" throws OverflowException and "abc" throws FormatException.
                // Neither is caught, so one bad row stops the whole load, with the rows before it
                // already added.
                data.uScienceID = element.Attributes["uScienceID"] == null ? (uint)0 : uint.Parse(element.Attributes["uScienceID"].Value);
                data.acScienceName = element.Attributes["acScienceName"] == null ? string.Empty : element.Attributes["acScienceName"].Value;
                data.acScienceDesc = element.Attributes["acScienceDesc"] == null ? string.Empty : element.Attributes["acScienceDesc"].Value;
                data.acScienceIcon = element.Attributes["acScienceIcon"] == null ? string.Empty : element.Attributes["acScienceIcon"].Value;
                data.iScienceType = element.Attributes["iScienceType"] == null ? 0 : int.Parse(element.Attributes["iScienceType"].Value);
                data.iScienceFrontStar = element.Attributes["iScienceFrontStar"] == null ? 0 : int.Parse(element.Attributes["iScienceFrontStar"].Value);
                data.uScienceFrontId = element.Attributes["uScienceFrontId"] == null ? (uint)0 : uint.Parse(element.Attributes["uScienceFrontId"].Value);
                data.iScienceStar = element.Attributes["iScienceStar"] == null ? 0 : int.Parse(element.Attributes["iScienceStar"].Value);
                data.iScienceTakeType = element.Attributes["iScienceTakeType"] == null ? 0 : int.Parse(element.Attributes["iScienceTakeType"].Value);
                data.iScienceBuffID = element.Attributes["iScienceBuffID"] == null ? 0 : int.Parse(element.Attributes["iScienceBuffID"].Value);
                data.iSciencelist = element.Attributes["iSciencelist"] == null ? 0 : int.Parse(element.Attributes["iSciencelist"].Value);

                m_kDatas.Add(data);
                // Checked so that a duplicate ID does not replace the first row.
                if (!m_kMapDatas.ContainsKey(data.uScienceID))
                {
                    m_kMapDatas[data.uScienceID] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Null when uScienceID is absent.
        /// </summary>
        public Science Get(uint uScienceID)
        {
            Dictionary<uint, Science> kMap = m_kMapDatas;
            Science retValue = null;
            if (!kMap.TryGetValue(uScienceID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Science At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
