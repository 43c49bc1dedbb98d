/*
 * Parses Hero_Equip rows from XML text, storing each in a document-order list and the first row
 * per uID in a dictionary. Get resolves a uID to its row, while At and GetSize walk every row
 * including duplicates. Absent attributes default to 0 or an empty string; Load must run before
 * any lookup and adds to existing data on repeat calls.
 */
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    /// <summary>
    /// One equipment row: icon, name and description text plus numeric ids, costs and levels.
    /// </summary>
    public class HeroEquip
    {
        public uint uID;
        public int iEquipLevel;
        public ushort uColor;
        public string acIcon;
        public string acName;
        public string acDesc;
        public uint uPropID;
        /// <summary>
        /// uNextID is only a stored uint; Load does not check that it names a loaded row.
        /// </summary>
        public uint uNextID;
        /// <summary>
        /// Four independent item-id and count pairs; a pair whose attributes are missing reads as
        /// id 0, count 0.
        /// </summary>
        public uint uCostItem1ID;
        public int iCostItem1Num;
        public uint uCostItem2ID;
        public int iCostItem2Num;
        public uint uCostItem3ID;
        public int iCostItem3Num;
        public uint uCostItem4ID;
        public int iCostItem4Num;
        public int iCostDiamond;
        public int iCostGold;
        public int iAccountLevel;
        public int iRank;
        public int iMaxLevel;
        public int iHeroLevel;
    }

    public class HeroEquipConfig
    {
        #region Auto Generate
        

        private List<HeroEquip> m_kDatas = new List<HeroEquip>();
        /// <summary>
        /// First row per uID wins; a repeated uID stays only in the list.
        /// </summary>
        private Dictionary<uint, HeroEquip> m_kMapDatas = new Dictionary<uint, HeroEquip>();

        public HeroEquipConfig()
        {
        }

        /// <summary>
        /// Constant table name; Load never reads it.
        /// </summary>
        public string GetXmlName()
        {
            return "Hero_Equip";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Malformed text throws XmlException before any row is stored.
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            // Each child of root is cast to XmlElement, so a comment node there throws
            // InvalidCastException.
            foreach (XmlElement xmlElement in list)
            {
                HeroEquip data = new HeroEquip();
                // Present but empty or non-numeric text throws from Parse; rows added earlier in
                // this call remain.
                data.uID = xmlElement.Attributes["uID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uID"].Value);
                data.iEquipLevel = xmlElement.Attributes["iEquipLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iEquipLevel"].Value);
                // uColor is a ushort, so a value above 65535 throws OverflowException.
                data.uColor = xmlElement.Attributes["uColor"] == null ? (ushort)0 : ushort.Parse(xmlElement.Attributes["uColor"].Value);
                data.acIcon = xmlElement.Attributes["acIcon"] == null ? string.Empty : (xmlElement.Attributes["acIcon"].Value);
                data.acName = xmlElement.Attributes["acName"] == null ? string.Empty : (xmlElement.Attributes["acName"].Value);
                data.acDesc = xmlElement.Attributes["acDesc"] == null ? string.Empty : (xmlElement.Attributes["acDesc"].Value);
                data.uPropID = xmlElement.Attributes["uPropID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uPropID"].Value);
                data.uNextID = xmlElement.Attributes["uNextID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uNextID"].Value);
                data.uCostItem1ID = xmlElement.Attributes["uCostItem1ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uCostItem1ID"].Value);
                data.iCostItem1Num = xmlElement.Attributes["iCostItem1Num"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostItem1Num"].Value);
                data.uCostItem2ID = xmlElement.Attributes["uCostItem2ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uCostItem2ID"].Value);
                data.iCostItem2Num = xmlElement.Attributes["iCostItem2Num"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostItem2Num"].Value);
                data.uCostItem3ID = xmlElement.Attributes["uCostItem3ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uCostItem3ID"].Value);
                data.iCostItem3Num = xmlElement.Attributes["iCostItem3Num"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostItem3Num"].Value);
                data.uCostItem4ID = xmlElement.Attributes["uCostItem4ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uCostItem4ID"].Value);
                data.iCostItem4Num = xmlElement.Attributes["iCostItem4Num"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostItem4Num"].Value);
                data.iCostDiamond = xmlElement.Attributes["iCostDiamond"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostDiamond"].Value);
                data.iCostGold = xmlElement.Attributes["iCostGold"] == null ? 0 : int.Parse(xmlElement.Attributes["iCostGold"].Value);
                data.iAccountLevel = xmlElement.Attributes["iAccountLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iAccountLevel"].Value);
                data.iRank = xmlElement.Attributes["iRank"] == null ? 0 : int.Parse(xmlElement.Attributes["iRank"].Value);
                data.iMaxLevel = xmlElement.Attributes["iMaxLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iMaxLevel"].Value);
                data.iHeroLevel = xmlElement.Attributes["iHeroLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iHeroLevel"].Value);

                m_kDatas.Add(data);

                // ContainsKey keeps the earlier row instead of overwriting it.
                if (!m_kMapDatas.ContainsKey(data.uID))
                {
                    m_kMapDatas[data.uID] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Null for an unknown uID; the returned row is the stored instance, so edits to it
        /// persist.
        /// </summary>
        public HeroEquip Get(uint uID)
        {
            Dictionary<uint, HeroEquip> retDic = m_kMapDatas;
            HeroEquip retObj = null;
            if (!retDic.TryGetValue(uID, out retObj))
            {
                return null;
            }
            return retObj;
        }

        /// <summary>
        /// Document-order index; values outside 0 to GetSize() - 1 throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public HeroEquip At(int index)
        {
            return m_kDatas[index];
        }
        /// <summary>
        /// Counts all rows, so it can exceed the number of distinct uIDs.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
