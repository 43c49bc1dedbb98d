/*
 * Turns Barrier rows from XML text into Barrier records, kept in a list in document order and in a
 * map keyed by uID. Most attributes are parsed straight to numbers or strings. Several are parsed
 * differently: the unit and enemy-card fields pack the four UTF-8 bytes of a short string into one
 * int, and uUnlockMagicID splits a '|' list of numbers. Load must run before Get, At or GetSize,
 * and repeated calls append.
 */
using System.Xml;
using System.Collections.Generic;
using System.Text;
namespace Table
{
/// <summary>
/// One Barrier row; each field has the name of the XML attribute it comes from and is set only by
/// BarrierConfig.Load.
/// </summary>
public class Barrier
{
    /// <summary>
    /// Key of BarrierConfig.m_kMapDatas; a missing attribute gives 0, which is then an ordinary
    /// key.
    /// </summary>
    public uint uID;
    public uint uPrevID;
    public uint uNextID;
    public int iBarrierType;
    public int iPower;
    public int iFirstRewardGold;
    public int iFirstRewardDiamond;
    public int iFirstRewardExp;
    public int iBonusRewardGold;
    public int iBonusRewardDiamond;
    public int iBonusRewardExp;
    public int iMaxBonusGold;
    public uint uMapID;
    public string sMapName;
    public string acStar1;
    public string acStar2;
    public string acStar3;
    public int iMapXPos;
    public int iMapYPos;
    /// <summary>
    /// One packed int per non-empty '|' piece of the attribute; a piece that is not exactly four
    /// UTF-8 bytes adds 0 instead of being dropped, so positions in the list follow the pieces.
    /// </summary>
    public List<int> uUnlockUnitID;
    /// <summary>
    /// Numbers parsed from the non-empty '|' pieces; an empty attribute gives an empty list, not
    /// null.
    /// </summary>
    public List<uint> uUnlockMagicID;
    public int iRain;
    public string sBattleType;
    public int iCardHoleAdd;
    public int iBuildingLevel;
    /// <summary>
    /// This field and the four after it hold a four-byte code packed big-endian, or 0 when the
    /// attribute is missing or its UTF-8 form is not exactly four bytes long.
    /// </summary>
    public int uEnemyCard1;
    public int uEnemyCard2;
    public int uEnemyCard3;
    public int uEnemyCard4;
    public int uEnemyCard5;
    public string sExtraLoad;
    public string sEnemyNum;
    public uint uFirstDropRandlib;
    public uint uDropRandlib;
    public uint uClearDropRanlib;
    public int iLevel;
    public int iUnlockLevel;
    public int iTimeMax;
    public int iChapter;
    public string sChapterName;
    public int iHide;

    public Barrier()
    {
    }
}

public class BarrierConfig
{
    /// <summary>
    /// All rows in document order, including rows whose uID repeats an earlier one.
    /// </summary>
    List<Barrier> m_kDatas = new List<Barrier>();
    /// <summary>
    /// Maps uID to a row; the first row with a given uID wins.
    /// </summary>
    Dictionary<uint, Barrier> m_kMapDatas = new Dictionary<uint, Barrier>();

    public BarrierConfig()
    {
    }

    public string GetXmlName()
    {
        return "Barrier";
    }

