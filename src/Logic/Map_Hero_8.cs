/*
 * Builds a hero boss stage from entry 2008. The left side has an invincible U001 base, with U009,
 * U002 and U003 units listed in m_LeftBaseID. The right side has a UH08 boss that is given the
 * left base as its final position and shown with a boss health bar. iCount keeps the U002 unit's
 * ID, so OnUnitDead can pull the soldier start back when that unit dies, before the base class
 * handles the death.
 */
using UnityEngine;
using System;

namespace Logic
{
    public class Map_Hero_8 : BeFbBaseMap
    {

        //地图刷新相关

        public override void OnGameBegin()
        {
			//地图参数设置
			iGtime = 0;
			m_iLevel = BeMain.KLogicMain.IPlayerRank;
			//加载副本表数据
			InitEmenyDic(2008);
			
			//初始化基地位置
			SetBasePos(1000, 1000, 7500, 1000);
			
			m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
			m_LeftBase.ActSetUnitInvincible(true);
			m_LeftBase.ActSetUnitBaseBuilding(true);
			m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX+500, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID());
			
			// iCount holds a unit ID, not a count, and OnUnitDead compares every death against it.
			iCount = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 1500, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID();
			m_LeftBaseID.Add(iCount);
			// m_LeftBaseID gets U009, U002 and U003, at +500, +1500 and +2000 from the left base
			// X.
			m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID());

			//右边的副武器
			m_RightBase = BeMain.KLogicMain.ActCreateUnit("UH08", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
			m_RightBase.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
			BeMain.KIClientMain.InitBossLevelBlood(BeSupport.IDStrToInt("UH08"), m_RightBase);

			//士兵起始位置以及发射武器
			BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX+1800, m_iLeftBasePosZ, m_iRightBaseX, m_iRightBaseZ, true);

			//设置刷怪的参数
			BarrierPubFunc.SetBarrierInfo(
				m_iWaveTime,
				m_iWaitTime,
				m_iMaxTurn,
				m_bFinalTurn,
				m_iSecondMoney
				);
			
			//加载英雄
			BeMain.KLogicMain.AddHeroOnStart(-300);
			
		}
		public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
		{
			
			// This is the only death the class itself reacts to: the U002 unit stored in
			// OnGameBegin.
			if(kDeadUnit.ActGetUnitID() == iCount)                                                                                     
			{
				// The soldier start moves from +1800 to +300 relative to the left base, which is
				// 1500 nearer to it.
				BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX+300, m_iLeftBasePosZ, m_iRightBaseX, m_iRightBaseZ, true);
			}
			
			// The base class handles every death after the check above.
			base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
		}

		public override void OnSecondEvent()
		{
			// The base runs first, and both overhead pops appear only on the call where iGtime
			// equals 1.
			base.OnSecondEvent();
			//时间
			if (iGtime == 1)
			{
				BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
				BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
			}
		}


		//士兵出生点
		override internal int[] GetArmyFactoryPos(int iCamp)
		{
			// A camp other than 0 or 1 receives the zeroed {0, 0}.
			int[] iPos = new int[2];

			switch (iCamp)
			{
				case 0:

					iPos[0] = m_iLeftBasePosX;
					iPos[1] = 1000;
					break;
				case 1:

					iPos[0] = m_iRightBaseX;
					iPos[1] = 1000;
					break;
			}
			return iPos;
		}
		/// <summary>
		/// This field is 0 until OnGameBegin stores the U002 unit's ID.
		/// </summary>
		long iCount = 0;
	}
}
