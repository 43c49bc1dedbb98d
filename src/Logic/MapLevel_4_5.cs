/*
 * Sets up one battle map and awards stars from the player's losses. OnGameBegin builds invincible
 * bases for camp 0 on the left and camp 1 on the right; the left gets two U007 units, and the
 * right gets two U007 and four U005 units, with all their IDs stored in m_LeftBaseID and
 * m_RightBaseID. OnUnitDead counts camp 0 deaths that are not buildings, and WinGame uses that
 * count in SetStart before the base class's own WinGame. OnSecondEvent shows base popups on tick 1
 * and a banner at m_iWaitTime.
 */
namespace Logic {

    public class MapLevel_4_5 : BeFbBaseMap {
        /// <summary>
        /// Number of camp 0 units lost that are not buildings. It is set by OnUnitDead, read by
        /// SetStart, and not reset in OnGameBegin.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin() {
            this.iGtime = 0;
            this.m_iLevel = 1;
            // 0x195 is 405 in decimal.
            this.InitEmenyDic(0x195);
            // Runs before the unit creations because each of them is placed at an offset from the
            // base position fields.
            this.SetBasePos(1700, 0xe74, 0x1d4c, 0xed8);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // The right side mixes types: two U007 units at X−500 (Z±400), then four U005 units at
            // X−1000 (Z±600) and X−1500 (Z±800). All are camp 1 at rotation π.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ + 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ - 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ + 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ - 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Soldier points are placed 300 in from each base along X.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // The 30 and 15 passed for stars 1 and 2 are the loss limits that SetStart checks.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0xf);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Only camp 0 units that are not buildings add to the count. The base class always
        /// receives the event.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)) {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// SetStart is called first so the stars are fixed before base.WinGame runs.
        /// </summary>
        protected override void WinGame() {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 comes with every win. Up to 15 losses also gives stars 1 and 2, 16 to 30 gives
        /// star 1, and beyond 30 gives neither. For example, 10 losses passes the first test, so
        /// both extra stars are given.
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
        /// Each action after base.OnSecondEvent fires on a single tick, because iGtime is compared
        /// with exact equality: popups at 1 and the banner at m_iWaitTime.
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
