/*
 * Sets up a level with different base positions and fewer flanking units than its neighbours, plus
 * one right-camp U301 unit that appears at a fixed map point when the wave wait ends and heads for
 * the left base. OnUnitDead tallies deaths of left-camp non-building units, and SetStart turns
 * that tally into star results when WinGame runs, before the base win handling. Unlike the
 * neighbouring levels, no map drag area is set here.
 */
using System;
using UnityEngine;
namespace Logic
{
    public class MapLevel_L2_3_1 : BeFbBaseMap
    {
        /// <summary>
        /// The spawn point for kMan_1 is X 100, Z 4000, and it is read only on the second when
        /// iGtime equals m_iWaitTime.
        /// </summary>
        private int m_iMiddleX = 100;
        private int m_iMiddleZ = 4000;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1301);
            SetBasePos(3000, 6100, 8000, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Only two U003 units flank the left base, 500 ahead at Z ±300, and the right base
            // gets a single U005 placed 500 ahead on its own Z line.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            //按需求策划要求：需要在初始状态有一个英雄
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Assigned once, on the m_iWaitTime second; later seconds leave it unchanged.
        /// </summary>
        BeUnit kMan_1 = null;
        
        private int iOwnDeadUnitCount = 0;

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Left-camp units are counted unless their race is U_Building, and each death still
            // reaches the base handler.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            // Star results are written before base.WinGame runs.
            SetStart();
            base.WinGame();
        }


        /// <summary>
        /// Star 0 is always set. With 15 or fewer losses stars 1 and 2 are set, with 16 to 30 only
        /// star 1, and with more than 30 neither.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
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

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
          
                if (iGtime == 1)
                {
                    BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                    BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
                }
               

                if (iGtime == m_iWaitTime)
                {
                    // The unit is right-camp and faces 0; it is created at the middle point and
                    // then sent to the left base position.
                    kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                    kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                }
                if (iGtime == m_iWaitTime)
                {
                    ShowBanner(5);
                }
            
        }
    }
}
