/*
 * Reports how many attempts of a level were used today and whether enough remain, using
 * LevelDataMgr barrier records and the level's iTimeMax cap.
 */
using Client;
using UnityEngine;

public class MopUpDataMgr : Singleton<MopUpDataMgr>
{
    public void InitMopUpData()
    {

    }

    public void UpdateMopUpData()
    {

    }

    public int GetMopUpCount(uint LevelID)
    {

        int iCount = 0;
        // A missing record, or one whose uDay is not TimeManager.NowDays, counts as 0 used, so
        // counts reset on a new day without any write.
        if (Singleton<LevelDataMgr>.Instance.BarrierData.ContainsKey(LevelID) )
        {
            if(TimeManager.NowDays == Singleton<LevelDataMgr>.Instance.BarrierData[LevelID].uDay)
            {
                iCount = Singleton<LevelDataMgr>.Instance.BarrierData[LevelID].iCount;
            }
        }

        return iCount;
    }

    /// <summary>
    /// True while at least MopUpCount attempts remain today; the reverse sense of
    /// MopUpButton.bMopUpCountNotEnough.
    /// </summary>
    public bool bBarrierCanStart(uint uLevelID, int MopUpCount = 1)
    {
        int iMaxCount = Logic.StaticData.KBarrierTableInfo.Get(uLevelID).iTimeMax;
        int iCount = GetMopUpCount(uLevelID);

        if (iMaxCount - iCount < MopUpCount)
        {
            return false;
        }

        return true;
    }
}
