/*
 * Data holder for one achievement as AchievementInfo reads it: the ids sent when claiming, the
 * icon and texts, the link event name and id used by the go button, the state, the progress counts
 * and the four reward amounts. Every field starts at zero, empty or uncomplete.
 */
using System;
using UnityEngine;

public class AchievemnetData
{
    public UInt16 uGloryID = 0;
    public Int16 iIndex = 0;                          //成就索引
    public string sAchievemnetIcon = "";               //成就类型图标
    public string sAchievementTitle = "";              //成就类型的标题
    public string sAchievementDes = "";                //成就类型描述
    public string sAchievementBigDes = "";                //成就大类型描述
    public string sLink = "";                        //前往按钮点击事件名称
    public AchievementState iAchievementState = AchievementState.UNCOMPLETE;    //成就状态类型
    public Int32 iTriggerCount = 0;  //触发完成数量
    public Int32 iFinishCount = 0; //已完成数量
    public int iHeroTypeId = 0;
    public UInt32 iHeroPropId = 0;
    public Int32 iRewardGold = 0;
    public Int32 iRewardDiamond = 0;
    public Int32 iRewardExp = 0;
    public Int32 iRewardPower = 0;
    public int uLinkID = 0;
    public Int32 iNeedLevel = 0;

}
