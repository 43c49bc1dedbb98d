/*
 * Builds and caches the ordered barrier lists for the advance map type, split into Easy and
 * Difficult and into hidden and normal, then groups each list by chapter. InitMapData scans the
 * barrier table once and seeds each difficulty with its barrier that has no previous ID. It then
 * follows the uNextID chain to order the normal barriers, while hidden barriers keep table order.
 * The singleton also holds the chosen difficulty and the previous chapter for the level selection
 * screens.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

/// <summary>
/// Each list is in chain or table order, and each dictionary maps a chapter number to that
/// chapter's barrier IDs, in list order.
/// </summary>
public class LevelChooseMapData
{
    public List<uint> ltEasyLevelMap = new List<uint>();
    public List<uint> ltEasyHideLevelMap = new List<uint>();

    public List<uint> ltDifficultLevelMap = new List<uint>();
    public List<uint> ltDifficultHideLevelMap = new List<uint>();

    public Dictionary<int, List<uint>> dicEasyLevelChapter = new Dictionary<int, List<uint>>();
    public Dictionary<int, List<uint>> dicEasyHideLevelChapter = new Dictionary<int, List<uint>>();

    public Dictionary<int, List<uint>> dicDifficultLevelChapter = new Dictionary<int, List<uint>>();
    public Dictionary<int, List<uint>> dicDifficultHideLevelChapter = new Dictionary<int, List<uint>>();
};

public class LevelChooseMgr : Singleton<LevelChooseMgr>
{
    private MapLevelType m_MapLevelType;

    private MapLevelType m_ChooseMapLevel;

    private EnumMapType m_MapType = EnumMapType.Map_Advance;

    private LevelChooseMapData m_Data = new LevelChooseMapData();

    /// <summary>
    /// Starts at -1, the same value GetChapterByBarrierID returns when no chapter matches.
    /// </summary>
    private int m_PreChapter = -1;

    public int PreChapter
    {
        get
        {
            return m_PreChapter;
        }
        set
        {
            m_PreChapter = value;
        }
    }
    /// <summary>
    /// 记住上次打到的关卡的难度类型，下次切换到新界面的时候应该从该关卡的难度 界面开始开始
    /// </summary>
    public MapLevelType ChooseMapLevel
    {
        get
        {
            return m_ChooseMapLevel;
        }
        set
        {
            m_ChooseMapLevel = value;
        }
    }

    public MapLevelType MapLevelType
    {
        get
        {
            return m_MapLevelType;
        }
        set
        {
            m_MapLevelType = value;
        }
    }

    public LevelChooseMapData Data
    {
        get
        {
            return m_Data;
        }
        set
        {
            m_Data = value;
        }
    }
    //初始化地图信息
    public void InitMapData()
    {
        // Resets the displayed difficulty to Easy on every call, including when the cached data
        // below is reused.
        Singleton<LevelChooseMgr>.Instance.MapLevelType = MapLevelType.Easy;

        // A non-empty easy list means the data is already built; running the scan again would
        // append duplicates to every list and chapter group.
        if (m_Data.ltEasyLevelMap.Count > 0)
            return;

        uint firstBarrierIndex = 0;
        uint firstDifficultBarrierIndex = 0;
         //获取无前置的两个关卡的BarrierID
         for (int i = 0; i < StaticData.KBarrierTableInfo.GetSize(); ++i )
         {
             // Only non-hidden barriers with uPrevID 0 start a chain. iLevel 0 is easy and 1 is
             // difficult; other levels are skipped. If several rows qualify for one level, each is
             // added to the list, but the chain walk starts from the last one.
             if (StaticData.KBarrierTableInfo.At(i).iBarrierType == (int)m_MapType
                 && StaticData.KBarrierTableInfo.At(i).iHide == 0
                 && StaticData.KBarrierTableInfo.At(i).uPrevID == 0)
             {
                 if(StaticData.KBarrierTableInfo.At(i).iLevel == 0)
                 {
                    m_Data.ltEasyLevelMap.Add(StaticData.KBarrierTableInfo.At(i).uID);
                    firstBarrierIndex = StaticData.KBarrierTableInfo.At(i).uID;
                 }
                 else if (StaticData.KBarrierTableInfo.At(i).iLevel == 1)
                 {
                     m_Data.ltDifficultLevelMap.Add(StaticData.KBarrierTableInfo.At(i).uID);
                     firstDifficultBarrierIndex = StaticData.KBarrierTableInfo.At(i).uID;
                 }
             }
             else if (StaticData.KBarrierTableInfo.At(i).iBarrierType == (int)m_MapType
                 && StaticData.KBarrierTableInfo.At(i).iHide == 1)
             {
                 // Hidden barriers are collected whatever their previous ID and are not
                 // chain-walked, so they stay in table order.
                 if(StaticData.KBarrierTableInfo.At(i).iLevel == 0)
                 {
                    m_Data.ltEasyHideLevelMap.Add(StaticData.KBarrierTableInfo.At(i).uID);
                 }
                 else if (StaticData.KBarrierTableInfo.At(i).iLevel == 1)
                 {
                     m_Data.ltDifficultHideLevelMap.Add(StaticData.KBarrierTableInfo.At(i).uID);
                 }
             }
         }

         // The chains must be complete before grouping, because InitChapterDic copies from the
         // finished lists.
         InitEasyMap(firstBarrierIndex);
         InitDifficultMap(firstDifficultBarrierIndex);

         InitChapterDic(m_Data.ltEasyLevelMap, m_Data.dicEasyLevelChapter);
         InitChapterDic(m_Data.ltEasyHideLevelMap, m_Data.dicEasyHideLevelChapter);
         InitChapterDic(m_Data.ltDifficultLevelMap, m_Data.dicDifficultLevelChapter);
         InitChapterDic(m_Data.ltDifficultHideLevelMap, m_Data.dicDifficultHideLevelChapter);
    }

    /// <summary>
    /// Expects chapters numbered 1 to Count with no gaps; a missing key in that range throws
    /// KeyNotFoundException. Only normal easy barriers are searched, so a difficult or hidden ID
    /// returns -1.
    /// </summary>
    public int GetChapterByBarrierID(uint iBarrierID)
    {
        int iDicCount = m_Data.dicEasyLevelChapter.Count;

        for (int i = 1; i <= iDicCount; i++)
        {
            if (m_Data.dicEasyLevelChapter[i].Contains(iBarrierID))
            {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Groups barrier IDs by their table iChapter. For example, IDs 101, 102, 201 in chapters 1, 1,
    /// 2 give {1: [101, 102], 2: [201]}.
    /// </summary>
    private void InitChapterDic(List<uint> lt, Dictionary<int, List<uint>> dic)
    {
        for (int i = 0; i < lt.Count; i++)
        {
            if (dic.ContainsKey(StaticData.KBarrierTableInfo.Get(lt[i]).iChapter))
            {
                dic[StaticData.KBarrierTableInfo.Get(lt[i]).iChapter].Add(lt[i]);
            }
            else
            {
                List<uint> arr = new List<uint>();
                arr.Add(lt[i]);
                dic.Add(StaticData.KBarrierTableInfo.Get(lt[i]).iChapter, arr);
            }
        }
    }

    /// <summary>
    /// 地图缓存信息有两组数据，是为了区分简单难度和困难难度
    /// </summary>
    //简单难度
    private void InitEasyMap(uint StartBarrierIdex)
    {
        // Zero means InitMapData found no starting barrier for this difficulty.
        if (StartBarrierIdex == 0)
        {
            Log.Debug("没有简单难度地图！");
            return;
        }

        if (StaticData.KBarrierTableInfo.Get(StartBarrierIdex) == null)
        {
            Log.Debug("简单难度地图ID不存在 ID ：  " + StartBarrierIdex);
            return;
        }
        // Appends the next barrier and recurses from it; the start barrier itself was already
        // added by InitMapData. For example, 101 next 102, 102 next 103, 103 next 0 gives [101,
        // 102, 103]. A next ID whose row is missing is still appended before the walk stops.
        if (StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID != 0)
        {
            m_Data.ltEasyLevelMap.Add(StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID);

            StartBarrierIdex = StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID;

            InitEasyMap(StartBarrierIdex);
        }
    }

    //困难难度
    private void InitDifficultMap(uint StartBarrierIdex)
    {
        // Same chain walk as InitEasyMap, filling the difficult list.
        if (StartBarrierIdex == 0)
        {
            Log.Debug("没有困难难度地图！");
            return;
        }

        if (StaticData.KBarrierTableInfo.Get(StartBarrierIdex) == null)
        {
            Log.Debug("困难难度地图ID不存在 ID ：  " + StartBarrierIdex);
            return;
        }

        if (StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID != 0)
        {
            m_Data.ltDifficultLevelMap.Add(StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID);

            StartBarrierIdex = StaticData.KBarrierTableInfo.Get(StartBarrierIdex).uNextID;

            InitDifficultMap(StartBarrierIdex);
        }
    }
}
