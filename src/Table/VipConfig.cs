/*
 * Parses an XML string into Vip records and keeps each one twice: in a list in document order for
 * At and GetSize, and in a dictionary keyed by uID for Get. Load fills both collections, and a
 * second call adds to them instead of replacing them.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class VipConfig
    {
        public  string  GetXmlName( )
        {
            return "VIP";
        }
        public bool Load(string text)
        {
            XmlDocument kDoc = new XmlDocument();
            kDoc.LoadXml(text);
            // The document element must be named root, or SelectSingleNode returns null and
            // reading ChildNodes throws.
            XmlNodeList nodes = kDoc.SelectSingleNode("root").ChildNodes;

            // The foreach casts every child of root to XmlElement, so a comment or text node there
            // makes Load throw.
            foreach (XmlElement node in nodes)
            {
                Vip kData = new Vip();
                // A missing attribute becomes 0, but a present non-numeric value makes int.Parse
                // throw, leaving earlier rows already added.
                kData.uID = node.Attributes["uID"]==null?  0 :int.Parse(node.Attributes["uID"].Value); 
                kData.iPayValue = node.Attributes["iPayValue"]==null?  0 :int.Parse(node.Attributes["iPayValue"].Value); 
                kData.iAwardItem1 = node.Attributes["iAwardItem1"]==null?  0 :int.Parse(node.Attributes["iAwardItem1"].Value); 
                kData.iAwardNum1 = node.Attributes["iAwardNum1"]==null?  0 :int.Parse(node.Attributes["iAwardNum1"].Value); 
                kData.iAwardItem2 = node.Attributes["iAwardItem2"]==null?  0 :int.Parse(node.Attributes["iAwardItem2"].Value); 
                kData.iAwardNum2 = node.Attributes["iAwardNum2"]==null?  0 :int.Parse(node.Attributes["iAwardNum2"].Value); 
                kData.iAwardItem3 = node.Attributes["iAwardItem3"]==null?  0 :int.Parse(node.Attributes["iAwardItem3"].Value); 
                kData.iAwardNum3 = node.Attributes["iAwardNum3"]==null?  0 :int.Parse(node.Attributes["iAwardNum3"].Value); 
                kData.iAwardItem4 = node.Attributes["iAwardItem4"]==null?  0 :int.Parse(node.Attributes["iAwardItem4"].Value); 
                kData.iAwardNum4 = node.Attributes["iAwardNum4"]==null?  0 :int.Parse(node.Attributes["iAwardNum4"].Value); 

                m_kDatas.Add(kData);

                // With duplicate uIDs, for example two rows with uID 5, both count in GetSize
                // while Get(5) returns the earlier row.
                if (!m_kMapDatas.ContainsKey(kData.uID))
                {
                   m_kMapDatas[kData.uID] = kData;
                }
            }

            // Load never returns false, so failures show up only as exceptions.
            return true;
        }
        private List<Vip> m_kDatas = new List<Vip>();
        private Dictionary<int, Vip> m_kMapDatas = new Dictionary<int, Vip>();

        public Vip Get(int uID)
        {
           Dictionary<int, Vip> m_kMapDatasLocal = m_kMapDatas;
           Vip tempData = null;
           // An unknown uID yields null instead of throwing.
           if (!m_kMapDatasLocal.TryGetValue(uID, out tempData))
           {
              return null;
           }
           return tempData;
        }

        public Vip At(int index)
        {
            // The index must run from 0 to GetSize() - 1, or the list indexer throws.
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
