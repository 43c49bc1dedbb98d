/*
 * Loads BarrierCorrect rows from XML text and indexes them by barrier uID and then by player
 * level, beside a flat list in document order. Load appends to both stores, so it must run before
 * any lookup, and calling it again adds rows. The two Get overloads return either every level
 * entry for a barrier or one exact (uID, iPlayerLevel) match.
 */
using System.Xml;
using System.Collections.Generic;
namespace Table
{
/// <summary>
/// One BarrierCorrect row: adjustment values, rewards and drop-table ids for one barrier at one
/// player level.
/// </summary>
public class BarrierCorrect
{
    public uint uID;
    public int iPlayerLevel;
    public int iHpCorrect;
    public int iAtkCorrect;
    public int iFirstRewardGold;
    public int iFirstRewardDiamond;
    public int iFirstRewardExp;
    public int iBonusRewardGold;
    public int iBonusRewardDiamond;
    public int iBonusRewardExp;
    public int iMaxBonusGold;
    public uint uFirstDropRandlib;
    public uint uDropRandlib;

    public BarrierCorrect()
    {
    }
}

public class BarrierCorrectConfig
{
    /// <summary>
    /// Every row in document order; rows with a repeated (uID, iPlayerLevel) pair are kept here
    /// too.
    /// </summary>
    List<BarrierCorrect> m_kDatas = new List<BarrierCorrect>();
    /// <summary>
    /// Maps uID to player level to row; the first row read for a pair wins.
    /// </summary>
    Dictionary<uint, Dictionary<int, BarrierCorrect>> m_kMapDatas = new Dictionary<uint, Dictionary<int, BarrierCorrect>>();

    public BarrierCorrectConfig()
    {
    }

    public string GetXmlName()
    {
        return "Barrier_correct";
    }

    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // Stops LoadXml from resolving external DTDs or entities.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // A missing root element gives null and a NullReferenceException; any non-element child of
        // root fails the cast in the loop.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        foreach(XmlElement data in xmlNodeList)
        {
            BarrierCorrect kRecord = new BarrierCorrect();
            // Missing attributes become 0; malformed numbers throw out of Load, leaving the rows
            // parsed so far stored.
            kRecord.uID = (data.Attributes["uID"] == null) ? 0u : uint.Parse(data.Attributes["uID"].Value);
            kRecord.iPlayerLevel = (data.Attributes["iPlayerLevel"] == null) ? 0 : int.Parse(data.Attributes["iPlayerLevel"].Value);
            kRecord.iHpCorrect = (data.Attributes["iHpCorrect"] == null) ? 0 : int.Parse(data.Attributes["iHpCorrect"].Value);
            kRecord.iAtkCorrect = (data.Attributes["iAtkCorrect"] == null) ? 0 : int.Parse(data.Attributes["iAtkCorrect"].Value);
            kRecord.iFirstRewardGold = (data.Attributes["iFirstRewardGold"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardGold"].Value);
            kRecord.iFirstRewardDiamond = (data.Attributes["iFirstRewardDiamond"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardDiamond"].Value);
            kRecord.iFirstRewardExp = (data.Attributes["iFirstRewardExp"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardExp"].Value);
            kRecord.iBonusRewardGold = (data.Attributes["iBonusRewardGold"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardGold"].Value);
            kRecord.iBonusRewardDiamond = (data.Attributes["iBonusRewardDiamond"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardDiamond"].Value);
            kRecord.iBonusRewardExp = (data.Attributes["iBonusRewardExp"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardExp"].Value);
            kRecord.iMaxBonusGold = (data.Attributes["iMaxBonusGold"] == null) ? 0 : int.Parse(data.Attributes["iMaxBonusGold"].Value);
            kRecord.uFirstDropRandlib = (data.Attributes["uFirstDropRandlib"] == null) ? 0u : uint.Parse(data.Attributes["uFirstDropRandlib"].Value);
            kRecord.uDropRandlib = (data.Attributes["uDropRandlib"] == null) ? 0u : uint.Parse(data.Attributes["uDropRandlib"].Value);
            m_kDatas.Add(kRecord);
            // The outer map is created on the first row with a new uID, so every stored inner map
            // has at least one entry.
            if(!m_kMapDatas.ContainsKey(kRecord.uID))
            {
                m_kMapDatas[kRecord.uID] = new Dictionary<int, BarrierCorrect>();
            }
            if(!m_kMapDatas[kRecord.uID].ContainsKey(kRecord.iPlayerLevel))
            {
                m_kMapDatas[kRecord.uID][kRecord.iPlayerLevel] = kRecord;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the live inner map keyed by iPlayerLevel, not a copy, or null if the uID is absent.
    /// </summary>
    public Dictionary<int, BarrierCorrect> Get(uint uID)
    {
        Dictionary<uint, Dictionary<int, BarrierCorrect>> kMapData = m_kMapDatas;
Dictionary<int, BarrierCorrect> value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Needs an exact level match: with rows for levels 10 and 20, asking for level 15 returns null
    /// rather than the nearest row.
    /// </summary>
    public BarrierCorrect Get(uint uID, int iPlayerLevel)
    {
        Dictionary<uint, Dictionary<int, BarrierCorrect>> kMapData = m_kMapDatas;
Dictionary<int, BarrierCorrect> value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        BarrierCorrect value2 = null;
        if(!value.TryGetValue(iPlayerLevel, out value2))
        {
            return null;
        }
        return value2;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for an index outside the list.
    /// </summary>
    public BarrierCorrect At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
