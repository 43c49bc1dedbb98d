/*
 * Holds expedition progress data: ID lists, counters, and a pass flag keyed by map ID that the map
 * and level buttons read by indexer.
 */
using System.Collections.Generic;

public class ExpedionData
{
    public List<uint> ltDeadUnit = new List<uint>();
    public List<uint> ltMapID = new List<uint>();
    public int iLevelCount;
    public int SurplusCount;
    public int iTodayCount;
    public Dictionary<uint, bool> DicLevelPass = new Dictionary<uint, bool>();
    public string sUnlcokRace = "Human";

}
