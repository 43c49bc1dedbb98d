using System;
using System.Collections.Generic;

namespace Table
{
    /// <summary>
    /// Plain record with no loader in this file. The list fields stay null until something assigns
    /// them.
    /// </summary>
    public class Match
    {
        public UInt32 uID; 			//	比赛地图id		玩家比赛池的地图id			玩家比赛池的地图id
        public UInt32 uMapID; 			//	比赛地图id		玩家比赛池的地图id			玩家比赛池的地图id
        public Int32 iPlayerNum; 			//	玩家数量		玩家数量			玩家数量
        public String acName; 			//	比赛名称		比赛名称			比赛名称
        public String acDesc; 			//	比赛描述		比赛描述			比赛描述
        public String acEndScript; 			//	比赛开始执行脚本		比赛开始执行脚本			比赛开始执行脚本
        public String acLeaveScript; 			//	比赛中离开执行脚本		比赛中离开执行脚本			比赛中离开执行脚本
        public String acLevelScript; 			//	比赛结束脚本		比赛结束脚本			比赛结束脚本
        public String acAwardScript; 			//	比赛奖励脚本		比赛奖励脚本			比赛奖励脚本
        public String sExtraLoad; 			//	额外要加载的声音和特效资源的地址		额外要加载的声音和特效资源的地址(生物分#分隔，必须填无，应为涉及到分号解析问题，解析为无)			额外要加载的声音和特效资源的地址(生物分#分隔，必须填无，应为涉及到分号解析问题，解析为无)
        /// <summary>
        /// Null until assigned, so readers must check before indexing.
        /// </summary>
        public List<Int32> aiCampPlayersNum; 			//	每个阵营比赛人数		每个阵营比赛人数			每个阵营比赛人数
        public UInt16 bEnableRobot; 			//	是否启用AI玩家参与战斗		是否启用AI玩家参与战斗0表示关闭，1表示开启			是否启用AI玩家参与战斗0表示关闭，1表示开启
        public Int32 iWaitForRobot; 			//	等待AI参与战斗的时间		单位秒			单位秒
        public Int32 iRobotRandomUp; 			//	允许抽取的AI最大随机等级		允许抽取的AI最大随机等级			允许抽取的AI最大随机等级
        public Int32 iRobotTimes; 			//	允许抽取使用最大次数		允许抽取使用最大次数			允许抽取使用最大次数
        public Int32 iHeroStar; 			//	抽取AI的英雄星级		抽取AI的英雄星级			抽取AI的英雄星级
        public Int32 iHeroEquipLevel; 			//	抽取AI的装备等级		抽取AI的装备等级			抽取AI的装备等级
        public Int32 iUnitLevel; 			//	生物始终等级		生物始终等级			生物始终等级
        public Int32 iUnitRank; 			//	生物星级		生物星级			生物星级
        public Int32 iHeroLevel; 			//	英雄等级		英雄等级			英雄等级
        public UInt32 uAwardRanlibID; 			//	胜利随机池ID		胜利随机池ID			胜利随机池ID
        public UInt32 uLostRanlibID; 			//	失败随机池		失败随机池			失败随机池
        public UInt32 uDrawRanlibID; 			//	平局随机池		平局随机池			平局随机池
        /// <summary>
        /// Like the other week lists, this is null until filled in.
        /// </summary>
        public List<Int32> auWeekFreeHero;//	每周五开放的英雄包		支持最大8人（和生物出场限制统一）			支持最大8人（和生物出场限制统一）
        public List<Int32> auWeekFreeUnit1; //  韦仕努斯之蛇周五开放的小兵包
        public List<Int32> auWeekFreeUnit2; //	周日韦仕努斯开放小兵包
        public List<Int32> auWeekFreeUnit3; //	周日德古拉开放小兵包
       
    }
}
