/*
 * Parses the Relation XML table into Relation rows held in a document-order list and an iID map.
 * Load reads most attributes as plain numbers or text. iTarget and every '|'-separated piece of
 * sFeatureTarget are instead packed from their UTF-8 bytes. Get, At and GetSize read the
 * collections Load fills.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace Table
{
    /// <summary>
    /// 解析占位
    /// 对应Table/Relation.xml
    /// </summary>
    public class Relation
    {
        public int iID; // 触发id,有重复
        public string sName; // 名称
        public string sDesc; // 描述
        public int iBuffID; // 赋予的buff id
        /// <summary>
        /// Holds one entry per '|' piece, each packed like iTarget, so the list is never empty
        /// after Load.
        /// </summary>
        public List<int> sFeatureTarget; // 对抗联盟id
        public string sUnLockDesc; // 解锁id
        public int iStar; // 等级
        public int iTarget; // 目标
    }

    public class RelationConfig
    {
        List<Relation> m_kDatas = new List<Relation>();
        /// <summary>
        /// Keyed by iID, which can repeat; only the first row per iID is kept, so later ones are
        /// reachable only through At.
        /// </summary>
        Dictionary<int, Relation> m_kMapDatas = new Dictionary<int, Relation>();

        public RelationConfig() { }
        public string GetXmlName()
        {
            return "Relation";
        }

        /// <summary>
        /// Appends on each call. Returns true, or throws on bad XML or an unparsable iID, iBuffID
        /// or iStar.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Relation data = new Relation();
                data.iID = element.Attributes["iID"] == null ? 0 : int.Parse(element.Attributes["iID"].Value);
                data.sName = element.Attributes["sName"] == null ? string.Empty : element.Attributes["sName"].Value;
                data.sDesc = element.Attributes["sDesc"] == null ? string.Empty : element.Attributes["sDesc"].Value;
                data.iBuffID = element.Attributes["iBuffID"] == null ? 0 : int.Parse(element.Attributes["iBuffID"].Value);
                string temp_sFeatureTarget = element.Attributes["sFeatureTarget"] == null ? string.Empty : element.Attributes["sFeatureTarget"].Value;
                // An absent or empty attribute splits into one empty piece and so yields the list
                // [0]; "ABCD|XY" yields [0x41424344, 0].
                string[] words_sFeatureTarget = temp_sFeatureTarget.Split('|');
                data.sFeatureTarget = new List<int>();
                foreach (string word in words_sFeatureTarget)
                { 
                    // Exactly four UTF-8 bytes pack big-endian into an int, e.g. "ABCD" gives
                    // 0x41424344; any other byte count gives 0.
                    byte[] sFeatureTargetbytes = Encoding.UTF8.GetBytes(word);
                    if (sFeatureTargetbytes.Length == 4)
                    {
                        data.sFeatureTarget.Add(((((0|(int)sFeatureTargetbytes[0])<<24)|(((int)sFeatureTargetbytes[1])<<16)|(((int)sFeatureTargetbytes[2])<<8)|((int)sFeatureTargetbytes[3]))));
                    }
                    else
                    {
                        data.sFeatureTarget.Add(0);
                    }
                }
                data.sUnLockDesc = element.Attributes["sUnLockDesc"] == null ? string.Empty : element.Attributes["sUnLockDesc"].Value;
                data.iStar = element.Attributes["iStar"] == null ? 0 : int.Parse(element.Attributes["iStar"].Value);
                // Same four-byte packing as sFeatureTarget; a missing attribute gives 0.
                byte[] iTargetbytes = element.Attributes["iTarget"] == null ? new byte[0] : Encoding.UTF8.GetBytes(element.Attributes["iTarget"].Value);
                if (iTargetbytes.Length == 4)
                {
                    data.iTarget = ((((0|(int)iTargetbytes[0])<<24)|(((int)iTargetbytes[1])<<16)|(((int)iTargetbytes[2])<<8)|((int)iTargetbytes[3])));
                }
                else
                {
                    data.iTarget = 0;
                }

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
        public Relation Get(int iID)
        {
            Dictionary<int, Relation> kMap = m_kMapDatas;
            Relation retValue = null;
            if (!kMap.TryGetValue(iID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// This is the only way to reach rows whose iID repeats; throws outside 0..GetSize()-1.
        /// </summary>
        public Relation At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
