/*
 * Sets up and scripts one stage. It uses the standard 3-series layout, with an invincible camp 0
 * base, two U003 escorts, an invincible camp 1 base and six paired defenders, and loads enemy
 * table 309. OnSecondEvent shows the base prompts at second 1, then at m_iWaitTime spawns a single
 * U309 at the middle point, sends it toward the left base and shows the banner. OnUnitDead counts
 * camp 0 losses that are not buildings, and WinGame passes that count to SetStart to pick stars
 * before base.WinGame.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class MapLevel_3_9 : BeFbBaseMap
    {
        /// <summary>
        /// X and Z of the middle point where the scripted U309 spawns.
        /// </summary>
        private int m_iMiddleX = 1000;

        private int m_iMiddleZ = 4000;

        /// <summary>
        /// Holds the U309 spawned in OnSecondEvent and stays null until m_iWaitTime is reached.
        /// </summary>
        private BeUnit kMan_1 = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(309);
            // This runs before the first read of the base position fields below, so it must stay
            // ahead of all ActCreateUnit calls.
            SetBasePos(3000, 6100, 8000, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());

            // Soldier positions are 300 in front of each base on X, toward the other side, at the
            // base's own Z.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Stars 1 and 2 take the limits 30 and 15, which are the same loss limits SetStart
            // tests at the win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Counts camp 0 units that are not buildings, the same camp value the left base was
        /// created with, whenever they die.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Star 0 is set on every win, whatever the losses. Example: 12 losses add stars 1 and
            // 2, 25 add star 1, and 40 add none.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // base.OnSecondEvent runs first, and every step below tests iGtime for equality, so
            // each fires once.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                // A U309, set to camp 1 by the fifth argument, spawns at the middle point and is
                // given the left base as its final position.
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == this.m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
