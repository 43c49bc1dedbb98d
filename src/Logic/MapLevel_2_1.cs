/*
 * Builds one level's start: an invincible left base with four U003 units in a block beside it, an
 * invincible right base with one U005 in front, soldier points, wave settings and star goals.
 * OnUnitDead counts left-camp non-building losses, and WinGame hands that count to SetStart, which
 * issues the star calls before the base win handling runs. OnSecondEvent adds greetings over both
 * bases at second 1 and a banner at the wait time.
 */
namespace Logic {
    public class MapLevel_2_1 : BeFbBaseMap {
        /// <summary>
        /// Left-camp non-building losses. Only OnUnitDead raises it, only SetStart reads it, and it
        /// is never reset here.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin() {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(201);
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Offsets are from the left-base coordinates. With the base at 1500,4800 these four
            // stand at x 2000 and 3000, z 4400 and 5200. Only their IDs are kept, not the units.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
           
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // One U005 placed 500 toward the middle from the right base, with the same Math.PI
            // facing as the base.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID());
            
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The limits 30 and 15 given to stars 1 and 2 are the same ones SetStart checks the
            // death count against.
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
            // Limits are inclusive: 15 deaths give calls for stars 1 and 2, 20 give a call for
            // star 1 only, and 31 or more give neither. Star 0 is called either way.
            if (iOwnDeadUnitCount<= 15) {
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
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
    }
}
