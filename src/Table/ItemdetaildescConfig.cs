/*
 * Loads the item detail description XML table into Itemdetaildesc rows. The rows are kept in a
 * list in document order and in a dictionary keyed by uID that holds the first row per ID. Missing
 * attributes become 0 or an empty string, and Get, At and GetSize answer from those two
 * collections after Load has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class ItemdetaildescConfig
    {
        List<Itemdetaildesc> m_kDatas = new List<Itemdetaildesc>();
        Dictionary<UInt32, Itemdetaildesc> m_kMapDatas = new Dictionary<UInt32, Itemdetaildesc>();    

        public ItemdetaildescConfig()
        {
        }

        public string GetXmlName()
        {
           return "ItemDetailDesc";
        }

        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList)
            {
                Itemdetaildesc kInfo = new Itemdetaildesc();
                kInfo. uID = xe.Attributes["uID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uID"].Value);
                kInfo. uItemID = xe.Attributes["uItemID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uItemID"].Value);
                kInfo. uType = xe.Attributes["uType"] == null ? 0 :  UInt32.Parse(xe.Attributes["uType"].Value);
                kInfo. acDesc = xe.Attributes["acDesc"] == null ?  string.Empty : xe.Attributes["acDesc"].Value;
                kInfo. acUseIcon = xe.Attributes["acUseIcon"] == null ?  string.Empty : xe.Attributes["acUseIcon"].Value;
                kInfo. sUseLink = xe.Attributes["sUseLink"] == null ?  string.Empty : xe.Attributes["sUseLink"].Value;
                kInfo. uBarrierID = xe.Attributes["uBarrierID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uBarrierID"].Value);
                // uLinkID is not parsed as a number: the attribute text is encoded as UTF-8 bytes,
                // and only a result of exactly four bytes gets packed.
                byte[] uLinkIDBytes = xe.Attributes["uLinkID"] == null ? new byte[0] :System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uLinkID"].Value);
                if (uLinkIDBytes.Length == 4)
                {
				    // Packs the four bytes big-endian. The text "1234" gives bytes 0x31 0x32 0x33
				    // 0x34 and so 0x31323334, not 1234.
				    kInfo.uLinkID             = (uLinkIDBytes[0] << 24) | (uLinkIDBytes[1] << 16) | (uLinkIDBytes[2] << 8) | uLinkIDBytes[3];
                }
                else
                {
                    // Reached for a missing attribute and for any text whose UTF-8 form is not
                    // four bytes long, such as "12345" or a two-character CJK string of six bytes.
                    kInfo.uLinkID = 0;
                }
                kInfo. iOpenLevel = xe.Attributes["iOpenLevel"] == null ? 0 :  Int32.Parse(xe.Attributes["iOpenLevel"].Value);


                m_kDatas.Add(kInfo);
                // Rows with a duplicate uID stay in the list, but Get reaches only the first of
                // them.
                if (!m_kMapDatas.ContainsKey(kInfo.uID))
                {
                    m_kMapDatas[kInfo.uID] = kInfo;
                }
            }
            return true;
        }

        public Itemdetaildesc Get(UInt32 uID)
        { 
            Itemdetaildesc it = null;
            if (!m_kMapDatas.TryGetValue( uID,out it))
            {
                return null;
            }
            return it;
        }

        public Itemdetaildesc At(int index)
        {
            // Valid indexes are 0 to GetSize() - 1, in the order the rows appear in the XML.
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
