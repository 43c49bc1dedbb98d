/*
 * Creates an invincible left base with ten defenders, two U007 near it and eight U003 further out,
 * and a right base that can be destroyed and has no guards. It then sets soldier points, waves and
 * stars, and passes 809 to InitEmenyDic. OnUnitDead tallies left-camp non-building deaths, which
 * WinGame routes through SetStart into star calls before the base win handling. OnSecondEvent adds
 * greetings over both bases at second 1 and a banner at the wait time.
 */
namespace Logic {
    public class MapLevel_8_9 : BeFbBaseMap {
        /// <summary>
        /// Non-building losses on the left, checked by SetStart against 15 and 30.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(809);

            SetBasePos(1700, 3700, 7500, 3800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Offsets are from the left base at 1700,3700, which puts the U007 pair at x 2200 and
            // z 3400 or 4000.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            // The eight U003 form widening pairs: z plus or minus 500 at x+1000, 700 at x+1500,
            // and both 1000 and 300 at x+2000.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            // Unlike the left base, this one can take damage. No guard IDs go into m_RightBaseID
            // in this level.
            m_RightBase.ActSetUnitInvincible(false);
            // Soldier points are 300 in from each base, at z 3700 on the left and 3800 on the
            // right.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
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
            // Worked cases: 12 deaths call stars 1 and 2, 25 call star 1 only, and 40 call
            // neither; star 0 is called in every case.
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
            // The banner is shown once, when iGtime equals m_iWaitTime exactly.
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
    }
}
