/*
 * Scripts a defence level in which camp 0 holds an invincible left base while camp 1 sends
 * scripted units from a fixed middle point toward it. OnGameBegin must run first, because it
 * creates both bases and their supporting units and sets m_LeftBase and m_RightBase, which
 * OnSecondEvent later reads. It also registers the wave and star settings. OnSecondEvent fires
 * spawns at fixed offsets from m_iWaitTime. OnUnitDead tallies camp-0 losses into
 * iOwnDeadUnitCount, and WinGame passes that tally through SetStart to decide the star calls
 * before the base class handles the win.
 */
using System;

namespace Logic
{
    /// <summary>
    ///  关卡2：全民皆兵 玩家防守
    /// </summary>
    public class MapLevel_7_15 : BeFbBaseMap
    {
        /// <summary>
        /// Spawn point for every scripted camp-1 unit. These are fixed map coordinates, not offsets
        /// from either base.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        /// <summary>
        /// Overwritten by each scripted spawn, so it only refers to the most recently created unit.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Only grows, and is read once by SetStart when the level is won. OnGameBegin does not
        /// reset it.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // Resets the clock so that the iGtime checks in OnSecondEvent count from this level's
            // start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(715);

            SetBasePos(3000, 6100, 8000, 5000);

            // Camp 0, facing 0. The two supporting units and the soldier position below are
            // offsets from this base's coordinates.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            // Camp 1 faces Math.PI, half a turn from the left side's facing of 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Six units in pairs at X-500, X-1000 and X-1500, each pair split 400 either side of
            // Z. For a right base at x 8000, they would stand at x 7500, 7000 and 6500.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            // The left soldier position is 300 along +X from its base, and the right one is 300
            // along -X from its base.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //激活星星

            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments, 30 and 15, match the loss limits that SetStart tests on a win.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //英雄出现
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Counts only camp-0 units that are not buildings, then always forwards the event so the
        /// base class's death handling still runs.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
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
            // Stars are set from the final loss tally before the base class handles the win.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always updated. With 12 losses, stars 1 and 2 are also updated. With 20 losses
        /// (16 to 30), only star 1 is. With 31 or more, neither is.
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
            // The checks below run after the base handler, so they see iGtime as that call leaves
            // it.
            base.OnSecondEvent();

            // At second 1, a "Guard!" popup goes over the player's base and a "Destroy!" popup
            // over the enemy base. This needs the references set in OnGameBegin.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // Spawns use exact equality, so each fires only on the call where iGtime has that
            // value. The schedule is two U301 at W and W+1, two U309 at W+10 and W+11, and one
            // U316 at W+60. If m_iWaitTime were 20, the last spawn would come at 80. Each spawn is
            // camp 1 and is sent to the left base.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 1)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 10)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 11)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 60)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U316", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            //开始出怪
            if (iGtime == m_iWaitTime)
            {
                // The banner is shown on the same tick as the first U301 spawn.
                ShowBanner(5);
            }

            //开始出怪
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }

    }
}
