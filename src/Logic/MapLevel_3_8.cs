/*
 * Sets up and scripts one stage. It builds the same bases, defenders, soldier positions, wave
 * settings and star entries as the neighbouring 3-series stages, but loads enemy table 308.
 * OnSecondEvent shows the base prompts at second 1, then releases three U301 units from the middle
 * point toward the left base, at m_iWaitTime and 5 and 10 ticks after it. Deaths of camp 0 units
 * that are not buildings are counted through OnUnitDead. At the win, SetStart reads that count to
 * decide which stars to set, and only then does the base WinGame run.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class MapLevel_3_8 : BeFbBaseMap
    {
        /// <summary>
        /// The middle point on X and Z is where every scripted U301 appears.
        /// </summary>
        private int m_iMiddleX = 1000;

        private int m_iMiddleZ = 4000;

        /// <summary>
        /// Each new spawn overwrites this field, so after the third spawn it references only that
        /// last unit.
        /// </summary>
        private BeUnit kMan_1 = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(308);
            // This runs before the first read of the base position fields below, so every unit
            // placed afterwards relies on it.
            SetBasePos(3000, 6100, 8000, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The two camp 0 escorts stand 500 ahead of the base on X, at 300 either side on Z.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The defenders form three pairs at X offsets of -500, -1000 and -1500 from the camp 1
            // base, each pair 400 apart on either side of its Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            // Passes the wave timing and money fields to the shared barrier helper before any tick
            // runs, so OnSecondEvent sees the same m_iWaitTime.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Counts camp 0 units that die and are not buildings. The count only rises and is read
        /// once, in SetStart.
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
        /// <summary>
        /// SetStart runs before base.WinGame, so the star calls land ahead of whatever the base win
        /// does.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Example: 15 losses still pass here and set stars 1 and 2. 16 through 30 losses set
            // star 1 only, and above 30 only star 0 is set.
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
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The three spawns are 5 ticks apart, and each fires on exactly one tick because the
            // check is for equality.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 10)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The banner shares its tick with the first U301 spawn.
            if (iGtime == this.m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
