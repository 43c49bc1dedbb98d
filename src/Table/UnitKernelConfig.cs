/*
 * Reads an XML table into UnitKernel rows and indexes them by uID, which here is parsed as a
 * decimal uint rather than packed from bytes. Load appends every row to the list and keeps the
 * first row per uID in the map. Get returns null for an unknown uID, and At and GetSize expose the
 * rows in document order. Repeated Load calls accumulate rows rather than replacing them.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table {
    /// <summary>
    /// Load fills each field from the attribute of the same name, and an absent attribute leaves 0
    /// or string.Empty.
    /// </summary>
    public class UnitKernel {
        public uint   uID;
        public int    iUnitType;
        public int    iKernelLevel;
        public ushort uColor;
        public string acIcon;
        public string acName;
        public string acDesc;
        public uint   uPropID;
        public uint   uBuffID;
        public uint   uNextID;
        public uint   uCostItem1ID;
        public int    iCostItem1Num;
        public uint   uCostItem2ID;
        public int    iCostItem2Num;
        public uint   uCostItem3ID;
        public int    iCostItem3Num;
        public uint   uCostItem4ID;
        public int    iCostItem4Num;
        public int    iCostDiamond;
        public int    iCostGold;
        public int    iAccountLevel;
        public int    iRank;
        public int    iMaxLevel;
    }

    public class UnitKernelConfig {
        private List<UnitKernel>             m_kDatas    = new List<UnitKernel>();
        /// <summary>
        /// uID → first row loaded with that uID.
        /// </summary>
        private Dictionary<uint, UnitKernel>  m_kMapDatas = new Dictionary<uint, UnitKernel>();

        public UnitKernelConfig(){
        }

        public string GetXmlName(){
            return "Unit_Kernel";
        }

        /// <summary>
        /// Returns true or throws; a non-element child of root, a missing root, or unparsable
        /// numeric text all end the load with an exception partway, leaving any rows added so far.
        /// </summary>
        public bool Load(string text) {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text);
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList) {
                UnitKernel kData = new UnitKernel();
                // Unlike the packed IDs in the other tables here, uID is parsed as decimal text,
                // so "1001" becomes 1001. Negative text such as "-1" throws OverflowException from
                // uint.Parse.
                kData.uID   = xe.Attributes["uID"]   == null ? 0 : uint.Parse(xe.Attributes["uID"].Value);
                kData.iUnitType = xe.Attributes["iUnitType"] == null ? 0 : int.Parse(xe.Attributes["iUnitType"].Value);
                kData.iKernelLevel = xe.Attributes["iKernelLevel"] == null ? 0 : int.Parse(xe.Attributes["iKernelLevel"].Value);
                // ushort.Parse throws OverflowException for values above 65535 or below 0.
                kData.uColor = xe.Attributes["uColor"] == null ? (ushort)0 : ushort.Parse(xe.Attributes["uColor"].Value);
                kData.acIcon = xe.Attributes["acIcon"] == null ? string.Empty : xe.Attributes["acIcon"].Value;
                kData.acName = xe.Attributes["acName"] == null ? string.Empty : xe.Attributes["acName"].Value;
                kData.acDesc = xe.Attributes["acDesc"] == null ? string.Empty : xe.Attributes["acDesc"].Value;
                kData.uPropID = xe.Attributes["uPropID"] == null ? 0 : uint.Parse(xe.Attributes["uPropID"].Value);
                kData.uBuffID = xe.Attributes["uBuffID"] == null ? 0 : uint.Parse(xe.Attributes["uBuffID"].Value);
                kData.uNextID = xe.Attributes["uNextID"] == null ? 0 : uint.Parse(xe.Attributes["uNextID"].Value);
                // The four cost item ID/count pairs are read independently, so either half of a
                // pair can be absent and becomes 0 on its own.
                kData.uCostItem1ID = xe.Attributes["uCostItem1ID"] == null ? 0 : uint.Parse(xe.Attributes["uCostItem1ID"].Value);
                kData.iCostItem1Num = xe.Attributes["iCostItem1Num"] == null ? 0 : int.Parse(xe.Attributes["iCostItem1Num"].Value);
                kData.uCostItem2ID = xe.Attributes["uCostItem2ID"] == null ? 0 : uint.Parse(xe.Attributes["uCostItem2ID"].Value);
                kData.iCostItem2Num = xe.Attributes["iCostItem2Num"] == null ? 0 : int.Parse(xe.Attributes["iCostItem2Num"].Value);
                kData.uCostItem3ID = xe.Attributes["uCostItem3ID"] == null ? 0 : uint.Parse(xe.Attributes["uCostItem3ID"].Value);
                kData.iCostItem3Num = xe.Attributes["iCostItem3Num"] == null ? 0 : int.Parse(xe.Attributes["iCostItem3Num"].Value);
                kData.uCostItem4ID = xe.Attributes["uCostItem4ID"] == null ? 0 : uint.Parse(xe.Attributes["uCostItem4ID"].Value);
                kData.iCostItem4Num = xe.Attributes["iCostItem4Num"] == null ? 0 : int.Parse(xe.Attributes["iCostItem4Num"].Value);
                kData.iCostDiamond = xe.Attributes["iCostDiamond"] == null ? 0 : int.Parse(xe.Attributes["iCostDiamond"].Value);
                kData.iCostGold = xe.Attributes["iCostGold"] == null ? 0 : int.Parse(xe.Attributes["iCostGold"].Value);
                kData.iAccountLevel = xe.Attributes["iAccountLevel"] == null ? 0 : int.Parse(xe.Attributes["iAccountLevel"].Value);
                kData.iRank = xe.Attributes["iRank"] == null ? 0 : int.Parse(xe.Attributes["iRank"].Value);
                kData.iMaxLevel = xe.Attributes["iMaxLevel"] == null ? 0 : int.Parse(xe.Attributes["iMaxLevel"].Value);
                // The row is listed before the duplicate check, so At returns every row while Get
                // returns only the first per uID.
                m_kDatas.Add(kData);
                
                if (!m_kMapDatas.ContainsKey(kData.uID))
                {
                    m_kMapDatas[kData.uID] = kData;
                }
            }

            return true;
        }

        
        /// <summary>
        /// Looks up by the decimal uID; returns null if no loaded row had it.
        /// </summary>
        public UnitKernel Get(uint uID)
        {
            Dictionary<uint, UnitKernel> _temp1 = m_kMapDatas;
            UnitKernel value = null;
            if (!_temp1.TryGetValue(uID, out value))
            {
                return null;
            }
            return value;
        }
        
        /// <summary>
        /// Valid indexes are 0 to GetSize() − 1; others make the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public UnitKernel At(int index) {
            return m_kDatas[index];
        }

        public int GetSize() {
            return m_kDatas.Count;
        }
    }
}
