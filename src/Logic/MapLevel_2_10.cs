/*
 * Starts a level with an invincible left base and four U003 units beside it, facing an invincible
 * right base guarded by four units, two U007 and two U005. It then sets soldier points, waves and
 * star goals. OnUnitDead counts losses of left-camp non-building units, and WinGame passes the
 * count through SetStart to the star calls before the base win logic. OnSecondEvent shows base
 * greetings at second 1 and a banner at the wait time.
 */
namespace Logic {
    public class MapLevel_2_10 : BeFbBaseMap {
        /// <summary>
        /// Running count of left-camp non-building deaths, compared with 15 and 30 in SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(210);
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The right guards mirror the left block: x minus 500 and minus 1500 from the right
            // base, z plus or minus 400. With the base at 7500,4800 the U007 pair stands at x 7000
            // and the U005 pair at x 6000.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID());

            // Each soldier point is 300 from its own base, toward the middle.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {

            // Only left-camp units whose race is not U_Building count. The counter is raised
            // before the base handling runs.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame() {
            SetStart();
            base.WinGame();
        }

        private void SetStart() {
            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // Inclusive bands: at most 15 deaths gives stars 1 and 2, 16 to 30 gives star 1 only,
            // and above 30 gives neither. For example, 16 deaths fails the first test and takes
            // the else branch. Star 0 is always called.
            if (iOwnDeadUnitCount <= 15) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 &&
                    iOwnDeadUnitCount <= 30) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent() {
            base.OnSecondEvent();
            if (iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f);
            }
            // This is an equality check, so it runs on one tick only, and only if iGtime takes
            // that exact value.
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
    }
}
