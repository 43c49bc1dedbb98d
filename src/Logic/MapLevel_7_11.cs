/*
 * Runs a battle stage with the same base layout, stars and death counting as its sibling maps, and
 * differs only in the enemy table argument and a tighter two-unit wave. OnGameBegin builds both
 * invincible bases, their supporting units and the initial star states, and hands wave settings to
 * BarrierPubFunc. OnSecondEvent, after the inherited work, compares iGtime to fixed values to show
 * base popups and to send two U309 units from the middle point to the left base. OnUnitDead
 * tallies fallen non-building ICamp 0 units, and WinGame converts that tally into stars before the
 * inherited win handling.
 */
namespace Logic
{
    public class MapLevel_7_11 : BeFbBaseMap
    {
        /// <summary>
        /// This is the shared spawn point for the wave units, and each one walks from here to the
        /// left base.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Keeps only the latest wave unit, because the second spawn replaces the first.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Dead non-building units with ICamp 0. It is never decremented, and SetStart reads it on
        /// victory.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // The timer restarts at 0. The exact-equality checks in OnSecondEvent each fire at
            // most once per timer value.
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(0x2c7);
            // Must come before every creation call below, because they all place units from the
            // base coordinate fields.
            base.SetBasePos(0xbb8, 0x17d4, 0x1f40, 0x1388);
            // The left side uses 0 as the fifth argument with angle 0.0. The right side uses 1
            // with angle π, a half turn.
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U003 units sit 500 along +X from the left base and 300 to either side on Z.
            // Their IDs go into m_LeftBaseID.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // Three pairs guard the right base at X − 500, X − 1000 (0x3e8) and X − 1500 (0x5dc),
            // each pair split 400 to either side on Z.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 0x3e8, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 0x5dc, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The two points are offset 300 toward the middle: left X + 300 and right X − 300.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Stars 1 and 2 carry 30 and 15, the same limits that SetStart applies to the death
            // count.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Both base popups are shown only on the call where iGtime equals 1.
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 0xea60);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 0xea60);
            }
            // The first U309 spawns when iGtime equals m_iWaitTime and is sent to the left base
            // position.
            if (this.iGtime == this.m_iWaitTime)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // The second U309 comes 13 steps after the first. For example, with m_iWaitTime at 20
            // the spawns fall at 20 and 33.
            if (this.iGtime == (this.m_iWaitTime + 13))
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // Runs in the same call as the first spawn, after it.
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The count rises before the inherited handler, so whatever that handler triggers
            // already includes this death.
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
            {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        private void SetStart()
        {
            // Star 0 is updated with -1 regardless of losses.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // 0–15 deaths updates stars 1 and 2, 16–30 updates only star 1, and more than 30
            // updates neither. For example, 31 deaths skips both.
            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if ((this.iOwnDeadUnitCount > 15) && (this.iOwnDeadUnitCount <= 30))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        protected override void WinGame()
        {
            // Star states are written before the inherited win logic so that it runs with them in
            // place.
            this.SetStart();
            base.WinGame();
        }
    }
}
