/*
 * Sets up and scores a two-base battle level with ten right-side structures. Its mid-field pair at
 * 1500 uses the same unit type as the 1000 pair rather than the outer ones. OnGameBegin places
 * units, rally points, wave settings and the three stars. OnUnitDead counts fallen camp 0 units
 * that are not buildings, and WinGame passes that count to SetStart to fix the stars before the
 * base win logic. OnSecondEvent posts base prompts at tick 1 and a banner at the wait time,
 * relying on the bases OnGameBegin created.
 */
using Logic;

namespace Logic
{
    public class MapLevel_4_9 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the death count used by SetStart; only camp 0 units that are not buildings add to
        /// it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            this.InitEmenyDic(409);
            // This must precede unit creation, because every placement reads the base position
            // fields.
            this.SetBasePos(1700, 3700, 7500, 3800);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0d, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            // Two escorts stand 500 ahead of the left base at ±300.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0d, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0d, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931d, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // The right side gets mirrored pairs at 500, 1000, 1500 and 2000 to the left of its
            // base, with Z offsets of ±400, ±600, ±800 and ±1000.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 600, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 600, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // This pair repeats the unit type of the 1000 pair, one step further out.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 800, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 800, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ + 1000, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ - 1000, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The last pair shares the 2000 column at ±300; for a right base at 7500, 3800 that is
            // 5500, 4100 and 5500, 3500.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ + 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ - 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Rally points sit 300 inward from each base.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments, 30 for star 1 and 15 for star 2, equal the limits SetStart
            // checks.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
           
             Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                // The count rises before the base handler runs, so it is current for anything that
                // handler triggers.
                this.iOwnDeadUnitCount++;

            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // SetStart has to come before base.WinGame, so the star states are final first.
            this.SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Example: 8 deaths keeps stars 1 and 2, 30 keeps star 1, and 31 keeps neither; star 0
            // is set regardless.
            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                // This branch is reached for 16 to 30 deaths.
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Each equality check fires only on the tick where iGtime holds that exact value,
            // after the base update.
            if (this.iGtime == 1)
            {
                // The base references come from OnGameBegin, so it must have run before this tick.
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
        }
    }
}
