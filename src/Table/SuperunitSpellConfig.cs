/*
 * Parses the SuperUnit_Spell XML table into rows of an id and four text fields, kept in a
 * document-order list and an iID map that Get, At and GetSize read after Load. Only iID is
 * numeric; the rest are copied as text, empty when absent.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析占位
    /// 对应Table/SuperUnit_Spell.xml
    /// </summary>
    public class SuperunitSpell
    {
        public int iID; // 技能ID
        public string sName; // 名字
        public string sIcon; // 图标
        public string sDesc; // 描述
        /// <summary>
        /// Kept as the attribute's text; Load does no numeric conversion on it.
        /// </summary>
        public string sValue; // 数值
    }

    public class SuperunitSpellConfig
    {
        List<SuperunitSpell> m_kDatas = new List<SuperunitSpell>();
        /// <summary>
        /// Holds the first row per iID only; a missing iID attribute files the row under 0.
        /// </summary>
        Dictionary<int, SuperunitSpell> m_kMapDatas = new Dictionary<int, SuperunitSpell>();

        public SuperunitSpellConfig() { }
        public string GetXmlName()
        {
            return "SuperUnit_Spell";
        }

        /// <summary>
        /// Appends on each call. Returns true, or throws on bad XML, a missing root element or a
        /// non-integer iID.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                SuperunitSpell data = new SuperunitSpell();
                data.iID = element.Attributes["iID"] == null ? 0 : int.Parse(element.Attributes["iID"].Value);
                data.sName = element.Attributes["sName"] == null ? string.Empty : element.Attributes["sName"].Value;
                data.sIcon = element.Attributes["sIcon"] == null ? string.Empty : element.Attributes["sIcon"].Value;
                data.sDesc = element.Attributes["sDesc"] == null ? string.Empty : element.Attributes["sDesc"].Value;
                data.sValue = element.Attributes["sValue"] == null ? string.Empty : element.Attributes["sValue"].Value;

                m_kDatas.Add(data);
                if (!m_kMapDatas.ContainsKey(data.iID))
                {
                    m_kMapDatas[data.iID] = data;
                }
            }

            return true;
        }

        /// <summary>
        /// Null when iID is absent.
        /// </summary>
        public SuperunitSpell Get(int iID)
        {
            Dictionary<int, SuperunitSpell> kMap = m_kMapDatas;
            SuperunitSpell retValue = null;
            if (!kMap.TryGetValue(iID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public SuperunitSpell At(int index)
        {
            return m_kDatas[index];
        }

        /// <summary>
        /// Counts every loaded row, duplicates included.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
