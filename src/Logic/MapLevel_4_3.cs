/*
 * Sets up one battle map and turns the player's losses into stars. OnGameBegin places invincible
 * bases for camp 0 on the left and camp 1 on the right, with two U007 units on the left and four
 * U005 units on the right, and keeps their IDs in m_LeftBaseID and m_RightBaseID. OnUnitDead
 * counts camp 0 deaths that are not buildings. WinGame hands that count to SetStart before the
 * base class's victory. OnSecondEvent shows popups over both bases and then a banner.
 */
namespace Logic {

    public class MapLevel_4_3 : BeFbBaseMap {
        /// <summary>
        /// Counts camp 0 losses that are not buildings. It is shared between OnUnitDead, which
        /// writes it, and SetStart, which reads it. OnGameBegin does not reset it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin() {
            this.iGtime = 0;
            this.m_iLevel = 1;
            // 0x193 is 403 in decimal.
            this.InitEmenyDic(0x193);
            // Comes before any ActCreateUnit because every placement reads the base position
            // fields.
            this.SetBasePos(1700, 0xe74, 0x1d4c, 0xed8);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // Four U005 units, two at X−500 (Z±400) and two at X−1000 (Z±600), all camp 1 at
            // rotation π.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ + 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ - 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Soldier points lie 300 inside each base along X.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // The third arguments 30 and 15 for stars 1 and 2 match SetStart's loss limits.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0xf);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Only camp 0 units that are not buildings are counted. The base class handler always runs
        /// afterwards.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)) {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// SetStart must run before base.WinGame so the stars are settled first.
        /// </summary>
        protected override void WinGame() {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always given. Losses of 15 or fewer add stars 1 and 2, and losses of 16 to 30
        /// add only star 1. For example, 16 losses fails the first test and passes the second.
        /// </summary>
        private void SetStart() {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (this.iOwnDeadUnitCount <= 15) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 0xf);
            }
            else if ((this.iOwnDeadUnitCount > 15) && (this.iOwnDeadUnitCount <= 30)) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        /// <summary>
        /// Each action fires on the one tick where iGtime equals its target: popups on tick 1, the
        /// banner at m_iWaitTime.
        /// </summary>
        public override void OnSecondEvent() {
            base.OnSecondEvent();
            if (this.iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 0xea60);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 0xea60);
            }
            if (this.iGtime == this.m_iWaitTime) {
                this.ShowBanner(5);
            }
        }
    }
}
