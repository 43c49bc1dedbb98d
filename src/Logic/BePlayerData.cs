/*
 * Holds one player's in-match state: hero and super-unit timers, magic skill use, feature trees,
 * relation buffs, cards, money and economy. FeatureData forms a linked structure, with a kNext
 * link and left and right children, and tracks learned, selected and selectable flags.
 * RelationData counts units per type for one relation and remembers the buff it applied. The
 * BePlayerData constructor takes its identity from the optional player info and always fills the
 * card array.
 */
using System.Collections.Generic;
using Protocol;

namespace Logic
{
    public class FeatureData
    {
        // 父亲节点
        public FeatureData kNext = null;

        // 左子孩子
        public FeatureData kLeft = null;

        // 右子孩子
        public FeatureData kRight = null;

        // 编号ID
        public int iIdx = 0;

        // 上一个编号
        public int iPrevIdx = 0;

        // Table 索引
        public int iScienceIdx = 0;

        // 科技 ID
        public int uScienceID = 0;

        // 是否已学习过
        public bool bLearned = false;

        // 是否已经选择
        public bool bSelected = false;

        // 是否可以选择
        public bool bCanSelect = false;
    }

    public class RelationData
    {
        // 羁绊ID
        public int iRelationID = 0;
        // 是否已激活
        public bool bActive = false;
        // 已经添加上的BUffid
        public int iBuffID = 0;

        // 单位, 数量
        public Dictionary<int, int> kUnits = new Dictionary<int, int>();
    }

    public class BePlayerData
    {
        // 玩家
        public BePlayerData(SeGamePlayerInfo kPlayerInfo = null)
        {
            // Without player info, the type and id stay 0 and no robot lookup happens.
            if (kPlayerInfo != null)
            {
                iPlayerType = kPlayerInfo.iPlayerType;
                uPlayerID = kPlayerInfo.uPlayerID;

               
                    // Robot players take their per-second gold from the robot table row keyed by
                    // player id; a missing row leaves iSecondMoney at 0.
                    if (iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT)
                    {
                        var robotInfo = StaticData.KRobotInfo.Get((int)uPlayerID);
                        if (robotInfo != null)
                            iSecondMoney = robotInfo.iGoldPerSec;
                    }
               
            }

            // Every card slot gets a fresh BeCard, so kCards has no null slots right after
            // construction, and each card starts at rank 1 and feature index -1.
            for (int i = 0; i < BeDefine.MAX_CARD_NUM; ++i)
            {
                kCards[i] = new BeCard();
            }
        }

        // 玩家类型
        public int iPlayerType = 0;

        // PlayerID
        public uint uPlayerID = 0;

        // 英雄构建时间
        public int iHeroCreateTime = 0;

        // 英雄死亡重构时间
        public int iHeroDeadTime = 0;

        // 英雄等级
        public int iHeroLevel = 1;

        // 英雄冷却时间
        public int iHeroCDTime = 0;

        // 英雄TypeID
        public int iHeroTypeID = 0;

        // 英雄UniqueID
        public long iHeroID = 0;

        // 英雄状态
        public BeHeroState eHeroState = BeHeroState.InCD;

        // 英雄重生次数
        public int iRebornTimes = 1;

        // 英雄技能持续时间
        public int iHeroSkillTime = 0;

        // 英雄技能使用次数
        public int iHeroSkillUseTimes = 0;

        //超级单位状态
        public BeSuperUnitState eSuperUnitState = BeSuperUnitState.InCD;

        // SuperUnit TypeID
        public int iSuperUnitTypeID = 0;

        // SuperUnit Level
        public int iSuperUnitLevel = 1;

        // 超级单位冷却时间
        public int iSuperUnitCDTime = 0;

        // 超级单位使用次数
        public int iSuperUnitUsedCount = 0;

        // 超级单位最大使用次数
        public int iSuperUnitMaxUsedCount = 0;

        // 超级单位最后使用时间
        public int iSuperUnitLastUseTime = 0;

        // 超级单位对象
        public BeSkill kSuperMagicSkill = null;

        // 英雄技能对象
        public BeHeroSkill kHeroSkill = null;

        // 玩家属性ID
        public List<uint> kPropIDs = new List<uint>();

        // 羁绊数据
        // 玩家羁绊数据 key 为羁绊关键字ID
        public Dictionary<int, RelationData> kRelationData = new Dictionary<int, RelationData>();

        // 玩家已经拥有的BUFFList
        public Dictionary<int, List<int>> kRelationBuff = new Dictionary<int, List<int>>();

        // 可以被选择的科技列表
        // key  顺序编号
        public List<FeatureData> kUnitScienceForChoose = new List<FeatureData>();

        // 全部科技数据
        // get(idx).get(scienceIdx)
        public List<Dictionary<int, FeatureData>> kAllFeatureData = new List<Dictionary<int, FeatureData>>();

        // 已经选择的科技
        public Dictionary<int, int> kUnitScienceChosen = new Dictionary<int, int>();

        // 当前已经选择的天赋总数
        public int iUnitScienceChosenCount = 0;

        // 最大可以选择的天赋总数
        public int iUnitScienceCanChosenCount = 0;

        // 死亡兽数据（好友兵）
        public BeCard[] kCards = new BeCard[BeDefine.MAX_CARD_NUM];

        // 死亡兽兵种ID和对应的list中的索引
        public Dictionary<int, int> kCardFeatureRef = new Dictionary<int, int>();

        // 下一个宝箱点剩余时间
        public int iFreeTime = -1;

        // 玩家当前人口
        public int iCurPlayerPopulation = 0;

        // 玩家当前金钱
        public int iCurPlayerMoney = 0;

        // 玩家的魔法技能
        public int iMagicTypeID = 0;

        // 玩家魔法技能
        public int iMagicSkillTypeID = 0;

        /// <summary>
        /// Uses of the magic skill so far, next to a use limit that starts at 999.
        /// </summary>
        public int iMagicSkillUsedCount = 0;

        public int iMagicSkillUseLimit = 999;

        public BeSkill kMagicSkill = null;

        // 魔法是否对该玩家起作用
        public bool bMagicEnable = false;

        // 骰子
        public BeFriendCard kFriendCard = new BeFriendCard();

        // 奖励金钱
        public int iAwardGold = 0;

        // 玩家目前阵营的单位数量
        public int iUnitCount = 0;

        // 玩家目前的每秒钟的增加钱数
        public int iSecondMoney = 0;

        // 玩家的经济相关信息
        public EconomicInfo kEconomicInfo = new EconomicInfo();
    }

    /// <summary>
    /// Per-player economy: money cap, economy level, upgrade cost and the auto-upgrade timer in
    /// seconds; the cap and the timer both start at -1.
    /// </summary>
    public class EconomicInfo
    {
        // 玩家的金钱最大值，不能超过这个值  这个值可以被科技提升
        public int iMaxMoney = -1;

        // 玩家经济的等级
        public int iEconomicIndex = 1;

        // 升级经济所需要的金钱
        public int iUpgradeNeedMoney = 0;

        // 是否在自动升级
        public bool bAutoUpgradeMoney = false;

        // 升级剩余时间    单位：秒
        public int iAutoUpgradeSeconds = -1;
    }
}
