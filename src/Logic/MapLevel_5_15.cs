/*
 * Sets up and scores a two-base level in which one marked right-side structure and a held unit
 * drive scripted attacks. OnGameBegin creates the bases and structures, stores the ID of one U004
 * structure in iArmBase, and places kMan_1 frozen near the right base. When the iArmBase unit
 * dies, OnUnitDead raises a game-assist cue and spawns kMan marching on the left base.
 * OnSecondEvent releases kMan_1 toward the left base 19 ticks after the wait time. Star scoring
 * counts camp 0 deaths that are not buildings, and SetStart applies that count from WinGame.
 */
using Logic;

namespace Logic
{
    public class MapLevel_5_15 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the unit spawned when the iArmBase unit dies; it stays null until then and is
        /// replaced on each such spawn.
        /// </summary>
        private BeUnit kMan = null;
        /// <summary>
        /// Set by OnGameBegin; OnSecondEvent dereferences it, so OnGameBegin must run first.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Holds the ID of the U004 structure; it is 0 until OnGameBegin assigns it, and every
        /// death is compared against it.
        /// </summary>
        private long iArmBase = 0L;
        /// <summary>
        /// Holds the death count of camp 0 units that are not buildings, checked against 15 and 30
        /// in SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            this.InitEmenyDic(515);
            // Both bases share Z 5000; every placement below is an offset from these base fields.
            this.SetBasePos(1500, 5000, 7500, 5000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0d, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0d, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0d, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931d, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // The ID is kept here as well as in m_RightBaseID, so OnUnitDead can recognise this
            // one unit's death.
            this.iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX - 1500, this.m_iRightBaseZ, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_RightBaseID.Add(this.iArmBase);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Pairs stand at 500, 2000 and 3000 left of the right base, all at ±300.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ + 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2000, this.m_iRightBaseZ - 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3000, this.m_iRightBaseZ + 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3000, this.m_iRightBaseZ - 300, 3.1415926535897931d, 1, this.m_iLevel, -1, 1).ActGetUnitID());

            // Placed 400 in front of the right base and frozen until OnSecondEvent releases it.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U515", this.m_iRightBaseX - 400, this.m_iRightBaseZ, 3.1415926535897931d, 1, this.m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);
            
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
           
             Log.Debug("Level_1_2");
        }

       
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                // The count is raised before the base handler runs.
                this.iOwnDeadUnitCount++;
                
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Both blocks test the same unit and run after the base handler, so one death of that
            // unit triggers the cue and then the spawn.
            if (this.iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }

            if (kDeadUnit.ActGetUnitID() == this.iArmBase)
            {
                // The new unit appears where the iArmBase unit was created, 1500 in from the right
                // base, and is sent to the left base.
                this.kMan = BeMain.KLogicMain.ActCreateUnit("U010", this.m_iRightBaseX - 1500, this.m_iRightBaseZ, 3.1415926535897931d, 1, this.m_iLevel, -1, 1);
                this.kMan.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
        }

        protected override void WinGame()
        {
            this.SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Example: 10 deaths keeps stars 1 and 2, 20 keeps star 1, and 31 keeps only star 0.
            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

       

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
            // Example: with m_iWaitTime at 30, the banner shows at tick 30 and kMan_1 is released
            // at tick 49.
            if (this.iGtime == this.m_iWaitTime + 19)
            {
                // The unit is unfrozen before its destination is set, so the move order applies to
                // a mobile unit.
                this.kMan_1.ActSetUnitCanNotMove(false);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                // This prompt lasts 6000, against 60000 for the base prompts.
                BeMain.KIClientMain.AddUnitPop(this.kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
