/*
 * Sets up and runs one map stage between camp 0 on the left and camp 1 on the right. OnGameBegin
 * places both invincible bases with their escorts, then registers wave timing and three star
 * goals. OnSecondEvent acts on exact values of the inherited iGtime counter: it shows pop text and
 * sends two U301 units toward the left base. OnUnitDead counts camp-0 non-building deaths, and
 * WinGame turns that count into stars.
 */
using System.Runtime.CompilerServices;

namespace Logic
{
    public class MapLevel_L2_3_6 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(1306);
            // Called before any unit is created, since every placement below is computed from the
            // inherited base position fields.
            base.SetBasePos(3000, 6100, 8000, 5000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U003 units stand 500 in front of the left base and 300 to either side in Z; only
            // their IDs are kept.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            // Camp 1 and a rotation of pi turn the right base to face the left side.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Stars 1 and 2 get 30 and 15, the same limits SetStart checks against the death
            // count.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Only camp-0 units that are not buildings are counted; the event is always passed on to
        /// the base class.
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

        /// <summary>
        /// Star 0 is granted on every win. Then 0 to 15 deaths adds stars 1 and 2, 16 to 30 adds
        /// star 1 only, and more adds nothing. For example, 20 deaths fails the first test and
        /// passes the second, so only star 1 is added.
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
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // U301 spawns for camp 1 at the middle point and heads to the left base; with
            // m_iWaitTime 20, the spawns come at seconds 20 and 25.
            if (this.iGtime == this.m_iWaitTime)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            if (this.iGtime == this.m_iWaitTime + 5)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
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
        /// Holds only the latest spawned U301; the second spawn replaces the first reference.
        /// </summary>
        private BeUnit kMan_1 = null;

        private int iOwnDeadUnitCount = 0;
    }
}
