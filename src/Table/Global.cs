/*
 * Turns the XML text of a settings table into Global rows, one per child element of root, reading
 * each field from the attribute of the same name. Rows go into a list in document order and into a
 * dictionary keyed by iIndex, where the first occurrence of an index wins. Load has to run before
 * Get, At or GetSize return data. Because it only appends, a second Load adds another copy of
 * every row while the lookup keeps the first. Any parse failure throws out of Load and leaves the
 * rows added before it in place.
 */
using System.Collections.Generic;
using System.Xml;

namespace Table
{
    /// <summary>
    /// Global settings row, keyed by iIndex; every field comes from the attribute of the same name
    /// and is 0 when that attribute is absent.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// Lookup key for GlobalConfig.Get; the XML may repeat it.
        /// </summary>
        public int iIndex;
        public int iPowerRecover;
        public int iPowerInterval;
        public int iPowerLimit;
        public int iSaveWorldMinLevel;
        public int iSaveWorldDifficultOpenLevel;
        public int iMatchMinLevel;
        public int iMatchInterval;
        public int iMatchMaxRange;
        public int iMagicOpenLevel;
        public int iWorldBossOpenLevel;
        public int iBossEventOpenLevel;
        public int iGuildEventOpenLevel;
        public int iGuildOpenLevel;
        public int iLabOpenLevel;
        /// <summary>
        /// uDragonID and uMopUpItemID are unsigned, so a negative value in the XML throws rather
        /// than wrapping.
        /// </summary>
        public uint uDragonID;
        public int iTreasureOpenLevel;
        public int iExpeditionOpenLevel;
        public int iPowercomplementary;
        public int iDailyTaskOpenLevel;
        public int iDailyTaskStep;
        public int iAchievementTaskOpenLevel;
        public uint uMopUpItemID;
        public int iFriends;
        public int iPvpmatch;
        public int iPowerlevelup;
        public int iBarrackUnitRankLevel;
        public int iPowerMaxLimit;
        /// <summary>
        /// The four iPowerChickenTime fields are read independently; Load makes no comparison
        /// between an A value and its B value.
        /// </summary>
        public int iPowerChickenTime1A;
        public int iPowerChickenTime1B;
        public int iPowerChickenTime2A;
        public int iPowerChickenTime2B;
        public int iChangeNameCost;
        public int iCompetiveGuideLevel;
        public int iCompetiveGuideStep;
    };

    /// <summary>
    /// Rows in file order; Get(iIndex) returns the first row with that index.
    /// </summary>
    public class GlobalConfig
    {
        /// <summary>
        /// Every row in document order, including rows whose iIndex repeats an earlier one; At and
        /// GetSize read it.
        /// </summary>
        private List<Global> m_kDatas = new List<Global>();//全部数据
        /// <summary>
        /// Holds the first row for each iIndex; if several rows lack the attribute, Get(0) finds
        /// only the first of them.
        /// </summary>
        private Dictionary<int, Global> m_kMapDatas = new Dictionary<int, Global>();


        public string GetXmlName()
        {
            // Load does not use this name; it always looks for an element named root.
            return "Global";
        }

        /// <summary>
        /// Returns true whenever it returns at all; failures come out as exceptions, never as
        /// false.
        /// </summary>
        public bool Load(string text )
        {
            var doc = new XmlDocument();
            // External resources are not resolved while parsing.
            doc.XmlResolver = null;
            // Throws XmlException on malformed text before any row is touched.
            doc.LoadXml(text);

            // Requires a "root" element whose children are all elements, else the load throws.
            var nodeList = doc.SelectSingleNode("root").ChildNodes;			//xml中所有的节点
            foreach (XmlElement node in nodeList)
            {
		// Each row is built fully before being added, but an exception midway leaves rows parsed
		// so far in the table.
		Global data = new Global();
		// A row without iIndex is keyed 0.
		data.iIndex = (node.Attributes["iIndex"] == null ? 0:int.Parse(node.Attributes["iIndex"].Value));
		// int.Parse accepts surrounding whitespace and a leading sign, but it throws
		// FormatException on an empty string and OverflowException past int range, for example
		// "2147483648".
		data.iPowerRecover = (node.Attributes["iPowerRecover"] == null ? 0:int.Parse(node.Attributes["iPowerRecover"].Value));
		data.iPowerInterval = (node.Attributes["iPowerInterval"] == null ? 0:int.Parse(node.Attributes["iPowerInterval"].Value));
		data.iPowerLimit = (node.Attributes["iPowerLimit"] == null ? 0:int.Parse(node.Attributes["iPowerLimit"].Value));
		data.iSaveWorldMinLevel = (node.Attributes["iSaveWorldMinLevel"] == null ? 0:int.Parse(node.Attributes["iSaveWorldMinLevel"].Value));
		data.iSaveWorldDifficultOpenLevel = (node.Attributes["iSaveWorldDifficultOpenLevel"] == null ? 0:int.Parse(node.Attributes["iSaveWorldDifficultOpenLevel"].Value));
		data.iMatchMinLevel = (node.Attributes["iMatchMinLevel"] == null ? 0:int.Parse(node.Attributes["iMatchMinLevel"].Value));
		data.iMatchInterval = (node.Attributes["iMatchInterval"] == null ? 0:int.Parse(node.Attributes["iMatchInterval"].Value));
		data.iMatchMaxRange = (node.Attributes["iMatchMaxRange"] == null ? 0:int.Parse(node.Attributes["iMatchMaxRange"].Value));
		data.iMagicOpenLevel = (node.Attributes["iMagicOpenLevel"] == null ? 0:int.Parse(node.Attributes["iMagicOpenLevel"].Value));
		data.iWorldBossOpenLevel = (node.Attributes["iWorldBossOpenLevel"] == null ? 0:int.Parse(node.Attributes["iWorldBossOpenLevel"].Value));
		data.iBossEventOpenLevel = (node.Attributes["iBossEventOpenLevel"] == null ? 0:int.Parse(node.Attributes["iBossEventOpenLevel"].Value));
		data.iGuildEventOpenLevel = (node.Attributes["iGuildEventOpenLevel"] == null ? 0:int.Parse(node.Attributes["iGuildEventOpenLevel"].Value));
		data.iGuildOpenLevel = (node.Attributes["iGuildOpenLevel"] == null ? 0:int.Parse(node.Attributes["iGuildOpenLevel"].Value));
		data.iLabOpenLevel = (node.Attributes["iLabOpenLevel"] == null ? 0:int.Parse(node.Attributes["iLabOpenLevel"].Value));
		data.uDragonID = (node.Attributes["uDragonID"] == null ? (uint)0:uint.Parse(node.Attributes["uDragonID"].Value));
		data.iTreasureOpenLevel = (node.Attributes["iTreasureOpenLevel"] == null ? 0:int.Parse(node.Attributes["iTreasureOpenLevel"].Value));
		data.iExpeditionOpenLevel = (node.Attributes["iExpeditionOpenLevel"] == null ? 0:int.Parse(node.Attributes["iExpeditionOpenLevel"].Value));
		data.iPowercomplementary = (node.Attributes["iPowercomplementary"] == null ? 0:int.Parse(node.Attributes["iPowercomplementary"].Value));
		data.iDailyTaskOpenLevel = (node.Attributes["iDailyTaskOpenLevel"] == null ? 0:int.Parse(node.Attributes["iDailyTaskOpenLevel"].Value));
		data.iDailyTaskStep = (node.Attributes["iDailyTaskStep"] == null ? 0:int.Parse(node.Attributes["iDailyTaskStep"].Value));
		data.iAchievementTaskOpenLevel = (node.Attributes["iAchievementTaskOpenLevel"] == null ? 0:int.Parse(node.Attributes["iAchievementTaskOpenLevel"].Value));
		data.uMopUpItemID = (node.Attributes["uMopUpItemID"] == null ? (uint)0:uint.Parse(node.Attributes["uMopUpItemID"].Value));
		data.iFriends = (node.Attributes["iFriends"] == null ? 0:int.Parse(node.Attributes["iFriends"].Value));
		data.iPvpmatch = (node.Attributes["iPvpmatch"] == null ? 0:int.Parse(node.Attributes["iPvpmatch"].Value));
		data.iPowerlevelup = (node.Attributes["iPowerlevelup"] == null ? 0:int.Parse(node.Attributes["iPowerlevelup"].Value));
		data.iBarrackUnitRankLevel = (node.Attributes["iBarrackUnitRankLevel"] == null ? 0:int.Parse(node.Attributes["iBarrackUnitRankLevel"].Value));
		data.iPowerMaxLimit = (node.Attributes["iPowerMaxLimit"] == null ? 0:int.Parse(node.Attributes["iPowerMaxLimit"].Value));
		data.iPowerChickenTime1A = (node.Attributes["iPowerChickenTime1A"] == null ? 0:int.Parse(node.Attributes["iPowerChickenTime1A"].Value));
		data.iPowerChickenTime1B = (node.Attributes["iPowerChickenTime1B"] == null ? 0:int.Parse(node.Attributes["iPowerChickenTime1B"].Value));
		data.iPowerChickenTime2A = (node.Attributes["iPowerChickenTime2A"] == null ? 0:int.Parse(node.Attributes["iPowerChickenTime2A"].Value));
		data.iPowerChickenTime2B = (node.Attributes["iPowerChickenTime2B"] == null ? 0:int.Parse(node.Attributes["iPowerChickenTime2B"].Value));
		data.iChangeNameCost = (node.Attributes["iChangeNameCost"] == null ? 0:int.Parse(node.Attributes["iChangeNameCost"].Value));
		data.iCompetiveGuideLevel = (node.Attributes["iCompetiveGuideLevel"] == null ? 0:int.Parse(node.Attributes["iCompetiveGuideLevel"].Value));
		// This is the last attribute read; any attribute not named in this method is ignored.
		data.iCompetiveGuideStep = (node.Attributes["iCompetiveGuideStep"] == null ? 0:int.Parse(node.Attributes["iCompetiveGuideStep"].Value));

  		// The row is appended before the dictionary check, so the list grows for every element
  		// even when its iIndex is already indexed.
  		m_kDatas.Add(data);

		// Duplicate iIndex rows after the first are reachable only through At.
		if (!m_kMapDatas.ContainsKey(data.iIndex)) { 
		    m_kMapDatas[data.iIndex] =  data ; 
		}
            }
            return true;
        }

	
	/// <summary>
	/// Null when no row has this iIndex.
	/// </summary>
	public Global Get(int iIndex)
	{
			// The row object stored in the table is returned, not a copy, so a caller that changes
			// its fields changes what later Get and At calls see.
			Global retValue;
			if (!m_kMapDatas.TryGetValue(iIndex, out retValue))
			{
				return null;
			}
			return retValue;
	}

	//得到某个配置
        public Global At(int index)
        {
            // Throws ArgumentOutOfRangeException when index is negative or not below GetSize().
            return m_kDatas[index];
        }

        //配置数量
        public int GetSize()
        {
            // Counts every row, duplicates included, so it can exceed the number of distinct
            // iIndex values: two rows with iIndex 1 give 2 here while Get finds one.
            return m_kDatas.Count;
        }
    }
}
