/*
 * Reads an XML table into UnitScience rows and indexes them by decimal iID, with the first row for
 * each iID winning. Most attributes map one to one, but sFeatureTarget is a '|'-separated list
 * whose items are each packed from four UTF-8 bytes. Load appends to the list and map on every
 * call. Get returns null for an unknown iID, and At and GetSize walk the rows in document order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace Table {
    public class UnitScience {
        public int       iID;
        public string    sFeatureName;
        public string    sFeatureDes;
        public string    sIconName;
        public int       iFeatureQuality;
        public int       iProbability;
        public string    sScriptName;
        public int       iBuffActTime;
        public int       iBuffID;
        public int       iFeatureNum;
        public int       iFeatureRange;
        /// <summary>
        /// Never null after Load: an absent attribute yields an empty list.
        /// </summary>
        public List<int> sFeatureTarget;
        public int       iFeatureValue;
        public int       iscope;
        public int       iGold;
    }

    public class UnitScienceConfig {
        private List<UnitScience>             m_kDatas    = new List<UnitScience>();
        private Dictionary<int, UnitScience>  m_kMapDatas = new Dictionary<int, UnitScience>();

        public UnitScienceConfig(){
        }

        public string GetXmlName(){
            return "Unit_Science";
        }

        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList) {
                UnitScience kData = new UnitScience();
                kData.iID = xe.Attributes["iID"] == null ? 0 : int.Parse(xe.Attributes["iID"].Value);
                kData.sFeatureName = xe.Attributes["sFeatureName"] == null ? string.Empty : xe.Attributes["sFeatureName"].Value;
                kData.sFeatureDes = xe.Attributes["sFeatureDes"] == null ? string.Empty : xe.Attributes["sFeatureDes"].Value;
                kData.sIconName = xe.Attributes["sIconName"] == null ? string.Empty : xe.Attributes["sIconName"].Value;
                kData.iFeatureQuality = xe.Attributes["iFeatureQuality"] == null ? 0 : int.Parse(xe.Attributes["iFeatureQuality"].Value);
                kData.iProbability = xe.Attributes["iProbability"] == null ? 0 : int.Parse(xe.Attributes["iProbability"].Value);
                kData.sScriptName = xe.Attributes["sScriptName"] == null ? string.Empty : xe.Attributes["sScriptName"].Value;
                kData.iBuffActTime = xe.Attributes["iBuffActTime"] == null ? 0 : int.Parse(xe.Attributes["iBuffActTime"].Value);
                kData.iBuffID = xe.Attributes["iBuffID"] == null ? 0 : int.Parse(xe.Attributes["iBuffID"].Value);
                kData.iFeatureNum = xe.Attributes["iFeatureNum"] == null ? 0 : int.Parse(xe.Attributes["iFeatureNum"].Value);
                kData.iFeatureRange = xe.Attributes["iFeatureRange"] == null ? 0 : int.Parse(xe.Attributes["iFeatureRange"].Value);
                {
                    // A missing attribute becomes string.Empty, which Split turns into a single
                    // empty item; the loop skips that item and leaves an empty list.
                    string _str = xe.Attributes["sFeatureTarget"] == null ? string.Empty : xe.Attributes["sFeatureTarget"].Value;
                    string[] _split= _str.Split(new char[] { '|' });
                    kData.sFeatureTarget = new List<int>();
                    foreach (string item in _split)
		            {
                        // Empty items from doubled or trailing separators are dropped, so
                        // "ABCD||WXYZ|" yields two entries, not four.
                        if (item == string.Empty)
                            continue;

                        // An item packs big-endian when its UTF-8 form is four bytes; any other
                        // length adds 0 rather than being dropped. For example, "ABCD|xy" gives
                        // [0x41424344, 0].
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(item);
                        if (bytes.Length == 4)
                        {
                            kData.sFeatureTarget.Add((((int)bytes[0]) << 24 | ((int)bytes[1]) << 16 | ((int)bytes[2]) << 8 | ((int)bytes[3])));
                        }
				        else
				        {
                            kData.sFeatureTarget.Add(0);
				        }
		            }

                }
                // Fields after the list parse the same way as those before it: 0 when absent, and
                // an exception on non-numeric text.
                kData.iFeatureValue = xe.Attributes["iFeatureValue"] == null ? 0 : int.Parse(xe.Attributes["iFeatureValue"].Value);
                kData.iscope = xe.Attributes["iscope"] == null ? 0 : int.Parse(xe.Attributes["iscope"].Value);
                kData.iGold = xe.Attributes["iGold"] == null ? 0 : int.Parse(xe.Attributes["iGold"].Value);
                m_kDatas.Add(kData);
                
                // The first row per iID wins in the map, while every row stays in m_kDatas.
                if (!m_kMapDatas.ContainsKey(kData.iID))
                {
                    m_kMapDatas[kData.iID] = kData;
                }
            }

            return true;
        }

        
        public UnitScience Get(int iID)
        {
            Dictionary<int, UnitScience> _temp1 = m_kMapDatas;
            UnitScience value = null;
            if (!_temp1.TryGetValue(iID, out value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Valid indexes run from 0 to GetSize() − 1.
        /// </summary>
        public UnitScience At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
