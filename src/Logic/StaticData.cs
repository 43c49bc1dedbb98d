/*
 * Builds the game's static configuration: each table is a static field exposed through a getter
 * and is filled from XML in two phases. Init runs PreInit on the calling thread, which creates
 * each table object, reads its XML text and queues the pair in m_kLoadData. It then starts a
 * worker thread on DoInit, which calls each queued object's Load with its text in queue order,
 * clears the queue, runs PostInit to build the unit restraint grid, and invokes the callback on
 * that worker thread. Copy then reads the loaded unit and level tables to fill a BeUnitAttr.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Logic
{
    public class StaticData
    {
        public const int iStartMoney = 200; //初始金钱
        public const int iMaxPopolation = 300; //人口上限   
        public const int iStartWaitTime = 3000;  //单位初始化等待时间
        public const int iLastFightNoticeTime = 10000;  //倒计时通知持续时间10秒钟
        public const int iTurnTime = 180000; //回合时间   1000 毫秒*60(秒)*3(分钟)
        public const int iTurnMax = 1; //游戏回合数
        // 模拟常量
        public const string kBounceModle = "UB03_hit02";
        public const string kFromModle = "UB03_skill01";
        public const string kStunModle = "MA03_hit03";
        public const string kCreateSoliderEffectModle = "Com_flash";
 
        #region BaseUnitTable BaseMap
        /// <summary>
        /// Each backing field in this class starts null and is assigned only in PreInit, and each
        /// getter returns it unchanged. Reads before PreInit see null, and reads between PreInit
        /// and the end of DoInit see an object whose XML may not have been loaded yet.
        /// </summary>
        private static Table.UnitConfig kUnitTableInfo = null;
        public static Table.UnitConfig KUnitTableInfo
        {
            get { return kUnitTableInfo; }
        }

        private static Table.SuperunitConfig kSuperUnitTable = null;
        public static Table.SuperunitConfig KSuperUnitTable
        {
            get { return kSuperUnitTable; }
        }

        private static Table.SuperunitSpellConfig kSuperUnitSpellTable = null;
        public static Table.SuperunitSpellConfig KSuperUnitSpellTable
        {
            get { return kSuperUnitSpellTable; }
        }

        private static Table.UnitReleaseConfig kUnitReleaseTable = null;
        public static Table.UnitReleaseConfig KUnitReleaseTable
        {
            get { return kUnitReleaseTable; }
        }

        private static Table.MapConfig kMapTableInfo = null;
        public static Table.MapConfig KMapTableInfo
        {
            get { return kMapTableInfo; }
        }
        private static Table.PromotConfig kPromottable = null;
        public static Table.PromotConfig KPromorTable
        {
            get { return kPromottable; }
        }

        private static Table.GloryConfig kTaskAchievement = null;
        public static Table.GloryConfig KTaskAchievement
        {
            get { return kTaskAchievement; }
        }


        private static Table.UnitKernelConfig kUnitKernelTable = null;
        public static Table.UnitKernelConfig KUnitKernelTable
        {
            get { return kUnitKernelTable; }
        }

        private static Table.UnitScienceConfig kUnitScience = null;
        public static Table.UnitScienceConfig KUnitScience
        {
            get { return kUnitScience; }
        }
        #endregion

        #region Common Table

        private static Table.GlobalConfig kGlobalTableInfo = null;
        public static Table.GlobalConfig KGlobalTableInfo
        {
            get { return kGlobalTableInfo; }
        }

        private static Table.GuideConfig kGuideTableInfo = null;
        public static Table.GuideConfig KGuideTableInfo
        {
            get { return kGuideTableInfo; }
        }

        private static Table.GoodShopConfig kGoodShopTableInfo = null;
        public static Table.GoodShopConfig KGoodShopTableInfo
        {
            get { return kGoodShopTableInfo; }
        }

        private static Table.FrameConfig kFrameTableInfo = null;
        public static Table.FrameConfig KFrameTableInfo
        {
            get { return kFrameTableInfo; }
        }

        private static Table.UnitStarConfig kUnitStarTable = null;
        public static Table.UnitStarConfig KUnitStarTable
        {
            get { return kUnitStarTable; }
        }


        private static Table.BarrierConfig kBarrierTableInfo = null;
        public static Table.BarrierConfig KBarrierTableInfo
        {
            get { return kBarrierTableInfo; }
        }

        private static Table.LeagueRewardConfig kLeagueRewardConfig = null;
        public static Table.LeagueRewardConfig KLeagueRewardConfig
        {
            get { return kLeagueRewardConfig; }
        }

        private static Table.HeroConfig kHeroTableInfo = null;
        public static Table.HeroConfig KHeroTableInfo
        {
            get { return kHeroTableInfo; }
        }

        private static Table.MoneyBoxConfig kMoneyBoxTableInfo = null;
        public static Table.MoneyBoxConfig KMoneyBoxTableInfo
        {
            get { return kMoneyBoxTableInfo; }
        }

        private static Table.PropConfig kPropTableInfo = null;
        public static Table.PropConfig KPropTableInfo
        {
            get { return kPropTableInfo; }
        }

        private static Table.HeroEquipConfig kHeroEquipTableInfo = null;
        public static Table.HeroEquipConfig KHeroEquipTableInfo
        {
            get { return kHeroEquipTableInfo; }
        }

        private static Table.SkillConfig kSkillTableInfo = null;
        public static Table.SkillConfig KSkillTableInfo
        {
            get { return kSkillTableInfo; }
        }

        private static Table.HeroRankConfig kHeroRankTableInfo = null;
        public static Table.HeroRankConfig KHeroRankTableInfo
        {
            get { return kHeroRankTableInfo; }
        }

        private static Table.PlayerheadiconConfig kPlayerHeadIcon = null;
        public static Table.PlayerheadiconConfig KPlayerHeadIcon
        {
            get { return kPlayerHeadIcon; }
        }

        private static Table.SpeechConfig kSpeechConfig = null;
        public static Table.SpeechConfig KSpeechConfig
        {
            get { return kSpeechConfig; }
        }


        private static Table.BufferConfig kBufferTableInfo = null;
        public static Table.BufferConfig KBufferTableInfo
        {
            get { return kBufferTableInfo; }
        }

        private static Table.TreasurehuntConfig kTreasurehuntTableInfo = null;
        public static Table.TreasurehuntConfig KTreasurehuntTableInfo
        {
            get { return kTreasurehuntTableInfo; }
        }

        private static Table.DailyConfig kDailyTableInfo = null;
        public static Table.DailyConfig KDailyTableInfo
        {
            get { return kDailyTableInfo; }
        }

        private static Table.AccountlevelConfig kAccountlevelTableInfo = null;
        public static Table.AccountlevelConfig KAccountlevelTableInfo
        {
            get { return kAccountlevelTableInfo; }
        }

        private static Table.MagicalConfig kMagicalTableInfo = null;
        public static Table.MagicalConfig KMagicalTableInfo
        {
            get { return kMagicalTableInfo; }
        }

        private static Table.VipConfig kVIPTableInfo = null;
        public static Table.VipConfig KVIPTableInfo
        {
            get { return kVIPTableInfo; }
        }

        private static Table.VipspecialConfig kVIPSpecialTableInfo = null;
        public static Table.VipspecialConfig KVIPSpecialTableInfo
        {
            get { return kVIPSpecialTableInfo; }
        }
        
        private static Table.ScienceConfig kScienceTableInfo = null;
        public static Table.ScienceConfig KScienceTableInfo
        {
            get { return kScienceTableInfo; }
        }

       
        private static Table.PvprankConfig kPVPRankTableInfo = null;
        public static Table.PvprankConfig KPVPRankTableInfo
        {
            get { return kPVPRankTableInfo; }
        }

        private static Table.UnitDefineConfig kUnitDefineTableInfo = null;

        private static Table.UnitLevelConfig kUnitLevelTableInfo = null;
        public static Table.UnitLevelConfig KUnitLevelTableInfo
        {
            get { return kUnitLevelTableInfo; }
        }

        private static Table.UnitFeatureConfig kUnitFeatureTableInfo = null;
        public static Table.UnitFeatureConfig KUnitFeatureTableInfo
        {
            get { return kUnitFeatureTableInfo; }
        }

        private static Table.BarrierTurnConfig kBarrierTurnTableInfo = null;
        public static Table.BarrierTurnConfig KBarrierTurnTableInfo
        {
            get { return kBarrierTurnTableInfo; }
        }

        private static Table.UnitGenreConfig kUnitGenreInfo = null;
        public static Table.UnitGenreConfig KUnitGenreInfo
        {
            get { return kUnitGenreInfo; }
        }

        private static Table.MatchConfig kMatchTableInfo = null;
        public static Table.MatchConfig KMatchTableInfo
        {
            get { return kMatchTableInfo; }
        }

        private static Table.InfoConfig kInfoTable = null;
        public static Table.InfoConfig KInfoTable
        {
            get { return kInfoTable; }
        }

        private static Table.SlotConfig kSlotTableInfo = null;
        public static Table.SlotConfig KSlotTableInfo
        {
            get { return kSlotTableInfo; }
        }

        private static Table.ItemConfig kItemsInfo = null;
        public static Table.ItemConfig KItemsInfo
        {
            get { return kItemsInfo; }
        }

        private static Table.RandlibConfig kRandlibTableInfo = null;
        public static Table.RandlibConfig KRandlibInfo
        {
            get { return kRandlibTableInfo; }
        }

        private static Table.ItemdetaildescConfig kItemsDescInfo = null;
        public static Table.ItemdetaildescConfig KItemsDescInfo
        {
            get { return kItemsDescInfo; }
        }

        private static Table.PvpshopConfig kPvpshopConfig = null;
        public static Table.PvpshopConfig KPvpshopInfo
        {
            get { return kPvpshopConfig; }
        }

        private static Table.MaparmyConfig kMaparmyConfig = null;
        public static Table.MaparmyConfig kMaparmy
        {
            get { return kMaparmyConfig; }
        }

        private static Table.RobotConfig kRobotTableInfo = null;
        public static Table.RobotConfig KRobotInfo
        {
            get { return kRobotTableInfo; }
        }
        private static Table.GameassistConfig kGameassistInfo = null;
        public static Table.GameassistConfig KGameassist
        {
            get { return kGameassistInfo; }
        }

        private static Table.BarrierCorrectConfig kBarrierCorrectInfo = null;
        public static Table.BarrierCorrectConfig KBarrierCorrect
        {
            get { return kBarrierCorrectInfo; }
        }

        private static Table.BossConfig kBossTableInfo = null;
        public static Table.BossConfig KBossInfo
        {
            get { return kBossTableInfo; }
        }

        private static Table.EconomicConfig kEconomicTableInfo = null;
        public static Table.EconomicConfig KEconomicInfo
        {
            get { return kEconomicTableInfo; }
        }

        private static Table.OccupybaseConfig kOccupybaseConfig = null;
        public static Table.OccupybaseConfig kOccupybaseInfo
        {
            get { return kOccupybaseConfig; }
        }

        private static Table.UnitBornfeatureConfig kUnitBornFeatureConfig = null;
        public static Table.UnitBornfeatureConfig KUnitBornFeatureConfig
        {
            get { return kUnitBornFeatureConfig; }
        }

        private static Table.RelationConfig kRelationInfo = null;
        public static Table.RelationConfig KRelationInfo
        {
            get { return kRelationInfo; }
        }

        private static Table.LogingiftConfig kLogingiftTableInfo = null;
        public static Table.LogingiftConfig kLogingiftInfo
        {
            get { return kLogingiftTableInfo; }
        }

        private static Table.OccupyscheduleConfig kOccupyscheduleTableInfo = null;
        public static Table.OccupyscheduleConfig kOccupyscheduleInfo
        {
            get { return kOccupyscheduleTableInfo; }
        }


        #endregion
        #region UnitRestraint
        private static Table.UnitRestraintConfig kUnitRestraintInfo = null;
        public static Table.UnitRestraintConfig KUnitRestraintInfo
        {
            get { return kUnitRestraintInfo; }
        }

        /// <summary>
        /// Restraint rates are indexed as [attacker, defender] by BeUnitLocation value. Default is
        /// the highest member, so these sizes give a 4 by 4 grid that covers every location. Cells
        /// start at 0 and are filled only by SetUnitRestraintRate, which InitUnitRestraintInfo
        /// calls after the tables load.
        /// </summary>
        private static int[,] m_kUnitRestraintRate = new int[(int)BeUnitLocation.Default + 1, (int)BeUnitLocation.Default + 1];

        /// <summary>
        /// This is a plain array lookup, so any BeUnitLocation cast from an integer outside 0 to 3
        /// throws IndexOutOfRangeException. A pair never set by the table reads as 0.
        /// </summary>
        public static int GetUnitRestraintRate(BeUnitLocation eAtk, BeUnitLocation eDef)
        {
            return m_kUnitRestraintRate[(int)eAtk, (int)eDef];
        }

        /// <summary>
        /// The uint rate is cast to int; in the default unchecked context a value above
        /// int.MaxValue wraps to a negative number. A later call for the same pair overwrites the
        /// earlier one.
        /// </summary>
        public static void SetUnitRestraintRate(BeUnitLocation eAtk, BeUnitLocation eDef, uint iRate)
        {
            m_kUnitRestraintRate[(int)eAtk, (int)eDef] = (int)iRate;
        }
        #endregion UnitRestraint

        private static Table.RandnameConfig kRandnameInfo = null;
        public static Table.RandnameConfig KRandnameInfo
        {
            get { return kRandnameInfo; }
        }

        #region init

        /// <summary>
        /// One pending table load: the table object, the runtime type used to find its Load method
        /// by reflection, and the raw XML text to pass to it.
        /// </summary>
        public class LoadData
        {
            public object kObj = null;
            public Type kType = null;
            public string text = "";
        }

        /// <summary>
        /// Returns as soon as the worker thread starts. Table contents and the restraint grid are
        /// complete only when kCallBack runs, and kCallBack runs on the worker thread, not on the
        /// caller's.
        /// </summary>
        static public void Init(System.Action kCallBack)
        {
            // PreInit fills m_kLoadData before the thread exists, so DoInit sees the whole queue;
            // Thread.Start makes those writes visible to the new thread.
            PreInit();

            // A new Thread is a foreground thread unless IsBackground is set, so the process stays
            // alive until DoInit finishes.
            Thread kThread = new Thread(new ParameterizedThreadStart(DoInit));
            kThread.Start(kCallBack);
        }

        /// <summary>
        /// PreInit appends to this queue on the calling thread, and DoInit reads and then clears it
        /// on the worker thread. Nothing here locks it, so its correctness rests on those two never
        /// overlapping.
        /// </summary>
        static List<LoadData> m_kLoadData = new List<LoadData>();
        /// <summary>
        /// Worker-thread body: parses every queued table, then builds derived data, then signals
        /// completion. Because it is public it can also be called directly, in which case
        /// everything, including the callback, runs on the caller's thread.
        /// </summary>
        static public void DoInit(object param)
        {
            // Any param that is not a System.Action, including null, becomes null here, and the
            // callback is then skipped at the end.
            System.Action kCallBack = param as System.Action;
            for (int i = 0; i < m_kLoadData.Count; i++)
            {
                LoadData kData = m_kLoadData[i];

                // Looks up a public instance method named Load on the table's own type. Because a
                // single string is passed below, Load has to accept that one argument, the XML
                // text.
                MethodInfo kLoad = kData.kType.GetMethod("Load", BindingFlags.Instance | BindingFlags.Public);

                try
                {
                    // Any failure here, including a missing Load method, is caught and logged and
                    // the loop moves on. That table keeps the state it had when constructed, and
                    // the later tables still load.
                    kLoad.Invoke(kData.kObj, new object[] { kData.text });
                }
                catch (Exception e)
                {
                    Log.Error("Xml Load Err: [" + kData.kType + "]----->" + e.Message);
                }
            }

            // The queue is emptied after all entries are processed, so a later PreInit starts from
            // an empty queue instead of re-parsing old entries.
            m_kLoadData.Clear();
            // Runs only after every Load call has returned, because the restraint grid reads rows
            // from the parsed UnitRestraintConfig.
            PostInit();

            if (kCallBack != null)
            {
                // Invoked on the worker thread; a caller that has to touch thread-bound objects
                // must hand the work back to its own thread.
                kCallBack();
            }
        }

        /// <summary>
        /// Despite the name, the XML text is read synchronously on the calling thread; only the
        /// Load call that parses it is deferred to DoInit. For a class T, the returned object is
        /// the same instance that DoInit later passes to Load, so the static field assigned from it
        /// sees the parsed rows once loading finishes.
        /// </summary>
        static public T AsyncLoadTable<T>() where T : new()
        {
            LoadData kLoadData = new LoadData();
            // default(T) is non-null only when T is a value type. For a class it is null, so a new
            // T() is constructed through the new() constraint.
            kLoadData.kObj = (default(T) != null) ? default(T) : new T();
            kLoadData.kType = typeof(T);
            // GetXmlName is found and invoked by reflection, so every table type needs a public
            // instance GetXmlName that returns the resource name used below. If it is missing,
            // kInfo is null and the Invoke call throws out of AsyncLoadTable and PreInit, unlike a
            // failing Load, which is caught.
            MethodInfo kInfo = kLoadData.kType.GetMethod("GetXmlName", BindingFlags.Instance | BindingFlags.Public);
            string xmlName = (string)kInfo.Invoke(kLoadData.kObj, null);
            kLoadData.text = ResourceManager.Instance.SyncLoadText(xmlName, ResourceGroup.ResourceGroupText, ".xml");

            // When SyncLoadText returns null the table is not queued. The object is still returned
            // and assigned, but its Load is never called.
            if (kLoadData.text != null)
            {
                m_kLoadData.Add(kLoadData);
            }

            return (T)kLoadData.kObj;
        }

        /// <summary>
        /// Creates every table and queues its XML text, and DoInit parses them in the same order as
        /// the calls here. Each field is assigned as soon as its line runs, while its Load call
        /// happens later on the worker thread.
        /// </summary>
        static public void PreInit()
        {
            kUnitBornFeatureConfig = AsyncLoadTable<Table.UnitBornfeatureConfig>();
            kMapTableInfo = AsyncLoadTable<Table.MapConfig>();
            kUnitTableInfo = AsyncLoadTable<Table.UnitConfig>();
            kUnitFeatureTableInfo = AsyncLoadTable<Table.UnitFeatureConfig>();
            kBarrierTableInfo = AsyncLoadTable<Table.BarrierConfig>();
            kUnitStarTable = AsyncLoadTable<Table.UnitStarConfig>();
            kBarrierTurnTableInfo = AsyncLoadTable<Table.BarrierTurnConfig>();
            kSkillTableInfo = AsyncLoadTable<Table.SkillConfig>();
            kHeroRankTableInfo = AsyncLoadTable<Table.HeroRankConfig>();
            kPropTableInfo = AsyncLoadTable<Table.PropConfig>();
            kHeroEquipTableInfo = AsyncLoadTable<Table.HeroEquipConfig>();
            kPlayerHeadIcon = AsyncLoadTable<Table.PlayerheadiconConfig>();
            kBufferTableInfo = AsyncLoadTable<Table.BufferConfig>();
            kAccountlevelTableInfo = AsyncLoadTable<Table.AccountlevelConfig>();
            kMagicalTableInfo = AsyncLoadTable<Table.MagicalConfig>();
            kVIPTableInfo = AsyncLoadTable<Table.VipConfig>();
            kVIPSpecialTableInfo = AsyncLoadTable<Table.VipspecialConfig>();
            kHeroTableInfo = AsyncLoadTable<Table.HeroConfig>();
            kMoneyBoxTableInfo = AsyncLoadTable<Table.MoneyBoxConfig>();


            kTaskAchievement = AsyncLoadTable<Table.GloryConfig>();
            kDailyTableInfo = AsyncLoadTable<Table.DailyConfig>();
            kTreasurehuntTableInfo = AsyncLoadTable<Table.TreasurehuntConfig>();
            kPVPRankTableInfo = AsyncLoadTable<Table.PvprankConfig>();
            kUnitReleaseTable = AsyncLoadTable<Table.UnitReleaseConfig>();
            kUnitDefineTableInfo = AsyncLoadTable<Table.UnitDefineConfig>();
            kUnitLevelTableInfo = AsyncLoadTable<Table.UnitLevelConfig>();
            kScienceTableInfo = AsyncLoadTable<Table.ScienceConfig>();
            kMatchTableInfo = AsyncLoadTable<Table.MatchConfig>();
            kSpeechConfig = AsyncLoadTable<Table.SpeechConfig>();
            kGuideTableInfo = AsyncLoadTable<Table.GuideConfig>();
            kGoodShopTableInfo = AsyncLoadTable<Table.GoodShopConfig>();
            kInfoTable = AsyncLoadTable<Table.InfoConfig>();
            kUnitGenreInfo = AsyncLoadTable<Table.UnitGenreConfig>();
            kPromottable = AsyncLoadTable<Table.PromotConfig>();
            kSlotTableInfo = AsyncLoadTable<Table.SlotConfig>();
            kItemsInfo = AsyncLoadTable<Table.ItemConfig>();
            kRandlibTableInfo = AsyncLoadTable<Table.RandlibConfig>();
            kItemsDescInfo = AsyncLoadTable<Table.ItemdetaildescConfig>();
            kRobotTableInfo = AsyncLoadTable<Table.RobotConfig>();
            kFrameTableInfo = AsyncLoadTable<Table.FrameConfig>();
            kOccupybaseConfig = AsyncLoadTable<Table.OccupybaseConfig>();
            kGlobalTableInfo = AsyncLoadTable<Table.GlobalConfig>();
            kPvpshopConfig = AsyncLoadTable<Table.PvpshopConfig>();
            kMaparmyConfig = AsyncLoadTable<Table.MaparmyConfig>();
            kGameassistInfo = AsyncLoadTable<Table.GameassistConfig>();
            kBarrierCorrectInfo = AsyncLoadTable<Table.BarrierCorrectConfig>();
            //英雄碎片/技能升级
            kUnitScience = AsyncLoadTable<Table.UnitScienceConfig>();
            //英雄部件
            kUnitKernelTable = AsyncLoadTable<Table.UnitKernelConfig>();
            //BOSS挑战
            kBossTableInfo = AsyncLoadTable<Table.BossConfig>();
            //超级卡牌
            kSuperUnitTable = AsyncLoadTable<Table.SuperunitConfig>();
            kSuperUnitSpellTable = AsyncLoadTable<Table.SuperunitSpellConfig>();
            //金矿开采
            kEconomicTableInfo = AsyncLoadTable<Table.EconomicConfig>();
            //充能
            kRelationInfo = AsyncLoadTable<Table.RelationConfig>();
            //每日奖励
            kLogingiftTableInfo = AsyncLoadTable<Table.LogingiftConfig>();
            //占领
            kOccupyscheduleTableInfo = AsyncLoadTable<Table.OccupyscheduleConfig>();
            //单位克制关系
            kUnitRestraintInfo = AsyncLoadTable<Table.UnitRestraintConfig>();
            //随机姓名
            kRandnameInfo = AsyncLoadTable<Table.RandnameConfig>();
            kLeagueRewardConfig = AsyncLoadTable<Table.LeagueRewardConfig>();
        }

        /// <summary>
        /// Holds the step for data derived from the loaded tables. DoInit calls it after the parse
        /// loop and before the callback.
        /// </summary>
        static public void PostInit()
        {
            //单位克制
            InitUnitRestraintInfo();
        }

        /// <summary>
        /// Copies each UnitRestraintConfig row into one attacker row of the grid. For example, a
        /// row with sType "Shooter" and Tanker 120 sets GetUnitRestraintRate(Shooter, Tanker) to
        /// 120. It needs kUnitRestraintInfo to have been assigned by PreInit, or the first GetSize
        /// call throws NullReferenceException.
        /// </summary>
        public static void InitUnitRestraintInfo()
        {
            for (int i = 0; i < kUnitRestraintInfo.GetSize(); ++i)
            {
                Table.UnitRestraint info = kUnitRestraintInfo.At(i);
                // An sType that is not one of the three recognised names lands on the Default row.
                // Rows that share an attacker overwrite each other in table order, so the last one
                // wins.
                BeUnitLocation eAtk = UnitLocationFromStr(info.sType);
                SetUnitRestraintRate(eAtk, BeUnitLocation.Tanker, info.Tanker);
                SetUnitRestraintRate(eAtk, BeUnitLocation.Shooter, info.Shooter);
                SetUnitRestraintRate(eAtk, BeUnitLocation.Assistor, info.Assistor);
                SetUnitRestraintRate(eAtk, BeUnitLocation.Default, info.Default);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the three role names. Any other string, such as null or
        /// "tanker", maps to Default.
        /// </summary>
        public static BeUnitLocation UnitLocationFromStr(string sUnitLocation)
        {
            BeUnitLocation eUnitLocation = BeUnitLocation.Default;
            switch (sUnitLocation)
            {
                case "Tanker":
                    eUnitLocation = BeUnitLocation.Tanker;
                    break;
                case "Shooter":
                    eUnitLocation = BeUnitLocation.Shooter;
                    break;
                case "Assistor":
                    eUnitLocation = BeUnitLocation.Assistor;
                    break;
            }
            return eUnitLocation;
        }

        /// <summary>
        /// Fills a BeUnitAttr from the unit row for iUnitTypeID and its level row, then applies the
        /// map's percentage correction to buildings and to units outside the main player's camp.
        /// iUnitTypeID must exist in the unit table, because kUnitDefine is dereferenced
        /// throughout. BeMain.KLogicMain and its BaseMap must also be set up before this is called.
        /// </summary>
        public static void Copy(BeUnitAttr kUnitAttr, int iUnitTypeID, int iLevel, int iCamp)
        {
            Table.Unit kUnitDefine = KUnitTableInfo.Get(iUnitTypeID);
            // Looks up the level row by the unit's own type id first. When that row is missing, it
            // falls back to the row for iBaseUnitTypeID at the same level, so a unit with no level
            // rows of its own uses its base unit's rows.
            Table.UnitLevel kUnitDefineLevel = kUnitLevelTableInfo.Get(iUnitTypeID, iLevel);
            if (null == kUnitDefineLevel)
            {
                //如果英雄都对应不同乡的XML情况修改
                kUnitDefineLevel = kUnitLevelTableInfo.Get(kUnitDefine.iBaseUnitTypeID, iLevel);
            }
            kUnitAttr.kUnitRes = kUnitDefine;
            kUnitAttr.kUnitLevelRes = kUnitDefineLevel;
            kUnitAttr.iUnitAtkDis = kUnitDefine.iAttackDis;
            kUnitAttr.eUnitLocation = UnitLocationFromStr(kUnitDefine.sUnitLocation);
            kUnitAttr.iUnitMoveSpeed = kUnitDefine.iMoveSpeed;
            kUnitAttr.uUnitRace = (UnitRaceType)kUnitDefine.iUnitRace;
            // 建筑位置暂不支持修改
            kUnitAttr.iPosX = kUnitDefine.iPosX;
            kUnitAttr.iPosY = kUnitDefine.iPosY;
            kUnitAttr.iUnitTypeID = kUnitDefine.uID;
            kUnitAttr.fFace = kUnitDefine.fFace;

            //容错机制 特效名称为""时,认为无特效
            if (kUnitDefine.sUnitMissile == "\"\"")
            {
                // Only the exact two-character value is rewritten, and it is changed on
                // kUnitDefine itself; any other text, even with surrounding spaces, is kept.
                kUnitDefine.sUnitMissile = "";
            }
            if (kUnitDefine.sUnitHit == "\"\"")
            {
                kUnitDefine.sUnitHit = "";
            }
            if (kUnitDefine.sUnitDamage == "\"\"")
            {
                kUnitDefine.sUnitDamage = "";
            }
            if (kUnitDefine.sDeathEffect == "\"\"")
            {
                kUnitDefine.sDeathEffect = "";
            }
            // When a level row is present, attack, cooldown and HP come from it; when both lookups
            // failed, the unit row's own values are used instead. In both branches current HP
            // starts equal to max HP.
            if (null != kUnitDefineLevel)
            {
                kUnitAttr.iUnitAtkNum = kUnitDefineLevel.iAttackNum;
                kUnitAttr.iUnitAtkTime = kUnitDefineLevel.iAttackCD;
                kUnitAttr.iUnitBaseAttackNum = kUnitDefineLevel.iAttackNum;

                kUnitAttr.iUnitBaseMaxHp = kUnitDefineLevel.iHp;
                kUnitAttr.iUnitMaxHp = kUnitDefineLevel.iHp;
                kUnitAttr.IUnitHp = kUnitDefineLevel.iHp;
                // The base attack speed field is filled from iAttackCD, the same value as
                // iUnitAtkTime, so it holds a cooldown rather than a separate speed figure.
                kUnitAttr.iUnitBaseAttackSpeed = kUnitDefineLevel.iAttackCD;
            }
            else
            {
                kUnitAttr.iUnitAtkNum = kUnitDefine.iAttackNum;
                kUnitAttr.iUnitAtkTime = kUnitDefine.iAttackCD;
                kUnitAttr.iUnitBaseAttackNum = kUnitDefine.iAttackNum;

                kUnitAttr.iUnitBaseMaxHp = kUnitDefine.iHp;
                kUnitAttr.iUnitMaxHp = kUnitDefine.iHp;
                kUnitAttr.IUnitHp = kUnitDefine.iHp;
                kUnitAttr.iUnitBaseAttackSpeed = kUnitDefine.iAttackCD;
            }

            // Any correction type other than NoCorrect scales max HP, current HP and attack by
            // whole-number percentages. The scaling starts from kUnitDefine's base values, not
            // from the level row, so for corrected units it replaces the level-based HP and attack
            // set above. Attack cooldown is not corrected.
            if (BeMain.KLogicMain.BaseMap.eMapCorrectType != MapCorrectType.NoCorrect)
            {
                if (kUnitAttr.uUnitRace == UnitRaceType.U_Building)
                {
                    // Example: iHp 1000 with iCorrectHp 150 gives 1500, and iHp 333 with
                    // iCorrectHp 150 gives 49950 / 100 = 499, because integer division truncates.
                    // The product is formed before dividing, so iHp times the percentage must fit
                    // in an int.
                    kUnitAttr.iUnitMaxHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                    kUnitAttr.iUnitBaseMaxHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                    kUnitAttr.iUnitAtkNum = kUnitDefine.iAttackNum * BeMain.KLogicMain.BaseMap.iAtkCorrect / 100;
                    kUnitAttr.iUnitBaseAttackNum = kUnitDefine.iAttackNum * BeMain.KLogicMain.BaseMap.iAtkCorrect / 100;
                    kUnitAttr.IUnitHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                }
                // Both blocks assign the same formulas from the same inputs, so a building outside
                // the main player's camp is scaled once, not twice. Non-building units in the main
                // player's camp keep their uncorrected values.
                if (iCamp != BeMain.KLogicMain.GetPlayerCamp(BeMain.KLogicMain.MainPlayer))
                {
                    kUnitAttr.iUnitMaxHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                    kUnitAttr.iUnitBaseMaxHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                    kUnitAttr.iUnitAtkNum = kUnitDefine.iAttackNum * BeMain.KLogicMain.BaseMap.iAtkCorrect / 100;
                    kUnitAttr.iUnitBaseAttackNum = kUnitDefine.iAttackNum * BeMain.KLogicMain.BaseMap.iAtkCorrect / 100;
                    kUnitAttr.IUnitHp = kUnitDefine.iHp * BeMain.KLogicMain.BaseMap.iCorrectHp / 100;
                }
            }
        }

        #endregion
    }
}
