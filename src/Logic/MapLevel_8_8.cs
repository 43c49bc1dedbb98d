/*
 * Sets up a level whose invincible left base is ringed by ten units, two U007 close in and eight
 * U003 spread further out. It faces a right base that is left vulnerable and has no guards.
 * Soldier points, waves and star goals follow. OnUnitDead tallies left-camp non-building deaths,
 * and WinGame hands them to SetStart for the star calls before the base victory handling.
 * OnSecondEvent shows greetings over both bases at second 1 and a banner at the wait time.
 */
namespace Logic {
    public class MapLevel_8_8 : BeFbBaseMap {
        /// <summary>
        /// Deaths counted in OnUnitDead; SetStart compares this count with 15 and 30.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(808);

            // The bases differ in z, 3700 on the left and 3800 on the right, so the soldier points
            // set below do not lie on one line.
            SetBasePos(1700, 3700, 7500, 3800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // With the base at 1700,3700, the U007 pair stands at x 2200, z 3400 and 4000.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            // The U003 pairs fan out as x grows: z plus or minus 500 at +1000, 700 at +1500, and
            // 1000 at +2000. An inner pair at plus or minus 300 shares x +2000 with the outer one.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            // Facing System.Math.PI turns the enemy base toward the left side. It stays vulnerable so
            // the player can win by destroying it.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(false);
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Star limits 30 and 15 match the death-count bands in SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {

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
            // For example, 30 deaths fails the first test and passes the second, so only star 1 is
            // called; 31 deaths skips both branches.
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
            // Runs after the base handler, on the tick where iGtime equals 1.
            if (iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f);
            }
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
    }
}
