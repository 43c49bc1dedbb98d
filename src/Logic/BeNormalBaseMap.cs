/*
 * Creates the starting buildings of both camps for a map whose InitMap and DestroyMap do nothing.
 * InitAllBuild runs InitBuild for camps 0 and 1. Each InitBuild first calls the LeftBuildAdd or
 * RightBuildAdd hook, so the hook can fill the camp's list before it is read, then creates one
 * building per entry.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    ///<summary>
    ///ACT中会使用到的基地地图
    ///</summary>
	class BeNormalBaseMap : BeBaseMap
    {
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
			if (BuildLt == null)
				return;
			BuildCreat kBuild = null;
			for(int i=0;i<BuildLt.Count;i++)
			{

					kBuild = BuildLt[i];
					CreateSingleBuild(kBuild, iCamp);

			}
		}
		public override void InitMap()
		{
		}
        public override void DestroyMap()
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
			// SHOUHUSHOU_BUILD entries are skipped and give null; others are created facing pi
			// radians for camps above 0 and 0 otherwise.
			if (eBuildCreat.m_eBUILDTYPE == BUILDTYPE.SHOUHUSHOU_BUILD)
				return null;
			BeUnit kBuild = BeMain.KLogicMain.ActCreateUnit(eBuildCreat.m_iUnitTypeID, -1, -1,
                iCamp > 0 ? Math.PI : 0, iCamp, 30);
            return kBuild;
        }
		/// <summary>
		/// 创造左右建筑造成可能错位
		/// </summary>
		public virtual void LeftBuildAdd()
		{
		}
		public virtual void RightBuildAdd()
		{
		}
    }
}
