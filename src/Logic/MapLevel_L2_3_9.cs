/*
 * Sets up and runs a map stage with an invincible camp-0 base on the left, guarded by two U003
 * units, and an invincible camp-1 base on the right with six units in three columns. OnSecondEvent
 * shows pop text over both bases at second 1. At m_iWaitTime it spawns a single U309 in the middle
 * of the map, sends it to the left base and shows a banner. OnUnitDead and SetStart turn the
 * number of lost camp-0 non-building units into the stars granted by WinGame.
 */
using System.Runtime.CompilerServices;

namespace Logic
{
    public class MapLevel_L2_3_9 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(1309);
            // Placements below are all offsets from the inherited base position fields, so this
            // call comes first.
            base.SetBasePos(3000, 6100, 8000, 5000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            // The right base is camp 1 and rotated by pi, facing the left side.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // Pairs stand 500, 1000 and 1500 back from the right base, each 400 either side in Z;
            // only their IDs are stored.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // The 30 and 15 given to stars 1 and 2 are the same death limits used in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Adds one for each camp-0 death that is not a building, then forwards the event to the
        /// base handler.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            this.SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Star 0 is granted on any win. Then 15 deaths or fewer adds stars 1 and 2, 16 to 30
            // adds star 1, and above 30 adds nothing.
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
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (this.iGtime == this.m_iWaitTime)
            {
                // One U309 for camp 1 appears at the middle point and is given the left base
                // position as its destination.
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
        }

        private int m_iMiddleX = 100;

        private int m_iMiddleZ = 4000;

        /// <summary>
        /// Set once, at m_iWaitTime, to the spawned U309.
        /// </summary>
        private BeUnit kMan_1 = null;

        private int iOwnDeadUnitCount = 0;
    }
}
