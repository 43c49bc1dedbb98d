/*
 * Loads the league reward XML table into LeagueReward rows, one per child of the root element.
 * Absent attributes become 0 or an empty string. Rows are listed in document order and indexed by
 * iRank, so Get answers by rank and returns null for a rank that has no row.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    public class LeagueReward
    {
        public Int32 iRank; 			//	排名		排名名次			排名名次
        public UInt32 uItemID; 			//	道具ID		道具ID			道具ID
        public String acTitle; 			//	邮件标题		邮件标题			邮件标题
        public String acMsg;	//邮件内容
        public String acFrom; 			//	发送人		发送人			发送人
        public String acRewardRank; //排名段
        public String acItemName; //道具名称
    }


    public class LeagueRewardConfig
    {
        List<LeagueReward> m_kDatas = new List<LeagueReward>();
        /// <summary>
        /// Keyed by iRank, so a row without an iRank attribute is stored under rank 0.
        /// </summary>
        Dictionary<Int32, LeagueReward> m_kMapDatas = new Dictionary<Int32, LeagueReward>();    

        public LeagueRewardConfig()
        {
        }

        public string GetXmlName()
        {
           return "League_Reward";
        }

        /// <summary>
        /// Appends without clearing and returns true whenever it returns. A malformed iRank or
        /// uItemID throws and stops loading at that row.
        /// </summary>
        public Boolean Load(string text)
        {            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(text); 
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
            foreach (XmlElement xe in nodeList)
            {
                LeagueReward kInfo = new LeagueReward();
                kInfo. iRank = xe.Attributes["iRank"] == null ? 0 :  Int32.Parse(xe.Attributes["iRank"].Value);
                kInfo. uItemID = xe.Attributes["uItemID"] == null ? 0 :  UInt32.Parse(xe.Attributes["uItemID"].Value);
                kInfo. acTitle = xe.Attributes["acTitle"] == null ?  string.Empty : xe.Attributes["acTitle"].Value;
                kInfo. acMsg = xe.Attributes["acMsg"] == null ? String.Empty :  xe.Attributes["acMsg"].Value;
                kInfo. acFrom = xe.Attributes["acFrom"] == null ?  string.Empty : xe.Attributes["acFrom"].Value;
                kInfo.acRewardRank = xe.Attributes["acRewardRank"] == null ? string.Empty : xe.Attributes["acRewardRank"].Value;
                kInfo.acItemName = xe.Attributes["acItemName"] == null ? string.Empty : xe.Attributes["acItemName"].Value;

                m_kDatas.Add(kInfo);
                // When two rows share a rank, Get returns the first while At still reaches both.
                if (!m_kMapDatas.ContainsKey(kInfo.iRank))
                {
                    m_kMapDatas[kInfo.iRank] = kInfo;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null for a rank with no row, so callers must check before reading fields.
        /// </summary>
        public LeagueReward Get(Int32 iRank)
        { 
            LeagueReward it = null;
            if (!m_kMapDatas.TryGetValue( iRank,out it))
            {
                return null;
            }
            return it;
        }

        public LeagueReward At(int index)
        {
            // Valid indexes are 0 to GetSize() - 1; other values make the list throw.
            return m_kDatas[index];
        }

        public int GetSize()
        {
            return m_kDatas.Count;
        }
    }
}
