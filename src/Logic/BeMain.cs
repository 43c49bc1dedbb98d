using System;
using System.Collections.Generic;

using Table;
using Protocol;

namespace Logic
{
    public class BeMain
    {
        /// <summary>
        /// 创建每波兵时出兵的间隔毫秒数
        /// </summary>
        int iFaBingTime = 3000;
        //第一波兵出生后的等待时间
        int iStartWaitTime = StaticData.iStartWaitTime;
        BeGameState m_eGameState = BeGameState.GameOver;
        int m_iGameTime = 0;//游戏开始后的时间
        int m_iCurCountTime = 0;//当前累加更新时间
        bool m_bIsPvp = false;
        int m_iGameTimeScale = 100;
        public void SetClientMain(IClientMain kRef)
        {
            // A null reference is replaced with a do-nothing object, so callers never need null
            // checks. The other setters below follow the same pattern.
            if (kRef == null)
            {
                kIClientMain = new IClientMainNull();
            }
            else
            {
                kIClientMain = kRef;
            }
        }
        private IClientMain kIClientMain = new IClientMainNull();
        /// <summary>
        /// The static accessors read through the instance registered by SetLogicMain and fail if
        /// none was set.
        /// </summary>
        public static IClientMain KIClientMain
        {
            get { return m_kLogicMain.kIClientMain; }
        }

        public void SetClientEffectMgr(IClientEffectMgr kRef)
        {
            if (kRef == null)
            {
                kIClientEffectMgr = new IClientEffectMgrNull();
            }
            else
            {
                kIClientEffectMgr = kRef;
            }
        }
        private IClientEffectMgr kIClientEffectMgr = new IClientEffectMgrNull();
        public static IClientEffectMgr KIClientEffectMgr
        {
            get { return m_kLogicMain.kIClientEffectMgr; }
        }

        public void SetClientUnitMgr(IClientUnitMgr kRef)
        {
            if (kRef == null)
            {
                kIClientUnitMgr = new IClientUnitMgrNull();
            }
            else
            {
                kIClientUnitMgr = kRef;
            }
        }
        private IClientUnitMgr kIClientUnitMgr = new IClientUnitMgrNull();
        public static IClientUnitMgr KIClientUnitMgr
        {
            get { return m_kLogicMain.kIClientUnitMgr; }
        }

        public void SetClientUIInteractiveEx(IClientUIInteractiveEx kRef)
        {
            if (kRef == null)
            {
                kIClientUIInteractiveEx = new IClientUIInteractiveExNull();
            }
            else
            {
                kIClientUIInteractiveEx = kRef;
            }
        }
        private IClientUIInteractiveEx kIClientUIInteractiveEx = new IClientUIInteractiveExNull();
        public static IClientUIInteractiveEx KIClientUIInteractiveEx
        {
            get { return m_kLogicMain.kIClientUIInteractiveEx; }
        }

        public void SetClientUIComponents(IClientUIComponents kRef)
        {
            if (kRef == null)
            {
                kIClientUIComponents = new IClientUIComponentsNull();
            }
            else
            {
                kIClientUIComponents = kRef;
            }
        }
        private IClientUIComponents kIClientUIComponents = new IClientUIComponentsNull();
        public static IClientUIComponents KIClientUIComponents
        {
            get { return m_kLogicMain.kIClientUIComponents; }
        }

        public void SetPathFinder(IPathFinder kRef)
        {
            if (kRef == null)
            {
                kIPathFinder = new BePathFinder();
            }
            else
            {
                kIPathFinder = kRef;
            }
        }
        private IPathFinder kIPathFinder = new BePathFinder();
        public static IPathFinder KIPathFinder
        {
            get { return m_kLogicMain.kIPathFinder; }
        }

        int MAX_UNIT_PER_QUEUE = 12;
        List<BePlayerData> m_kPlayers = new List<BePlayerData>();//下标0是单机，下标1是PVP的对手
        List<BeCampData> m_kCamps = new List<BeCampData>();//阵营信息，0是左边，1是右边
        int m_iMainPlayer = 0;//表示我是谁

        BeRandNumber m_kRand = new BeRandNumber();//随机数

        BeEffectMgr m_kEffectMgr = new BeEffectMgr();
        public BeEffectMgr KEffectMgr
        {
            get { return m_kEffectMgr; }
        }

        BeUnitMgr m_kUnitMgr = new BeUnitMgr();
        public BeUnitMgr KUnitMgr
        {
            get { return m_kUnitMgr; }
        }

        BeInitLogicParam m_kInitLogicParam = new BeInitLogicParam();
        public BeInitLogicParam KInitLogicParam
        {
            get { return m_kInitLogicParam; }
        }

        DelegateDefault kDelegateDefault = null;
        ScriptMethod kScriptMethod = null;

        int iSecondCountTime = 0;

        int iTurnTime = StaticData.iTurnTime;//派兵时间
        int iMaxTurn = StaticData.iTurnMax;

        int iCreateUnitCountTime = 0;

        bool m_bFinalBattleOn = true;
        bool m_bInFinalBattle = false;//是否处于最后一战

        int m_iCurTurnIndex = 0;
        int m_iMapID = -1;
        uint m_uBarrierID = 0;

        BeBaseMap m_kBaseMap = null;

        int iBaseMoney = StaticData.iStartMoney;
        int iMaxPopulation = StaticData.iMaxPopolation;

        int m_iCurTurn = 0;
        int m_iPlayerRank = 0;
        bool m_bInNewGuide = false;
        int m_AllUnitCount = 0;

        private static BeMain m_kLogicMain = null;

        public bool bInNewGuide
        {
            get { return m_bInNewGuide; }
        }

        public int IPlayerRank
        {
            get { return m_iPlayerRank; }
        }

        public int MainPlayer
        {
            get { return m_iMainPlayer; }
        }

        public BeBaseMap BaseMap
        {
            get { return m_kBaseMap; }
        }

        public int IMaxPopulation
        {
            get { return iMaxPopulation; }
        }

        public bool BGameOver//游戏是否结束
        {
            get { return m_eGameState == BeGameState.GameOver; }
        }

        //得到主控玩家的卡组
        public BeCard[] KCurPlayerCard
        {
            get { 
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].kCards; return null; }
        }

        //第一波兵出生的等待时间 int
        public int IStartWaitTime
        {
            get { return iStartWaitTime; }
        }

        //刷兵的间隔时间 int
        public int IFaBingTime
        {
            get { return iFaBingTime; }
        }

        public bool BGameBegin//游戏是否开始
        {
            get { return m_eGameState == BeGameState.Running; }
        }

        //每轮的派兵时间 int
        public int ITurnTime
        {
            get { return iTurnTime; }
        }

        //游戏运行的时间 int
        public int IGameTime
        {
            get { return m_iGameTime; }
        }

        public void SetSecondMoney(int value)
        {
            for (int i=0;i<m_kPlayers.Count;i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT) continue;
                data.iSecondMoney = value;
            }
        }
        public Dictionary<int, int> GetSecondMoney(int iCamp)
        {
            Dictionary<int, int> pairs = new Dictionary<int, int>();
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                int playerCamp = GetPlayerCamp(i);
                if (playerCamp == iCamp)
                {
                    pairs.Add(i,data.iSecondMoney);
                }
            }

            return pairs;
        }

        public static BeMain KLogicMain
        {
            get { return m_kLogicMain; }
        }

        //玩家的金钱
        public int ICurPlayerMoney
        {
            get
            {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iCurPlayerMoney; return 0;
            }
        }
        //玩家的人口
        public int ICurPlayerPopulation
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iCurPlayerPopulation; return 0; }
        }

        //玩家当前能使用的魔法数
        public int ICurPlayerMagicSkillUsedCount
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iMagicSkillUsedCount; return 0; }
        }

        //玩家魔法使用上限数
        public int ICurPlayerMagicSkillLimit
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iMagicSkillUseLimit;
                      return 0;
            }
        }

        //玩家魔法是否可以使用
        public bool BCurPlayerMagicEnable
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].bMagicEnable;
                      return false;
            }
        }

        //玩家英雄的状态
        public BeHeroState ECurPlayerHeroState
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].eHeroState;
                      return BeHeroState.InCD;
            }
        }

        //玩家英雄技能的状态
        public BeHeroSkillState ECurPlayerHeroSkillState
        {
            get
            {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                {
                    if (m_kPlayers[m_iMainPlayer].kHeroSkill != null)
                    {
                        if (m_kPlayers[m_iMainPlayer].kHeroSkill.eSkillState == BeSkill.SkillState.SS_READY)
                        {
                            return BeHeroSkillState.Ready;
                        }
                    }
                }
                return BeHeroSkillState.InCD;
            }
        }

        //玩家英雄技能正在使用的时间
        public int ICurPlayerHeroSkillTime
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iHeroSkillTime;
                return 0;
            }
        }

        //玩家的英雄技能CD时间
        public int ICurPlayerHeroSkillCDTime
        {
            get
            {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                {
                    if (m_kPlayers[m_iMainPlayer].kHeroSkill != null)
                    {
                        return m_kPlayers[m_iMainPlayer].kHeroSkill.m_iCooldownTime
                            + m_kPlayers[m_iMainPlayer].kHeroSkill.m_iCastTime;
                    }
                }
                return 0;
            }
        }

        //玩家的英雄ID
        public int iCurHeroTypeID
        {
            get{ if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                      return m_kPlayers[m_iMainPlayer].iHeroTypeID;
                    return 0;
            }
        }

        //玩家英雄的CD时间
        public int ECurPlayerHeroCD
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                     return m_kPlayers[m_iMainPlayer].iHeroCDTime;
                     return 0;
            }
        }

        //英雄死亡的时间
        public int ICurPlayerHeroDeadTime
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iHeroDeadTime;
                    return 0;
            }
        }

        //英雄已使用超级兵的数量
        public int ICurPlayerSuperUnitUsedCount
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                return m_kPlayers[m_iMainPlayer].iSuperUnitUsedCount;
                return 0;
            }
        }

        //英雄超能兵模块的状态
        public BeSuperUnitState ECurPlayerSuperUnitState
        {
            get {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                {
                    return m_kPlayers[m_iMainPlayer].eSuperUnitState;
                }
                else return BeSuperUnitState.InCD;
            }
        }

        //玩家的黄金最大值 int
        public int ICurPlayerMaxMoney
        {
            get
            {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].kEconomicInfo.iMaxMoney;
                    return 0;
            }
        }

        //玩家的经济系统的等级 int
        public int ICurPlayerGoldLevel
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].kEconomicInfo.iEconomicIndex;
                return 0;
            }
        }

        //玩家的经济系统是否可以升级
        public bool ICurPlayerCanUpGradeGold
        {
            get {
                bool result = false;
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                {
                   // Upgrading is allowed when the player can pay and the level is below the table
                   // size. This matches the checks in UpgradeMaxMoney.
                   result = (m_kPlayers[m_iMainPlayer].kEconomicInfo.iUpgradeNeedMoney <= m_kPlayers[m_iMainPlayer].iCurPlayerMoney)
                        &&(m_kPlayers[m_iMainPlayer].kEconomicInfo.iEconomicIndex < StaticData.KEconomicInfo.GetSize());
                }
                return result;
            }
        }

        //玩家的超级兵的CD
        public int ECurPlayerSuperUnitCD
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iSuperUnitCDTime;
                    return 0;

            }
        }

        //超级兵最后使用的时间
        public int BCurPlayerSuperUnitLastUseTime
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iSuperUnitLastUseTime;
                    return 0;
            }
        }

        public List<FeatureData> ICurPlayerUnitScienceForChoose
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                return m_kPlayers[m_iMainPlayer].kUnitScienceForChoose;
                return null;
            }
        }

        public List<Dictionary<int, FeatureData>> ICurPlayerAllUnitScience
        {
            get { if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].kAllFeatureData;
                return null; }
        }

        public int ICurPlayerAllUnitScienceCount
        {
            get {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                return m_kPlayers[m_iMainPlayer].iUnitScienceChosenCount;
                return 0;
            }
        }

        public int ICurPlayerUnitScienceCanChosenCount
        {
            get {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iUnitScienceCanChosenCount 
                    - m_kPlayers[m_iMainPlayer].iUnitScienceChosenCount;
                return 0;
            }
        }

        public int ICurPlayerHeroRebornNeedMoney
        {
            get {
                // This matches the price RebornHero charges, so the UI shows the same figure the
                // logic will deduct.
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                return (m_kPlayers[m_iMainPlayer].iHeroDeadTime + 
                    m_kPlayers[m_iMainPlayer].iHeroCDTime - m_iGameTime)*5/1000 + 50 + (m_kPlayers[m_iMainPlayer].iRebornTimes -1) * 50;
                return 0;
            }
        }

        public int ICurPlayerHeroSkillUseTimes
        {
            get {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iHeroSkillUseTimes;
                return 0;
            }
        }

        public int ICurPlayerHeroRebornTimes
        {
            get {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].iRebornTimes;
                return 0;
            }
        }

        public int ICurTurn
        {
            get { return m_iCurTurn; }
        }

        public ScriptMethod KScriptMethod
        {
            get { return kScriptMethod; }
        }

        public int ActGetMaxTurn
        {
            get { return iMaxTurn; }
        }

        public bool IsFinalBattle
        {
            get { return m_bInFinalBattle; }
        }

        public int GetPlayerLevel(int iPlayerIndex)
        {
            if (iPlayerIndex < 0 || iPlayerIndex >= m_kInitLogicParam.akPlayer.Length) return 1;
            return m_kInitLogicParam.akPlayer[iPlayerIndex].kAddedData.iLevel;
        }

        public object GetInitLogicParamArg(string kKey)
        {
            object kObject = null;
            m_kInitLogicParam.kArgs.TryGetValue(kKey, out kObject);
            return kObject;
        }

