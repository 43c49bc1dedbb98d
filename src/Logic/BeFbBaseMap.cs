/*
 * Runs a dungeon-style battle driven by three global events: game begin, a once-per-second tick
 * and unit death. InitMap subscribes the handlers and DestroyMap removes them. Each tick advances
 * the game clock, reports a set result through OnMapGameOver and spawns right-camp waves scheduled
 * in m_EmenyDic. It also declares a loss once the wave and wait times have passed, unless the map
 * is in its final turn. A main base dying decides the result, and when a side's tracked building
 * IDs run out, its base stops being invincible.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    ///<summary>
    ///FB中会使用到的基地地图
    ///</summary>
    public class BeFbBaseMap : BeBaseMap
    {
		/// <summary>
		/// Main bases of each side; when non-null, the right one dying wins the map and the left
		/// one dying loses it.
		/// </summary>
		protected  BeUnit m_LeftBase = null;
		protected  BeUnit m_RightBase = null;
        //基础设定
		protected  int m_iSecondMoney = 30;
		protected  int m_iWaitTime = 4;
		protected  int m_iWaveTime = 180;
		protected  int m_iMaxTurn = 1;
		protected  bool m_bFinalTurn= false;
        //设定对战时间
		protected  int iGtime = 0;
        //敌人坐标设定
		protected  List<long> m_LeftBaseID = new List<long>();
		protected  List<long> m_RightBaseID = new List<long>();
        //敌人兵力表
        protected Dictionary<int, List<UnitTypeAndNum> > m_EmenyDic = new Dictionary<int, List<UnitTypeAndNum> >();

		/// <summary>
		/// Level used for spawned units whose schedule entry gives level 0.
		/// </summary>
		protected int m_iLevel = 0;

        /// <summary>
        /// One spawn entry: unit type, how many to create, and their level, where 0 means the
        /// caller's level.
        /// </summary>
        public class UnitTypeAndNum
        {
            public int m_iUnitTypeID = 0;
            public int m_iNum = 0;
            public int m_iLevel = 0;
            public UnitTypeAndNum(int iUnitTypeID = 0, int iNum = 0, int iLevel = 0)
            {
                m_iUnitTypeID = iUnitTypeID;
                m_iNum = iNum;
                m_iLevel = iLevel;
            }
        }
		

        #region  设置初始数据
		//设定对应参数
        protected void SetMapParam(int iSecondMoney, int iWaitTime, int iWaveTime, int iMaxTurn, bool bFinalTurn)
        {
            m_iSecondMoney = iSecondMoney;
            m_iWaitTime = iWaitTime;
            m_iWaveTime = iWaveTime;
            m_iMaxTurn = iMaxTurn;
            m_bFinalTurn = bFinalTurn;
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
        }

		//移除基地数组
		protected void RemoveBase(BeUnit kDeadedUnit)
		{
			// Chooses the list by camp (0 is left, anything else right) and removes the unit's ID
			// if present; a unit not in the list changes nothing.
			long lBaseID=-1;
			if(kDeadedUnit.KAttr.ICamp==0)
			{
				lBaseID=RemoveBaseIndex( kDeadedUnit,m_LeftBaseID);
                if (lBaseID != -1)
				m_LeftBaseID.Remove(lBaseID);

			}
			else
			{
				lBaseID=RemoveBaseIndex(kDeadedUnit,m_RightBaseID);
                if (lBaseID != -1) 
				m_RightBaseID.Remove(lBaseID);
			}

		}
		private long RemoveBaseIndex(BeUnit kDeadedUnit,List<long>m_BaseID)
		{
			// Returns the matching ID, or -1 when the unit is not in the list.
			long lBaseID =-1;
			for(int i=0;i<m_BaseID.Count;i++)
			{
				if(kDeadedUnit.ActGetUnitID()==m_BaseID[i])
				{
					lBaseID=m_BaseID[i];
					break;

				}
			}
			return lBaseID;
		}


        #endregion

        #region  更新函数
        public override void InitMap()
        {

            // Each handler added here is removed in DestroyMap; removing with a new delegate works
            // because delegates compare equal when target and method match.
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(OnGameBegin);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(OnSecondEvent);
            DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);

        }

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(OnGameBegin);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(OnSecondEvent);
            DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(OnUnitDead);

        }

		#region Deletegate Update
       public virtual void OnGameBegin()
        {
        }

		public void ShowBanner(int iDuration)
		{
			Table.Barrier kBarrier = StaticData.KBarrierTableInfo.Get(m_uBarrierID);
			if (kBarrier == null)
			{
				Log.Debug("kBarrier是空！！" );
				return;
			}
			BeMain.KIClientMain.ShowBannerTips(kBarrier.acStar1, iDuration);
		}

		public void ShowBanner(int iDuration,string szDes)
		{
			BeMain.KIClientMain.ShowBannerTips(szDes, iDuration);
		}

        //默认情况下时间超时算输
        //可以在该函数中重写时间算法。
        public virtual void OnSecondEvent()
        {
            // Game clock, one step per second event.
            iGtime += 1;

            // Runs every tick, so once a result is set, the broadcast and the win or fail action
            // are sent again on each later tick.
            OnMapGameOver(5,0.3f, MapGameOverMsgType.success_destroy_enemy_barracks, MapGameOverMsgType.failed_finish_game_target_point_in_time);
            // Wave keys count seconds after the wait time and after iInitTime. With m_iWaitTime 4
            // and iInitTime 0, the entry at key 10 spawns when iGtime reaches 14. Nothing spawns
            // after a result is set.
            if (m_EmenyDic. ContainsKey(iGtime - m_iWaitTime-iInitTime)&& !BMapGameOver)
            {
                RobotCreateUnitOnTime(iGtime - m_iWaitTime-iInitTime, m_iLevel);
            }
            // Timeout: with the defaults 180 and 4, the map is lost at tick 184, unless a result
            // already exists or m_bFinalTurn is set.
            if(iGtime>=m_iWaveTime+m_iWaitTime&& !BMapGameOver && !m_bFinalTurn)
            {

                LoseGame();

            }


        }

        public virtual void OnUnitDead(BeUnit kDeadUnit,BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The right base dying counts as a win and the left base dying as a loss, each only
            // if no result has been set yet.
            if (m_RightBase != null)
                if (kDeadUnit.ActGetUnitID() == m_RightBase.ActGetUnitID() && !BMapGameOver)
                {
                    WinGame();

                }

            if (m_LeftBase != null)
                if (kDeadUnit.ActGetUnitID() == m_LeftBase.ActGetUnitID() && !BMapGameOver)
                {
                    LoseGame();
                }
			// Any dead building is dropped from its side's ID list, and a side whose list is empty
			// has its base's invincibility turned off; this runs again on each later building
			// death.
			if(kDeadUnit.KAttr.uUnitRace == UnitRaceType.U_Building)
			{
				RemoveBase(kDeadUnit);
				if(m_LeftBaseID.Count==0)
				{
					if(m_LeftBase!=null)
					m_LeftBase.ActSetUnitInvincible(false);
				}
				if(m_RightBaseID.Count==0)
				{
					if (m_RightBase != null)
					m_RightBase.ActSetUnitInvincible(false);
				}
			}
        }

        /// <summary>
        /// 当副本中赢的时候
        /// </summary>
        protected virtual void WinGame()
        {
            SetMapGameWin();
            // Records the tick of the result; LoseGame does the same.
            iGameEndTime = iGtime;
            
        }

        protected virtual void LoseGame()
        {
            SetMapGameLose();
            iGameEndTime = iGtime;
        }
        #endregion
        #endregion


       #region DelegateUpdate 构建地图逻辑
		//初始化怪兽
        protected virtual void InitEmenyDic(int iStartID)
        {
            // Rebuilds the schedule from the army table rows for iStartID; with no rows, the
            // schedule stays empty and iInitTime is unchanged.
            m_EmenyDic.Clear();
            //出兵表初始化数据
			Dictionary<int, Table.Maparmy>  MapArmyDic =StaticData.kMaparmy .Get (iStartID);
			if (MapArmyDic == null)
				return;
			foreach(KeyValuePair<int, Table.Maparmy> item in MapArmyDic)
			{
				MapEmenyArmy(item.Value);
			}
			// Makes wave keys count from the time of this call. At iGtime 50 with m_iWaitTime 4,
			// iInitTime is 46, so key 10 fires at tick 60. At iGtime 0, iInitTime is 0 and key 10
			// fires at tick 14, after the wait.
			if(iGtime!=000)
			{
				iInitTime=iGtime-m_iWaitTime;
			}
			else 
			{
				iInitTime=iGtime;
			}
	
	}
	
		//Map 出兵表
		protected void MapEmenyArmy(Table.Maparmy kMaparmy)
		{
			// Unit IDs in sUnitLt are comma-separated and paired by position with iCount. An empty
			// or quoted-empty entry is logged and skipped, but its index still advances, so the
			// remaining counts stay aligned.
			List<int> array=kMaparmy.iCount;
			List<UnitTypeAndNum> kList =new List<UnitTypeAndNum>();
            int iLevel = 1;
            string armyList = kMaparmy.sUnitLt;
			string[] uStrArray=armyList.Split(new char[]{','});
            for (int i = 0; i < uStrArray.Length; i++ )
            {
                if (uStrArray[i] == "" || uStrArray[i] == null || uStrArray[i] == "\"\"")
                {
                    Log.Debug("填表Maparmy出错！！！");
                }
                else
                kList.Add(new UnitTypeAndNum( BeSupport.IDStrToInt(uStrArray[i]), array[i], iLevel ));
            }
            

			// Dictionary.Add throws if two rows share the same iSec.
			m_EmenyDic .Add (kMaparmy.iSec,kList);
		}

	  #endregion

        #region  房间判定

		private int iInitTime=0;
		protected virtual void RobotCreateUnitOnTime(int iTime, int iLevel)
		{
			//新的出兵
			 List<UnitTypeAndNum>KList=m_EmenyDic[iTime];
			 UnitTypeAndNum kUTAN =null;
			 for (int i = 0; i < KList.Count;i++ )
			 {
				 kUTAN = KList[i];
				 if (kUTAN.m_iLevel != 0)
				 {
					 RobotCreateUnit(kUTAN.m_iNum,kUTAN.m_iUnitTypeID, kUTAN.m_iLevel);
				 }
				 else
				 {
					 RobotCreateUnit(kUTAN.m_iNum, kUTAN.m_iUnitTypeID, iLevel);
				 }
			 }

		}
		protected void RobotCreateUnit( int iSummonCount,int iUnitTypeID,int iLevel )
		{
			// Waves always go to the right camp and start from that camp's born point.
			BeCampData KRightCamp = BeMain.KLogicMain.GetBeCampData((int)BeCampType.BCT_RIGHT);
			List<CreateUnitData> kSortUnitLt = new List<CreateUnitData>();
			SetUnitData(iSummonCount,iUnitTypeID, ref kSortUnitLt);
			CreateUnit(KRightCamp,(int)BeCampType.BCT_RIGHT,iLevel, kSortUnitLt);
		}

        private void SetUnitData(int iCreateCount, int iUnitTypeID,ref List<CreateUnitData> kSortUnitLt)
		{
		    // Splits the count into groups no larger than the column limit for the unit's
		    // collision size. For example, 30 units with a limit of 12 give groups of 12, 12 and
		    // 6. The do-while always adds at least one group, so a count of 0 yields one group of
		    // 0 units.
		    int  iColummMaxNum = 12;
			kSortUnitLt.Clear();
			int iTmp = iCreateCount;
			do
			{
				CreateUnitData kTmpUnitData = new CreateUnitData();
				kTmpUnitData.iMoveSpeed = StaticData.KUnitTableInfo.Get(iUnitTypeID).iMoveSpeed;
                kTmpUnitData.iUnitTypeID =iUnitTypeID;
				kTmpUnitData.iCollision = StaticData.KUnitTableInfo.Get(iUnitTypeID).iCollision;
				iColummMaxNum = BeMain.KLogicMain.GetColummMaxNum(kTmpUnitData.iCollision);
                kTmpUnitData.iUnitNum = iTmp > iColummMaxNum ? iColummMaxNum : iTmp;
				iTmp -= iColummMaxNum;
				kSortUnitLt.Add(kTmpUnitData);
			}
			while (iTmp > 0);


		}
		//创建单位
        private void CreateUnit( BeCampData kCampData ,int iCamp,int iLevel, List<CreateUnitData> kSortUnitLt)
		{
			int iBornX = kCampData.iBornX;
			int iBornY = kCampData.iBornY;
			CreateUnitData kCreateUnitData = null;
			for (int i = 0; i < kSortUnitLt.Count; i++)
			{
				kCreateUnitData = kSortUnitLt[i];
				for (int j = 0; j < kCreateUnitData.iUnitNum; j++)
				{
					//创建兵种的X轴位置会根据相撞列数与相撞列距确认
					if (j % 2 == 0)
					{
						// j stays below iUnitNum, so each step adds plus or minus j column
						// distances to the running Y. With distance d, units land at 0, -d, +d,
						// -2d, +2d and so on around the start. iBornY is not reset between groups.
						iBornY = j % kCreateUnitData.iUnitNum * BeMain.KLogicMain.GetColumnDis(kCreateUnitData.iCollision) + iBornY;
					}
					else
					{
						iBornY = -j % kCreateUnitData.iUnitNum * BeMain.KLogicMain.GetColumnDis(kCreateUnitData.iCollision) + iBornY;
					}
					BeUnit kTmpUnit = BeMain.KLogicMain.KUnitMgr.CreateUnit(kCreateUnitData.iUnitTypeID, iBornX
						, iBornY, iCamp, kCampData.iCurTurnPlayerIndex, iLevel, kCampData.kCurTurnPlayer.kCards[kCreateUnitData.iIndex].iRank);
					// Each unit is sent toward the camp's attack point along the camp's road
					// points.
					kTmpUnit.SetUnitMoveTargetPos(kCampData.iAttackX, kCampData.iAttackY);
					kTmpUnit.SetUnitRoadPoint(kCampData.kPlayerRoadPoint);
				}
			}
			// One flash effect at the born point per call.
			BeMain.KLogicMain.KEffectMgr.AddEffect(kCampData.iBornX ,kCampData.iBornY ,0, null ,"Com_flash",1500);
		}

        #endregion


    }

}
