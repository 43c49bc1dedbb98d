/*
 * Sets up one battle map and scores the win by the player's losses. OnGameBegin builds invincible
 * bases for camp 0 on the left and camp 1 on the right, guarded by two U007 units on the left and
 * six U005 units on the right, with their IDs kept in m_LeftBaseID and m_RightBaseID. OnUnitDead
 * counts camp 0 deaths that are not buildings. On victory, WinGame calls SetStart to turn that
 * count into stars before the base class's own WinGame. OnSecondEvent shows popups over both bases
 * and a banner at m_iWaitTime.
 */
namespace Logic {

    public class MapLevel_4_4 : BeFbBaseMap {
        /// <summary>
        /// Camp 0 losses that are not buildings. OnUnitDead writes it and SetStart reads it. It is
        /// not reset in OnGameBegin.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin() {
            this.iGtime = 0;
            this.m_iLevel = 1;
            // 0x194 is 404 in decimal.
            this.InitEmenyDic(0x194);
            // Has to precede the unit creations, since every position below is an offset from the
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
            // Six U005 units in three pairs, spreading wider as they get farther from the base:
            // X−500 at Z±400, X−1000 at Z±600, and X−1500 at Z±800.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ + 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ - 600, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ + 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ - 800, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Soldier points are 300 in front of each base along X, toward the other side.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Star 0 has third argument −1; stars 1 and 2 get 30 and 15, the same limits that
            // SetStart compares iOwnDeadUnitCount with.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0xf);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// The camp and race test together exclude every building and every unit that is not camp
        /// 0. base.OnUnitDead is called whether or not the count rose.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)) {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Stars are settled before the base class's victory handling runs.
        /// </summary>
        protected override void WinGame() {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always given. The count then picks the others: 0 to 15 gives stars 1 and 2, 16
        /// to 30 gives star 1, and more than 30 gives no more. For example, 30 losses still gives
        /// star 1, and 31 does not.
        /// </summary>
        private void SetStart() {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (this.iOwnDeadUnitCount <= 15) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                // The literal 15 is the same value written as 0xf in OnGameBegin's call for star
                // 2.
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if ((this.iOwnDeadUnitCount > 15) && (this.iOwnDeadUnitCount <= 30)) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        /// <summary>
        /// After base.OnSecondEvent, the popups fire on tick 1 and the banner on the tick equal to
        /// m_iWaitTime, each by exact equality.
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
