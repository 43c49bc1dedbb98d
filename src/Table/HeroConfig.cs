/*
 * Builds Hero rows from XML text into a document-order list and a dictionary keyed by iHeroID.
 * iHeroID comes from packing the attribute's UTF-8 bytes rather than parsing digits, and that
 * packed value is the key Get expects. The remaining fields are parsed as numbers, defaulting to 0
 * when absent.
 */
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Table
{
    /// <summary>
    /// One hero row; every field is numeric.
    /// </summary>
    public class Hero
    {
        public int iHeroID;
        public int iUnlockLevel;
        public int iUnlockGold;
        public int iUnlockDiamond;
        public int iEnterCD;
        public uint uUnlockItemID;
        public int uUnlockItemNum;
        public uint uInitEquip1ID;
        public uint uInitEquip2ID;
        public uint uInitEquip3ID;
        public uint uInitEquip4ID;
        public int iHeroType;
        public uint uBreakItemID;
        public int iBreakItemNum;
    }

    public class HeroConfig
    {
        #region Auto Generate
        

        private List<Hero> m_kDatas = new List<Hero>();
        /// <summary>
        /// Keeps the first row per packed iHeroID; all rows whose id text is not 4 bytes share key
        /// 0, so only the first of them is reachable by Get.
        /// </summary>
        private Dictionary<int, Hero> m_kMapDatas = new Dictionary<int, Hero>();

        public HeroConfig()
        {
        }

        public string GetXmlName()
        {
            return "Hero";
        }

        public bool Load(string text)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(text);

            // 返回特定节点中的所有子节点的XmlNodeList
            XmlNodeList list = xmlDocument.SelectSingleNode("root").ChildNodes;

            foreach (XmlElement xmlElement in list)
            {
                Hero data = new Hero();
{
// UTF-8 bytes of the text, packed big-endian when exactly 4: "ABCD" gives 0x41424344, and a first
// byte of 0x80 or more sets the sign bit, making the id negative.
byte[] arr_iHeroID = xmlElement.Attributes["iHeroID"] == null ? new byte[0] : Encoding.UTF8.GetBytes(xmlElement.Attributes["iHeroID"].Value);
if(arr_iHeroID.Length == 4)
{
    data.iHeroID = 0 | (int)arr_iHeroID[0] << 24 | (int)arr_iHeroID[1] << 16 | (int)arr_iHeroID[2] << 8 | (int)arr_iHeroID[3] << 0;
}
else
{
    // Any other byte count, including a missing attribute's empty array, gives 0.
    data.iHeroID = 0;
}
}
                // Present but empty or non-numeric text makes int.Parse throw, and rows from
                // earlier elements remain stored.
                data.iUnlockLevel = xmlElement.Attributes["iUnlockLevel"] == null ? 0 : int.Parse(xmlElement.Attributes["iUnlockLevel"].Value);
                data.iUnlockGold = xmlElement.Attributes["iUnlockGold"] == null ? 0 : int.Parse(xmlElement.Attributes["iUnlockGold"].Value);
                data.iUnlockDiamond = xmlElement.Attributes["iUnlockDiamond"] == null ? 0 : int.Parse(xmlElement.Attributes["iUnlockDiamond"].Value);
                data.iEnterCD = xmlElement.Attributes["iEnterCD"] == null ? 0 : int.Parse(xmlElement.Attributes["iEnterCD"].Value);
                data.uUnlockItemID = xmlElement.Attributes["uUnlockItemID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uUnlockItemID"].Value);
                // uUnlockItemNum is a signed int field and is parsed with int.Parse.
                data.uUnlockItemNum = xmlElement.Attributes["uUnlockItemNum"] == null ? 0 : int.Parse(xmlElement.Attributes["uUnlockItemNum"].Value);
                data.uInitEquip1ID = xmlElement.Attributes["uInitEquip1ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uInitEquip1ID"].Value);
                data.uInitEquip2ID = xmlElement.Attributes["uInitEquip2ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uInitEquip2ID"].Value);
                data.uInitEquip3ID = xmlElement.Attributes["uInitEquip3ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uInitEquip3ID"].Value);
                data.uInitEquip4ID = xmlElement.Attributes["uInitEquip4ID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uInitEquip4ID"].Value);
                data.iHeroType = xmlElement.Attributes["iHeroType"] == null ? 0 : int.Parse(xmlElement.Attributes["iHeroType"].Value);
                data.uBreakItemID = xmlElement.Attributes["uBreakItemID"] == null ? 0 : uint.Parse(xmlElement.Attributes["uBreakItemID"].Value);
                data.iBreakItemNum = xmlElement.Attributes["iBreakItemNum"] == null ? 0 : int.Parse(xmlElement.Attributes["iBreakItemNum"].Value);

                m_kDatas.Add(data);

                if (!m_kMapDatas.ContainsKey(data.iHeroID))
                {
                    m_kMapDatas[data.iHeroID] = data;
                }

            }
            return true;
        }
        /// <summary>
        /// Callers must pass the packed value, so the id text "ABCD" is looked up as 0x41424344;
        /// null when absent.
        /// </summary>
        public Hero Get(int iHeroID)
        {
            Dictionary<int, Hero> retDic = m_kMapDatas;
            Hero retObj = null;
            if (!retDic.TryGetValue(iHeroID, out retObj))
            {
                return null;
            }
            return retObj;
        }

        /// <summary>
        /// Follows document order; an out-of-range index throws ArgumentOutOfRangeException.
        /// </summary>
        public Hero At(int index)
        {
            return m_kDatas[index];
        }
        /// <summary>
        /// Counts every row, including ones hidden from Get by duplicate keys.
        /// </summary>
        public int GetSize()
        {
            return m_kDatas.Count;
        }
        
        #endregion
    }
}
