/*
 * Holds the shared state and default rules of a battle map. That state covers map bounds and
 * path-finder setup, base and spawn coordinates, stat-correction values, difficulty and the
 * win/lose result. It also keeps a per-skill, per-camp record of which unit IDs a skill has
 * already targeted. Subclasses implement InitMap and DestroyMap and override the virtual hooks for
 * players, turns and camps. InitMapData fills the bounds, sets Inited and hands the grid to the
 * path finder, while SetBornPos pushes spawn points to the main logic. A result is set through
 * SetMapGameWin or SetMapGameLose, and OnMapGameOver reports it once BMapGameOver is true.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 地图基类
    /// 相关数据初始化
    /// </summary>
    public abstract class BeBaseMap
    {
        #region  工具设定函数
        //初始化数据函数
        public abstract void InitMap();
        //摧毁数据
        public abstract void DestroyMap();
        //地图寻路范围

        public int FindUnitRange { get { return m_iFindUnitRange; } }
        //修正HP值
        public int iCorrectHp { get { return m_iCorrectHp;} }
        //修正攻击值
        public int iAtkCorrect { get { return m_iAtkCorrect; } }
        //修正类型
        public MapCorrectType eMapCorrectType { get { return m_eMapCorrectType; } set { m_eMapCorrectType = value; } }

        /// <summary>
        /// Base coordinates on the X/Z plane; they start at (1500, 5000) for the left side and
        /// (4400, 5000) for the right, and change only through SetBasePos.
        /// </summary>
        public int iLeftBasePosX { get { return m_iLeftBasePosX; } }
        public int iLeftBasePosZ { get { return m_iLeftBasePosZ; } }
        public int iRightBaseX { get { return m_iRightBaseX; } }
        public int iRightBaseZ { get { return m_iRightBaseZ; } }
        public int iBossDamegedValue { get { return m_iBossDamegedValue; } }
        public MapDifficuty eMapDifficuty { get { return m_eMapDifficuty; } }

		/// <summary>
		/// Building lists for each side; this class never assigns them, so they remain null unless
		/// a subclass does.
		/// </summary>
		protected  List<BuildCreat> m_LeftBuildLt;
		protected  List<BuildCreat> m_RightBuildLt;

        public List<BuildCreat> LeftBuildLt { get { return m_LeftBuildLt; } }
        public List<BuildCreat> RightBuildLt { get { return m_RightBuildLt; } }
		/// <summary>
		/// Becomes true on the first InitMapData call, even when that call gets null map data.
		/// </summary>
		public bool Inited { get { return bInited;} }
        /// <summary>
        /// 设置修正常数
        /// </summary>
        /// <param name="iCorrectHp">修改HP</param>
        /// <param name="iAtkCorrect">修改攻击力</param>
        public void SetCorrectParam(int iCorrectHp = 0, int iAtkCorrect = 0)
        {
            // Both parameters default to 0, so calling SetCorrectParam() with no arguments sets
            // both corrections back to 0.
            this.m_iCorrectHp = iCorrectHp;
            this.m_iAtkCorrect = iAtkCorrect;
        }
        
		protected bool bInited = false;

		/// <summary>
		/// Barrier ID that subclasses use to look up barrier table rows; 0 until SetBarrierID is
		/// called.
		/// </summary>
		protected uint m_uBarrierID = 0;

		public void SetBarrierID(uint uBarrierID)
		{
			m_uBarrierID = uBarrierID;
		}

        /// <summary>
        /// Only stores the four values; unlike SetBornPos it notifies nothing else.
        /// </summary>
        protected virtual void SetBasePos(int iLeftBasePosX, int iLeftBasePosZ, int iRightBaseX, int iRightBaseZ)
        {
            m_iLeftBasePosX = iLeftBasePosX;
            m_iLeftBasePosZ = iLeftBasePosZ;
            m_iRightBaseX = iRightBaseX;
            m_iRightBaseZ = iRightBaseZ;
        }

        protected virtual void SetBornPos(int iLeftBornPosX, int iLeftBornPosZ, int iRightBornX, int iRightBornZ)
        {
            m_iLeftBornPosX = iLeftBornPosX;
            m_iLeftBornPosZ = iLeftBornPosZ;
            m_iRightBornPosX = iRightBornX;
            m_iRightBornPosZ = iRightBornZ;
            // Spawn points go to the main logic straight away, so an override that skips the base
            // call leaves the main logic with its earlier spawn points.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
        }

        #endregion
    #region 地图数据
        //出生点data
        public void InitMapData(BeMapData kMapData)
        {
			// Set before the null check, so a null argument still marks the map as initialized but
			// leaves the bounds, search range and path finder unchanged.
			bInited = true;
            if (kMapData != null)
            {
                m_iMapWidth = kMapData.iWidth;
                m_iMapHeight = kMapData.iHeight;
                m_iMapTopLeftX = kMapData.iLeftX;
                m_iMapTopLeftY = kMapData.iTopY;
                // The unit search range is the shorter map side: a 6000 by 4000 map gives 4000.
                int iMaxVector = Math.Min(m_iMapWidth, m_iMapHeight);
                m_iFindUnitRange = iMaxVector;
                // The same bounds, plus the grid size and grid data, go on to the path finder; the
                // last argument is always false here.
                BeMain.KIPathFinder.InitMapData(m_iMapWidth, m_iMapHeight, m_iMapTopLeftX, m_iMapTopLeftY, kMapData.iGridSize, kMapData.kGridData, false);
            }
        }
        //点出地图

		public virtual void FinalTurnGameover(int iCamp)
		{
			// Scans all units for the first building of camp iCamp. Finding one calls GameOver
			// with the other camp as the first argument (0 becomes 1, anything else becomes 0) and
			// stops the loop. If that camp has no building, nothing happens.
			FreeList lst = BeMain.KLogicMain.GetAllUnitList();
			int iCount = lst.Count;
			for(int i = 0; i < iCount; i++)
			{
				// Entries whose value is null are skipped.
				BeUnit kUnit = (BeUnit)lst[i].v;
				if (kUnit == null)
				{
					continue;
				}
				if (kUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
				{
					if( kUnit.KAttr.ICamp == iCamp )
					{
                        BeMain.KLogicMain.GameOver(kUnit.KAttr.ICamp == 0 ? 1 : 0, 2,false);//是否加分
						break;
					}
				}
			}
		}

        /// <summary>
        /// Default mapping: player index and camp are the same number, and GetTurnPlayerIndex
        /// likewise returns the camp whatever the turn.
        /// </summary>
        public virtual int GetPlayerCamp(int iPlayerIndex)
        {
            return iPlayerIndex;
        }

        /// <summary>
        /// Two camps by default, matching the left/right pairs of fields and lists.
        /// </summary>
        public virtual int GetCampNum()
        {
            return 2;
        }

 
        #endregion
        #region  模式逻辑

        /// <summary>
        /// Empty hooks for player connection events; subclasses override the ones they need.
        /// </summary>
        public virtual void OnPlayerLeave(int iPlayerIndex){}
        public virtual void OnPlayerNetDead(int iPlayerIndex){ }
        public virtual void OnPlayerReEnter(int iPlayerIndex){ }
        internal virtual int GetTurnPlayerIndex(int iCamp, int iCurTurn)
        {
            return iCamp;
        }

        /// <summary>
        /// Default army plan is eight zero slots in a fresh array on every call;
        /// GetNextTurnArmyCount returns the same shape.
        /// </summary>
        internal virtual int[] GetNextTurnArmy(int iCamp)
        {
            int[] turnArmy = new int[8];
            return turnArmy;

        }

        internal virtual int[] GetNextTurnArmyCount(int iCamp)
        {
            int[] turnArmyCount = new int[8];
            return turnArmyCount;
        }

        internal virtual int[] GetArmyFactoryPos(int iCamp)
        {
            // Default factory position (100, 100), built as a new array on each call.
            int[] armyFace = new int[2] { 100, 100 };
            return armyFace;
        }
        #endregion

        #region  SKill相关功能

        /// <summary>
        /// Skill ID maps to camp, and camp maps to the unit IDs that skill has targeted. Entries
        /// are created lazily by GetTargetedUnitList, so any lookup, even a read-only
        /// IsUnitTargeted call, leaves empty entries behind.
        /// </summary>
        public Dictionary<int,Dictionary<int, List<long>>> m_iTargetedUnitDic = new Dictionary<int, Dictionary<int, List<long>>>();
        public List<long>GetTargetedUnitList(int iSkillID, int iCamp)
        {
            // Creates the skill entry and then the camp entry on first use, so the method never
            // returns null and callers can add to the returned list directly.
            if (!m_iTargetedUnitDic.ContainsKey(iSkillID))
            {
                m_iTargetedUnitDic[iSkillID] = new Dictionary<int, List<long>>();
            }
            Dictionary<int, List<long>> kDict = m_iTargetedUnitDic[iSkillID];
            if (!kDict.ContainsKey(iCamp))
            {
                kDict[iCamp] = new List<long>();
            }
            return kDict[iCamp];
        }
        public bool IsUnitTargeted(long iUnitID, int iSkillID, int iCamp)
        {
            List<long> targetList = GetTargetedUnitList(iSkillID, iCamp);
            // Linear search of the list.
            return targetList.Contains(iUnitID);
        }
        public void AddTargetedUnit(long iUnitID, int iSkillID, int iCamp)
        {
            // IsUnitTargeted has already created both dictionary levels, so the direct indexing
            // below cannot miss; the check keeps each ID at most once per list.
            if (!IsUnitTargeted(iUnitID, iSkillID, iCamp))
            {
                m_iTargetedUnitDic[iSkillID][iCamp].Add(iUnitID);
            }
        }
        public void RemoveTargetedUnit(long iUnitID, int iSkillID, int iCamp)
        {
            List<long> targetList = GetTargetedUnitList(iSkillID, iCamp);
            // Because AddTargetedUnit never stores duplicates, one Remove takes the ID out
            // completely.
            if (IsUnitTargeted(iUnitID, iSkillID, iCamp))
            {
                m_iTargetedUnitDic[iSkillID][iCamp].Remove(iUnitID);
            }
        }
        #endregion

        #region  UI内容
        //战斗显示信息内容
        String[] MapGameOverMsg = { "成功摧毁敌军兵营！", "时间内未完成游戏目标！", "成功摧毁敌方基地！", "未成功完成目标！", "成功击败所有守路人！", "未战胜守路人！", "成功摧毁敌军战船！", "未成功守护己方单位！", "成功完成目标！", "己方基地被摧毁！", "成功击退目标！", "任务目标未完成！", "成功击杀目标！", "未完成基本目标！" };
        //地图基本变量
        protected int m_iMapTopLeftX = 0;
        protected int m_iMapTopLeftY = 0;
        protected int m_iMapWidth = 0;
        protected int m_iMapHeight = 0;
        /// <summary>
        /// Filled by InitMapData with the shorter map side; 0 before that.
        /// </summary>
        protected int m_iFindUnitRange = 0;
        //地图难度难度
        protected MapDifficuty m_eMapDifficuty = MapDifficuty.Normal;
        //Boss伤害血量
        protected int m_iBossDamegedValue = 0;
        //地图修正常数
        protected MapCorrectType m_eMapCorrectType = MapCorrectType.NoCorrect;
        /// <summary>
        /// Written only by SetCorrectParam and read through iCorrectHp and iAtkCorrect.
        /// </summary>
        protected int m_iCorrectHp = 0;
        protected int m_iAtkCorrect = 0;
        //出生点
        protected int m_iLeftBasePosX = 1500;
        protected int m_iLeftBasePosZ = 5000;
        /// <summary>
        /// Default spawn points; the right spawn starts at the same (1500, 5000) as the left until
        /// SetBornPos is called.
        /// </summary>
        protected int m_iLeftBornPosX = 1500; 
        protected int m_iLeftBornPosZ = 5000; 

        protected int m_iRightBaseX  = 4400;
        protected int m_iRightBaseZ = 5000;
        protected int m_iRightBornPosX = 1500;
        protected int m_iRightBornPosZ = 5000;

        //地图游戏战斗标志
        private BeGameResault m_eMapGameResault = BeGameResault.NotGameOver;
        /// <summary>
        /// iGameEndTime is set by subclasses to the tick of the result; iGameEndDelay (3) is the
        /// delay that OnMapGameOver passes on with the result.
        /// </summary>
        protected int iGameEndTime = 0;
        protected int iGameEndTipsTime = 0;
        protected int iGameEndDelay = 3;

        private long m_iWinNpcID = 0;
        private long m_iLoseNpcID = 0;

        /// <summary>
        /// The result starts as NotGameOver. After SetMapGameWin or SetMapGameLose, BMapGameOver is
        /// true and exactly one of BMapGameWin or BMapGameLose holds.
        /// </summary>
        public bool BMapGameOver { get { return m_eMapGameResault != BeGameResault.NotGameOver; } }
        public bool BMapGameWin { get { return m_eMapGameResault == BeGameResault.Win; } }
        public bool BMapGameLose { get { return m_eMapGameResault == BeGameResault.Lose; } }
        /// <summary>
        /// Either setter overwrites the other, so the last call decides the result.
        /// </summary>
        public void SetMapGameWin() { m_eMapGameResault = BeGameResault.Win; }
        public void SetMapGameLose() { m_eMapGameResault = BeGameResault.Lose; }

        protected void OnMapGameOver(int showTime, float offset, MapGameOverMsgType winMessage, MapGameOverMsgType loseMessage)
        {
            // Does nothing until a result is set. After that, each call broadcasts OnMapGameOver
            // with the win flag and iGameEndDelay, then runs the matching win or fail action with
            // the same delay.
            if (BMapGameOver)
            {
                Messenger.Broadcast<bool, int>("OnMapGameOver", BMapGameWin, iGameEndDelay);
                if (BMapGameWin)
                {
                    BeMain.KLogicMain.ActSetGameWin(iGameEndDelay);
                }
                else 
                {
                    BeMain.KLogicMain.ActSetGameFail(iGameEndDelay);
                }
            }
        }
        #endregion

        #region 设置地图所需npc用接口
        /// <summary>
        /// 这里设置地图npc用
        /// </summary>
        public void SetMapWinNpc(string sUnitTypeID, int iPosX, int iPosZ, double fFace, int iCamp, int iLevel = 1, int iPlayerIndex = -1)
        {
        }

        /// <summary>
        /// 这里设置地图npc用
        /// </summary>
        public void SetMapLoseNpc(string sUnitTypeID, int iPosX, int iPosZ, double fFace, int iCamp,  int iLevel = 1, int iPlayerIndex = -1)
        {
        }
        #endregion

        /// <summary>
        /// Virtual so a map can react to a difficulty change; the base only stores the value for
        /// eMapDifficuty.
        /// </summary>
        public virtual void SetMapDifficuty(MapDifficuty eMapDifficuty)
        {
            m_eMapDifficuty = eMapDifficuty;
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        public virtual void OnPreTheLastWar()
        {
        }
    }
}
