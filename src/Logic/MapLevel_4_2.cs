/*
 * Sets up one battle map and awards stars from the player's losses. OnGameBegin places an
 * invincible base for camp 0 on the left and one for camp 1 on the right, adds two U007 units at
 * each side, and stores their IDs in m_LeftBaseID and m_RightBaseID. OnUnitDead counts camp 0
 * losses that are not buildings, and WinGame passes that count to SetStart before the base class
 * handles the win. OnSecondEvent only shows base popups and a banner.
 */
namespace Logic {

    public class MapLevel_4_2 : BeFbBaseMap {
        /// <summary>
        /// Camp 0 losses that are not buildings, written only by OnUnitDead and read only by
        /// SetStart. OnGameBegin does not reset it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin() {
            this.iGtime = 0;
            this.m_iLevel = 1;
            // 0x192 is 402 in decimal.
            this.InitEmenyDic(0x192);
            // Must run before the creations below, since every unit position is an offset from the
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
            // Only two U005 units guard the right base, at X−500 and Z±400. They face rotation π
            // as camp 1.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Star 1 gets 30 and star 2 gets 15, the same loss limits SetStart tests.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 0xf);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Buildings and camp 1 units are not counted. The base class is always called afterwards.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)) {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Stars are set first so they are in place when base.WinGame runs.
        /// </summary>
        protected override void WinGame() {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is given on every win. Losses of 0 to 15 also give stars 1 and 2, 16 to 30 give
        /// star 1 only, and more than 30 give nothing more. For example, 31 losses fails both
        /// tests.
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
        /// The checks use exact equality on iGtime after base.OnSecondEvent, so each action fires
        /// once.
        /// </summary>
        public override void OnSecondEvent() {
            base.OnSecondEvent();
            if (this.iGtime == 1) {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 0xea60);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 0xea60);
            }
            // The banner appears on the tick equal to m_iWaitTime.
            if (this.iGtime == this.m_iWaitTime) {
                this.ShowBanner(5);
            }
        }
    }
}
