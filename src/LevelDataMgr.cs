/*
 * Holds the state of the current level and of campaign progress: level ID, PvP mode, game result,
 * camera positions for each map difficulty, and barrier records with star bits. A barrier's stars
 * are bit flags 1, 2 and 4. StarData keeps each barrier's flags and a running total.
 * AddBarrierData loads a batch, UpdateBarrierData merges one result, and the IWinCamp setter
 * derives the game result from the winning camp. Camera and last-index values are kept once per
 * difficulty and chosen by LevelChooseMgr's current map type.
 */
using System.Collections.Generic;
using Client;
using Logic;
using Protocol;
using UnityEngine;
using Table;
using static Logic.BeMain;

public class LevelDataMgr : Singleton<LevelDataMgr>
{
    public enum PVPTYPE
    {
        PVPST_NONE = 0,
        PVPST_1V1 = 1,
        PVPST_3V3 = 2,
        PVPST_NEW1V1 = 3,

        NOBAL_PVPST_1V1 = 11,
        NOBAL_PVPST_3V3 = 12,
    };

    private int iCurLevelID;
    private LevelData m_LevelData;
    private PVPTYPE m_PVPType;
    private bool bBarrackGemCanClick;
    private int iWinCamp = -1;
    private GAMERESULT m_CurrentResult;
    private int iCurCamaraIndex = 19;//0表示最下方
    private int iLastIndex = -1; //出去的时候保存上次滑动地图位置
    private int iDifficlutCurCamaraIndex = 19;
    private int iDifficlutLastIndex = -1;
    private int[,] arrCurentGameStar = new int[3, 2];

    private Dictionary<uint, SePlayerBarrierData> m_BarrierData = new Dictionary<uint, SePlayerBarrierData>();
    private StarData m_StarData = new StarData();//总星数

    public LevelDataMgr()
    {
        m_LevelData = new LevelData();
    }

    public GAMERESULT CurrentResultType
    {
        get { return m_CurrentResult; }
        set { m_CurrentResult = value; }
    }

    /// <summary>
    /// Restores the constructor defaults for most fields, but m_LevelData, m_CurrentResult and
    /// arrCurentGameStar are left as they are.
    /// </summary>
    public void ClearData() {
        iCurLevelID = 0;
        iCurCamaraIndex = 19;
        iLastIndex = -1;
        iDifficlutCurCamaraIndex = 19;
        iDifficlutLastIndex = -1;
        m_PVPType = PVPTYPE.PVPST_NONE;
        bBarrackGemCanClick = false;
        iWinCamp = -1;
        m_StarData = new StarData();
        m_BarrierData = new Dictionary<uint, SePlayerBarrierData>();
    }

    public int[,] ArrCurentGameStar
    {
        get { return arrCurentGameStar; }
        set { arrCurentGameStar = value; }
    }

    public bool BBarrackGemCanClick
    {
        get { return bBarrackGemCanClick; }
        set { bBarrackGemCanClick = value; }
    }

    public int ICurLevelID
    {
        get { return iCurLevelID; }
        set { iCurLevelID = value; }
    }

    /// <summary>
    /// The map type is read at each get and set, so a value set while on Difficult is not visible
    /// after switching to Easy. Example: with Easy at 19, setting 7 on Difficult leaves Easy
    /// reading 19.
    /// </summary>
    public int ICurCamaraIndex {
        get {
            if (LevelChooseMgr.Instance.MapLevelType == MapLevelType.Difficult ) {
                return iDifficlutCurCamaraIndex;
            }
            return iCurCamaraIndex; 
        }
        set {
            if (LevelChooseMgr.Instance.MapLevelType == MapLevelType.Difficult) {
                iDifficlutCurCamaraIndex = value;
            } else {
                iCurCamaraIndex = value;
            }
        }
    }

    public int ILastIndex {
        get {
            if (LevelChooseMgr.Instance.MapLevelType == MapLevelType.Difficult) {
                return iDifficlutLastIndex;
            }
            return iLastIndex;
        }
        set {
            if (LevelChooseMgr.Instance.MapLevelType == MapLevelType.Difficult) {
                iDifficlutLastIndex = value;
            } else {
                iLastIndex = value;
            }
        }
    }

