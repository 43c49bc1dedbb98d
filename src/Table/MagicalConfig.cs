/*
 * Loads the magic table from XML into Magical rows and indexes them by magic ID and level. Each
 * child of the root element becomes one row. Absent attributes become 0 or an empty string, and
 * present ones must parse as the field's numeric type or Load throws. Rows are kept in a
 * document-ordered list and in a two-level dictionary whose inner map is created on the first row
 * of each uMagicID. Get(uMagicID) returns all levels of one magic, Get(uMagicID, iLevel) returns
 * one level, and At and GetSize walk the flat list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Magical
    {
        public UInt32 uMagicID; 			//	魔法id		魔法的id		魔法的id
        public Int32 iLevel; 			//	魔法等级		魔法等级		魔法等级
        public String acMagicName; 			//	魔法名称		魔法显示的名称		魔法显示的名称
        public String acMaDescription; 			//	魔法描述		魔法描述		魔法描述
        public String acNextDescription; 			//	下级描述		下级描述		下级描述
        public Int32 iCostStar; 			//	消耗星数		消耗星数		消耗星数
        public Int32 iCostDiamond; 			//	消耗钻石		升级消耗钻石		升级消耗钻石
        public Int32 iLevelUpGold; 			//	升级消耗金币		升级消耗金币		升级消耗金币
        /// <summary>
        /// Parsed with UInt32.Parse, so a negative value in the XML throws; an absent attribute
        /// gives 0.
        /// </summary>
        public UInt32 iLevelUpItem1; 			//	升级消耗1		消耗道具列表  道具ID（统一消耗道具表为材料类型道具的编号）(可填无)		消耗道具列表  道具ID（统一消耗道具表为材料类型道具的编号）(可填无)
        public Int32 iLevelUpItem1Num; 			//	消耗1 数量		消耗道具1 数量		消耗道具1 数量
        /// <summary>
        /// Parsed the same way as iLevelUpItem1: UInt32, 0 when absent, and negative text throws.
        /// </summary>
        public UInt32 iLevelUpItem2; 			//	升级消耗2		消耗道具列表  道具ID（统一消耗道具表为材料类型道具的编号）(可填无)		消耗道具列表  道具ID（统一消耗道具表为材料类型道具的编号）(可填无)
        public Int32 iLevelUpItem2Num; 			//	消耗2 数量		消耗道具2 数量		消耗道具2 数量
        public Int32 iMagicLimit; 			//	等级限制		等级限制		等级限制
        /// <summary>
        /// Held in a byte, so Load throws for values outside 0 to 255.
        /// </summary>
        public byte uMagicCast; 			//	魔法释放类型		0 召唤 1技能2 科技		0 召唤 1技能2 科技
        public Int32 iMagicskill; 			//	魔法技能		魔法释放的技能		战黎明弓兵技能——黎明弓兵元素箭矢技能——箭雨技能——洪荒战士

                             //吸血剑士技能——粉碎之剑/霸王吸血剑士技能——传送术赤炎法师技能——火焰岩浆寒冰
        public String sMagicIcon; 			//	技能Icon		技能Icon		技能Icon
        public Int32 iMagicCD; 			//	魔法CD		魔法CD		魔法CD
        public String sMagicppt; 			//	科技技能图标		科技技能图标		科技技能图标
        public String sMagictips; 			//	科技技能名称		科技技能名称		科技技能名称
        public Int32 iPlayerOwn; 			//	魔法归属		魔法是属于玩家的还是帐号的  1：为玩家，2：为帐号
    }


    public class MagicalConfig
    {
        List<Magical> m_kDatas = new List<Magical>();
        /// <summary>
        /// Outer key is uMagicID and inner key is iLevel; the first row wins for each pair.
        /// </summary>
        Dictionary<UInt32, Dictionary<Int32, Magical> > m_kMapDatas = new Dictionary<UInt32, Dictionary<Int32, Magical>>();    

        public MagicalConfig()
        {
        }

        public string GetXmlName()
        {
           return "Magical";
        }

        /// <summary>
        /// Appends to both collections without clearing them and returns true whenever it returns;
        /// a parse failure throws and keeps the rows already read.
        /// </summary>
        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList)
            {
                Magical kInfo = new Magical();
                kInfo. uMagicID = xe.Attributes["uMagicID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uMagicID"].Value);
                kInfo. iLevel = xe.Attributes["iLevel"] == null ? 0 :  Int32.Parse(xe.Attributes["iLevel"].Value);
                kInfo. acMagicName = xe.Attributes["acMagicName"] == null ?  string.Empty : xe.Attributes["acMagicName"].Value;
                kInfo. acMaDescription = xe.Attributes["acMaDescription"] == null ?  string.Empty : xe.Attributes["acMaDescription"].Value;
                kInfo. acNextDescription = xe.Attributes["acNextDescription"] == null ?  string.Empty : xe.Attributes["acNextDescription"].Value;
                kInfo. iCostStar = xe.Attributes["iCostStar"] == null ? 0 :  Int32.Parse(xe.Attributes["iCostStar"].Value);
                kInfo. iCostDiamond = xe.Attributes["iCostDiamond"] == null ? 0 :  Int32.Parse(xe.Attributes["iCostDiamond"].Value);
                kInfo. iLevelUpGold = xe.Attributes["iLevelUpGold"] == null ? 0 :  Int32.Parse(xe.Attributes["iLevelUpGold"].Value);
                kInfo. iLevelUpItem1 = xe.Attributes["iLevelUpItem1"] == null ? 0 :  UInt32.Parse(xe.Attributes["iLevelUpItem1"].Value);
                kInfo. iLevelUpItem1Num = xe.Attributes["iLevelUpItem1Num"] == null ? 0 :  Int32.Parse(xe.Attributes["iLevelUpItem1Num"].Value);
                kInfo. iLevelUpItem2 = xe.Attributes["iLevelUpItem2"] == null ? 0 :  UInt32.Parse(xe.Attributes["iLevelUpItem2"].Value);
                kInfo. iLevelUpItem2Num = xe.Attributes["iLevelUpItem2Num"] == null ? 0 :  Int32.Parse(xe.Attributes["iLevelUpItem2Num"].Value);
                kInfo. iMagicLimit = xe.Attributes["iMagicLimit"] == null ? 0 :  Int32.Parse(xe.Attributes["iMagicLimit"].Value);
                kInfo. uMagicCast = xe.Attributes["uMagicCast"] == null ? (byte)0 :  byte.Parse(xe.Attributes["uMagicCast"].Value);
                kInfo. iMagicskill = xe.Attributes["iMagicskill"] == null ? 0 :  Int32.Parse(xe.Attributes["iMagicskill"].Value);
                kInfo. sMagicIcon = xe.Attributes["sMagicIcon"] == null ?  string.Empty : xe.Attributes["sMagicIcon"].Value;
                kInfo. iMagicCD = xe.Attributes["iMagicCD"] == null ? 0 :  Int32.Parse(xe.Attributes["iMagicCD"].Value);
                kInfo. sMagicppt = xe.Attributes["sMagicppt"] == null ?  string.Empty : xe.Attributes["sMagicppt"].Value;
                kInfo. sMagictips = xe.Attributes["sMagictips"] == null ?  string.Empty : xe.Attributes["sMagictips"].Value;
                kInfo. iPlayerOwn = xe.Attributes["iPlayerOwn"] == null ? 0 :  Int32.Parse(xe.Attributes["iPlayerOwn"].Value);

                m_kDatas.Add(kInfo);
                // If magic 5 has rows with levels 1, 2 and 1, its inner map ends with two levels
                // while the list holds three rows.
                if (!m_kMapDatas.ContainsKey(kInfo.uMagicID))
                {
                    m_kMapDatas[kInfo.uMagicID] = new Dictionary<int, Magical>();
                }
                if (!m_kMapDatas[kInfo.uMagicID].ContainsKey(kInfo.iLevel))
                {
                    m_kMapDatas[kInfo.uMagicID][kInfo.iLevel] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the stored level map itself. It is null only when the magic ID never appeared,
        /// and it is never empty, because its first row is added right after the map is created.
        /// </summary>
        public Dictionary<Int32, Magical> Get(UInt32 uMagicID)
        { 
            Dictionary<Int32, Magical> it = null;
            if (!m_kMapDatas.TryGetValue( uMagicID,out it))
            {
                return null;
            }
            return it;
        }

        /// <summary>
        /// Returns null for an unknown magic ID or for a level that ID lacks, for example Get(5, 3)
        /// after rows for levels 1 and 2 only.
        /// </summary>
        public Magical Get(UInt32 uMagicID ,Int32 iLevel)
        { 
            Dictionary<Int32, Magical> it = null;
            if (!m_kMapDatas.TryGetValue( uMagicID,out it))
            {
                return null;
            }
            Magical res = null;
            if (!it.TryGetValue(iLevel, out res))
            {
                return null;
            }
            return res;
        }

        public Magical At(int index)
        {
            // Index order is document order, so the levels of one magic sit where their rows
            // appear in the XML, neither grouped nor sorted.
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
