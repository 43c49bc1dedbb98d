/*
 * Turns an XML table of item rows into Item objects and serves them by ID or by position. Load
 * parses the text, expects a document element named root, and builds one Item per child element
 * from its attributes. It fills 0 or an empty string for any attribute that is absent. Each row
 * goes into a list in document order and, if its uID is new, into a dictionary keyed by uID. Get
 * reads the dictionary while At and GetSize read the list, so both give results only after Load
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    /// <summary>
    /// One row of the item table; ItemConfig.Load sets each field from the attribute of the same
    /// name.
    /// </summary>
    public class Item
    {
        public UInt32 uID; 			//	道具ID		道具ID			道具ID
        public String acName; 			//	道具名称		道具名称			道具名称
        /// <summary>
        /// Parsed as UInt16, so a value outside 0 to 65535 in the XML makes Load throw.
        /// </summary>
        public UInt16 uType; 			//	道具类型		道具类型			道具类型
                               //	任务道具	4
                               //	世界BOSS召唤道具	5
                               //	数据道具	20
                               //	体力药品	21
                               //	宝箱	22
                               //	礼包道具	31
                               //	兑换需求道具	32
                               //	活动道具	33
                               //	解锁需求道具	36
                               //	回忆道具	37
        public Int32 iMaxStack; 			//	叠加个数		叠加个数			叠加个数
        public Int32 iSellPrice; 			//	出售价格		出售价格			道具使用后可出售金币
        public String acUseScript; 			//	使用脚本		使用道具后执行的脚本			使用道具后执行的脚本
        public UInt32 uUseToRandlib; 			//	使用获得随机池ID		使用获得随机池，对应随机池表ID			使用获得随机池，对应随机池表ID
        public Int32 iUseToGetGold; 			//	使用获得金币		使用可获得金币数			使用可获得金币数
        public Int32 iUseToGetDiamond; 			//	使用获得钻石		使用可获得钻石数			使用可获得钻石数
        public Int32 iUseToGetPower; 			//	使用获得体力		使用可获得体力值			使用可获得体力值
        public Int32 iUseToGetExp; 			//	使用获得经验		使用可以获得的玩家经验值			使用可以获得的玩家经验值
        public String acIcon; 			//	图标		道具图标ID			道具图标ID
        public String acUnitIcon; 			//	碎片图标		碎片图标			碎片图标
        public String acDesc; 			//	描述		道具描述			道具描述
        public Int32 iUseLevel; 			//	使用限制		玩家等级达到才可使用			玩家等级达到才可使用
        public Int32 iUseMax; 			//	使用上限		可使用次数上限			可使用次数上限
        public Int32 iItemQuality; 			//	品质		道具品质（白1绿2蓝3紫4金5）			道具品质（白1绿2蓝3紫4金5）
        public Int32 iIsShow; 			//	是否可见		道具在背包界面是否可见（0不可见1可见）			道具在背包界面是否可见（0不可见1可见）
        public Int32 iIsPreview; 			//	是否可预览		道具在宝箱预览中能否出现（0不可1可）			道具在宝箱预览中能否出现（0不可1可）
        public Int32 bAutoUse; 			//	自动使用		0不自动  1自动使用		0不自动  1自动使用
    }


    public class ItemConfig
    {
        /// <summary>
        /// Every parsed row in document order, duplicates included; At and GetSize index this list.
        /// </summary>
        List<Item> m_kDatas = new List<Item>();
        /// <summary>
        /// Holds the first row seen for each uID. Later rows with that uID stay only in m_kDatas,
        /// so GetSize can exceed the number of IDs Get can reach.
        /// </summary>
        Dictionary<UInt32, Item> m_kMapDatas = new Dictionary<UInt32, Item>();    

        public ItemConfig()
        {
        }

        /// <summary>
        /// Returns a fixed table name; Load does not read it.
        /// </summary>
        public string GetXmlName()
        {
           return "Item";
        }

        /// <summary>
        /// Appends to both collections without clearing them, so a second Load stores every row
        /// twice in the list while the dictionary keeps the first copies. A malformed number throws
        /// and leaves the rows read before it in place; when Load returns, it returns true.
        /// </summary>
        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            // SelectSingleNode returns null when the document element is not named root, and
            // reading ChildNodes then throws NullReferenceException.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            // foreach casts each child to XmlElement, so every child of root must be an element; a
            // comment node there throws InvalidCastException.
            foreach (XmlElement xe in nodeList)
            {
                Item kInfo = new Item();
                // A missing attribute yields 0, but text that is not a valid unsigned number
                // throws; for example uID="-1" raises OverflowException.
                kInfo. uID = xe.Attributes["uID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uID"].Value);
                kInfo. acName = xe.Attributes["acName"] == null ?  string.Empty : xe.Attributes["acName"].Value;
                kInfo. uType = xe.Attributes["uType"] == null ? (UInt16)0 :  UInt16.Parse(xe.Attributes["uType"].Value);
                kInfo. iMaxStack = xe.Attributes["iMaxStack"] == null ? 0 :  Int32.Parse(xe.Attributes["iMaxStack"].Value);
                kInfo. iSellPrice = xe.Attributes["iSellPrice"] == null ? 0 :  Int32.Parse(xe.Attributes["iSellPrice"].Value);
                kInfo. acUseScript = xe.Attributes["acUseScript"] == null ?  string.Empty : xe.Attributes["acUseScript"].Value;
                kInfo. uUseToRandlib = xe.Attributes["uUseToRandlib"] == null ? 0 :  UInt32.Parse(xe.Attributes["uUseToRandlib"].Value);
                kInfo. iUseToGetGold = xe.Attributes["iUseToGetGold"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseToGetGold"].Value);
                kInfo. iUseToGetDiamond = xe.Attributes["iUseToGetDiamond"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseToGetDiamond"].Value);
                kInfo. iUseToGetPower = xe.Attributes["iUseToGetPower"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseToGetPower"].Value);
                kInfo. iUseToGetExp = xe.Attributes["iUseToGetExp"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseToGetExp"].Value);
                kInfo. acIcon = xe.Attributes["acIcon"] == null ?  string.Empty : xe.Attributes["acIcon"].Value;
                kInfo. acUnitIcon = xe.Attributes["acUnitIcon"] == null ?  string.Empty : xe.Attributes["acUnitIcon"].Value;
                kInfo. acDesc = xe.Attributes["acDesc"] == null ?  string.Empty : xe.Attributes["acDesc"].Value;
                kInfo. iUseLevel = xe.Attributes["iUseLevel"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseLevel"].Value);
                kInfo. iUseMax = xe.Attributes["iUseMax"] == null ? 0 :  Int32.Parse(xe.Attributes["iUseMax"].Value);
                kInfo. iItemQuality = xe.Attributes["iItemQuality"] == null ? 0 :  Int32.Parse(xe.Attributes["iItemQuality"].Value);
                kInfo. iIsShow = xe.Attributes["iIsShow"] == null ? 0 :  Int32.Parse(xe.Attributes["iIsShow"].Value);
                kInfo. iIsPreview = xe.Attributes["iIsPreview"] == null ? 0 :  Int32.Parse(xe.Attributes["iIsPreview"].Value);
                kInfo. bAutoUse = xe.Attributes["bAutoUse"] == null ? 0 :  Int32.Parse(xe.Attributes["bAutoUse"].Value);


                m_kDatas.Add(kInfo);
                // Keeps the first row for an ID: two rows with uID=7 both land in m_kDatas, but
                // only the first lands in m_kMapDatas.
                if (!m_kMapDatas.ContainsKey(kInfo.uID))
                {
                    m_kMapDatas[kInfo.uID] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null rather than throwing when uID was never loaded.
        /// </summary>
        public Item Get(UInt32 uID)
        { 
            Item it = null;
            if (!m_kMapDatas.TryGetValue( uID,out it))
            {
                return null;
            }
            return it;
        }

        /// <summary>
        /// The index runs from 0 to GetSize() - 1 in document order; any other value makes the list
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public Item At(int index)
        {
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
