/*
 * Loads BarrierUp rows from XML text, each holding a level and fifteen barrier ids, into a list in
 * document order and a map keyed by level. Load must run before Get, At or GetSize, and each call
 * adds rows to both stores. Lookups are by exact level or by list position.
 */
using System.Xml;
using System.Collections.Generic;
namespace Table
{
/// <summary>
/// One BarrierUp row: the level key and fifteen barrier id slots, numbered 01 to 15.
/// </summary>
public class Barrierup
{
    public uint uLevel;
    /// <summary>
    /// A missing slot attribute reads as 0, so the record cannot tell a missing slot from an id of
    /// 0.
    /// </summary>
    public uint auBarrierID01;
    public uint auBarrierID02;
    public uint auBarrierID03;
    public uint auBarrierID04;
    public uint auBarrierID05;
    public uint auBarrierID06;
    public uint auBarrierID07;
    public uint auBarrierID08;
    public uint auBarrierID09;
    public uint auBarrierID10;
    public uint auBarrierID11;
    public uint auBarrierID12;
    public uint auBarrierID13;
    public uint auBarrierID14;
    public uint auBarrierID15;

    public Barrierup()
    {
    }
}

public class BarrierupConfig
{
    /// <summary>
    /// All rows, including any whose uLevel repeats an earlier row.
    /// </summary>
    List<Barrierup> m_kDatas = new List<Barrierup>();
    /// <summary>
    /// Maps uLevel to a row; the first row with a given level wins.
    /// </summary>
    Dictionary<uint, Barrierup> m_kMapDatas = new Dictionary<uint, Barrierup>();

    public BarrierupConfig()
    {
    }

    public string GetXmlName()
    {
        return "BarrierUp";
    }

    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // Keeps LoadXml from resolving external DTDs or entities.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // A missing root element makes this throw NullReferenceException, and the loop's cast
        // throws InvalidCastException on any non-element child of root.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        foreach(XmlElement data in xmlNodeList)
        {
            Barrierup kRecord = new Barrierup();
            // uint.Parse throws on negative or non-numeric text, which ends Load with the earlier
            // rows already added.
            kRecord.uLevel = (data.Attributes["uLevel"] == null) ? 0u : uint.Parse(data.Attributes["uLevel"].Value);
            kRecord.auBarrierID01 = (data.Attributes["auBarrierID01"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID01"].Value);
            kRecord.auBarrierID02 = (data.Attributes["auBarrierID02"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID02"].Value);
            kRecord.auBarrierID03 = (data.Attributes["auBarrierID03"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID03"].Value);
            kRecord.auBarrierID04 = (data.Attributes["auBarrierID04"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID04"].Value);
            kRecord.auBarrierID05 = (data.Attributes["auBarrierID05"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID05"].Value);
            kRecord.auBarrierID06 = (data.Attributes["auBarrierID06"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID06"].Value);
            kRecord.auBarrierID07 = (data.Attributes["auBarrierID07"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID07"].Value);
            kRecord.auBarrierID08 = (data.Attributes["auBarrierID08"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID08"].Value);
            kRecord.auBarrierID09 = (data.Attributes["auBarrierID09"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID09"].Value);
            kRecord.auBarrierID10 = (data.Attributes["auBarrierID10"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID10"].Value);
            kRecord.auBarrierID11 = (data.Attributes["auBarrierID11"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID11"].Value);
            kRecord.auBarrierID12 = (data.Attributes["auBarrierID12"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID12"].Value);
            kRecord.auBarrierID13 = (data.Attributes["auBarrierID13"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID13"].Value);
            kRecord.auBarrierID14 = (data.Attributes["auBarrierID14"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID14"].Value);
            kRecord.auBarrierID15 = (data.Attributes["auBarrierID15"] == null) ? 0u : uint.Parse(data.Attributes["auBarrierID15"].Value);
            m_kDatas.Add(kRecord);
            if(!m_kMapDatas.ContainsKey(kRecord.uLevel))
            {
                m_kMapDatas[kRecord.uLevel] = kRecord;
            }
        }
        return true;
    }

    /// <summary>
    /// Exact match only: a level with no row returns null, even if lower or higher levels exist.
    /// </summary>
    public Barrierup Get(uint uLevel)
    {
        Dictionary<uint, Barrierup> kMapData = m_kMapDatas;
Barrierup value = null;
        if(!kMapData.TryGetValue(uLevel, out value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when index is negative or not below GetSize().
    /// </summary>
    public Barrierup At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
