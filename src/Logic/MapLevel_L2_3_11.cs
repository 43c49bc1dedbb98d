/*
 * Runs one two-camp base match. Setup places an invincible camp 0 base with two U003 guards and an
 * invincible camp 1 base with six units, then registers the wave timing and star limits. Deaths of
 * camp 0 non-building units are counted, and SetStart grades that count at the win. Each second, a
 * timer sends two U309 units from the middle of the map toward the left base, 13 seconds apart.
 */
namespace Logic {
    public class MapLevel_L2_3_11 : BeFbBaseMap {
        private int m_iMiddleX = 100;
        private int m_iMiddleZ = 4000;
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Counts only camp 0 losses that are not buildings; it decides the stars in SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1311);
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The left base's guards stand 500 ahead of it at Z offsets of +300 and -300.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The right side gets three pairs of units at 500, 1000 and 1500 toward the left, each
            // pair split 400 either side of the base's Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Initial star state: star 0 gets -1, and stars 1 and 2 get 30 and 15, matching the
            // death limits in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame() {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is set on every win. Star 1 needs 30 or fewer deaths, and star 2 needs 15 or
        /// fewer. For example, 16 deaths sets only stars 0 and 1, and 31 sets only star 0.
        /// </summary>
        private void SetStart() {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            } else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent() {
            // The base per-second handling runs first. The checks below compare iGtime for
            // equality, so a mark that is skipped never fires.
            base.OnSecondEvent();
            if (iGtime == 1) {
                // Popups over the left and right bases are shown once, at second 1.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            if (iGtime == m_iWaitTime) {
                // The first U309 spawns as camp 1 at the middle point and is sent to the left base
                // position.
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime + 13) {
                // The second U309 comes 13 seconds after the first, on the same route, and
                // replaces the reference in kMan_1.
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime) {
                ShowBanner(05);
            }
        }
    }
}
