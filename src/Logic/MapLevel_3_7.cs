/*
 * Sets up and scripts one stage. OnGameBegin places an invincible camp 0 base with two U003
 * escorts and an invincible camp 1 base with six defenders, then sets soldier positions, wave
 * settings and three star entries, and adds the hero. OnSecondEvent runs a timed script on iGtime:
 * overhead prompts on both bases at second 1, then two U301 units that spawn at the middle point
 * and head for the left base. OnUnitDead counts camp 0 losses that are not buildings, and WinGame
 * turns that count into stars through SetStart before the base win logic runs.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class MapLevel_3_7 : BeFbBaseMap
    {
        /// <summary>
        /// Spawn point shared by both scripted U301 spawns in OnSecondEvent.
        /// </summary>
        private int m_iMiddleX = 1000;

        private int m_iMiddleZ = 4000;

        /// <summary>
        /// Holds only the most recently spawned U301, because the second spawn overwrites the
        /// reference to the first.
        /// </summary>
        private BeUnit kMan_1 = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(307);
            // This runs before the first read of the base position fields below, so every
            // placement in this method depends on it coming first.
            SetBasePos(3000, 6100, 8000, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            // Camp 1 units get heading Math.PI, the opposite of the camp 0 units. The six
            // defenders below sit in pairs 500, 1000 and 1500 lower on X than the base, at 400
            // either side on Z.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments, 30 and 15, match the loss limits that SetStart checks when the
            // game is won.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Counts camp 0 deaths that are not buildings. Nothing in this class resets it, so it
        /// covers the whole game.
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
        /// <summary>
        /// SetStart calls star 0 unconditionally, then adds more by loss count. Example: 10 losses
        /// give stars 0, 1 and 2; 20 losses give stars 0 and 1; 31 losses give star 0 only.
        /// </summary>
        private void SetStart()
        {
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
            // Every step compares iGtime for equality after base.OnSecondEvent has run, so each
            // step fires on a single tick.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The second U301 spawns five ticks after the first, from the same middle point and
            // toward the same target.
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == this.m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
