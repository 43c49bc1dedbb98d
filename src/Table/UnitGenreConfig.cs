/*
 * Reads an XML table into UnitGenre rows, keeping them in document order and in a map keyed by iID
 * in which the first row for each iID wins. Load fills both collections, Get looks a row up by iID
 * and returns null when it is absent, and At and GetSize walk the list.
 */
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Table {
    /// <summary>
    /// One row; the three uArmmy fields hold packed attribute bytes, not parsed numbers.
    /// </summary>
    public class UnitGenre {
        public int    iID;
        public string sName;
        public string sDesc;
        public int    uArmmy1;
        public int    uArmmy2;
        public int    uArmmy3;
        public int    iGetGenre;
        public string sUnitType;
        public int    iOpen;
    }

    public class UnitGenreConfig {
        private List<UnitGenre>             m_kDatas    = new List<UnitGenre>();
        /// <summary>
        /// iID → first row with that iID; later duplicates stay only in m_kDatas.
        /// </summary>
        private Dictionary<int, UnitGenre>  m_kMapDatas = new Dictionary<int, UnitGenre>();

        public UnitGenreConfig(){
        }

        public string GetXmlName(){
            return "Unit_Genre";
        }

        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            // Each child of root must be an element, since the loop casts every node to
            // XmlElement.
            foreach (XmlElement xe in nodeList) {
                UnitGenre kData = new UnitGenre();
                kData.iID = xe.Attributes["iID"] == null ? 0 : int.Parse(xe.Attributes["iID"].Value);
                kData.sName = xe.Attributes["sName"] == null ? string.Empty : xe.Attributes["sName"].Value;
                kData.sDesc = xe.Attributes["sDesc"] == null ? string.Empty : xe.Attributes["sDesc"].Value;
                // A uArmmy attribute whose UTF-8 form is exactly four bytes is packed big-endian
                // into an int, so "AB12" becomes 0x41423132. Any other length becomes 0, including
                // a missing attribute or three-digit text such as "101".
                byte[] FieldBytes3 = xe.Attributes["uArmmy1"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uArmmy1"].Value);
                if (FieldBytes3.Length == 4)
                {
                    kData.uArmmy1 = (((int)FieldBytes3[0]) << 24 | ((int)FieldBytes3[1]) << 16 | ((int)FieldBytes3[2]) << 8 | ((int)FieldBytes3[3]));
                }
				else
				{
					kData.uArmmy1 = 0;
				}
                byte[] FieldBytes4 = xe.Attributes["uArmmy2"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uArmmy2"].Value);
                if (FieldBytes4.Length == 4)
                {
                    kData.uArmmy2 = (((int)FieldBytes4[0]) << 24 | ((int)FieldBytes4[1]) << 16 | ((int)FieldBytes4[2]) << 8 | ((int)FieldBytes4[3]));
                }
				else
				{
					kData.uArmmy2 = 0;
				}
                byte[] FieldBytes5 = xe.Attributes["uArmmy3"] == null?new byte[0]:System.Text.Encoding.UTF8.GetBytes(xe.Attributes["uArmmy3"].Value);
                if (FieldBytes5.Length == 4)
                {
                    kData.uArmmy3 = (((int)FieldBytes5[0]) << 24 | ((int)FieldBytes5[1]) << 16 | ((int)FieldBytes5[2]) << 8 | ((int)FieldBytes5[3]));
                }
				else
				{
					kData.uArmmy3 = 0;
				}
                kData.iGetGenre = xe.Attributes["iGetGenre"] == null ? 0 : int.Parse(xe.Attributes["iGetGenre"].Value);
                kData.sUnitType = xe.Attributes["sUnitType"] == null ? string.Empty : xe.Attributes["sUnitType"].Value;
                kData.iOpen = xe.Attributes["iOpen"] == null ? 0 : int.Parse(xe.Attributes["iOpen"].Value);
                // Every row is listed, even when its iID is already mapped.
                m_kDatas.Add(kData);
                
                if (!m_kMapDatas.ContainsKey(kData.iID))
                {
                    m_kMapDatas[kData.iID] = kData;
                }
            }

            // Never returns false: parse errors surface as exceptions from LoadXml, the root
            // lookup, the cast or int.Parse.
            return true;
        }

        
        public UnitGenre Get(int iID)
        {
            Dictionary<int, UnitGenre> _temp1 = m_kMapDatas;
            UnitGenre value = null;
            if (!_temp1.TryGetValue(iID, out value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0 to GetSize() − 1.
        /// </summary>
        public UnitGenre At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