    /// <summary>
    /// Stores the camp, then derives the result only while CurrentResultType is GameNone: -1 gives
    /// GameDogfall, the local player's camp gives GameWin, and any other camp gives GameFailed. A
    /// result left from an earlier game is not overwritten.
    /// </summary>
    public int IWinCamp
    {
        get { return iWinCamp; }
        set { iWinCamp = value;
        if (this.m_CurrentResult == GAMERESULT.GameNone)
        {
            if (iWinCamp == -1) { m_CurrentResult = GAMERESULT.GameDogfall; }
            else
            {
                if (iWinCamp == KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex))
                {
                    this.m_CurrentResult = GAMERESULT.GameWin;
                }
                else { m_CurrentResult = GAMERESULT.GameFailed; }
            }
        }
    }
    }

    public LevelData LevelData
    {
        get { return m_LevelData; }
    }

    public PVPTYPE PVPType
    {
        get { return m_PVPType; }
        set { m_PVPType = value; }
    }

    internal Dictionary<uint, SePlayerBarrierData> BarrierData
    {
        get
        {
            return m_BarrierData;
        }
    }

    /// <summary>
    /// The first loop adds only new IDs and skips null entries. The second counts all three bits
    /// for each barrier and passes the flags to SetBarrierStar, which also adds to the running
    /// total. SetAllStar then overwrites that total with this batch's count. Example: barriers with
    /// flags 7 and 1 give a total of 3 + 1 = 4.
    /// </summary>
    internal void AddBarrierData(SeLC_AllBarrierData data)
    {
        for (int index = 0; index < data.iBarrierCnt; ++index)
        {
            if (data.kBarriers[index] != null && !m_BarrierData.ContainsKey(data.kBarriers[index].uBarrierID))
            {
                m_BarrierData.Add(data.kBarriers[index].uBarrierID, data.kBarriers[index]);
            }
        }
        int iOldStar = 0;
        for (int i = 0; i < data.iBarrierCnt; i++)
        {
            int iStarNum = data.kBarriers[i].iStar;
            if ((iStarNum & 1) != 0) { iOldStar++; }
            if ((iStarNum & 2) != 0) { iOldStar++; }
            if ((iStarNum & 4) != 0) { iOldStar++; }
            SetBarrierStar(data.kBarriers[i].uBarrierID, data.kBarriers[i].iStar);
        }
        SetAllStar(iOldStar);
    }

    /// <summary>
    /// Keeps the numerically larger iStar, not a bitwise union. Example: stored 5 and new 3 keep 5,
    /// even though bit 2 is new. StarData is untouched, so star totals change only through
    /// SetBarrierStar.
    /// </summary>
    internal void UpdateBarrierData(SePlayerBarrierData data)
    {
        if (m_BarrierData.ContainsKey(data.uBarrierID))
        {
            data.iStar = data.iStar > m_BarrierData[data.uBarrierID].iStar ? data.iStar : m_BarrierData[data.uBarrierID].iStar;
            m_BarrierData[data.uBarrierID] = data;
        }
        else
        {
            m_BarrierData.Add(data.uBarrierID, data);
        }
    }

    /// <summary>
    /// A barrier counts as passed when its stored flags have bit 1 set; an unknown barrier is not
    /// passed.
    /// </summary>
    public bool GetLevelSuccess(uint uBarrierID)
    {
        if (m_BarrierData.ContainsKey(uBarrierID) && (m_BarrierData[uBarrierID].iStar & 1) != 0)
        {
            return true;
        }
        return false;
    }

    public void SetBarrierStar(uint uBarrierID, int iStarNum) {
        m_StarData.SetBarrierStar(uBarrierID, iStarNum);
    }

    private void SetAllStar(int iAllStar) {
        m_StarData.IAllStar = iAllStar;
    }

    public Dictionary<uint, int> GetBarrierStar() {
        return m_StarData.KEachBarrierStar;
    }

    public void SetCostSar(int iCost) {
        m_StarData.ICostStar = iCost;
    }

}

/// <summary>
/// Per-barrier star flags, their running total, and a spent-star count that is set from outside.
/// </summary>
class StarData
{
    private int iAllStar = 0;                               //关卡总星数
    private int iCostStar = 0;                              //消耗星数
    private Dictionary<uint, int> kEachBarrierStar = new Dictionary<uint, int>();   //每个关卡的星数  
    public Dictionary<uint, int> KEachBarrierStar
    {
        get { return kEachBarrierStar; }
        set { kEachBarrierStar = value; }
    }

    public int ICostStar
    {
        get {
            return iCostStar;
        }
        set { iCostStar = value; }
    }

    public int IAllStar
    {
        get { return iAllStar; }
        set { iAllStar = value; }
    }

    /// <summary>
    /// For a known barrier, only bits 2 and 4 that turn on add to the total; bit 1 and cleared bits
    /// change nothing, and the flags are replaced. Example: old 1 and new 7 add 2. A new barrier
    /// adds all its set bits, so 3 adds 2.
    /// </summary>
    public void SetBarrierStar(uint uBarrierID, int iStarNum)
    {
        if (kEachBarrierStar.ContainsKey(uBarrierID))
        {
            int iOldStar = kEachBarrierStar[uBarrierID];
            int iNewStar = iStarNum;
            int iStarCount = 0;

            if ((iOldStar & 2) == 0 && (iNewStar & 2) != 0)
            {
                iStarCount++;
            }
            if ((iOldStar & 4) == 0 && (iNewStar & 4) != 0)
            {
                iStarCount++;
            }
            iAllStar += iStarCount;

            kEachBarrierStar[uBarrierID] = iStarNum;
        }
        else
        {
            int iOldStar = iStarNum;
            int iAllC = 0;
            if ((iOldStar & 1) != 0)
            { iAllC++; }
            if ((iOldStar & 2) != 0)
            { iAllC++; }
            if ((iOldStar & 4) != 0)
            { iAllC++; }
            iAllStar += iAllC;
            kEachBarrierStar.Add(uBarrierID, iStarNum);
        }
    }
}
