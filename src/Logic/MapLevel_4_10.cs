/*
 * Sets up and scripts one stage with a held attacker, loading enemy table 410. OnGameBegin builds
 * the camp 0 base with two U007 escorts and the camp 1 base with ten defenders spread wider the
 * farther they stand from it. It also places a U410 unit (kMan) in front of the camp 1 base and
 * locks it in place. OnSecondEvent shows the base prompts at second 1 and the banner at
 * m_iWaitTime. At m_iWaitTime + 80 it unlocks kMan and sends it to the left base. OnUnitDead
 * counts camp 0 losses that are not buildings, and WinGame grades stars through SetStart.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class MapLevel_4_10 : BeFbBaseMap
    {
        /// <summary>
        /// Set in OnGameBegin and used in OnSecondEvent, so OnGameBegin must run before the release
        /// tick.
        /// </summary>
        private BeUnit kMan = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(410);
            // This must stay ahead of every ActCreateUnit below, which read the base position
            // fields.
            SetBasePos(1700, 3700, 7500, 3800);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            // The defenders fan out as they get farther from the base: the Z spread is 400 at -500
            // X, 600 at -1000, 800 at -1500, and at -2000 it is 1000 and 300.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            // The U410 starts 700 in front of the camp 1 base with heading Math.PI, and is locked
            // in place until OnSecondEvent frees it.
            kMan = BeMain.KLogicMain.ActCreateUnit("U410", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Stars 1 and 2 get 30 and 15, the same limits SetStart tests on the loss count.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Counts camp 0 deaths that are not buildings. It only increases and is read in SetStart.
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
        /// Stars are set by SetStart before base.WinGame runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Example: 15 losses set stars 0, 1 and 2. 16 losses set stars 0 and 1. Over 30 losses
            // set star 0 only.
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
            // Every step compares iGtime for equality after base.OnSecondEvent, so each one fires
            // on a single tick.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Eighty ticks after the wait ends, kMan is unlocked before it is given a final
            // position, so it can actually march to the left base.
            if (iGtime == this.m_iWaitTime + 80)
            {
                kMan.ActSetUnitCanNotMove(false);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The banner fires at m_iWaitTime, well before kMan is released.
            if (this.iGtime == this.m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
