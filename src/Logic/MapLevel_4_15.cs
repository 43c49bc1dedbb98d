/*
 * Sets up and runs one battle map with a timed attack. OnGameBegin places an invincible camp 0
 * base on the left and an invincible camp 1 base on the right, each flanked by extra units whose
 * IDs go into m_LeftBaseID and m_RightBaseID, plus five camp 1 units that are frozen in place.
 * OnSecondEvent shows popups over both bases on tick 1, a banner at m_iWaitTime, and then releases
 * the frozen units in two groups that march on the left base. OnUnitDead counts camp 0 losses that
 * are not buildings. WinGame turns that count into stars through SetStart before the base class
 * handles the win.
 */
namespace Logic {

    public class MapLevel_4_15 : BeFbBaseMap {
        /// <summary>
        /// Five camp 1 units that OnGameBegin creates frozen and OnSecondEvent later unfreezes and
        /// sends to the left base. They stay null until OnGameBegin has run, so the release ticks
        /// must not come before it.
        /// </summary>
        private BeUnit kMan_1 = null;
        private BeUnit kMan_2 = null;
        private BeUnit kMan_3 = null;
        private BeUnit kMan_4 = null;
        private BeUnit kMan_5 = null;
        /// <summary>
        /// Losses of camp 0, the camp passed when the left-side units are created, not counting
        /// buildings. Only SetStart reads it. OnGameBegin does not reset it, so it starts at zero
        /// only through this initializer.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        /// <summary>
        /// Resets the tick counter and level, then builds the whole map in one pass. Everything
        /// later events touch (m_LeftBase, m_RightBase and kMan_1 to kMan_5) is assigned here.
        /// </summary>
        public override void OnGameBegin() {
            this.iGtime = 0;
            this.m_iLevel = 1;
            // 0x19F is 415 in decimal.
            this.InitEmenyDic(0x19F);
            // Runs before any ActCreateUnit because every placement below is an offset from the
            // m_iLeftBasePos and m_iRightBase fields. In decimal the arguments are 1700, 3700,
            // 7500 and 3800.
            this.SetBasePos(1700, 0xe74, 0x1d4c, 0xed8);
            // The camp 0 base faces rotation 0.0. Its own ID stays in m_LeftBase and is not added
            // to m_LeftBaseID.
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U007 units placed 500 ahead on X and 300 to either side on Z. Only their IDs are
            // kept.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            // Right-side units use camp 1 and rotation π, the reverse of the left side's 0.0. They
            // are offset by negative X, mirroring the left side's positive offsets.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // The right base gets ten units, and all their IDs go into m_RightBaseID: U007 at
            // X−500 (Z±400), U008 at X−1000 (Z±600) and X−1500 (Z±800), and U005 at X−2000 with
            // Z±1000 and Z±300.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ + 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ - 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x7d0, this.m_iRightBaseZ + 0x3e8, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x7d0, this.m_iRightBaseZ - 0x3e8, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x7d0, this.m_iRightBaseZ + 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x7d0, this.m_iRightBaseZ - 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // kMan_1 and kMan_2 sit at X−1800, Z±500; kMan_3 and kMan_4 at X−1300, Z±300; kMan_5
            // at X−700 on the base's own Z. Each is frozen right after it is created, so it holds
            // its spot until OnSecondEvent releases it.
            this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U412", this.m_iRightBaseX - 0x708, this.m_iRightBaseZ + 0x1f4, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.kMan_1.ActSetUnitCanNotMove(true);
            this.kMan_2 = BeMain.KLogicMain.ActCreateUnit("U412", this.m_iRightBaseX - 0x708, this.m_iRightBaseZ - 0x1f4, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.kMan_2.ActSetUnitCanNotMove(true);
            this.kMan_3 = BeMain.KLogicMain.ActCreateUnit("U410", this.m_iRightBaseX - 1300, this.m_iRightBaseZ + 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.kMan_3.ActSetUnitCanNotMove(true);
            this.kMan_4 = BeMain.KLogicMain.ActCreateUnit("U410", this.m_iRightBaseX - 1300, this.m_iRightBaseZ - 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.kMan_4.ActSetUnitCanNotMove(true);
            this.kMan_5 = BeMain.KLogicMain.ActCreateUnit("U415", this.m_iRightBaseX - 0x2bc, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.kMan_5.ActSetUnitCanNotMove(true);
            // Soldier points lie 300 in front of each base along X, in the same direction as the
            // units placed around that base.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Stars start with second argument 0; star 1 gets 30 and star 2 gets 15. These match
            // the loss limits that SetStart later tests when it repeats these calls with −1.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0xf);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// A death counts only when the unit is camp 0 and not a building. Counted or not, the
        /// event is always passed on to the base class.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)) {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Stars are settled before base.WinGame runs, so the base class's victory handling sees
        /// them already set.
        /// </summary>
        protected override void WinGame() {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is given on every win. With 0 to 15 losses stars 1 and 2 are both given, with 16
        /// to 30 only star 1, and with more than 30 neither. For example, 20 losses fails the first
        /// test and passes the second, so only star 1 is given.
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
        /// base.OnSecondEvent runs first. Every check after it compares iGtime by exact equality,
        /// so each action fires on one tick only.
        /// </summary>
        public override void OnSecondEvent() {
            base.OnSecondEvent();
            // On tick 1 a popup appears over each base building, found by the IDs of m_LeftBase
            // and m_RightBase. The last two arguments are 0.15f and 0xea60, which is 60000.
            if (this.iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 0xea60);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 0xea60);
            }
            // Forty ticks after m_iWaitTime, both U412 units have the freeze from OnGameBegin
            // lifted and are sent to the left base's position. For example, with m_iWaitTime at 20
            // this fires on tick 60 and the next group on tick 100.
            if (this.iGtime == (this.m_iWaitTime + 40)) {
                this.kMan_1.ActSetUnitCanNotMove(false);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                this.kMan_2.ActSetUnitCanNotMove(false);
                this.kMan_2.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // The second group follows 40 ticks later.
            if (this.iGtime == (this.m_iWaitTime + 80)) {
                this.kMan_3.ActSetUnitCanNotMove(false);
                this.kMan_3.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                this.kMan_4.ActSetUnitCanNotMove(false);
                this.kMan_4.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                this.kMan_5.ActSetUnitCanNotMove(false);
                this.kMan_5.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // The banner appears at m_iWaitTime itself, before either release at +40 or +80.
            if (this.iGtime == this.m_iWaitTime) {
                this.ShowBanner(5);
            }
        }
    }
}
