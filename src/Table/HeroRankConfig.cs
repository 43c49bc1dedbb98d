/*
 * Loads Hero_Rank rows from XML text into a document-order list and a two-level dictionary keyed
 * by uID then iRank. uID and uUnitID are built by packing the UTF-8 bytes of their text, while the
 * other numbers are parsed and auRelationPropIDs is split on '|'. Get can return all ranks for a
 * uID or a single rank; Load must run first and appends on each call.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    public class HeroRank
    {
        /// <summary>
        /// Holds the packed value, not parsed digits, and is the outer lookup key.
        /// </summary>
        public int uID;
        public int iRank;
        public uint uCostItemID;
        public int iCostItemNum;
        public int uUnitID;
        public uint uPropID;
        public List<uint> auRelationPropIDs;
        public uint uEquipColor;
        public string sDesc;
        public int iGold;
    }

    public class HeroRankConfig
    {
        #region Auto Generate
        

        private List<HeroRank> m_kDatas = new List<HeroRank>();
        /// <summary>
        /// Outer key uID, inner key iRank; the first row for each pair is kept.
        /// </summary>
        private Dictionary<int, Dictionary<int, HeroRank>> m_kMapDatas = new Dictionary<int, Dictionary<int, HeroRank>>();

        public HeroRankConfig()
        {
        }

        public string GetXmlName()
        {
            return "Hero_Rank";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            foreach (XmlElement xmlElement in list)
            {
                HeroRank data = new HeroRank();
{
// 4 UTF-8 bytes packed big-endian: "ABCD" gives 0x41424344; any other length, or no attribute,
// gives 0, so such rows group under uID 0.
byte[] arr_uID = xmlElement.Attributes["uID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(xmlElement.Attributes["uID"].Value);
if(arr_uID.Length == 4)
{
    data.uID = 0 | (int)arr_uID[0] << 24 | (int)arr_uID[1] << 16 | (int)arr_uID[2] << 8 | (int)arr_uID[3] << 0;
}
else
{
    data.uID = 0;
}
}
                // Present but empty or non-numeric text throws from Parse, leaving earlier rows
                // from this call stored.
                data.iRank = xmlElement.Attributes["iRank"] == null ? 0 : int.Parse(xmlElement.Attributes["iRank"].Value);
                data.uCostItemID = xmlElement.Attributes["uCostItemID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uCostItemID"].Value);
                data.iCostItemNum = xmlElement.Attributes["iCostItemNum"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostItemNum"].Value);
{
// Same packing as uID: exactly 4 bytes or else 0.
byte[] arr_uUnitID = xmlElement.Attributes["uUnitID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(xmlElement.Attributes["uUnitID"].Value);
if(arr_uUnitID.Length == 4)
{
    data.uUnitID = 0 | (int)arr_uUnitID[0] << 24 | (int)arr_uUnitID[1] << 16 | (int)arr_uUnitID[2] << 8 | (int)arr_uUnitID[3] << 0;
}
else
{
    data.uUnitID = 0;
}
}
                data.uPropID = xmlElement.Attributes["uPropID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uPropID"].Value);
                // '|'-separated: "11|12" yields [11, 12], empty pieces are dropped, and an absent
                // attribute gives an empty list.
                string auRelationPropIDsV = xmlElement.Attributes["auRelationPropIDs"] == null ? string.Empty : (xmlElement.Attributes["auRelationPropIDs"].Value);
                string[] auRelationPropIDsSplit = auRelationPropIDsV.Split('|');
                data.auRelationPropIDs = new List<uint>();
                foreach (string auRelationPropIDsV_ in auRelationPropIDsSplit)
                {
                    if (auRelationPropIDsV_ == string.Empty) continue;
                    data.auRelationPropIDs.Add(uint.Parse(auRelationPropIDsV_));
                }
                data.uEquipColor = xmlElement.Attributes["uEquipColor"] == null ? 0 : uint.Parse(xmlElement.Attributes["uEquipColor"].Value);
                data.sDesc = xmlElement.Attributes["sDesc"] == null ? string.Empty : (xmlElement.Attributes["sDesc"].Value);
                data.iGold = xmlElement.Attributes["iGold"] == null ? 0 : int.Parse(xmlElement.Attributes["iGold"].Value);

                m_kDatas.Add(data);

                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = new Dictionary<int, HeroRank>();
                }

                // A repeated uID and iRank pair keeps the earlier row in the map, though the list
                // still holds both.
                if (!m_kMapDatas[data.uID].ContainsKey(data.iRank))
                {
                    m_kMapDatas[data.uID][data.iRank] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Returns the stored inner map, not a copy, keyed by iRank; null if uID is unknown.
        /// </summary>
        public Dictionary<int, HeroRank> Get(int uID)
        {
            Dictionary<int, Dictionary<int, HeroRank>> retDic = m_kMapDatas;
            Dictionary<int, HeroRank> retObj = null;
            if (!retDic.TryGetValue(uID, out retObj))
            {
                return null;
            }
            return retObj;
        }
        /// <summary>
        /// Null whether uID or iRank misses.
        /// </summary>
        public HeroRank Get(int uID, int iRank)
        {
            Dictionary<int, Dictionary<int, HeroRank>> retDic = m_kMapDatas;
            Dictionary<int, HeroRank> retObj = null;
            if (!retDic.TryGetValue(uID, out retObj))
            {
                return null;
            }
            HeroRank retObj2 = null;
            if (!retObj.TryGetValue(iRank, out retObj2))
            {
                return null;
            }
            return retObj2;
        }

        /// <summary>
        /// Document-order position; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public HeroRank At(int index)
        {
            return m_kDatas[index];
        }
        /// <summary>
        /// Counts all rows, duplicates included.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
