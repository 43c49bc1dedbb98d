/*
 * Runs a defence level in which camp 0 holds an invincible left base while camp 1's invincible
 * right base is backed by six supporting units in three pairs. OnGameBegin must run first, because
 * it creates the bases, sets m_LeftBase and m_RightBase for OnSecondEvent, and registers the wave,
 * star and hero settings. OnSecondEvent sends two U301 units from a fixed middle point toward the
 * left base, five ticks apart. OnUnitDead counts camp-0 non-building losses, which SetStart turns
 * into star calls when WinGame runs.
 */
using System;

namespace Logic
{
    /// <summary>
    ///  关卡2：全民皆兵 玩家防守
    /// </summary>
    public class MapLevel_L2_7_3 : BeFbBaseMap
    {
        /// <summary>
        /// Spawn point for the scripted units, independent of the base positions.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        /// <summary>
        /// Each spawn overwrites this reference, so only the newest unit is held.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Never reset by OnGameBegin. It accumulates from construction.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // Resets the tick counter that all OnSecondEvent checks compare against.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1703);

            SetBasePos(3000, 6100, 8000, 5000);

            // Left base for camp 0. Its supporting pair sits at X+500, Z±300.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            // The right base faces Math.PI, half a turn from the left base's 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Three pairs at X-500, X-1000 and X-1500, each 400 either side of Z. For a base at x
            // 8000, they would stand at x 7500, 7000 and 6500.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            // Each soldier position is 300 from its base: +X for the left side and -X for the
            // right side.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //激活星星

            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // These values, 30 and 15, are the same limits that SetStart compares losses against.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //英雄出现
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Camp-1 deaths and buildings are skipped, and the base handler is always called
            // afterwards.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// 获胜
        /// </summary>		
        protected override void WinGame()
        {
            // The star result is settled before the base class handles the win.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Example: 8 losses update stars 0, 1 and 2. 22 losses update stars 0 and 1. 40 losses
        /// update only star 0.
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
            // The base handler runs first, and iGtime is read after it returns.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                // Second-1 popups over both bases. Both references come from OnGameBegin.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // Two camp-1 U301 spawns, at m_iWaitTime and m_iWaitTime+5. Each marches to the left
            // base, and each fires only on the tick whose iGtime matches exactly.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }


            //开始出怪
            if (iGtime == m_iWaitTime)
            {
                // The banner shows on the first spawn's tick.
                ShowBanner(5);
            }
        }

    }
}
