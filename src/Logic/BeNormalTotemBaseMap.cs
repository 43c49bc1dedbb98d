/*
 * Runs a PVP map whose per-second logic is held in a list of occupy points. InitMap sets the
 * per-second money to 30, subscribes four global events, marks the map as PVP and calls the
 * SetOccupyData hook; DestroyMap unsubscribes the same four. Each second, every occupy point
 * updates and its camp, result and count are sent to the client. Each new unit gets the buff of
 * every occupied point whose result matches its camp. The building helpers mirror those of the
 * normal base map.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 不放置防御建筑的基础地图
    /// </summary>
    class BeNormalTotemBaseMap:BeBaseMap
    {
        public override void InitMap()
        {
            //秒金币
            BeMain.KLogicMain.SetSecondMoney(30);
            DelegateMethod.kDelegateGameBegin += new DelegateMethod.OnGameBegin(OnGameBegin);
			DelegateMethod.kDelegateUnitDead += new DelegateMethod.OnUnitDead(OnUnitDead);
            DelegateMethod.kDelegateSecondEvent += new DelegateMethod.OnSecondEvent(OnSecondEvent);
			DelegateMethod.kDelegateCreateUnit += new DelegateMethod.OnCreateUnit(OnCreateUnit);

			//设置pvp地图
			BeMain.KLogicMain.SetPvp(true);
			// Runs after the event subscriptions, so occupy points added here are updated from the
			// first tick on.
			SetOccupyData();
		}

        public override void DestroyMap()
        {
            DelegateMethod.kDelegateGameBegin -= new DelegateMethod.OnGameBegin(OnGameBegin);
			DelegateMethod.kDelegateUnitDead -= new DelegateMethod.OnUnitDead(OnUnitDead);
            DelegateMethod.kDelegateSecondEvent -= new DelegateMethod.OnSecondEvent(OnSecondEvent);
			DelegateMethod.kDelegateCreateUnit -= new DelegateMethod.OnCreateUnit(OnCreateUnit);
		}

#region 功能相关
        protected int iGtime = 0;

		protected List<OccupyBase> m_OccupyBaseLt = new List<OccupyBase>();

        public virtual void OnGameBegin()
        {

        }

        public virtual void OnUnitDead(BeUnit kUnit,BeUnit kKillerUnit, int iSkillTypeID)
        {
        }

        public virtual void OnSecondEvent()
        {
            iGtime += 1;
			foreach (OccupyBase kOccupy in m_OccupyBaseLt)
			{
				kOccupy.UpdateOnSecond();
				// Sent every second for each point, after that point's update.
				BeMain.KIClientMain.OccupyData(kOccupy.eOccupyCamp, kOccupy.eOccupyCampResult, kOccupy.iOccupyTimes,false);
			}
        }

		public virtual void OnCreateUnit(BeUnit kUnit)
		{
			foreach (OccupyBase kOccupy in m_OccupyBaseLt)
			{
				// eOccupyCampResult is compared as an int with the unit's camp.
				if (kOccupy.IsOccupy() && kUnit.KAttr.ICamp == (int)kOccupy.eOccupyCampResult)
				{
					kOccupy.AddBuff(kUnit);
				}
			}
		}

#endregion

#region 地图逻辑
		public virtual void SetOccupyData()
		{
		}
		public virtual void LeftBuildAdd()
		{
		}
		public virtual void RightBuildAdd()
		{
		}
        public virtual void InitAllBuild()
        {
            for (int iCamp = 0; iCamp < 2; iCamp++ )
            {
                InitBuild(iCamp);
            }
        }

        public virtual BeUnit CreateSingleBuild(BuildCreat eBuildCreat, int iCamp)
        {
			if (eBuildCreat.m_eBUILDTYPE == BUILDTYPE.SHOUHUSHOU_BUILD)
				return null;
			BeUnit kBuild = BeMain.KLogicMain.ActCreateUnit(eBuildCreat.m_iUnitTypeID, -1, -1, 
                iCamp > 0 ? Math.PI : 0, iCamp, 30);
            return kBuild;
        }
        protected virtual void InitBuild(int iCamp)
        {
            List<BuildCreat> BuildLt = null;
            switch (iCamp)
            {
                case (int)BeCampType.BCT_LEFT:
					LeftBuildAdd();
                    BuildLt = m_LeftBuildLt;
                    break;
                case (int)BeCampType.BCT_RIGHT:
					RightBuildAdd();
                    BuildLt = m_RightBuildLt;
                    break;
                default:
                    Log.Debug("建筑建造有问题！！");
                    break;
            }
            // A camp other than left or right is logged and creates nothing.
            if (BuildLt!=null)
            {
                foreach (BuildCreat creat in BuildLt)
                {
                    CreateSingleBuild(creat, iCamp);
                }
            }
        }
#endregion
    }
}
