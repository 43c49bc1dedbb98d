/*
 * Sets up a fixed-level test map. It creates a left base, a 3x3 block of UD25 units and one UD26
 * in front of the right base, the barrier waves and three star slots. It then decides the match
 * from unit deaths. OnUnitDead counts camp-0 losses that are not buildings in iOwnDeadUnitCount.
 * It declares a win once a U101 or U102 death leaves that unit's camp with no living unit, and a
 * loss when the left base dies. WinGame is overridden so that SetStart turns the loss count into
 * star results before the base class finishes the win.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Logic
{
    public class MapTest_2 : BeFbBaseMap
    {
        /// <summary>
        /// Only OnUnitDead raises this count, and only SetStart reads it. It starts at 0 when the
        /// map object is built; OnGameBegin does not reset it.
        /// </summary>
        int iOwnDeadUnitCount = 0;

		/// <summary>
		/// 测试
		/// </summary>
		void test()
		{
			
			for (int i = 0; i < 180; i++ )
			{
				if (i % 180 == 0 && i > 4)
				{
					List<BeFbBaseMap.UnitTypeAndNum> kEnemyInfo = new List<BeFbBaseMap.UnitTypeAndNum>();
					kEnemyInfo.Add(new BeFbBaseMap.UnitTypeAndNum(BeSupport.IDStrToInt("UD24"), 1, 0));
					m_EmenyDic.Add(i, kEnemyInfo);
				}
			}
		}

        //地图刷新相关
        public override void OnGameBegin()
        {
            //地图参数设置
			iGtime = 0;
            // The level is fixed at 99 here, and every unit created below receives it.
            m_iLevel = 99;
			test();
			//设置水平滚动
			BeMain.KIClientMain.SetMapDragArea(36, 26);

            //初始化基地位置
            SetBasePos(1500, 5000, 4400, 5000);
            //设置地图参数
            SetMapParam(10000, 3, 180, 1, false);
			// The left base is the one unit whose death triggers LoseGame in OnUnitDead.
			m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX , m_iLeftBasePosZ, 0, 0, m_iLevel);
			m_LeftBase.ActSetUnitBaseBuilding(true);
			//右边的阵法
			long llUnitId1 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX - 25, m_iRightBaseZ -25, Math.PI, 1, m_iLevel).ActGetUnitID();
			// These nine UD25 units form a 3x3 grid around the right base, with X and Z offsets of
			// -25, 0 and +25 each, all facing Math.PI in camp 1.
			long llUnitId2 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX - 25, m_iRightBaseZ   , Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId3 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX - 25, m_iRightBaseZ +25, Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId4 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX , m_iRightBaseZ -25, Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId5 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX , m_iRightBaseZ  , Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId6 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX , m_iRightBaseZ +25, Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId7 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX+25, m_iRightBaseZ -25, Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId8 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX+25, m_iRightBaseZ  , Math.PI, 1, m_iLevel).ActGetUnitID();
			long llUnitId9 = BeMain.KLogicMain.ActCreateUnit("UD25", m_iRightBaseX+25, m_iRightBaseZ +25, Math.PI, 1, m_iLevel).ActGetUnitID();
			// The UD26 unit stands 150 further along X than the grid's centre, at the same Z as
			// the right base.
			long llUnitId10= BeMain.KLogicMain.ActCreateUnit("UD26", m_iRightBaseX+150, m_iRightBaseZ  , Math.PI, 1, m_iLevel).ActGetUnitID();

			// Soldiers start 300 along X from the left base and are given the right base position
			// as the second point.
			BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX+300, m_iLeftBasePosZ, m_iRightBaseX, m_iRightBaseZ, true);
            //设置刷怪的参数
            BarrierPubFunc.SetBarrierInfo(
                m_iWaveTime,
                m_iWaitTime,
                m_iMaxTurn,
                m_bFinalTurn,
				m_iSecondMoney
                );
			// Each slot gets 0 as its second argument here, while SetStart later passes -1 for the
			// same slots. Slots 1 and 2 carry 30 and 15, the same numbers that bound the
			// death-count ranges in SetStart.
			BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
			BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
			BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            Log.Debug("Level_1_1");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so losing camp-0 structures does not cost stars.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // Only a U101 or U102 death starts the full survivor scan, so the scan does not run on
            // every death.
            if (kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U101") || kDeadUnit.ActGetUnitTypeID() == BeSupport.IDStrToInt("U102"))
            {
                bool bIsAllDead = true;
                // The scan covers the dead unit's own camp, whichever camp that is. An empty list
                // leaves bIsAllDead true and counts as a win.
                List<BeUnit> kEnemyUnitLt = BeMain.KLogicMain.GetSameCampAllUnit(kDeadUnit.KAttr.ICamp);
                BeUnit kEnemyUnit = null;
                for (int i = 0; i < kEnemyUnitLt.Count; i++)
                {
                    kEnemyUnit = kEnemyUnitLt[i];
                    if (kEnemyUnit.IsAlive())
                    {
                        bIsAllDead = false;
                        break;
                    }
                }

                // The BMapGameOver check stops a second WinGame if several checked deaths arrive
                // after the game has ended.
                if (bIsAllDead && !BMapGameOver)
                {
                    WinGame();
                }
            }
            // This check runs for every death, separately from the win check above.
            if (kDeadUnit.ActGetUnitID() == m_LeftBase.ActGetUnitID())
            {
                LoseGame();
            }
        }
        void SetStart()
        {
            // Slot 0 is always set. Slots 1 and 2 depend on iOwnDeadUnitCount: for example, 10
            // losses set slots 0, 1 and 2; 20 losses set slots 0 and 1; 31 or more set only slot
            // 0.
            BeMain.KLogicMain.ActSetStarActive(0,-1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15); 
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30); 
            }
        }

        protected override void WinGame()
        {
            // The stars are set before base.WinGame so that they are already in place when the
            // base class ends the game.
            SetStart();
            base.WinGame();
        }
    }
}
