/*
 * Sets up the same mirrored two-sided lane, plus a U613 unit pinned near the right base.
 * OnGameBegin places the bases and paired units, stores the central unit ids in Num1 and Num2, and
 * keeps the pinned unit in kHero. OnUnitDead counts camp-0 non-building losses. Num1's death sends
 * a U010 at the right base and retreats the left spawn. Num2's death does the mirror of that, and
 * also frees kHero and sends it at the left base with a pop. WinGame derives stars from the loss
 * count.
 */
using System;
using UnityEngine;
namespace Logic
{
    /// <summary>
    /// 副本6-13
    /// </summary>
    public class MapLevel_6_13 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(613);
            // The left base is at x=1000 and the right at x=9500, both on Z 4800, so the born
            // fields become 3500 and 7000.
            SetBasePos(1000, 4800, 9500, 4800);
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;

            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Columns sit 500, 1400, 2300 and 3200 from each base, with units in pairs at Z
            // +/-400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());


            // Remembered so OnUnitDead can match this unit's death.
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


            // Num2 is appended to m_RightBaseID only after the other right units.
            m_RightBaseID.Add(Num2);

            // Placed 700 in front of the right base (x=8800) with two extra trailing arguments, 0
            // and 1, then pinned until Num2 dies.
            kHero = BeMain.KLogicMain.ActCreateUnit("U613", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0, 1);
            kHero.ActSetUnitCanNotMove(true);


            // The 2600 offsets put the soldier points at 3600 and 6900, not at the born fields
            // passed later.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The limits 30 and 15 reappear in SetStart, which passes -1 as the second argument.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        private long Num1 = 0;
        private long Num2 = 0;
        /// <summary>
        /// Assigned in OnGameBegin and dereferenced in OnUnitDead, which depends on that order;
        /// until then the field is null.
        /// </summary>
        private BeUnit kHero=null;
        private BeUnit Monster = null;
       


        /// <summary>
        /// Counts camp-0 non-building deaths for SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit = null, int iSkillTypeID = 0)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }


            // Counting happens before the base handler, and the Num1/Num2 reactions happen after
            // it.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                // U010 spawns at x=3200 bound for the right base. The left spawn retreats to 1300,
                // and the right spawn keeps its born value, 7000.
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);

                m_iLeftBornPosX = m_iLeftBasePosX+300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
            }

            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                // Mirror case: U010 at x=7300 heads left, and the right spawn moves to 9200.
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);

                m_iRightBornPosX = m_iRightBaseX-300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ);
                // The pinned unit at x=8800 is released and sent to the left base. Its pop uses a
                // duration argument of 6000 rather than the 60000 used for the base pops.
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }

        }
        protected override void WinGame()
        {
            // Stars are settled before the base win handling runs.
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            // Ten losses light stars 0, 1 and 2; 25 losses light 0 and 1; 40 losses light only 0.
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
            base.OnSecondEvent();

            // Runs once, at iGtime 1, giving both bases a pop with duration argument 60000.
            if (iGtime == 1)
            {

                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Fires when the counter reaches m_iWaitTime, the wait value also given to
            // SetBarrierInfo.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }
}
