/*
 * Sends achievement reward claims and turns the server's glory records into AchievemnetData for
 * AchievementMgr. Each record's 1-based id and index select a tier in
 * AchievementMgr.AchievementData, which must already be built. The numeric state is mapped to
 * AchievementState and the server progress is copied in. The full list goes to
 * InitAchievementData, and a single update goes to UpdateAchievementData.
 */
using System.Collections.Generic;
using Logic;

namespace Protocol
{
public class AchievementNetWork : Singleton<AchievementNetWork>
{
    public void SendGetAchievementAward(uint uGloryID,int iIndex)
    {
        SeCL_GloryAwardGet achievementGetaward = new SeCL_GloryAwardGet();
        // Both values are narrowed, so out-of-range input wraps: an id of 70000 is sent as 4464.
        achievementGetaward.uGloryID = (ushort)uGloryID;
        achievementGetaward.iIndex = (short)iIndex;
        NetWork.Instance.SendProtocol(achievementGetaward);
    }
    /// <summary>
    /// 接收游戏开始时的成就数据列表
    /// </summary>
    public void AllAchievemnetData(SeLC_GloryData data)
    {
        int iDataCount = data.iGloryCnt;
        List<AchievemnetData> CAchievementData = new List<AchievemnetData>();
        for (int i = 0; i < iDataCount; ++i )
        {
            AchievemnetData tempData = new AchievemnetData();
            // Id and index are both 1-based, so id 3 with index 2 selects AchievementData[2][1]; a
            // record outside the table is logged and still added as a new default record.
            if (data.kGlories[i].uGloryID > 0
                && data.kGlories[i].uGloryID - 1 < AchievementMgr.Instance.AchievementData.Count
                && data.kGlories[i].iIndex > 0
                && data.kGlories[i].iIndex - 1 < AchievementMgr.Instance.AchievementData[data.kGlories[i].uGloryID - 1].Count)
            {
                tempData = AchievementMgr.Instance.AchievementData[data.kGlories[i].uGloryID - 1][data.kGlories[i].iIndex - 1];
            }
            else
            {
                Log.Error(string.Format("Glory中 id：{0} index ：{1} 不在配置表里", data.kGlories[i].uGloryID, data.kGlories[i].iIndex));
            }
            // States 0 to 3 map in order, and any other value leaves the record's existing state.
            if (data.kGlories[i].iState == 0)
            {
               tempData.iAchievementState = AchievementState.UNACTITIVE;
            }
            else if (data.kGlories[i].iState == 1)
            {
                tempData.iAchievementState = AchievementState.UNCOMPLETE;
            }
            else if (data.kGlories[i].iState == 2)
            {
                tempData.iAchievementState = AchievementState.COMPLTET;
            }
            else if (data.kGlories[i].iState == 3)
            {
                tempData.iAchievementState = AchievementState.HAS_AWARD;
            }
            // The server's progress replaces any starting count taken from the table.
            tempData.iFinishCount = data.kGlories[i].iProgress;
            CAchievementData.Add(tempData);
        }
        
        AchievementMgr.Instance.InitAchievementData(CAchievementData);
    }
    /// <summary>
    /// 接收成就数据更新
    /// </summary>
    public void AchievemnetDataUpdate(SeLC_GloryDataUpdate data)
    {
        AchievemnetData tempData = new AchievemnetData();
        // Uses the same bounds check and state mapping as the full list, for a single record.
        if (data.kGlory.uGloryID > 0
                && data.kGlory.uGloryID - 1 < AchievementMgr.Instance.AchievementData.Count
                && data.kGlory.iIndex > 0
                && data.kGlory.iIndex - 1 < AchievementMgr.Instance.AchievementData[data.kGlory.uGloryID - 1].Count)
        {
            tempData = AchievementMgr.Instance.AchievementData[data.kGlory.uGloryID - 1][data.kGlory.iIndex - 1];
        }
        else
        {
            Log.Error(string.Format("Glory中 id：{0} index ：{1} 不在配置表里", data.kGlory.uGloryID,data.kGlory.iIndex));
        }
        if (data.kGlory.iState == 0)
        {
            tempData.iAchievementState = AchievementState.UNACTITIVE;
        }
        else if (data.kGlory.iState == 1)
        {
            tempData.iAchievementState = AchievementState.UNCOMPLETE;
        }
        else if (data.kGlory.iState == 2)
        {
            tempData.iAchievementState = AchievementState.COMPLTET;
        }
        else if (data.kGlory.iState == 3)
        {
            tempData.iAchievementState = AchievementState.HAS_AWARD;
        }
        tempData.iFinishCount = data.kGlory.iProgress;
        AchievementMgr.Instance.UpdateAchievementData(tempData);

    }

}
}