#if BEMAIN_OWN_CREATEUNITDATA // repeats CreateUnitData of BeCampData.cs, the one built
        public struct CreateUnitData : IComparable<CreateUnitData>
        {
            public int iIndex;
            public int iMoveSpeed;
            public int iUnitTypeID;
            public int iUnitNum;
            public int iCollision;
            public int iPlayerIndex;
            public int CompareTo(CreateUnitData other)
            {
                // Reversed order (other minus this) sorts descending by speed, so faster units
                // leave first.
                return other.iMoveSpeed - this.iMoveSpeed;
            }
        }
#endif

        //最后的派兵，由玩家决定
        public class IPlayerAI
        {
            protected List<BePlayerData> AllPlayerData
            {
                get { return m_kLogicMain.m_kPlayers; }
            }
            protected List<BeCampData> AllCampData
            {
                get { return m_kLogicMain.m_kCamps; }
            }
        }

        public BeMain()
        {
            Reset();
        }

        public void InitMapData(BeMapData kMapData)
        {
            if (kMapData != null && kMapData.IsValid())
            {
                // Valid map data switches to the grid path finder before the map loads it.
                SetPathFinder(new HGPathFinder());
                if (m_kBaseMap == null)
                {
                    Log.Error("InitMapData: m_kBaseMap is null");
                }
                else
                    m_kBaseMap.InitMapData(kMapData);
            }
        }

        public void InitLogic(BeInitLogicParam kParam)
        {
            m_kInitLogicParam = kParam;

            Reset();

            KIClientMain.OnPreInitLogic();

            m_eGameState = BeGameState.Inited;
            
            m_kRand.Init(kParam.iSeed);
            m_iMapID = kParam.iMap;
            m_iPlayerRank = kParam.iPlayerRank;
            m_uBarrierID = kParam.uBID;

            // This re-applies the current finder. It swaps in a BePathFinder only if the field is
            // null.
            SetPathFinder(kIPathFinder);

            // The map class is found by name in the Logic namespace from the map table, and must
            // derive from BeBaseMap.
            string sMapClassName = "Logic." + StaticData.KMapTableInfo.Get(kParam.iMap).sMapClass;
            Type kMapClassType = Type.GetType(sMapClassName);
            if (kMapClassType == null)
            {
                Log.Error("InitLogic: NO MapClass->" + sMapClassName);
            }
            else
            {
                m_kBaseMap = (BeBaseMap)Activator.CreateInstance(kMapClassType);

                SetBaseMapCorrect(kParam.iMap, m_uBarrierID, kParam.iPlayerRank);
                // 初始化阵营
                for (int i = 0; i < m_kBaseMap.GetCampNum(); i++)
                {
                    m_kCamps.Add(new BeCampData());
                }

                // A null player entry ends the list. Later entries are ignored, so player indices
                // stay dense.
                for (int i = 0; i < kParam.akPlayer.Length; i++)
                {
                    SeGamePlayerInfo kInfo = kParam.akPlayer[i];
                    if (kInfo == null)
                        break;
                    m_kPlayers.Add(new BePlayerData(kInfo));
                    // The first player placed in a camp becomes its current-turn player.
                    BePlayerData kData = m_kPlayers[i];

                    int playerCamp = m_kBaseMap.GetPlayerCamp(i);

                    BeCampData campData = m_kCamps[playerCamp];
                    campData.kPlayers.Add(kData);
                    if (campData.kCurTurnPlayer == null)
                    {
                        campData.kCurTurnPlayer = kData;
                        campData.iCurTurnPlayerIndex = i;
                    }

                    BeCard[] kCards = kData.kCards;
                    for (int j = 0; j < kInfo.kInitData.iArmy.Length; j++)
                    {
                        int iUnitTypeID = kInfo.kInitData.iArmy[j];
                        int iCardLevel = kInfo.kAddedData.iArmyLevel[j];
                        int iCardRank = kInfo.kAddedData.iArmyRank[j];

                        int iCardMaxLevel = 1;
                        int iCardMaxIdx = GetMaxFeatureIdx(iUnitTypeID, iCardRank, ref iCardMaxLevel);

                        kCards[j].iOrgUnitTypeID = iUnitTypeID;
                        kCards[j].iUnitTypeID = iUnitTypeID;
                        kCards[j].iCardLevel = iCardLevel;
                        kCards[j].iCurMaxFeatureIdx = iCardMaxIdx;
                        kCards[j].iRank = iCardRank;
                        kCards[j].iFeatureLevel = iCardMaxLevel;

                        Table.Unit kUnitTable = StaticData.KUnitTableInfo.Get(iUnitTypeID);
                        if (kUnitTable != null)
                        {
                            kCards[j].iNeedMoney = kUnitTable.iNeedMoney;
                        }

                        InitCardFeatureRef(i, iUnitTypeID);
                    }

                    ActSetMagicTypeID((int)kInfo.kInitData.uMagicID, kInfo.kAddedData.iMagicLevel, i);

                    Table.Hero kHeroTable = StaticData.KHeroTableInfo.Get((int)kInfo.kInitData.kHero.uHeroTypeID);
                    if (kHeroTable != null)
                    {
                        kData.iHeroTypeID = kHeroTable.iHeroID;
                        kData.iHeroLevel = kInfo.kAddedData.iHeroLevel;
                        kData.iHeroCDTime = kHeroTable.iEnterCD;
                        kData.iRebornTimes = 1;
                        kData.eHeroState = BeHeroState.Ready;
                        kData.iHeroSkillUseTimes = 0;

                        for (int j = 0; j < kInfo.kAddedData.iPropCnt; j++)
                        {
                            if (kInfo.kAddedData.auPropID[j] != 0)
                            {
                                kData.kPropIDs.Add(kInfo.kAddedData.auPropID[j]);
                            }
                        }

                        int cdPercent = 0;
                        for (int j = 0; j < kData.kPropIDs.Count; j++)
                        {
                            Table.Prop prop = StaticData.KPropTableInfo.Get(kData.kPropIDs[j]);
                            if (prop != null)
                            {
                                cdPercent += prop.iReliveTime;
                            }
                        }
                        // Each prop's iReliveTime is read in thousandths of the cooldown. For
                        // example, props summing to 200 cut a 10000 ms cooldown by 2000 to 8000. A
                        // total of 1000 or more brings it to zero or below.
                        kData.iHeroCDTime = kData.iHeroCDTime - kData.iHeroCDTime * cdPercent / 1000;
                    }

                    kData.eSuperUnitState = BeSuperUnitState.Ready;
                    kData.iSuperUnitTypeID = (int)kInfo.kInitData.uSuperID;
                    kData.iSuperUnitLevel = kInfo.kAddedData.iSuperLevel;
                    kData.iSuperUnitUsedCount = 0;
                    kData.iSuperUnitLastUseTime = 0;
                    if (kData.iSuperUnitTypeID != 0)
                    {
                        Superunit kSuperUnitTable = StaticData.KSuperUnitTable.Get(kData.iSuperUnitTypeID, kData.iSuperUnitLevel);
                        if (kSuperUnitTable != null)
                        {
                            kData.iSuperUnitMaxUsedCount = kSuperUnitTable.iCastTimes;

                            Skill kSkillTable = StaticData.KSkillTableInfo.Get(kSuperUnitTable.iScriptID);
                            if (kSkillTable != null)
                            {
                                kData.iSuperUnitCDTime = kSkillTable.iSkillCdTime;
                            }
                            // Without a skill row the super skill stays unset.
                            if (kSkillTable == null)
                            {
                                continue;
                            }
                            Type kSkillClassType = Type.GetType(kSkillTable.sSkillClass);
                            if (kSkillClassType == null)
                            {
                                Log.Error("InitLogic: NO SkillClass->" + kSkillTable.sSkillClass);
                                // A missing skill class aborts the rest of initialisation, so the
                                // remaining players, camp filling and sciences are skipped.
                                return;
                            }
                            else
                            {
                                kData.kSuperMagicSkill = (BeSkill)Activator.CreateInstance(kSkillClassType);
                                kData.kSuperMagicSkill.SetRes(kSkillTable);
                                kData.kSuperMagicSkill.SetBaseUnit(null);
                            }
                        }
                    }
                }

                foreach (BeCampData data in m_kCamps)
                {
                    // Every camp gets at least one player, so per-camp code can index kPlayers[0]
                    // and kCurTurnPlayer. An empty camp gets a placeholder built from null.
                    if (data.kPlayers.Count == 0)
                    {
                        m_kPlayers.Add(new BePlayerData(null));
                        int index = m_kPlayers.Count - 1;
                        data.kPlayers.Add(m_kPlayers[index]);
                        data.kCurTurnPlayer = m_kPlayers[index];
                        data.iCurTurnPlayerIndex = index;
                    }
                }

                InitUnitScience();
                // 初始化好友援助
                InitFriendSupport();
            }
        }

        private void InitCardFeatureRef(int iPlayerIndex, int iCardId)
        {
            Dictionary<int, int> kTmpR = m_kPlayers[iPlayerIndex].kCardFeatureRef;
            kTmpR[iCardId] = -1;//-1表示未开启该单位

            Dictionary<int, Dictionary<int, UnitFeature>> kAllFeatures = StaticData.KUnitFeatureTableInfo.Get(iCardId);
            if (kAllFeatures != null)
            {
                foreach (KeyValuePair<int, Dictionary<int, UnitFeature>> kF1 in kAllFeatures)
                {
                    foreach (KeyValuePair<int, UnitFeature> kF2 in kF1.Value)
                    {
                        int iFeatureId = kF2.Value.uFeatureID;
                        kTmpR[iFeatureId] = kF1.Key;
                        // Each feature ID maps to its feature index, using only the first entry
                        // per index. The card's own ID maps to -1.
                        break;
                    }
                }
            }
        }

        int GetMaxFeatureIdx(int iCardId, int iRank, ref int iLevel)
        {
            int iCardMaxIdx = 0;
            iLevel = 1;
            Dictionary<int, Dictionary<int, UnitFeature>> kAllFeatures = StaticData.KUnitFeatureTableInfo.Get(iCardId);
            if (kAllFeatures != null)
            {
                Dictionary<int, UnitFeature> kFeatures;
                foreach (KeyValuePair<int, Dictionary<int, UnitFeature>> kF1 in kAllFeatures)
                {
                    kFeatures = kF1.Value;
                    foreach (KeyValuePair<int, UnitFeature> kF in kFeatures)
                    {
                        // The highest feature index whose required rank is met is chosen, together
                        // with its level. If none qualifies, the result is 0 with level 1.
                        if (iRank >= kF.Value.iRank && kF.Value.iIndex > iCardMaxIdx)
                        {
                            iCardMaxIdx = kF.Value.iIndex;
                            iLevel = kF.Value.iLevel;
                        }
                    }
                }
            }
            return iCardMaxIdx;
        }

        public void SetBaseMapCorrect(int iMap, uint uBarrierID, int iPlayerRank)
        {
            switch (StaticData.KMapTableInfo.Get(iMap).iCorrectStyle)
            {
                case (int)MapCorrectType.NoCorrect:
                    m_kBaseMap.eMapCorrectType = MapCorrectType.NoCorrect;
                    break;
                case (int)MapCorrectType.CorrectNoLevel:
                    {
                        BarrierCorrect kBarrierCorrect = StaticData.KBarrierCorrect.Get(uBarrierID, 1);
                        SetBaseMapCorrectState(kBarrierCorrect, MapCorrectType.CorrectNoLevel);
                    }
                    break;
                case (int)MapCorrectType.CorrectByLevel:
                    {
                        // Level correction reads the barrier row for the player's rank; the
                        // barrier style always reads row 1.
                        BarrierCorrect kBarrierCorrect = StaticData.KBarrierCorrect.Get(uBarrierID, iPlayerRank);
                        SetBaseMapCorrectState(kBarrierCorrect, MapCorrectType.CorrectByLevel);
                    }
                    break;
            }
        }

        void SetBaseMapCorrectState(Table.BarrierCorrect kBarrierCorrect,MapCorrectType eMapCorrectType)
        {
            if (kBarrierCorrect == null)
            {
                m_kBaseMap.eMapCorrectType = MapCorrectType.NoCorrect;
            }
            else
            {
                // Correction is enabled only when both the attack and HP factors are non-zero.
                if (kBarrierCorrect.iAtkCorrect != 0 && kBarrierCorrect.iHpCorrect != 0)
                {
                    m_kBaseMap.eMapCorrectType = eMapCorrectType;
                    m_kBaseMap.SetCorrectParam(kBarrierCorrect.iHpCorrect, kBarrierCorrect.iAtkCorrect);
                }
                else
                {
                    m_kBaseMap.eMapCorrectType = MapCorrectType.NoCorrect;
                }
            }
        }

        public void SetPvp(bool bValue)
        {
            this.m_bIsPvp = bValue;
        }

        public void SetControlPlayer(int iIndex)
        {
            m_iMainPlayer = iIndex;
        }

        public void SetLogicMain(BeMain kRef)
        {
            m_kLogicMain = kRef;
        }

        //设置最大金钱数 int
        public void SetMaxMoney(int value)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT) continue;
                data.kEconomicInfo.iMaxMoney = value;
            }
        }

        //设置是否可以自动升级
        public void SetAutoUpgradeState(bool bState)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.iPlayerType == (int)SeGamePlayerType.SGPT_ROBOT) continue;
                data.kEconomicInfo.bAutoUpgradeMoney = bState;
            }
        }

        /// <summary>
        /// 升级金币
        /// </summary>
        public void UpgradeMaxMoney(int iPlayerIndex)
        {
            if (iPlayerIndex < 0) return;
            BePlayerData data = m_kPlayers[iPlayerIndex];
            // Upgrading is refused at the top table level or when the player cannot afford it. The
            // next row's data then replaces the cap, income and next price.
            if (data == null || StaticData.KEconomicInfo.GetSize() <= data.kEconomicInfo.iEconomicIndex 
                || data.iCurPlayerMoney < data.kEconomicInfo.iUpgradeNeedMoney)
            {
                return;
            }

            Economic economicData = StaticData.KEconomicInfo.Get(data.kEconomicInfo.iEconomicIndex + 1);
            if (economicData != null)
            {
                AddPlayerMoney(data, -data.kEconomicInfo.iUpgradeNeedMoney);
                data.kEconomicInfo.iEconomicIndex++;
                data.kEconomicInfo.iMaxMoney = economicData.iGoldMax;
                data.iSecondMoney = economicData.iGoldUp;
                data.kEconomicInfo.iUpgradeNeedMoney = economicData.iLevelGold;
            }
        }

        //秒级的升级经济系统
        public void UpgradeMaxMoneyOnSecond()
        {
            // Auto-upgrade starts only after the opening wait.
            if (m_iGameTime < iStartWaitTime) return;

            for (int i=0;i<m_kPlayers.Count;i++)
            {
                BePlayerData data = m_kPlayers[i];
                // Any player failing a check is skipped. This includes being at the top level,
                // having no cap, auto-upgrade being off, or the timer not being due. Later players
                // are still checked this second.
                if (data == null || StaticData.KEconomicInfo.GetSize() <= data.kEconomicInfo.iEconomicIndex 
                    || data.kEconomicInfo.iMaxMoney < 0
                    || !data.kEconomicInfo.bAutoUpgradeMoney
                    || data.kEconomicInfo.iAutoUpgradeSeconds + iStartWaitTime > m_iGameTime)
                {
                    continue;
                }

                Economic economicData = StaticData.KEconomicInfo.Get(data.kEconomicInfo.iEconomicIndex + 1);
                if (economicData != null)
                {
                    data.kEconomicInfo.iEconomicIndex++;
                    data.kEconomicInfo.iMaxMoney = economicData.iGoldMax;
                    data.iSecondMoney = economicData.iGoldUp;
                    data.kEconomicInfo.iUpgradeNeedMoney = economicData.iLevelGold;
                    data.kEconomicInfo.iAutoUpgradeSeconds = economicData.iLevelTime * 1000;
                }
            }
        }

        /// <summary>
        /// 创建单位
        /// </summary>
        /// <param name="iPlayerIndex">玩家的索引号</param>
        /// <param name="iIndex">卡片索引号</param>
        public void CreateNewUnit(int iPlayerIndex, int iIndex)
        {
            // Card slots are 0..7; the same fixed 8 is assumed by TurnCreateUnit and TheLastWar.
            if (iIndex < 0 || iIndex > 7) return;
            BePlayerData player = m_kPlayers[iPlayerIndex];
            if (player == null) return;
            BeCard card = player.kCards[iIndex];
            if (card == null) return;
            int iUnitID = card.iUnitTypeID;
            if (!(iUnitID > 0)) return;
            Unit type = StaticData.KUnitTableInfo.Get(iUnitID);
            if (type == null)
            {
                Log.Error("不存在的单位类型ID " + iUnitID);
                return;
            }
            int iPopulation = type.iNeedPopulation;
            if (iPopulation != 0)
            {
                // Population is checked only for units that cost population. Spawning is refused
                // when the total would go over iMaxPopulation.
                if (player.iCurPlayerPopulation + iPopulation > iMaxPopulation)
                {
                    return;
                }
            }
            int iMoney = card.iNeedMoney;
             if (iMoney < 0)
            {
                iMoney = 0;
            }
            // Feature triggers may change the price through this call before affordability is
            // checked. The cost is clamped to 0 first, so a negative table price never adds gold.
            GameFeatureBase.ApplyOnTrigger(iPlayerIndex, player, BeBuffActTimeType.ActNow, UnitScienceType.FreeCreateUnit, iMoney);
            if (player.iCurPlayerMoney < iMoney)
            {
                return;
            }
            player.iCurPlayerPopulation += iPopulation;
            AddPlayerMoney(player, -iMoney);
            card.iCreateUnitNum++;
            if (iPlayerIndex == m_iMainPlayer)
            {
                KIClientUIComponents.UpdateUnitNum(iIndex, card.iCreateUnitNum);

                //生成出生模型
                KIClientUIComponents.CreateDropModel(iUnitID, iPlayerIndex);
                KIClientUIComponents.ShowGoldTween(iIndex);
            }
            KIClientUIComponents.SetGold();
            DelegateMethod.kDelegateAddUnitInCreateList(iUnitID);
            // Before the first turn, buying a card only raises its count. The units are created
            // later by the turn logic, not here.
            if (m_iCurTurn <= 0)
            {
                return;
            }
            int iCamp = GetPlayerCamp(iPlayerIndex);
            BeCampData campData = m_kCamps[iCamp];
            int iCollision = type.iCollision;
            int iMaxPerColum = GetColummMaxNum(iCollision);

            int iBornX = campData.iBornX;
            int iBornY = campData.iBornY;

            // Units sent within 2 s of the previous one fan out on Y so they do not stack. Even
            // counts go up and odd counts go down, in steps of the column spacing, wrapping every
            // iMaxPerColum. After a 2 s gap the fan restarts at the base point.
            if (m_iGameTime - campData.iLastSendTime < 2000)
            {
                if (campData.iSendCnt % 2 == 0)
                {
                    iBornY = campData.iSendCnt % iMaxPerColum * GetColumnDis(iCollision) + iBornY;
                }
                else
                {
                    // Unary minus binds before %, so this is (-iSendCnt) % n. With a negative left
                    // operand C# gives a result ≤ 0, which puts odd units on the opposite side.
                    iBornY = -campData.iSendCnt % iMaxPerColum * GetColumnDis(iCollision) + iBornY;
                }
            }
            else
                campData.iSendCnt = 0;
            campData.iSendCnt++;
            campData.iLastSendTime = m_iGameTime;

            //不考虑相同组件合成大单位
            BeUnit unit = m_kUnitMgr.CreateUnit(type.uID, iBornX,
                  iBornY, iCamp, iPlayerIndex, card.iCardLevel, card.iRank);
            unit.SetUnitMoveTargetPos(campData.iAttackX, campData.iAttackY);
            unit.SetUnitRoadPoint(campData.kPlayerRoadPoint);

            int iDirX = campData.iAttackX - unit.KAttr.iPosX;
            int iDirZ = campData.iAttackY - unit.KAttr.iPosY;
            unit.KAttr.fFace = Math.Atan2(iDirZ, iDirX);
            KIPathFinder.SetUnitFace(unit.KAttr.iIdx, unit.KAttr.pkAgent, unit.KAttr.fFace);
        }

        void Reset()
        {
            // Everything is rebuilt so that a new match starts without state from the previous
            // one. m_iAddHeroOnStartOffset and m_iGameTimeScale are not reset.
            m_kPlayers = new List<BePlayerData>();
            m_kCamps = new List<BeCampData>();
            m_kRand = new BeRandNumber();
            iFaBingTime = 3000;
            iStartWaitTime = StaticData.iStartWaitTime;
            m_iCurCountTime = 0;
            m_eGameState = BeGameState.GameOver;
            m_iGameTime = 0;
            m_bIsPvp = false;
            m_kEffectMgr = new BeEffectMgr();
            m_kUnitMgr = new BeUnitMgr();

            kDelegateDefault = new DelegateDefault();
            kDelegateDefault.Init();
            kScriptMethod = new ScriptMethod();

            iSecondCountTime = 0;

            iTurnTime = StaticData.iTurnTime;//派兵时间
            iMaxTurn = StaticData.iTurnMax;
            
            iCreateUnitCountTime = 0;
            m_bFinalBattleOn = true;
            m_bInFinalBattle = false;
            m_bInNewGuide = false;
            m_bAddHeroOnStart = false;

            m_iCurTurnIndex = 0;
            m_iMapID = -1;
            m_kBaseMap = null;

            iBaseMoney = StaticData.iStartMoney;
            iMaxPopulation = StaticData.iMaxPopolation;

            m_iCurTurn = 0;
            m_uBarrierID = 0;
            m_AllUnitCount = 0;
        }

        #region HeroLogic 英雄相关逻辑

        public long GetHeroID(int iPlayerIndex)
        {
            if (m_kPlayers != null && iPlayerIndex < m_kPlayers.Count)
                return m_kPlayers[iPlayerIndex].iHeroID;
            // int.MaxValue is returned as a "no hero" marker for an out-of-range index.
            return 0x7FFFFFFF;
        }

        public void SetHeroDead(int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            data.iHeroDeadTime = m_iGameTime;
            data.eHeroState = BeHeroState.InCD;
            data.kHeroSkill = null;
        }

        public BeUnit AddHero(int iPosX, int iPosY, int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data.eHeroState != BeHeroState.Ready)
            {
                return null;
            }
            if (data.iHeroTypeID <= 0)
            {
                return null;
            }
            int iType = m_kBaseMap.GetPlayerCamp(iPlayerIndex);
            BeUnit unit = m_kUnitMgr.CreateUnit(data.iHeroTypeID,
                                        iPosX, iPosY, iType, iPlayerIndex, data.iHeroLevel, 1);
            unit.SetUnitMoveTargetPos(m_kCamps[iType].iAttackX, m_kCamps[iType].iAttackY);
            if (iPlayerIndex == m_iMainPlayer) KIClientMain.AddGameAssist(10, data.iHeroTypeID, true);
            else KIClientMain.AddGameAssist(10, data.iHeroTypeID, false);
            data.iHeroCreateTime = m_iGameTime;
            data.iHeroID = unit.KAttr.iUnitID;
            data.eHeroState = BeHeroState.InBattle;
            // The skill object moves from the unit to the player data. This way it survives in
            // per-player updates and is dropped in SetHeroDead.
            data.kHeroSkill = unit.m_kUnitSkill as BeHeroSkill;
            unit.m_kUnitSkill = null;
            return unit;
        }

        bool m_bAddHeroOnStart = false;//可能是新手剧情原因增加英雄的标记
        int m_iAddHeroOnStartOffset = 0;
        public void AddHeroOnStart(int iOffset = 0)
        {
            m_bAddHeroOnStart = true;
            m_iAddHeroOnStartOffset = iOffset;
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                data.eHeroState = BeHeroState.Waiting;
            }
        }

        public void UpdateHeroOnStart()
        {
            if (m_iGameTime < iStartWaitTime) return;

            // The start spawn fires once after the opening wait, and the flag is cleared first.
            if (m_bAddHeroOnStart)
            {
                m_bAddHeroOnStart = false;
            }
            else
            {
                return;
            }

            int iOffset = m_iAddHeroOnStartOffset;
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                data.eHeroState = BeHeroState.Ready;

                int playerCamp = m_kBaseMap.GetPlayerCamp(i);

                if (playerCamp == 0)
                    AddHero(m_kCamps[playerCamp].iBornX - iOffset, m_kCamps[playerCamp].iBornY, i);
                else
                    AddHero(m_kCamps[playerCamp].iBornX + iOffset, m_kCamps[playerCamp].iBornY, i);

            }
        }

        // 得到最前排的兵
        public BeUnit GetForefrontUnit(int iCamp)
        {
            BeUnit unit = null;
            ForefrontUnit(ref unit, iCamp, true);

            if (unit == null)
            {
                // If a camp has no qualifying units, the front unit of the other camp is returned
                // instead.
                if ((iCamp & 1) == 0)
                {
                    ForefrontUnit(ref unit, 1, true);
                }
                else
                    ForefrontUnit(ref unit, 0, true);
            }
            return unit;
        }

        /// <summary>
        /// 得到玩家兵的数量
        /// </summary>
        public int GetSelfUnitNum()
        {
            if (AllUnitCount == 0)
                return 0;
            List<BeUnit> pkPlayerUnit = GetSameIndexUnit(MainPlayer);
            return pkPlayerUnit.Count;
        }

        /// <summary>
        /// 得到玩家最前排的兵，bContainHero 是否包含英雄
        /// </summary>
        public void ForefrontUnit(ref BeUnit kBeUnit, int iCamp, bool bContainHero = true)
        { 
            List<BeUnit> kBeUnits = GetSameCampUnit(iCamp);
            BeUnit kBe = null;
            for (int i = 0; i < kBeUnits.Count; i++)
            {
                kBe = kBeUnits[i];

                if (kBe.KAttr.ICamp != iCamp||  kBe.KAttr.uUnitRace ==  UnitRaceType.U_Building) continue;

                   
                    // Bosses are always skipped, and heroes only when bContainHero is false. The
                    // && binds tighter than ||.
                    if (!bContainHero && kBe.KAttr.uUnitRace == UnitRaceType.U_Hero
                        || kBe.KAttr.uUnitRace == UnitRaceType.U_Boss)
                        continue;

                        if (kBeUnit == null)
                        {
                            kBeUnit = kBe;
                        }
                        else
                        {
                            // "Front" means furthest toward the enemy: the largest X for camp 0
                            // and the smallest X for camp 1. Any other camp value keeps the first
                            // unit found.
                            if (iCamp == 0 && kBe.KAttr.iPosX > kBeUnit.KAttr.iPosX)
                                kBeUnit = kBe;
                            else if (iCamp == 1 && kBe.KAttr.iPosX < kBeUnit.KAttr.iPosX)
                                kBeUnit = kBe;
                        
                    }
                
            }
        }

        public List<BeUnit> GetSameCampUnit(int iCamp)
        {
            List<BeUnit> kBeUnits = new List<BeUnit>();
            FreeList pkAllUnitList = KLogicMain.GetAllUnitList();
            int iListCount = pkAllUnitList.Count;
            for (int i = 0; i < iListCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)pkAllUnitList[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }
                if (kBeUnit.KAttr.ICamp == iCamp && kBeUnit.KAttr.uUnitRace != UnitRaceType.U_Building) kBeUnits.Add(kBeUnit);
            }
            return kBeUnits;
        }


        public List<BeUnit> GetSameIndexUnit(int iPlayerIndex)
        {
            List<BeUnit> kBeUnits = new List<BeUnit>();
            FreeList pkAllUnitList = KLogicMain.GetAllUnitList();
            int iListCount = pkAllUnitList.Count;
            for (int i = 0; i < iListCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)pkAllUnitList[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }
                if (kBeUnit.KAttr.iPlayerIndex == iPlayerIndex && kBeUnit.KAttr.uUnitRace != UnitRaceType.U_Building) kBeUnits.Add(kBeUnit);
            }
            return kBeUnits;
        }
        
        public List<BeUnit> GetSameCampAllUnit(int iCamp)
        {
            List<BeUnit> kBeUnits = new List<BeUnit>();
            FreeList pkAllUnitList = KLogicMain.GetAllUnitList();
            int iListCount = pkAllUnitList.Count;
            for (int i = 0; i < iListCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)pkAllUnitList[i].v;
                if (kBeUnit == null)
                {
                    continue;
                }
                if (kBeUnit.KAttr.ICamp == iCamp) kBeUnits.Add(kBeUnit);
            }
            return kBeUnits;
        }



        public void UpdateHero(int iDelaTime)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.eHeroState == BeHeroState.InCD)
                {
                    // The hero respawns automatically once its death time plus cooldown has
                    // passed.
                    if (data.iHeroDeadTime + data.iHeroCDTime < m_iGameTime)
                    {
                        data.eHeroState = BeHeroState.Ready;

                        int iOffset = m_iAddHeroOnStartOffset;

                        int playerCamp = m_kBaseMap.GetPlayerCamp(i);

                        if (playerCamp == 0)
                            AddHero(m_kCamps[playerCamp].iBornX - iOffset, m_kCamps[playerCamp].iBornY, i);
                        else
                            AddHero(m_kCamps[playerCamp].iBornX + iOffset, m_kCamps[playerCamp].iBornY, i);
                    }
                }
            }
        }

        public bool RebornHero(int iPlayerIndex)
        {
            // Paid rebirth is blocked while the scripted start spawn is still pending.
            if (m_bAddHeroOnStart)
            {
                return false;
            }
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data.eHeroState != BeHeroState.InCD)
            {
                return false;
            }
            // The rebirth price is 5 gold per remaining second of hero cooldown, plus 50, plus 50
            // for each earlier rebirth. For example, with 4000 ms left and iRebornTimes 2 it costs
            // 4000*5/1000 + 50 + 50 = 120.
            int iMoney = (data.iHeroDeadTime + data.iHeroCDTime - m_iGameTime) * 5 / 1000 + 50 + (data.iRebornTimes - 1) * 50;
            if (data.iCurPlayerMoney < iMoney)
            {
                return false;
            }
            AddPlayerMoney(data, -iMoney);
            data.eHeroState = BeHeroState.Ready;
            // iRebornTimes starts at 1 in InitLogic, so the first paid rebirth adds no surcharge.
            data.iRebornTimes++;
            int iOffset = m_iAddHeroOnStartOffset;

            int playerCamp = m_kBaseMap.GetPlayerCamp(iPlayerIndex);

            if (playerCamp == (int)BeCampType.BCT_LEFT)
                AddHero(m_kCamps[playerCamp].iBornX - iOffset, m_kCamps[playerCamp].iBornY, iPlayerIndex);
            else
                AddHero(m_kCamps[playerCamp].iBornX + iOffset, m_kCamps[playerCamp].iBornY, iPlayerIndex);
            return true;
        }

        public bool UseHeroSkill(int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data.kHeroSkill == null)
            {
                return false;
            }
            int iCamp = GetPlayerCamp(iPlayerIndex);
            if (data.kHeroSkill.DoSomeThing(0, 0, 0, iCamp))
            {
                data.iHeroSkillTime = m_iGameTime;
                data.iHeroSkillUseTimes++;
                return true;
            }
            return false;
        }

        public void SetHeroCDTime()
        {
            m_kPlayers[m_iMainPlayer].iHeroCDTime = 6000;
        }

        public int GetHeroLevel(int iPlayerIndex)
        {
            return m_kPlayers[iPlayerIndex].iHeroLevel;
        }

        internal void SetHeroLevel(int iPlayerIndex, int iLevel)
        {
            m_kPlayers[iPlayerIndex].iHeroLevel = iLevel;
        }
        public void RobotAddUnit(int iIndex)
        {
            m_kPlayers[1].kCards[iIndex].iCreateUnitNum++;
        }
        #endregion

        //每一秒的升级金钱和经济系统的操作
        public void OnSeconds(int iDealTime)
        {
            iSecondCountTime += iDealTime;
            // Per-second income and auto-upgrades fire once per 1000 ms of game time. The
            // remainder is kept, so ticks do not drift.
            if (iSecondCountTime < 1000)
            {
                return;
            }
            iSecondCountTime -= 1000;

            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                KLogicMain.AddPlayerSecondMoney(i);

                BePlayerData data = m_kPlayers[i];
                GameFeatureBase.ApplyOnTrigger(i, data, BeBuffActTimeType.ActNow, UnitScienceType.AddMoneyOnSecond);
            }
            UpgradeMaxMoneyOnSecond();

            DelegateMethod.kDelegateSecondEvent();
            KIClientUIComponents.SetGold();
        }

        //更新魔法技能
        private void UpdateMagicSkill(int iDealTime)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.kMagicSkill == null)
                {
                    continue;
                }
                // An exhausted non-persistent magic stops updating. Magic updates are also frozen
                // during the final battle.
                if (data.iMagicSkillUsedCount >= data.iMagicSkillUseLimit && !data.kMagicSkill.IsMagicInPersistent())
                {
                    continue;
                }
                if (!m_bInFinalBattle)
                {
                    data.kMagicSkill.Update(iDealTime, i);
                }
            }
        }

        /// <summary>
        /// 更新回合数
        /// </summary>
        private void UpdateTurn()
        {
            // iFaBingTime is the game time of the next wave; each wave pushes it forward by
            // iTurnTime. Waves before iMaxTurn queue normal spawns. Reaching iMaxTurn triggers the
            // final battle if it is enabled. Turns after that only advance the counter.
            if (m_iGameTime > iFaBingTime)
            {
                DelegateMethod.kDelegateOnTurn(m_iCurTurn);
                iFaBingTime += iTurnTime;
                if (m_iCurTurn < iMaxTurn)
                {
                    TurnCreateUnit();
                }
                else if (m_iCurTurn == iMaxTurn)
                {
                    if (m_bFinalBattleOn)
                    {
                        TheLastWar();
                        m_bInFinalBattle = true;
                    }
                }
                m_iCurTurn++;
            }
        }

        /// <summary>
        /// 更新出兵时间累积
        /// </summary>
        private void UpdateCreateUnitCountTime(int iDealTime)
        {
            iCreateUnitCountTime += iDealTime;
            // Every step after 600 ms of accumulated time, one queued group per camp is spawned.
            // Any time over 600 is discarded rather than carried over.
            if (iCreateUnitCountTime > 600)
            {
                iCreateUnitCountTime = 0;
                CreateUnitByMoveSpeed();
            }
        }

        private void DoUpdateLogic(int iDealTime)
        {
            // Game time grows only by the fixed step, so all the timers below measure simulated
            // milliseconds, not wall time.
            m_iGameTime += iDealTime;

            // The order matters. The start heroes and the per-second economy run before units
            // update, and the turn check runs after skills, so a wave spawned this step is not
            // moved until the next one.
            UpdateHeroOnStart();

            KIPathFinder.UpdateLog();
            OnSeconds(iDealTime);
            KIClientMain.UpdateAI(iDealTime);
            UpdateHero(iDealTime);

            m_kUnitMgr.UpdateUnit(iDealTime);
            
            m_kEffectMgr.UpdateEffect(iDealTime);
            UpdateMagicSkill(iDealTime);
            UpdateSuperMagicSkill(iDealTime);
            UpdateHeroSkill(iDealTime);
            UpdateTurn();
            UpdateCreateUnitCountTime(iDealTime);
        }

        private void SetRelationBuffActive(Dictionary<int, List<int>> kRelationBuff, int iTypeID, int iBuffID)
        {
            List<int> kActiveBuffIDs = null;
            if (!kRelationBuff.TryGetValue(iTypeID, out kActiveBuffIDs))
            {
                kActiveBuffIDs = new List<int>();
                kRelationBuff.Add(iTypeID, kActiveBuffIDs);
            }
            kActiveBuffIDs.Add(iBuffID);
        }

        public void UpdateRelation()
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                Dictionary<int, List<int>> kRelationBuff = data.kRelationBuff;
                // Relation buffs are rebuilt from scratch. A relation turns on when any card's
                // original type is in it, and it then also buffs the hero.
                kRelationBuff.Clear();
                foreach (RelationData kRelation in data.kRelationData.Values)
                {
                    kRelation.bActive = false;
                    BeCard card = null;
                    for (int j = 0; j < data.kCards.Length; j++)
                    {
                        card = data.kCards[j];
                        // Cards are assumed filled from the front, so the first empty slot ends
                        // the scan.
                        if (card.iOrgUnitTypeID == 0)
                        {
                            break;
                        }
                        if (kRelation.kUnits.ContainsKey(card.iOrgUnitTypeID))
                        {
                            kRelation.bActive = true;
                            SetRelationBuffActive(kRelationBuff, card.iOrgUnitTypeID, kRelation.iBuffID);
                        }
                    }
                    if (kRelation.bActive)
                    {
                        SetRelationBuffActive(kRelationBuff, data.iHeroTypeID, kRelation.iBuffID);
                    }
                }
            }
        }

        public void UpdateLogic(int iDealTime)
        {
            if (BGameOver) return;  //  添加结束，不用再更新了。 

            // Scales the frame delta by m_iGameTimeScale percent, so 100 is normal speed: at 200 a
            // 16 ms frame counts as 32 ms. A scale of 0 freezes the simulation.
            iDealTime = iDealTime * m_iGameTimeScale / 100;

            // The logic always advances in fixed 33 ms steps. Leftover time carries over to the
            // next call, and at most one step runs per call, so a delta of 70 runs one step and
            // keeps 37.
            m_iCurCountTime += iDealTime;
            if (m_iCurCountTime < BeDefine.LOGIC_FRAMEINTERVAL)
            {
                return;
            }
            m_iCurCountTime -= BeDefine.LOGIC_FRAMEINTERVAL;

            DoUpdateLogic(BeDefine.LOGIC_FRAMEINTERVAL);
        }

        private void UpdateUnit(int iDealTime)
        {
        }

        public void GameBegin()
        {
            m_eGameState = BeGameState.Running;
            m_bInFinalBattle = false;

            m_kBaseMap.SetBarrierID(m_uBarrierID);

            m_kBaseMap.InitMap();
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                if (m_kPlayers[i].kEconomicInfo.iMaxMoney > 0)
                {
                    KIClientMain.SetGoldObj(false);
                    // Only capped economies start at level 1 here, taking income and the next
                    // upgrade price from that table row. Uncapped players keep whatever income
                    // they already had.
                    m_kPlayers[i].kEconomicInfo.iEconomicIndex = 1;
                    Economic economicData = StaticData.KEconomicInfo.Get(m_kPlayers[i].kEconomicInfo.iEconomicIndex);
                    if (economicData != null)
                    {
                        m_kPlayers[i].iSecondMoney = economicData.iGoldUp;
                        m_kPlayers[i].kEconomicInfo.iUpgradeNeedMoney = economicData.iLevelGold;
                    }

                    if(economicData != null && m_kPlayers[i].kEconomicInfo.bAutoUpgradeMoney)
                    {
                        // The timer is set only when the level-1 row exists.
                        m_kPlayers[i].kEconomicInfo.iAutoUpgradeSeconds = economicData.iLevelTime*1000;
                    }
                }
                AddPlayerMoney(i, iBaseMoney);
                m_kPlayers[i].bMagicEnable = true;
                if (m_kPlayers[i].eHeroState != BeHeroState.InBattle)
                    m_kPlayers[i].eHeroState = BeHeroState.Ready;
                // The death time is set to now, so a hero in cooldown becomes Ready after its full
                // entry cooldown measured from game start.
                m_kPlayers[i].iHeroDeadTime = m_iGameTime;
            }
            DelegateMethod.kDelegateGameBegin();
            KIClientUIComponents.SetGold();
        }

        private void SetMagicTypeID(int iValue, int iLevel, int iPlayerIndex)
        {
            if (!(iValue > 0))
            {
                return;
            }
            else
            {
                BePlayerData data = m_kPlayers[iPlayerIndex];
                data.iMagicTypeID = iValue;
                data.iMagicSkillTypeID = StaticData.KMagicalTableInfo.Get((uint)data.iMagicTypeID, iLevel).iMagicskill;
                data.iMagicSkillUseLimit = StaticData.KMagicalTableInfo.Get((uint)data.iMagicTypeID, iLevel).iMagicLimit;

                string sSkillClassName;
                sSkillClassName = StaticData.KSkillTableInfo.Get(data.iMagicSkillTypeID).sSkillClass;

                Type kSkillClassType = System.Type.GetType(sSkillClassName);

                if (kSkillClassType == null)
                {
                    Log.Error("InitLogic: NO SkillClass->" + sSkillClassName);
                }
                else
                {
                    data.kMagicSkill = (BeSkill)Activator.CreateInstance(kSkillClassType);
                    data.kMagicSkill.SetRes(StaticData.KSkillTableInfo.Get(data.iMagicSkillTypeID));
                    data.kMagicSkill.SetBaseUnit(null);
                }
            }
        }

        public void SetMagicSkillLimitNum(int iPlayerIndex, int iNum)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            data.iMagicSkillUseLimit = iNum;
        }

        private void SetHeroTypeID( int iValue, int iPlayerIndex)
        {
            if (!(iValue > 0))
            {
                return;
            }
            else m_kPlayers[iPlayerIndex].iHeroTypeID = iValue;
        }

        public void UseMagic(int iPosX, int iPosY, long iHitUnitID, int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data.kMagicSkill != null)
            {
                int iCamp = GetPlayerCamp(iPlayerIndex);
                // A persistent magic can still be cast beyond its use limit. Usage is counted only
                // when the cast succeeds, but the event is raised on every attempt.
                if (data.iMagicSkillUsedCount < data.iMagicSkillUseLimit
                    || data.kMagicSkill.IsMagicInPersistent())
                {
                    if (data.kMagicSkill.DoSomeThing(iPosX, iPosY, iHitUnitID, iCamp))
                    {
                        data.iMagicSkillUsedCount++;
                    }
                }

                DelegateMethod.kDelegateOnPlayerUseMagic(iPlayerIndex, data.iMagicSkillTypeID);
            }
        }

        /// <summary>
        /// 得到科技ID等级
        /// </summary>
        public static int GetFeatureLv(int iFeatureIdx)
        {
            if (iFeatureIdx < 1) return -1;
            // A feature index packs two branch indices, one in the high 16 bits and one in the low
            // 16 bits. The level is the larger of the two decoded levels.
            int iLv = (iFeatureIdx >> 16) & 0xFFFF;
            int iRv = (iFeatureIdx) & 0xFFFF;
            return Math.Max(FeatureIdxToLv(iLv), FeatureIdxToLv(iRv));
        }

        static int FeatureIdxToLv(int iFeatureIdx)
        {
            if (iFeatureIdx > 0)
            {
                if (iFeatureIdx < 10)
                {
                    // Single-digit indices form a linear chain, and index n is level n-1.
                    return iFeatureIdx - 1;
                }
                else
                {
                    // Two-digit indices decode as tens digit plus (index mod 5). For example, 12
                    // gives 1+2 = 3 and 17 gives 1+2 = 3, so left and right branch entries at the
                    // same depth share a level.
                    iFeatureIdx = (iFeatureIdx % 5) + (iFeatureIdx / 10);
                    return iFeatureIdx;
                }
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// 找到前一个科技ID
        /// </summary>
        public static int GetPrevFeatureIdx(int iFeatureIdx)
        {
            int iRetIdx = 0;

            // Single digits chain to n-1, with 1 having previous 0, meaning a root. Indices
            // divisible by 5 (10, 15, 20...) head a branch and link back to index/10. Any other
            // index links to the one just before it.
            if (iFeatureIdx < 10)
            {
                iRetIdx = iFeatureIdx - 1;
            }
            else if (iFeatureIdx % 5 == 0)
            {
                iRetIdx = iFeatureIdx / 10;
            }
            else if (iFeatureIdx % 5 != 0)
            {
                iRetIdx = iFeatureIdx - 1;
            }

            return iRetIdx;
        }


        internal void DoChooseScience(int iScienceIdx, int iFeatureIdx, int iPlayerIndex, bool bIgnorePoint = false)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            Dictionary<int, FeatureData> kFeatureMap = data.kAllFeatureData[iScienceIdx];
            if (!kFeatureMap.ContainsKey(iFeatureIdx))
            {
                return;
            }
            FeatureData kFeatureData = kFeatureMap[iFeatureIdx];
            if (!kFeatureData.bLearned || kFeatureData.bSelected || !kFeatureData.bCanSelect)
            {
                return;
            }
            // The last column holds the special sciences. Buying one charges its iGold and applies
            // the science. Other columns upgrade the card's unit type to the feature's ID, which
            // is limited by the card's rank maximum.
            if (iScienceIdx == data.kUnitScienceForChoose.Count - 1)
            {
                int iUnitScienceID = kFeatureData.uScienceID;
                UnitScience kUnitSciet = StaticData.KUnitScience.Get(iUnitScienceID);
                if (kUnitSciet == null)
                {
                    return;
                }
                if (!bIgnorePoint)
                {
                    if (data.iCurPlayerMoney < kUnitSciet.iGold)
                    {
                        return;
                    }
                    AddPlayerMoney(data, -kUnitSciet.iGold);
                }
                data.iUnitScienceChosenCount++;
                data.kUnitScienceChosen[iUnitScienceID] = iUnitScienceID;
                OnUnitScienceFirstApply(iPlayerIndex, iUnitScienceID);
            }
            else
            {
                if (iFeatureIdx > data.kCards[iScienceIdx].iCurMaxFeatureIdx)
                {
                    return;
                }
                int iCardUnitTypeID = data.kCards[iScienceIdx].iOrgUnitTypeID;

                UnitFeature kUnitF = StaticData.KUnitFeatureTableInfo.Get(iCardUnitTypeID, iFeatureIdx, 1);
                if (kUnitF == null)
                {
                    return;
                }

                if (!bIgnorePoint)
                {
                    if (data.iCurPlayerMoney < kUnitF.iGold)
                    {
                        return;
                    }
                    AddPlayerMoney(data, -kUnitF.iGold);
                }
                data.iUnitScienceChosenCount++;
                m_kUnitMgr.UpgradeUnit(iPlayerIndex, data.kCards[iScienceIdx].iUnitTypeID, kUnitF.uFeatureID);
                // The card now spawns the upgraded type, while iOrgUnitTypeID keeps the original
                // for feature and relation lookups.
                data.kCards[iScienceIdx].iUnitTypeID = kUnitF.uFeatureID;
            }
            KIClientUIComponents.SetGold();
            kFeatureData.bSelected = true;
            RefreshScienceCanSelect(data);
        }

        public void OnChooseUnitScience(int iPlayerIndex, int uScienceIdx)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            // Choosing is ignored entirely while the player has no gold, even for features whose
            // price could be zero.
            if (!(data.iCurPlayerMoney > 0))
            {
                return;
            }
            // The argument packs the column in the high 16 bits and the feature index in the low
            // 16 bits.
            int iScienceIdx = uScienceIdx >> 16;
            int iFeatureIdx = uScienceIdx & 0xFFFF;
            DoChooseScience(iScienceIdx, iFeatureIdx, iPlayerIndex);
        }

        public void SetNewGuideState(bool bl)
        {
            m_bInNewGuide = bl;
        }

        public void OnSetTimeScale(int iPlayerIndex, int iTimeScale)
        {
            m_iGameTimeScale = iTimeScale;
        }

        public void OnUnitScienceFirstApply(int iPlayerIndex, int uScienceID)
        {
            GameFeatureBase.ApplyScience(iPlayerIndex, uScienceID, BeBuffActTimeType.ActNow, UnitScienceType.Normal);
        }

        public void OnUnitScienceApplyUnitCreate(BeUnit kUnit)
        {
            int iPlayerIndex = kUnit.KAttr.iPlayerIndex;
            if (iPlayerIndex < 0 || iPlayerIndex >= m_kPlayers.Count)
            {
                return;
            }
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data == null)
            {
                return;
            }
            long lUnitID = kUnit.ActGetUnitID();
            GameFeatureBase.ApplyOnTrigger(iPlayerIndex, m_kPlayers[iPlayerIndex], BeBuffActTimeType.UnitCreate, UnitScienceType.AddBuff, lUnitID);
        }

        private void TheLastWar()
        {
            // 计算最后派兵队列
            m_kBaseMap.OnPreTheLastWar();
            // Before the final battle, units and effects are cleared. All cards' purchase totals
            // from every player in each camp are then queued, and every player's hero is put back
            // at a random offset of up to ±100 around the camp's spawn point.
            m_kUnitMgr.LastWarClearUnit();
            m_kEffectMgr.ClearAllEffect();
            m_iCurTurnIndex = 0;
            BeCampData campData = null;
            for (int i = 0; i < m_kCamps.Count; i++)
            {
                campData = m_kCamps[i];
                campData.kSortUnitTypeIDList.Clear();
                BePlayerData player = null;
                for (int playerIndex = 0; playerIndex < campData.kPlayers.Count; playerIndex++)
                {
                    player = campData.kPlayers[playerIndex];
                    for (int j = 0; j < BeDefine.MAX_CARD_NUM; j++)
                    {
                        if (player.kCards[j].iCreateUnitNum <= 0)
                        {
                            continue;
                        }
                        int iCurUnitNum = player.kCards[j].iCreateUnitNum;
                        do
                        {
                            CreateUnitData data = new CreateUnitData();
                            int iUnitTypeID = player.kCards[j].iUnitTypeID;
                            data.iIndex = j;
                            data.iMoveSpeed = StaticData.KUnitTableInfo.Get(iUnitTypeID).iSpawnPriority;
                            data.iPlayerIndex = m_kPlayers.IndexOf(player);
                            data.iUnitTypeID = iUnitTypeID;
                            data.iCollision = StaticData.KUnitTableInfo.Get(iUnitTypeID).iCollision;

                            // The group size depends on the unit's collision radius through
                            // GetColummMaxNum. A card with 20 units of collision below 160
                            // therefore becomes groups of 9, 9 and 2.
                            MAX_UNIT_PER_QUEUE = GetColummMaxNum(data.iCollision);

                            data.iUnitNum = iCurUnitNum > MAX_UNIT_PER_QUEUE ? MAX_UNIT_PER_QUEUE : iCurUnitNum;
                            iCurUnitNum -= MAX_UNIT_PER_QUEUE;
                            campData.kSortUnitTypeIDList.Add(data);
                        } while (iCurUnitNum > 0);
                    }
                }
                // The final-battle queue is sorted by iSpawnPriority, highest first. Normal turns
                // instead sort by move speed through CreateUnitData.CompareTo, fastest first.
                campData.kSortUnitTypeIDList.Sort(delegate(CreateUnitData s1, CreateUnitData s2)
                {
                    return s2.iMoveSpeed.CompareTo(s1.iMoveSpeed);
                });
            }

            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                int _playerCamp = m_kBaseMap.GetPlayerCamp(i);

                    // The hero is forced to Ready so AddHero will accept it even if it was in
                    // cooldown.
                    m_kPlayers[i].eHeroState = BeHeroState.Ready;
                    int iOffset = m_kRand.RandInt(-100, 100);
                    int iOffsetY = m_kRand.RandInt(-100, 100);
                    AddHero(m_kCamps[_playerCamp].iBornX + iOffset, m_kCamps[_playerCamp].iBornY + iOffsetY, i);
            }
        }

        public FreeList GetAllUnitList()
        {
            return m_kUnitMgr.GetAllUnitList();
        }

        public int AllUnitCount
        {
            get { return m_AllUnitCount; }
            set
            {
                m_AllUnitCount = value;
                // Clamped so that decrements never leave a negative count.
                m_AllUnitCount = Math.Max(0, m_AllUnitCount);
            }
        }

        //设置战场的两方出生点
        public void SetSoliderPos(int iLeftX, int iLeftY, int iRightX, int iRightY, bool bSetAttackPos = true)
        {
            m_kCamps[(int)BeCampType.BCT_LEFT].iBornX = iLeftX;
            m_kCamps[(int)BeCampType.BCT_LEFT].iBornY = iLeftY;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iBornX = iRightX;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iBornY = iRightY;

            if (bSetAttackPos)
                SetSoliderAttackPos(m_kBaseMap.iLeftBasePosX, m_kBaseMap.iLeftBasePosZ, m_kBaseMap.iRightBaseX, m_kBaseMap.iRightBaseZ);
            else
            {
                m_kCamps[(int)BeCampType.BCT_LEFT].iAttackX = iRightX;
                m_kCamps[(int)BeCampType.BCT_LEFT].iAttackY = iRightY;
                m_kCamps[(int)BeCampType.BCT_RIGHT].iAttackX = iLeftX;
                m_kCamps[(int)BeCampType.BCT_RIGHT].iAttackY = iLeftY;
            }
        }

        public void SetSoliderBornPos(int iLeftX, int iLeftY, int iRightX, int iRightY)
        {
            m_kCamps[(int)BeCampType.BCT_LEFT].iBornX = iLeftX;
            m_kCamps[(int)BeCampType.BCT_LEFT].iBornY = iLeftY;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iBornX = iRightX;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iBornY = iRightY;
        }


        //设置战场的两方的攻击点
        public void SetSoliderAttackPos(int iLeftX, int iLeftY, int iRightX, int iRightY)
        {
            m_kCamps[(int)BeCampType.BCT_LEFT].iAttackX = iRightX;
            m_kCamps[(int)BeCampType.BCT_LEFT].iAttackY = iRightY;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iAttackX = iLeftX;
            m_kCamps[(int)BeCampType.BCT_RIGHT].iAttackY = iLeftY;
        }

        public void GetSoliderBornPos(BeCampType eCamp, ref int iBornX, ref int iBornY)
        {
            iBornX = m_kCamps[(int)eCamp].iBornX;
            iBornY = m_kCamps[(int)eCamp].iBornY;
        }

        public void GetSoliderAttackPos(BeCampType eCamp, ref int iAttackX, ref int iAttackY)
        {
            iAttackX = m_kCamps[(int)eCamp].iAttackX;
            iAttackY = m_kCamps[(int)eCamp].iAttackY;
        }

        /// 最后一波兵的出兵方式---权重移动速度
        private void CreateUnitByMoveSpeed()
        {
            for (int i = 0; i < m_kCamps.Count; i++)
            {
                BeCampData campData = m_kCamps[i];
                // m_iCurTurnIndex is shared by both camps. A camp with a shorter queue just stops
                // spawning while the other keeps going.
                if (m_iCurTurnIndex >= campData.kSortUnitTypeIDList.Count)
                {
                    continue;
                }

                CreateUnitData sortData = campData.kSortUnitTypeIDList[m_iCurTurnIndex];
                int iBornX = campData.iBornX;
                int iBornY = campData.iBornY;

                for (int j = 0; j < sortData.iUnitNum; j++)
                {
                    if (j % 2 == 0)
                    {
                        // iBornY accumulates across iterations instead of resetting from the base,
                        // so the offsets add up. With spacing 100, j=0..3 gives Y offsets 0, -100,
                        // +100, -200.
                        iBornY = j % sortData.iUnitNum * GetColumnDis(sortData.iCollision) + iBornY;
                    }
                    else
                    {
                        iBornY = -j % sortData.iUnitNum * GetColumnDis(sortData.iCollision) + iBornY;
                    }

                    BeUnit unit = m_kUnitMgr.CreateUnit(sortData.iUnitTypeID,
                        iBornX, iBornY, i, sortData.iPlayerIndex, m_kPlayers[sortData.iPlayerIndex].kCards[sortData.iIndex].iCardLevel, m_kPlayers[sortData.iPlayerIndex].kCards[sortData.iIndex].iRank);
                    unit.SetUnitMoveTargetPos(campData.iAttackX, campData.iAttackY);
                    unit.SetUnitRoadPoint(campData.kPlayerRoadPoint);

                    int iDirX = campData.iAttackX - unit.KAttr.iPosX;
                    int iDirZ = campData.iAttackY - unit.KAttr.iPosY;
                    unit.KAttr.fFace = Math.Atan2(iDirZ, iDirX);
                    KIPathFinder.SetUnitFace(unit.KAttr.iIdx, unit.KAttr.pkAgent, unit.KAttr.fFace);
                }
            }

            m_iCurTurnIndex++;
        }

        /// 刷兵
        private void TurnCreateUnit()
        {
            m_iCurTurnIndex = 0;
            BeCampData campData = null;
            for (int i = 0; i < m_kCamps.Count; i++)
            {
                campData = m_kCamps[i];
                campData.kSortUnitTypeIDList.Clear();
                // A paused camp still has its queue cleared, so it spawns nothing this turn.
                if (campData.bPauseAttack == true)
                {
                    continue;
                }
              
                for (int j = 0; j < BeDefine.MAX_CARD_NUM; j++)
                {
                    // Only the camp's current-turn player's cards are read. Other players in the
                    // same camp do not spawn in normal turns.
                    if (campData.kCurTurnPlayer.kCards[j].iCreateUnitNum <= 0)
                    {
                        continue;
                    }

                        int iCurUnitNum = campData.kCurTurnPlayer.kCards[j].iCreateUnitNum;//计算单位数量
                        do
                        {
                            CreateUnitData data = new CreateUnitData();
                            int iUnitTypeID = campData.kCurTurnPlayer.kCards[j].iUnitTypeID;
                            data.iIndex = j;
                            data.iMoveSpeed = StaticData.KUnitTableInfo.Get(iUnitTypeID).iMoveSpeed;
                            data.iPlayerIndex = campData.iCurTurnPlayerIndex;
                            data.iUnitTypeID = iUnitTypeID;
                            data.iCollision = StaticData.KUnitTableInfo.Get(iUnitTypeID).iCollision;
                            MAX_UNIT_PER_QUEUE = GetColummMaxNum(data.iCollision);
                            data.iUnitNum = iCurUnitNum > MAX_UNIT_PER_QUEUE ? MAX_UNIT_PER_QUEUE : iCurUnitNum;
                            iCurUnitNum -= MAX_UNIT_PER_QUEUE;
                            campData.kSortUnitTypeIDList.Add(data);
                        } while (iCurUnitNum > 0);
                }

                // This uses CreateUnitData.CompareTo, which puts higher iMoveSpeed first.
                campData.kSortUnitTypeIDList.Sort();
            }
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        /// <param name="iWinCamp">获胜方的阵营ID</param>
        /// <param name="iGameEndDelay">游戏的结束时间</param>
        public void GameOver(int iWinCamp, int iGameEndDelay = 0, bool bNoGameAward = false)
        {
            m_eGameState = BeGameState.GameOver;
            DelegateMethod.kDelegateGameEnd();
            Log.Debug("BeMain.KLogicMain.GameOver");
            KIPathFinder.StopAllUnit();
            KIClientMain.ClientGameOver(iWinCamp, iGameEndDelay,bNoGameAward);//通知客户端
            // The turn counter is pushed far past any real turn count so wave logic sees every
            // turn as used up.
            m_iCurTurn = 1500;
        }

        #region 钱处理

        public int GetPlayerMoney(int iPlayerIndex)
        {
            if (iPlayerIndex < 0)
            {
                return 0;
            }
            return m_kPlayers[iPlayerIndex].iCurPlayerMoney;
        }

        public void AddPlayerMoney(int iPlayerIndex, int iMoney, bool bSetGold = true)
        {
            if (iPlayerIndex >=0)
            {
                // Money is capped at iMaxMoney only when the cap is positive; 0 or less means no
                // cap. When over the cap, the gain is trimmed to exactly fill it. Negative amounts
                // pass through unless the player already sits above the cap.
                if(m_kPlayers[iPlayerIndex].kEconomicInfo.iMaxMoney > 0 
                    && m_kPlayers[iPlayerIndex].kEconomicInfo.iMaxMoney < m_kPlayers[iPlayerIndex].iCurPlayerMoney + iMoney)
                {
                    iMoney = m_kPlayers[iPlayerIndex].kEconomicInfo.iMaxMoney - m_kPlayers[iPlayerIndex].iCurPlayerMoney;
                }
                m_kPlayers[iPlayerIndex].iCurPlayerMoney += iMoney;
            }
            if(bSetGold)
            {
                KIClientUIComponents.SetGold();
            }
        }

        public void AddPlayerMoney(BePlayerData kPlayer, int iMoney, bool bSetGold = true)
        {
            if (kPlayer != null)
            {
                if(kPlayer.kEconomicInfo.iMaxMoney > 0 
                    && kPlayer.kEconomicInfo.iMaxMoney < kPlayer.iCurPlayerMoney + iMoney)
                {
                    // If the player is already above a lowered cap, this makes iMoney negative and
                    // pulls the balance down to the cap.
                    iMoney = kPlayer.kEconomicInfo.iMaxMoney - kPlayer.iCurPlayerMoney;
                }
                kPlayer.iCurPlayerMoney += iMoney;
            }
            if(bSetGold)
            {
                KIClientUIComponents.SetGold();
            }
        }

        public void AddPlayerSecondMoney(int iPlayerIndex)
        {
            if (iPlayerIndex >= 0 && m_kPlayers[iPlayerIndex].iSecondMoney > 0)
            {
                AddPlayerMoney(iPlayerIndex, m_kPlayers[iPlayerIndex].iSecondMoney, false);
            }
        }

        public bool SubFreeCreateTime(int iPlayerIndex)
        {
            // The counter is decremented first, so this returns true only while uses remain after
            // this one.
            m_kPlayers[iPlayerIndex].iFreeTime--;
            if (m_kPlayers[iPlayerIndex].iFreeTime <= 0)
                return false;
            return true;
        }

        public void SetFreeCreateTime(int iPlayerIndex, int iTimes)
        {
            m_kPlayers[iPlayerIndex].iFreeTime = iTimes;
        }

        public void SetCardPrice(int iPlayerIndex, int iValue)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            // iValue is a discount percentage on the table price, using integer division. For
            // example, 150 at 30% gives 105.
            int iPrice = 0;
            for (int i = 0; i < data.kCards.Length; i++)
            {
                int iUnitID = data.kCards[i].iUnitTypeID;
                Unit kUnit = StaticData.KUnitTableInfo.Get(iUnitID);
                if (kUnit != null)
                {
                    iPrice = kUnit.iNeedMoney * (100 - iValue) / 100;
                    data.kCards[i].iNeedMoney = iPrice;
                }
            }
        }

        public void ResetCardPrice(int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            for (int i = 0; i < data.kCards.Length; i++)
            {
                int iUnitID = data.kCards[i].iUnitTypeID;
                Unit kUnit = StaticData.KUnitTableInfo.Get(iUnitID);
                if (kUnit != null)
                {
                    data.kCards[i].iNeedMoney = kUnit.iNeedMoney;
                }
            }
        }

        public void AddCampMoney(int iCamp, int iMoney)
        {
            if (iCamp < 0 || iCamp >= m_kCamps.Count)
            {
                return;
            }
            foreach (BePlayerData player in m_kCamps[iCamp].kPlayers)
            {
                AddPlayerMoney(player, iMoney);
            }
            KIClientUIComponents.SetGold();
        }
        #endregion

        #region 脚本提供方法,方法名中的Act代表脚本提供的方法

        public void ActSetGameWin(int iGameEndDelay = 0)
        {
            // The win and fail helpers pass camp 0 or 1 as the winner, and a draw passes -1.
            GameOver(0, iGameEndDelay);
        }

        public void ActSetGameFail(int iGameEndDelay = 0)
        {
            GameOver(1, iGameEndDelay);
        }

        public void ActSetGameDraw(int iGameEndDelay = 0)
        {
            GameOver(-1, iGameEndDelay);
        }

        public void ActSetStarActive(int iIndex, int iNum = -1, int iMaxNum = -1)
        {
            KIClientMain.SetPlayerGetStar( iIndex, iNum, iMaxNum );
        }

        /// <returns>使用为BeUnit类型</returns>
        public BeUnit ActCreateUnit(int iUnitTypeID, int iPosX, int iPosZ, double fFace, int iCamp, int iLevel = 1,
            int iPlayerIndex = -1, int iRank = 1)
        {
            BeUnit unit = m_kUnitMgr.CreateUnit(iUnitTypeID, iPosX, iPosZ, iCamp, iPlayerIndex, iLevel, iRank);
            unit.KAttr.fFace = fFace;
            KIPathFinder.SetUnitFace(unit.KAttr.iIdx, unit.KAttr.pkAgent, unit.KAttr.fFace);
            return unit;
        }

        public BeUnit ActCreateUnit(string sUnitTypeID, int iPosX, int iPosZ, double fFace, int iCamp, int iLevel = 1,
            int iPlayerIndex = -1,int iRank = 1 )
        {
            if (sUnitTypeID != "")
            {
                try
                {
                    int iUnitTypeID = BeSupport.IDStrToInt(sUnitTypeID);
                    return ActCreateUnit(iUnitTypeID, iPosX, iPosZ, fFace, iCamp, iLevel, iPlayerIndex, iRank);
                }
                catch (Exception exception)
                {
                    Log.Error(exception.Message);
                }
            }
            else
            {
                Log.Error("ActCreateUnit: sUnitTypeID is empty!");
            }

            return null;
        }

        /// <summary>
        /// 由脚本提供的函数，用来删除指定ID的单位
        /// </summary>
        public void ActDelUnit(long iUnitID)
        {
            BeUnit kUnit = m_kUnitMgr.GetUnitByID(iUnitID);
            if (kUnit != null)
            {
                kUnit.SetDead(false);
            }
        }

        public BeUnit ActGetUnitByID(long iUnitID)
        {
            return m_kUnitMgr.GetUnitByID(iUnitID);
        }
        public BeUnit ActGetUnitByIdx(int iIdx)
        {
            return m_kUnitMgr.ActGetUnitByIdx(iIdx);
        }

        public void ActSetInitMoney(int iMoney)
        {
            iBaseMoney = iMoney;
        }
        public void ActSetMaxPopulation(int iValue)
        {
            iMaxPopulation = iValue;
        }

        public BeCampData GetBeCampData(int iCamp)
        {
            // Only the upper bound is checked here; a negative camp index throws.
            if (m_kCamps.Count <= iCamp) return null;
            return m_kCamps[iCamp];
        }

        public void ActSetStartWaitTime(int iValue)
        {
            // Script values are seconds, stored as milliseconds. Setting the start wait also moves
            // the first wave time.
            iFaBingTime = iValue * 1000;
            iStartWaitTime = iValue * 1000;
        }

        public void ActSetTurnTime(int iValue)
        {
            iTurnTime = iValue * 1000;
        }

        public void ActSetMaxTurn(int iValue)
        {
           iMaxTurn = iValue;            
        }

        public void ActAddUnitAttach(long iID, string kAttachTo, string kAttachModle, int iRemoveTime, bool bOnly = false)
        {
            // A literal two-quote string from scripts means "no attachment".
            if (kAttachTo == "\"\"" || kAttachModle == "\"\"")
            {
                return;
            }
            BeUnit unit = ActGetUnitByID(iID);
            if (unit != null)
            {
                KLogicMain.KEffectMgr.AddHangingEffect(unit, kAttachModle, kAttachTo, iRemoveTime);
            }
        }
        public void ActAddUnitAttach(BeUnit kBeUnit, string kAttachTo, string kAttachModle, int iRemoveTime, bool bOnly = false)
        {
            if (kAttachTo == "\"\"" || kAttachModle == "\"\"" 
                || kBeUnit == null || bOnly && m_kEffectMgr.bExistEffect(kBeUnit, kAttachModle))
            {
                return;
            }
            KLogicMain.KEffectMgr.AddHangingEffect(kBeUnit, kAttachModle, kAttachTo, iRemoveTime);
        }

        public void ActAddUnitAttach(BeUnit kBeUnit, string kAttachTo, string kAttachModle, int iRemoveTime, int iCount)
        {
            if (kAttachTo == "\"\"" || kAttachModle == "\"\"" 
                || kBeUnit == null || m_kEffectMgr.ExistEffectNum(kAttachModle)>= iCount )
            {
                return;
            }
            KLogicMain.KEffectMgr.AddHangingEffect(kBeUnit, kAttachModle, kAttachTo, iRemoveTime);
        }

        public void ActSetFinalBattleOn(bool bValue)
        {
            m_bFinalBattleOn = bValue;
        }

        public bool ActGetFinalBattleOn()
        {
            return m_bFinalBattleOn;
        }

        public void ActOnSurrender(bool bNoGameAward = false)
        {
            m_kUnitMgr.ClearAllUnit();
            m_kEffectMgr.ClearAllEffect();
            KIClientMain.OnGameSurrender();
            Log.Debug("BeMain.KIClientMain.GameOver");
            // Surrender awards the win to the camp opposite the main player.
            KLogicMain.GameOver(GetPlayerCamp(m_iMainPlayer) == 0 ? 1 : 0, 0, bNoGameAward);
        }

        public int ActGetRandNum(int iMin, int iMax)
        {
            return m_kRand.RandInt(iMin, iMax);
        }

        public void ActSetPlayerRoadPoint(List<BePoint> kList, int iCamp = 0)
        {
            m_kCamps[iCamp].kPlayerRoadPoint = kList;
        }

        public void ActClearPlayerRoadPoint(int iCamp = 0)
        {
            m_kCamps[iCamp].kPlayerRoadPoint = null;

        }


        internal void ActSetMagicTypeID(int iValue, int ilevel, int iPlayerIndex)
        {
            SetMagicTypeID(iValue, ilevel, iPlayerIndex);
        }

        internal void ActSetHeroUnit(int iValue, int iPlayerIndex)
        {
            SetHeroTypeID(iValue, iPlayerIndex);
        }

        internal void ActSetAwardGold(int iValue, int iPlayerIndex)
        {
            m_kPlayers[iPlayerIndex].iAwardGold = iValue;
        }

        #endregion

        #region 脚本中调用方法，方法前面带Get，如GetPlayerCamp

        internal int ActGetUnitIDByIndex(int iPlayerIndex, int iCardIndex)
        {
            return m_kPlayers[iPlayerIndex].kCards[iCardIndex].iUnitTypeID;
        }

        internal int ActGetUnitLevelByIndex( int iPlayerIndex, int iCardIndex )
        {
            return m_kPlayers[iPlayerIndex].kCards[iCardIndex].iCardLevel;
        }

        internal void ActSetPauseCampArmy(int iCamp, bool bPause)
        {
            m_kCamps[iCamp].bPauseAttack = bPause;
        }

        public BePlayerData GetPlayerData(int iPlayerIndex)
        {
            if (m_kPlayers != null && iPlayerIndex >= 0 && iPlayerIndex < m_kPlayers.Count)
            {
                return m_kPlayers[iPlayerIndex];
            }
            return null;
        }

        public void SetRightCardToUnit(int iUnit1, int iUnit2, int iUnit3, int iUnit4, int iUnit5, int iUnit6, int iUnit7, int iUnit8)
        {
            int iPlayerIndex = 1;

            BeCard[] kCard = m_kPlayers[iPlayerIndex].kCards;
            kCard[0].iUnitTypeID = iUnit1;
            kCard[1].iUnitTypeID = iUnit2;
            kCard[2].iUnitTypeID = iUnit3;
            kCard[3].iUnitTypeID = iUnit4;
            kCard[4].iUnitTypeID = iUnit5;
            kCard[5].iUnitTypeID = iUnit6;
            kCard[6].iUnitTypeID = iUnit7;
            kCard[7].iUnitTypeID = iUnit8;

            for (int i = 0; i < kCard.Length; i++)
            {
                kCard[i].iOrgUnitTypeID = kCard[i].iUnitTypeID;

                Unit kUnitTable = StaticData.KUnitTableInfo.Get(kCard[i].iUnitTypeID);
                if (kUnitTable != null)
                {
                    kCard[i].iNeedMoney = kUnitTable.iNeedMoney;
                }
                InitCardFeatureRef(iPlayerIndex, kCard[i].iOrgUnitTypeID);
            }
        }

        public void SetRightCardToUnit(int iIndex, int iCardId, int iLevel = 1)
        {
            int iPlayerIndex = 1;

            BeCard[] kCard = m_kPlayers[iPlayerIndex].kCards;
            kCard[iIndex].iUnitTypeID = iCardId;
            kCard[iIndex].iCardLevel = iLevel;

            kCard[iIndex].iOrgUnitTypeID = kCard[iIndex].iUnitTypeID;

            Unit kUnitTable = StaticData.KUnitTableInfo.Get(kCard[iIndex].iUnitTypeID);
            if (kUnitTable != null)
            {
                kCard[iIndex].iNeedMoney = kUnitTable.iNeedMoney;
            }
            InitCardFeatureRef(iPlayerIndex, iCardId);
        }

        public void SetRightCardNum(int[] iCount)
        {
            int iPlayerIndex = 1;

            BeCard[] kCard = m_kPlayers[iPlayerIndex].kCards;
            for (int i = 0; i < iCount.Length; i++)
            {
                if (kCard[i] != null)
                {
                    kCard[i].iCreateUnitNum = iCount[i];
                }
            }
        }

        public void SetLeftCardNum(int[] iCount)
        {
            int iPlayerIndex = 0;

            BeCard[] kCard = m_kPlayers[iPlayerIndex].kCards;
            for (int i = 0; i < iCount.Length; i++)
            {
                if (kCard[i] != null)
                {
                    kCard[i].iCreateUnitNum = iCount[i];
                }
            }
        }

        public void SetLeftCardToUnit(int iIndex, int iCardId, int iLevel = 1, int iRank = 1)
        {
            int iCardMaxLevel = 1;
            int iCardMaxIdx = GetMaxFeatureIdx(iCardId, iRank, ref iCardMaxLevel);
            int iPlayerIndex = 0;

            BePlayerData kPlayerData = m_kPlayers[iPlayerIndex];
            BeCard[] kCard = kPlayerData.kCards;
            kCard[iIndex].iUnitTypeID = iCardId;
            kCard[iIndex].iCardLevel = iLevel;
            kCard[iIndex].iRank = iRank;
            kCard[iIndex].iCurMaxFeatureIdx = iCardMaxIdx;
            kCard[iIndex].iFeatureLevel = iCardMaxLevel;

            kCard[iIndex].iOrgUnitTypeID = kCard[iIndex].iUnitTypeID;

            Unit kUnitTable = StaticData.KUnitTableInfo.Get(kCard[iIndex].iUnitTypeID);
            if (kUnitTable != null)
            {
                kCard[iIndex].iNeedMoney = kUnitTable.iNeedMoney;
            }
            InitCardFeatureRef(iPlayerIndex, iCardId);
            InitUnitScienceForCardFeature(kPlayerData);
            RefreshScienceCanSelect(kPlayerData);
        }

        public int GetPlayerCamp(int iPlayerIndex)
        {
            if (m_kBaseMap == null)
            {
                // Without a map every player is treated as the left camp.
                return (int)BeCampType.BCT_LEFT;
            }
            return m_kBaseMap.GetPlayerCamp(iPlayerIndex);
        }

        internal void SetCurFightPlayer(BeCampType eCamp, int iPlayerIndex)
        {
            m_kCamps[(int)eCamp].kCurTurnPlayer = m_kPlayers[iPlayerIndex];
            m_kCamps[(int)eCamp].iCurTurnPlayerIndex = iPlayerIndex;
        }

        public void OnPlayerLeave(int iPlayerIndex)
        {
            m_kBaseMap.OnPlayerLeave(iPlayerIndex);
        }

        public void OnPlayerNetDead(int iPlayerIndex)
        {
            m_kBaseMap.OnPlayerNetDead(iPlayerIndex);
        }

        public void OnPlayerReEnter(int iPlayerIndex)
        {
            m_kBaseMap.OnPlayerReEnter(iPlayerIndex);
        }

        public int GetCurTurnPlayerIndex(int iCamp)
        {
            if (m_iCurTurn <= 0)
            {
                return -1;
            }
            return m_kBaseMap.GetTurnPlayerIndex(iCamp, m_iCurTurn - 1);
        }

        public int GetNextTurnPlayerIndex(int iCamp)
        {
            return m_kBaseMap.GetTurnPlayerIndex(iCamp, m_iCurTurn);
        }

        public int[] GetNextTurnArmy(int iCamp)
        {
            return m_kBaseMap.GetNextTurnArmy(iCamp);
        }

        public int[] GetNextTurnArmyCount(int iCamp)
        {
            return m_kBaseMap.GetNextTurnArmyCount(iCamp);
        }

        public int GetAwardGold(int iPlayerIndex)
        {
            return m_kPlayers[iPlayerIndex].iAwardGold;
        }

        public int[] GetMyArmyFactoryPos()
        {
            return m_kBaseMap.GetArmyFactoryPos(GetPlayerCamp(m_iMainPlayer));
        }

        public int GetColummMaxNum(int iCn)
        {
           // Larger collision radii get fewer units per column and wider spacing. At 200 and up it
           // is 4 units 300 apart, from 160 it is 6 units 160 apart, and below that 9 units 100
           // apart.
           if (iCn >= 200)
            {
                return 4;
            }
            else if(iCn >= 160)
            {
                return 6;
            }
            else
            {
                return 9;
            }
        }

        public int GetColumnDis(int iCn)
        {
           if (iCn >= 200)
            {
                return 300;
            }
            else if(iCn >= 160)
            {
                return 160;
            }
            else
            {
                return 100;
            }
        }

        internal void SetMagicEnable(bool bEnable, int iPlayerIndex)
        {
            m_kPlayers[iPlayerIndex].bMagicEnable = bEnable;
        }
        #endregion

        public static bool IsFeatureIdxLearned(int iFeatureMax, int iFeatureIdxTest)
        {
            if (iFeatureMax < 10)
            {
                if (iFeatureMax < 1)
                {
                    return false;
                }
                else if (iFeatureIdxTest > iFeatureMax)
                {
                    return false;
                }
            }
            else
            {
                // For packed maxima, the high half is a left-branch index (x0..x4) and the low
                // half a right-branch index (x5..x9). A test index is learned if it falls between
                // the branch head and the packed depth on that side. For example, a high half of
                // 12 covers 10..12.
                int iLv = (iFeatureMax >> 16) & 0xFFFF;
                int iRv = (iFeatureMax) & 0xFFFF;
                if (iFeatureIdxTest < 10)
                {
                    // A linear-chain index counts as learned only if it does not exceed the tens
                    // digit of each branch head.
                    if (iLv >= 10 && iFeatureIdxTest > iLv / 10)
                    {
                        return false;
                    }
                    if (iRv >= 10 && iFeatureIdxTest > iRv / 10)
                    {
                        return false;
                    }
                }
                else
                {
                    int iLvMin = iLv - (iLv % 10);
                    int iLvMax = iLvMin + (iLv % 5);
                    if (iLv >= 10 && iFeatureIdxTest >= iLvMin && iFeatureIdxTest <= iLvMax)
                    {
                        return true;
                    }
                    int iRvMin = iRv - (iRv % 10) + 5;
                    int iRvMax = iRvMin + (iRv % 5);
                    if (iRv >= 10 && iFeatureIdxTest >= iRvMin && iFeatureIdxTest <= iRvMax)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return true;
        }


        private void InitUnitScienceForCardFeature(BePlayerData kPlayerData)
        {
            // The special-science column is always the last entry. It is saved and re-appended
            // after the card columns are rebuilt, so its selection state survives a card change.
            Dictionary<int, FeatureData> kRecord = null;
            if (kPlayerData.kAllFeatureData.Count != 0)
            {
                kRecord = kPlayerData.kAllFeatureData[kPlayerData.kAllFeatureData.Count - 1];
            }

            kPlayerData.kAllFeatureData.Clear();
            kPlayerData.kUnitScienceForChoose.Clear();
            for (int i = 0; i < kPlayerData.kCards.Length; i++)
            {
                BeCard kPair = kPlayerData.kCards[i];
                int iCurMaxFeatureIdx = kPair.iCurMaxFeatureIdx;

                if (kPair.iOrgUnitTypeID <= 0)
                {
                    continue;
                }
                Dictionary<int, Dictionary<int, UnitFeature>> kAllFeatures = StaticData.KUnitFeatureTableInfo.Get(kPair.iOrgUnitTypeID);
                if (kAllFeatures != null)
                {
                    // Column i is card i's: an earlier empty slot or unit without features keeps an empty column.
                    while (kPlayerData.kAllFeatureData.Count < i)
                    {
                        kPlayerData.kAllFeatureData.Add(new Dictionary<int, FeatureData>());
                        kPlayerData.kUnitScienceForChoose.Add(new FeatureData());
                    }
                    Dictionary<int, FeatureData> kFeatureMap = new Dictionary<int, FeatureData>();
                    kPlayerData.kAllFeatureData.Add(kFeatureMap);
                    FeatureData kFeature;
                    foreach (KeyValuePair<int, Dictionary<int, UnitFeature>> kF1 in kAllFeatures)
                    {
                        foreach (KeyValuePair<int, UnitFeature> kF in kF1.Value)
                        {
                            kFeature = new FeatureData();
                            kFeature.iIdx = kF.Value.iIndex;
                            kFeature.iPrevIdx = GetPrevFeatureIdx(kFeature.iIdx);
                            kFeature.iScienceIdx = i;
                            kFeature.bLearned = IsFeatureIdxLearned(iCurMaxFeatureIdx, kFeature.iIdx);
                            if (kFeature.iPrevIdx < 1)
                            {
                                kPlayerData.kUnitScienceForChoose.Add(kFeature);
                            }
                            kFeatureMap[kFeature.iIdx] = kFeature;
                            // Only the first entry of each inner table is used per feature index.
                            break;
                        }
                    }
                    RebuildFeatureTree(kPlayerData, i);
                }
            }

            if (kRecord != null)
            {
                kPlayerData.kAllFeatureData.Add(kRecord);
                kPlayerData.kUnitScienceForChoose.Add(kRecord[1]);
            }
        }

        private void InitUnitScience()
        {
            int[] iSpecialUnitScience = new int[3];

            int iCount = StaticData.KUnitScience.GetSize();
            for (int i = 0; i < iSpecialUnitScience.Length; i++)
            {
                UnitScience kArr = StaticData.KUnitScience.At(i);
                if (kArr != null)
                {
                    // Table entries are placed by iscope, which must be 1..3 or this goes out of
                    // range.
                    iSpecialUnitScience[kArr.iscope - 1] = kArr.iID;
                }
            }

            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData kPlayerData = m_kPlayers[i];

                InitUnitScienceForCardFeature(kPlayerData);

                int iColIdx = kPlayerData.kUnitScienceForChoose.Count;
                Dictionary<int, FeatureData> kFeatureMap = new Dictionary<int, FeatureData>();
                kPlayerData.kAllFeatureData.Add(kFeatureMap);
                for (int j = 1; j <= 3; j++)
                {
                    FeatureData kFeature = new FeatureData();
                    kFeature.iIdx = j;
                    kFeature.iPrevIdx = GetPrevFeatureIdx(kFeature.iIdx);
                    kFeature.iScienceIdx = iColIdx;
                    kFeature.bLearned = true;
                    kFeature.uScienceID = iSpecialUnitScience[j - 1];
                    if (kFeature.iPrevIdx < 1)
                    {
                        kPlayerData.kUnitScienceForChoose.Add(kFeature);
                    }
                    kFeatureMap[kFeature.iIdx] = kFeature;
                }
                RebuildFeatureTree(kPlayerData, iColIdx);

                RefreshScienceCanSelect(kPlayerData);

                GetCanChooseCount(i);
            }
        }

        public void ReInitSpecialScience(int iIndex)
        {
            // iIndex picks a block of three consecutive table rows: block n starts at row n*3.
            iIndex *= 3;
            int[] iSpecialUnitScience = new int[3];

            for (int i = iIndex; i < iIndex + iSpecialUnitScience.Length; i++)
            {
                UnitScience kArr = StaticData.KUnitScience.At(i);
                if (kArr != null)
                {
                    iSpecialUnitScience[kArr.iscope - 1] = kArr.iID;
                }
            }

            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData kPlayerData = m_kPlayers[i];

                kPlayerData.kAllFeatureData.Clear();
                InitUnitScienceForCardFeature(kPlayerData);

                int iColIdx = kPlayerData.kUnitScienceForChoose.Count;
                Dictionary<int, FeatureData> kFeatureMap = new Dictionary<int, FeatureData>();
                kPlayerData.kAllFeatureData.Add(kFeatureMap);
                for (int j = 1; j <= 3; j++)
                {
                    FeatureData kFeature = new FeatureData();
                    kFeature.iIdx = j;
                    kFeature.iPrevIdx = GetPrevFeatureIdx(kFeature.iIdx);
                    kFeature.iScienceIdx = iColIdx;
                    kFeature.bLearned = true;
                    kFeature.uScienceID = iSpecialUnitScience[j - 1];
                    if (kFeature.iPrevIdx < 1)
                    {
                        kPlayerData.kUnitScienceForChoose.Add(kFeature);
                    }
                    kFeatureMap[kFeature.iIdx] = kFeature;
                }
                RebuildFeatureTree(kPlayerData, iColIdx);

                RefreshScienceCanSelect(kPlayerData);

                GetCanChooseCount(i);
            }
        }

        public void GetCanChooseCount(int iPlayerIdx)
        {
            BePlayerData kPlayerData = m_kPlayers[iPlayerIdx];
            int iCount = 0;
            for (int j = 0; j < kPlayerData.kAllFeatureData.Count; j++)
            {
                Dictionary<int, FeatureData> kFeatureMap = kPlayerData.kAllFeatureData[j];
                foreach (KeyValuePair<int, FeatureData> kF in kFeatureMap)
                {
                    if (!kF.Value.bLearned)
                    {
                        continue;
                    }
                    iCount++;
                }
            }
            // This counts learned nodes in all columns, including the three always-learned special
            // sciences.
            kPlayerData.iUnitScienceCanChosenCount = iCount;
        }

        public void RebuildFeatureTree(BePlayerData kPlayerData, int iScienceIdx)
        {
            Dictionary<int, FeatureData> kFeatureMap = kPlayerData.kAllFeatureData[iScienceIdx];
            foreach (KeyValuePair<int, FeatureData> kKeyValue in kFeatureMap)
            {
                FeatureData kFeatureData = kKeyValue.Value;
                if (kFeatureData.iPrevIdx < 1)
                {
                    continue;
                }
                // This assumes every non-root feature's previous index exists in the same map. A
                // missing one throws KeyNotFoundException.
                FeatureData kPrevFeatureData = kFeatureMap[kFeatureData.iPrevIdx];
                // Children of linear nodes go to kNext while the chain stays linear. When a branch
                // starts, indices ending 0-4 go to kLeft and indices ending 5-9 go to kRight.
                // Inside a branch the link is always kNext.
                if (kPrevFeatureData.iIdx < 10)
                {
                    if (kFeatureData.iIdx < 10)
                    {
                        kPrevFeatureData.kNext = kFeatureData;
                    }
                    else if (kFeatureData.iIdx % 10 < 5)
                    {
                        kPrevFeatureData.kLeft = kFeatureData;
                    }
                    else
                    {
                        kPrevFeatureData.kRight = kFeatureData;
                    }
                }
                else
                {
                    kPrevFeatureData.kNext = kFeatureData;
                }
            }
        }

        public void RefreshScienceCanSelect(BePlayerData kPlayerData)
        {
            int iFeatureArrayCount = kPlayerData.kUnitScienceForChoose.Count;
            List<FeatureData> kCanSelectFeature = new List<FeatureData>();
            for (int i = 0; i < iFeatureArrayCount; i++)
            {
                Dictionary<int, FeatureData> kFeatureMap = kPlayerData.kAllFeatureData[i];
                foreach (KeyValuePair<int, FeatureData> kF in kFeatureMap)
                {
                    kF.Value.bCanSelect = false;
                }

                FeatureData kFeatureData = kPlayerData.kUnitScienceForChoose[i];
                FeatureData kFeatureDataIter = kFeatureData;
                // The walk goes down the selected path to the first unselected learned node and
                // marks only that node selectable. At a fork, once one side is taken the walk
                // follows it. If neither side is taken, both learned sides become selectable.
                while (true)
                {
                    if (!kFeatureDataIter.bLearned)
                    {
                        break;
                    }
                    if (!kFeatureDataIter.bSelected)
                    {
                        // In the last column, the special science with index 3 stays locked until
                        // the player has made at least 2 choices in total.
                        if (i == iFeatureArrayCount - 1 && kFeatureDataIter.iIdx == 3 && kPlayerData.iUnitScienceChosenCount < 2)
                        {
                            break;
                        }
                        kFeatureDataIter.bCanSelect = true;
                        break;
                    }
                    if (kFeatureDataIter.kNext != null)
                    {
                        kFeatureDataIter = kFeatureDataIter.kNext;
                        continue;
                    }
                    else if(kFeatureDataIter.kLeft!=null&&kFeatureDataIter.kRight!=null)
                    {
                        if (kFeatureDataIter.kLeft.bSelected && !kFeatureDataIter.kRight.bSelected)
                        {
                            kFeatureDataIter = kFeatureDataIter.kLeft;
                            continue;
                        }
                        else if (!kFeatureDataIter.kLeft.bSelected && kFeatureDataIter.kRight.bSelected)
                        {
                            kFeatureDataIter = kFeatureDataIter.kRight;
                            continue;
                        }
                        else if (!kFeatureDataIter.kLeft.bSelected && !kFeatureDataIter.kRight.bSelected)
                        {
                            if (kFeatureDataIter.kLeft.bLearned)
                            {
                                kFeatureDataIter.kLeft.bCanSelect = true;
                            }
                            if (kFeatureDataIter.kRight.bLearned)
                            {
                                kFeatureDataIter.kRight.bCanSelect = true;
                            }
                        }
                    }
                    break;
                }
            }
        }

        public void InitBossHP(BeUnit kUnit)
        {
            // Unboxing the argument throws if "BossHP" is missing or is not an int.
            int iBossHp = (int)GetInitLogicParamArg("BossHP");
            // The max HP is raised to the boss value if that is larger, and the current HP is then
            // set to the boss value in either case.
            if (iBossHp > kUnit.KAttr.IUnitHp)
            {
                kUnit.KAttr.iUnitMaxHp = iBossHp;
                kUnit.KAttr.iUnitBaseMaxHp = iBossHp;
            }
            else
            {
                kUnit.KAttr.iUnitMaxHp = kUnit.KAttr.IUnitHp;
                kUnit.KAttr.iUnitBaseMaxHp = kUnit.KAttr.IUnitHp;
            }
            kUnit.KAttr.IUnitHp = (int)GetInitLogicParamArg("BossHP");
        }

        public void UseSuperUnit(int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data == null)
            {
                return;
            }
            if (data.iSuperUnitTypeID == 0)
            {
                return;
            }
            if (data.eSuperUnitState != BeSuperUnitState.Ready)
            {
                return;
            }
            if (data.iSuperUnitUsedCount >= data.iSuperUnitMaxUsedCount)
            {
                return;
            }
            if (data.kSuperMagicSkill != null)
            {
                int iCamp = GetPlayerCamp(iPlayerIndex);
                // The persistence branch cannot be reached here, because the count limit was
                // already enforced above.
                if (data.iSuperUnitUsedCount < data.iSuperUnitMaxUsedCount
                    || data.kSuperMagicSkill.IsMagicInPersistent())
                {
                    if (data.kSuperMagicSkill.DoSomeThing(0, 0, 0, iCamp))
                    {
                        data.iSuperUnitUsedCount++;
                    }
                }
            }
        }

        private void UpdateHeroSkill(int iDealTime)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.kHeroSkill == null)
                {
                    continue;
                }

                data.kHeroSkill.Update(iDealTime, i);

                if (m_bInFinalBattle)
                {
                    // Inside the final battle, AI casting skips a hero not ready or not choosing
                    // to cast. Players after it are still checked this step.
                    if (data.kHeroSkill.eSkillState != BeSkill.SkillState.SS_READY)
                    {
                        continue;
                    }

                    if (!data.kHeroSkill.ShouldUseSkill())
                    {
                        continue;
                    }

                    UseHeroSkill(i);
                }
            }
        }

        private void UpdateSuperMagicSkill(int iDealTime)
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                if (data.kSuperMagicSkill == null)
                {
                    continue;
                }
                if (data.iSuperUnitUsedCount >= data.iSuperUnitMaxUsedCount && !data.kSuperMagicSkill.IsMagicInPersistent())
                {
                    continue;
                }
                if (!m_bInFinalBattle)
                {
                    data.kSuperMagicSkill.Update(iDealTime, i);
                }
            }
        }

        public void SetSuperUnitState(int iPlayerIndex, BeSuperUnitState eState)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data == null)
            {
                return;
            }
            data.eSuperUnitState = eState;
            if (eState == BeSuperUnitState.InCD)
            {
                data.iSuperUnitLastUseTime = IGameTime;
            }
        }
        #region	FriendArm
        public BeFriendCard kFriendArmData
        {
            get
            {
                if (m_kPlayers != null && m_iMainPlayer < m_kPlayers.Count)
                    return m_kPlayers[m_iMainPlayer].kFriendCard;
                return null;
            }
        }

        public void InitFriendSupport()
        {
            for (int i = 0; i < m_kPlayers.Count; i++)
            {
                BePlayerData data = m_kPlayers[i];
                data.kFriendCard.kFriendCard = new BeCard();
                data.kFriendCard.kFriendCard.iCardLevel = 30;
                data.kFriendCard.kFriendCard.iCurMaxFeatureIdx = 2;
                data.kFriendCard.kFriendCard.iNeedMoney = 100;
                data.kFriendCard.kFriendCard.iUnitTypeID = BeSupport.IDStrToInt("UB07");
                // The number of uses is how many of the fixed-cost card 1000 gold would buy:
                // 1000/100 = 10.
                data.kFriendCard.iCanClickNumber = 1000 / data.kFriendCard.kFriendCard.iNeedMoney;
                data.kFriendCard.iClickNumber = data.kFriendCard.iCanClickNumber;
            }
        }

        public void UseFriendSupport(int iPlayerIndex)
        {
            BePlayerData data = m_kPlayers[iPlayerIndex];
            if (data == null) return;
            if (data.kFriendCard.kFriendCard == null)
            {
                Log.Debug("没有初始化好友援助数据");
                return;
            }
            if (data.kFriendCard.iClickNumber <= 0)
            {
                Log.Debug("点击数已经到了");
                return;
            }

            data.kFriendCard.iClickNumber -= 1;

            BeCampData beCampData = GetBeCampData(GetPlayerCamp(iPlayerIndex));
            BeUnit unit = KUnitMgr.CreateMonster( data.kFriendCard.kFriendCard.iUnitTypeID , beCampData.iBornX , beCampData.iBornY,
                GetPlayerCamp(iPlayerIndex),iPlayerIndex,
                data.kFriendCard.kFriendCard.iCardLevel, data.kFriendCard.kFriendCard.iCurMaxFeatureIdx
                );
            unit.ActSetFinalPos( beCampData.iAttackX , beCampData.iAttackY );

            kIClientMain.ShowFriendArm(data.kFriendCard.iClickNumber, data.kFriendCard.iCanClickNumber);
        }


        #endregion
    }
}
