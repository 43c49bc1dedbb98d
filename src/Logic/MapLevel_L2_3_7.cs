/*
 * Drives a two-camp map stage. OnGameBegin builds an invincible left base for camp 0 with two U003
 * escorts and an invincible right base for camp 1 with six units in three columns, then sets wave
 * timing and star goals. OnSecondEvent shows pop text at second 1 and releases U301 units from the
 * middle of the map at m_iWaitTime and five seconds later. Camp-0 non-building deaths are tallied,
 * and that tally decides the stars granted in WinGame.
 */
using System.Runtime.CompilerServices;

namespace Logic
{
    public class MapLevel_L2_3_7 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(1307);
            base.SetBasePos(3000, 6100, 8000, 5000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // Three columns of paired units sit 500, 1000 and 1500 back from the right base toward
            // the left, each pair 400 either side of its Z; their IDs go into m_RightBaseID.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Soldier positions sit 300 in front of each base along X, on the side facing the
            // other base.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            // Wave time, wait time, turn count, final-turn flag and per-second money are inherited
            // fields handed over unchanged.
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Tallies own-side losses: ICamp 0 and any race except U_Building. Base handling runs
        /// afterwards in every case.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// Star states are written before the inherited win handling runs.
        /// </summary>
        protected override void WinGame()
        {
            this.SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 always turns on. A count of 15 or less also grants stars 1 and 2 and returns
        /// early, 16 to 30 grants only star 1, and 31 or more grants neither.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
                return;
            }
            if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // At second 1, pop text is attached over both bases through their unit IDs.
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (this.iGtime == this.m_iWaitTime)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // Second U301, five ticks after the first, with the same start point and target.
            if (this.iGtime == this.m_iWaitTime + 5)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // The banner shows on the tick of the first spawn.
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
        }

        private int m_iMiddleX = 100;

        private int m_iMiddleZ = 4000;

        /// <summary>
        /// Overwritten by each spawn, so it refers to the last U301 created.
        /// </summary>
        private BeUnit kMan_1 = null;

        private int iOwnDeadUnitCount = 0;
    }
}
