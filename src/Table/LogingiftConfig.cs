/*
 * Loads the login gift XML table and indexes each row first by rule ID and then by day. Load fills
 * a list in document order and a two-level dictionary, creating the inner dictionary the first
 * time an iID appears. Get with one argument returns the whole day map for a rule, and Get with
 * two returns a single row. At and GetSize walk the flat list, which also holds duplicate rows
 * that the dictionary drops.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class Logingift
    {
        public Int32 iID; 			//	礼包规则ID		礼包规则ID			礼包规则ID
        public Int32 iDay; 	    //登录时间  登录时间的天数            必须从1开始，且最大为7		必须从1开始，且最大为7
        public Int32 iGold; 			//	奖励金币		奖励金币			奖励金币
        public Int32 iDiamond; 			//	奖励钻石		奖励钻石			奖励钻石
        public UInt32 uItem; 			//	奖励道具		奖励道具			奖励道具
        public Int32 iItemCount; 			//	道具数量		道具数量			道具数量
        public String sDes; 			//	礼包描述		礼包描述			礼包描述
        public Int32 iShowSprite;		//是否显示UI形象 0 显示不现是UI形象，即 uItem不生效  1 显示
        public String szShowSpriteName;		//对应要显示英雄的UI形象编号
    }


    public class LogingiftConfig
    {
        List<Logingift> m_kDatas = new List<Logingift>();
        /// <summary>
        /// Outer key is iID and inner key is iDay; only the first row for each (iID, iDay) pair is
        /// stored here.
        /// </summary>
        Dictionary<Int32, Dictionary<Int32, Logingift> > m_kMapDatas = new Dictionary<Int32, Dictionary<Int32, Logingift>>();    

        public LogingiftConfig()
        {
        }

        public string GetXmlName()
        {
           return "LoginGift";
        }

        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList)
            {
                Logingift kInfo = new Logingift();
                kInfo. iID = xe.Attributes["iID"] == null ? 0 :  Int32.Parse(xe.Attributes["iID"].Value);
                kInfo. iDay = xe.Attributes["iDay"] == null ? 0 :  Int32.Parse(xe.Attributes["iDay"].Value);
                kInfo. iGold = xe.Attributes["iGold"] == null ? 0 :  Int32.Parse(xe.Attributes["iGold"].Value);
                kInfo. iDiamond = xe.Attributes["iDiamond"] == null ? 0 :  Int32.Parse(xe.Attributes["iDiamond"].Value);
                kInfo. uItem = xe.Attributes["uItem"] == null ? 0 :  UInt32.Parse(xe.Attributes["uItem"].Value);
                kInfo. iItemCount = xe.Attributes["iItemCount"] == null ? 0 :  Int32.Parse(xe.Attributes["iItemCount"].Value);
                kInfo. sDes = xe.Attributes["sDes"] == null ?  string.Empty : xe.Attributes["sDes"].Value;
                kInfo. iShowSprite = xe.Attributes["iShowSprite"] == null ? 0 : Int32.Parse(xe.Attributes["iShowSprite"].Value);
                kInfo. szShowSpriteName = xe.Attributes["szShowSpriteName"] == null ? string.Empty : xe.Attributes["szShowSpriteName"].Value;

                m_kDatas.Add(kInfo);
                // The inner dictionary is created once per iID, before the day check, so later
                // rows for that rule add to the same map.
                if (!m_kMapDatas.ContainsKey(kInfo.iID))
                {
                    m_kMapDatas[kInfo.iID] = new Dictionary<int, Logingift>();
                }
                // If the row (iID=1, iDay=2) appears twice, the second copy is kept only in
                // m_kDatas.
                if (!m_kMapDatas[kInfo.iID].ContainsKey(kInfo.iDay))
                {
                    m_kMapDatas[kInfo.iID][kInfo.iDay] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, so changes a caller makes to it change what
        /// later Get calls return. Returns null when the rule ID is unknown.
        /// </summary>
        public Dictionary<Int32, Logingift> Get(Int32 iID)
        { 
            Dictionary<Int32, Logingift> it = null;
            if (!m_kMapDatas.TryGetValue( iID,out it))
            {
                return null;
            }
            return it;
        }

        /// <summary>
        /// Returns null when either the rule or the day is absent, so one null check covers both
        /// cases.
        /// </summary>
        public Logingift Get(Int32 iID ,Int32 iDay)
        { 
            Dictionary<Int32, Logingift> it = null;
            if (!m_kMapDatas.TryGetValue( iID,out it))
            {
                return null;
            }
            Logingift res = null;
            if (!it.TryGetValue(iDay, out res))
            {
                return null;
            }
            return res;
        }

        public Logingift At(int index)
        {
            // Rows come back in document order; indexes outside 0 to GetSize() - 1 throw.
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
