/*
 * Parses the Speech XML table of id, text, display-type and picture rows into a document-order
 * list and an iID map. Get, At and GetSize read them after Load. Missing attributes become 0 or an
 * empty string.
 */
using System.Xml;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// 解析语音
    /// 对应Table/Speech.xml
    /// </summary>
    public class Speech
    {
        public int iID; // 语音Id，占位
        public string sText;  //文本
        public int iType; //显示方式，0聊天语音，1新手语音对应1和2的图片名
        public string spicture;   //对应语音的头像                      
    }

    public class SpeechConfig
    {
        List<Speech> m_kDatas = new List<Speech>();
        /// <summary>
        /// Holds the first row per iID only; later rows with that ID are reachable only through At.
        /// </summary>
        Dictionary<int, Speech> m_kMapDatas = new Dictionary<int, Speech>();

        public SpeechConfig() { }
        public string GetXmlName()
        {
            return "Speech";
        }

        /// <summary>
        /// Appends on each call. Returns true, or throws when iID or iType is not an integer or the
        /// root element is missing.
        /// </summary>
        public bool Load(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);

            XmlNodeList root = doc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement element in root)
            {
                Speech data = new Speech();
                data.iID = element.Attributes["iID"] == null ? 0 : int.Parse(element.Attributes["iID"].Value);
                data.sText = element.Attributes["sText"] == null ? string.Empty : element.Attributes["sText"].Value;
                // Stored as read; Load does not limit it to the values listed on the field.
                data.iType = element.Attributes["iType"] == null ? 0 : int.Parse(element.Attributes["iType"].Value);
                data.spicture = element.Attributes["spicture"] == null ? string.Empty : element.Attributes["spicture"].Value;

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
        public Speech Get(int iID)
        {
            Dictionary<int, Speech> kMap = m_kMapDatas;
            Speech retValue = null;
            if (!kMap.TryGetValue(iID , out retValue))
            {
                return null;
            }
            return retValue;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside 0..GetSize()-1.
        /// </summary>
        public Speech At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }

}
