/*
 * Sets up the standard base, tower and star layout, then runs its own per-second clock instead of
 * base.OnSecondEvent. Each tick it advances iGtime, checks the game-over state, spawns any enemy
 * entry in m_EmenyDic keyed by ticks since m_iWaitTime, and forces WinGame once the wait plus wave
 * time has passed. Deaths of non-building units with ICamp 0 are counted in iOwnDeadUnitCount,
 * which SetStart reads on a win to choose the stars.
 */
using System;

namespace Logic
{
    public class MapLevel_2_8 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(208);
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            // The base position fields used for placement below are set here, before any unit is
            // created.
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            // The limits 15 and 30 set here are the same thresholds SetStart checks at the end.
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so only unit deaths with ICamp 0 reach the star rating.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The count is bumped before the base call, so the death is already counted if the
            // base handling leads into WinGame.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // SetStart must run before base.WinGame so the stars are set first.
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Star 0 is always set. With 15 deaths stars 1 and 2 are set as well, with 16 to 30
            // only star 1, and with more than 30 neither.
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
            // Here the clock is advanced directly rather than through base.OnSecondEvent. Starting
            // from the 0 set in OnGameBegin, the first call makes iGtime 1, so the base pop-ups
            // appear on that first call.
            iGtime++;
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The game-over check runs every tick, before the spawn and the forced win.
            OnMapGameOver(5, 0.3f, MapGameOverMsgType.success_destroy_enemy_barracks, MapGameOverMsgType.failed_finish_game_target_point_in_time);
            // The key is ticks since m_iWaitTime: with m_iWaitTime 10, tick 25 looks up key 15.
            // Before m_iWaitTime the key is negative.
            if (m_EmenyDic.ContainsKey(iGtime - m_iWaitTime))
            {
                RobotCreateUnitOnTime(iGtime - m_iWaitTime, m_iLevel);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // With m_iWaveTime 300 and m_iWaitTime 10, this calls WinGame from tick 310 on, but
            // only while BMapGameOver is false.
            if (iGtime >= m_iWaveTime + m_iWaitTime && !BMapGameOver)
            {
                WinGame();
            }
        }
        /// <summary>
        /// This is set only by the field initializer, not by OnGameBegin.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
    }

}
