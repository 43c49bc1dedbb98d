/*
 * Builds a mirrored two-sided lane in which each side gets an invincible base building and paired
 * units in four columns, with Num1 and Num2 marking one central unit per side. OnUnitDead counts
 * camp-0 non-building losses. On the death of Num1 or Num2, it spawns a U010 that marches on the
 * enemy base while the owning side's soldier spawn retreats to 300 from its base. OnSecondEvent
 * shows pops and a banner from the tick counter, and WinGame awards stars from the loss total.
 */
using System;
using UnityEngine;
namespace Logic
{
    /// <summary>
    /// 副本6-12
    /// </summary>
    public class MapLevel_6_12 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // The reset ensures the iGtime == 1 and iGtime == m_iWaitTime checks in OnSecondEvent
            // fire on fixed ticks counted from the start of the game.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(612);
            SetBasePos(1000, 4800, 9500, 4800);
            // With a left base X of 1000 and a right base X of 9500 from SetBasePos, the born
            // points are 3500 and 7000.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;

            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Left units are created with 0 and facing 0, and right units with 1 and Math.PI, so
            // one layout serves both sides mirrored.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());


            // Num1's id drives the special case in OnUnitDead; it is the only left unit on the
            // base's Z line.
            Num1=BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());

            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());


            // Added last, so Num2 ends the right list rather than sitting beside its column.
            m_RightBaseID.Add(Num2);


            // The 2600 offsets give 3600 and 6900, each 100 further from its base than the born
            // fields.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The second argument is 0 at start and -1 in SetStart, where 30 and 15 reappear as
            // the loss limits.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        private long Num1 = 0;
        private long Num2 = 0;
        
        private BeUnit Monster=null;



        /// <summary>
        /// Incremented in OnUnitDead and read only by SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit = null, int iSkillTypeID = 0)
        {
            // Both conditions must hold, so a camp-1 soldier or a camp-0 building leaves the count
            // unchanged.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }


            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            // When Num1 dies, U010 spawns at x=3200 heading for x=9500, and the left spawn moves
            // to 1300. The right point is passed its stored born value.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                
                m_iLeftBornPosX = m_iLeftBasePosX+300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
            }

            // Same steps for Num2, mirrored: U010 at x=7300 heads for the left base, and the right
            // spawn becomes 9200.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                
                m_iRightBornPosX = m_iRightBaseX-300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
            }

        }
        /// <summary>
        /// SetStart runs before base.WinGame, so the star state is set before the base win
        /// handling.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            // The boundaries are inclusive: 15 losses still earns stars 1 and 2, 16 drops to star
            // 1 only, and 31 leaves only star 0.
            if (iOwnDeadUnitCount <= 15)
            {
                //星星亮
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
            // The checks below see iGtime as it stands after the base handler.
            base.OnSecondEvent();

            if (iGtime == 1)
            {

                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }
}