    /// <summary>
    /// Parses every child element of root into a Barrier, stores it in both containers and returns
    /// true. It does not return at all if a number fails to parse, because the exception propagates
    /// out of Load.
    /// </summary>
    public bool Load(string text)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // Keeps LoadXml from fetching external DTDs or entities that the text names.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(text);
        // Throws NullReferenceException if the document has no root element.
        XmlNodeList xmlNodeList = xmlDocument.SelectSingleNode("root").ChildNodes;
        // Every child of root must be an element; a comment or processing instruction fails the
        // cast.
        foreach(XmlElement data in xmlNodeList)
        {
            Barrier kRecord = new Barrier();
            // Missing numeric attributes default to 0 and missing strings to string.Empty; present
            // but malformed numbers throw FormatException or OverflowException.
            kRecord.uID = (data.Attributes["uID"] == null) ? 0u : uint.Parse(data.Attributes["uID"].Value);
            kRecord.uPrevID = (data.Attributes["uPrevID"] == null) ? 0u : uint.Parse(data.Attributes["uPrevID"].Value);
            kRecord.uNextID = (data.Attributes["uNextID"] == null) ? 0u : uint.Parse(data.Attributes["uNextID"].Value);
            kRecord.iBarrierType = (data.Attributes["iBarrierType"] == null) ? 0 : int.Parse(data.Attributes["iBarrierType"].Value);
            kRecord.iPower = (data.Attributes["iPower"] == null) ? 0 : int.Parse(data.Attributes["iPower"].Value);
            kRecord.iFirstRewardGold = (data.Attributes["iFirstRewardGold"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardGold"].Value);
            kRecord.iFirstRewardDiamond = (data.Attributes["iFirstRewardDiamond"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardDiamond"].Value);
            kRecord.iFirstRewardExp = (data.Attributes["iFirstRewardExp"] == null) ? 0 : int.Parse(data.Attributes["iFirstRewardExp"].Value);
            kRecord.iBonusRewardGold = (data.Attributes["iBonusRewardGold"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardGold"].Value);
            kRecord.iBonusRewardDiamond = (data.Attributes["iBonusRewardDiamond"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardDiamond"].Value);
            kRecord.iBonusRewardExp = (data.Attributes["iBonusRewardExp"] == null) ? 0 : int.Parse(data.Attributes["iBonusRewardExp"].Value);
            kRecord.iMaxBonusGold = (data.Attributes["iMaxBonusGold"] == null) ? 0 : int.Parse(data.Attributes["iMaxBonusGold"].Value);
            kRecord.uMapID = (data.Attributes["uMapID"] == null) ? 0u : uint.Parse(data.Attributes["uMapID"].Value);
            kRecord.sMapName = (data.Attributes["sMapName"] == null) ? string.Empty : data.Attributes["sMapName"].Value;
            kRecord.acStar1 = (data.Attributes["acStar1"] == null) ? string.Empty : data.Attributes["acStar1"].Value;
            kRecord.acStar2 = (data.Attributes["acStar2"] == null) ? string.Empty : data.Attributes["acStar2"].Value;
            kRecord.acStar3 = (data.Attributes["acStar3"] == null) ? string.Empty : data.Attributes["acStar3"].Value;
            kRecord.iMapXPos = (data.Attributes["iMapXPos"] == null) ? 0 : int.Parse(data.Attributes["iMapXPos"].Value);
            kRecord.iMapYPos = (data.Attributes["iMapYPos"] == null) ? 0 : int.Parse(data.Attributes["iMapYPos"].Value);
            {
                string value = (data.Attributes["uUnlockUnitID"] == null) ? string.Empty : data.Attributes["uUnlockUnitID"].Value;
                // Example: "ABCD||WXYZ" splits into "ABCD", "" and "WXYZ"; the empty piece is
                // skipped below, so the list gets two entries.
                string[] arrays = value.Split(new char[]
                {
                    '|'
                });
                kRecord.uUnlockUnitID = new List<int>();
                foreach(string item in arrays)
                {
                    if(item == string.Empty)
                    {
                        continue;
                    }
                    {
                        // Length is counted in UTF-8 bytes, not characters, so two two-byte
                        // characters also pass the length check.
                        byte[] bytes = Encoding.UTF8.GetBytes(item);
                        if(bytes.Length == 4)
                        {
                            // Big-endian packing: "ABCD" gives 0x41 << 24 | 0x42 << 16 | 0x43 << 8
                            // | 0x44 = 0x41424344; a first byte of 0x80 or higher makes the int
                            // negative.
                            kRecord.uUnlockUnitID.Add(0 | bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
                        }
                        else
                        {
                            // A piece such as "ABC" (three bytes) still adds an entry, with value
                            // 0.
                            kRecord.uUnlockUnitID.Add(0);
                        }
                    }
                }
            }
            {
                string value = (data.Attributes["uUnlockMagicID"] == null) ? string.Empty : data.Attributes["uUnlockMagicID"].Value;
                {
                    // Example: "3|7||" yields [3, 7]; a piece such as "-1" or "x" makes uint.Parse
                    // throw.
                    string[] arrays = value.Split(new char[]
                    {
                        '|'
                    });
                    kRecord.uUnlockMagicID = new List<uint>();
                    foreach(string item2 in arrays)
                    {
                        if(item2 == string.Empty)
                        {
                            continue;
                        }
                        kRecord.uUnlockMagicID.Add(uint.Parse(item2));
                    }
                    // The nested blocks only limit the scope of variables; the remaining fields
                    // are still read one after another for every row.
                    kRecord.iRain = (data.Attributes["iRain"] == null) ? 0 : int.Parse(data.Attributes["iRain"].Value);
                    kRecord.sBattleType = (data.Attributes["sBattleType"] == null) ? string.Empty : data.Attributes["sBattleType"].Value;
                    kRecord.iCardHoleAdd = (data.Attributes["iCardHoleAdd"] == null) ? 0 : int.Parse(data.Attributes["iCardHoleAdd"].Value);
                    kRecord.iBuildingLevel = (data.Attributes["iBuildingLevel"] == null) ? 0 : int.Parse(data.Attributes["iBuildingLevel"].Value);
                    {
                        // A missing attribute becomes an empty array, so it falls through to 0
                        // just as a wrong-length string does.
                        byte[] bytes = (data.Attributes["uEnemyCard1"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uEnemyCard1"].Value);
                        if(bytes.Length == 4)
                        {
                            kRecord.uEnemyCard1 = 0 | bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
                        }
                        else
                        {
                            kRecord.uEnemyCard1 = 0;
                        }
                        {
                            byte[] bytes2 = (data.Attributes["uEnemyCard2"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uEnemyCard2"].Value);
                            if(bytes2.Length == 4)
                            {
                                kRecord.uEnemyCard2 = 0 | bytes2[0] << 24 | bytes2[1] << 16 | bytes2[2] << 8 | bytes2[3];
                            }
                            else
                            {
                                kRecord.uEnemyCard2 = 0;
                            }
                            {
                                byte[] bytes3 = (data.Attributes["uEnemyCard3"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uEnemyCard3"].Value);
                                if(bytes3.Length == 4)
                                {
                                    kRecord.uEnemyCard3 = 0 | bytes3[0] << 24 | bytes3[1] << 16 | bytes3[2] << 8 | bytes3[3];
                                }
                                else
                                {
                                    kRecord.uEnemyCard3 = 0;
                                }
                                {
                                    byte[] bytes4 = (data.Attributes["uEnemyCard4"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uEnemyCard4"].Value);
                                    if(bytes4.Length == 4)
                                    {
                                        kRecord.uEnemyCard4 = 0 | bytes4[0] << 24 | bytes4[1] << 16 | bytes4[2] << 8 | bytes4[3];
                                    }
                                    else
                                    {
                                        kRecord.uEnemyCard4 = 0;
                                    }
                                    {
                                        byte[] bytes5 = (data.Attributes["uEnemyCard5"] == null) ? new byte[0] : Encoding.UTF8.GetBytes(data.Attributes["uEnemyCard5"].Value);
                                        if(bytes5.Length == 4)
                                        {
                                            kRecord.uEnemyCard5 = 0 | bytes5[0] << 24 | bytes5[1] << 16 | bytes5[2] << 8 | bytes5[3];
                                        }
                                        else
                                        {
                                            kRecord.uEnemyCard5 = 0;
                                        }
                                        // sExtraLoad and sEnemyNum are kept as raw strings;
                                        // nothing here splits or checks them.
                                        kRecord.sExtraLoad = (data.Attributes["sExtraLoad"] == null) ? string.Empty : data.Attributes["sExtraLoad"].Value;
                                        kRecord.sEnemyNum = (data.Attributes["sEnemyNum"] == null) ? string.Empty : data.Attributes["sEnemyNum"].Value;
                                        kRecord.uFirstDropRandlib = (data.Attributes["uFirstDropRandlib"] == null) ? 0u : uint.Parse(data.Attributes["uFirstDropRandlib"].Value);
                                        kRecord.uDropRandlib = (data.Attributes["uDropRandlib"] == null) ? 0u : uint.Parse(data.Attributes["uDropRandlib"].Value);
                                        kRecord.uClearDropRanlib = (data.Attributes["uClearDropRanlib"] == null) ? 0u : uint.Parse(data.Attributes["uClearDropRanlib"].Value);
                                        kRecord.iLevel = (data.Attributes["iLevel"] == null) ? 0 : int.Parse(data.Attributes["iLevel"].Value);
                                        kRecord.iUnlockLevel = (data.Attributes["iUnlockLevel"] == null) ? 0 : int.Parse(data.Attributes["iUnlockLevel"].Value);
                                        kRecord.iTimeMax = (data.Attributes["iTimeMax"] == null) ? 0 : int.Parse(data.Attributes["iTimeMax"].Value);
                                        kRecord.iChapter = (data.Attributes["iChapter"] == null) ? 0 : int.Parse(data.Attributes["iChapter"].Value);
                                        kRecord.sChapterName = (data.Attributes["sChapterName"] == null) ? string.Empty : data.Attributes["sChapterName"].Value;
                                        kRecord.iHide = (data.Attributes["iHide"] == null) ? 0 : int.Parse(data.Attributes["iHide"].Value);
                                        // The row is added to the list before the map check, so At
                                        // and GetSize see duplicates that Get does not.
                                        m_kDatas.Add(kRecord);
                                        if(!m_kMapDatas.ContainsKey(kRecord.uID))
                                        {
                                            m_kMapDatas[kRecord.uID] = kRecord;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null for an uID that no loaded row had.
    /// </summary>
    public Barrier Get(uint uID)
    {
        Dictionary<uint, Barrier> kMapData = m_kMapDatas;
Barrier value = null;
        if(!kMapData.TryGetValue(uID, out value))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException outside 0 to GetSize() - 1.
    /// </summary>
    public Barrier At(int index)
    {
        return m_kDatas[index];
    }

    public int GetSize()
    {
        return m_kDatas.Count;
    }
}
}
