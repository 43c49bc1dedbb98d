/*
 * Configures a map stage in which a left camp-0 base with two U003 escorts faces a right camp-1
 * base with six units in three columns; both bases are invincible. Timed events hang off iGtime:
 * pop text appears at second 1. Three U301 units then come from the middle of the map at
 * m_iWaitTime, +5 and +10, each sent toward the left base, and a banner shows with the first.
 * Camp-0 non-building deaths are counted, and SetStart uses that count to decide which stars a win
 * grants.
 */
using System.Runtime.CompilerServices;

namespace Logic
{
    public class MapLevel_L2_3_8 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(1308);
            // Must precede the unit creation below, whose coordinates are all offsets from the
            // inherited base position fields.
            base.SetBasePos(3000, 6100, 8000, 5000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Left escorts stand 500 toward the right side, 300 above and below the base in Z.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // Right-side pairs step back toward the left at 500, 1000 and 1500, each 400 either
            // side in Z.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Rally points are 300 in front of each base, toward the opposite side.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Stars 1 and 2 get 30 and 15, matching the death limits SetStart tests.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Buildings and camp-1 units are not counted; the base class always receives the event
        /// after the tally.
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
        /// Example: with 12 deaths the first test passes, so stars 1 and 2 are granted and the
        /// method returns. With 31 deaths both tests fail, and only star 0, set first, remains.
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
            // Each block below runs only on the tick where iGtime equals its value.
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
            if (this.iGtime == this.m_iWaitTime + 5)
            {
                this.kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", this.m_iMiddleX, this.m_iMiddleZ, 0.0, 1, this.m_iLevel, -1, 1);
                this.kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            // Third and last U301, ten seconds after the first; for example, m_iWaitTime 20 gives
            // spawns at 20, 25 and 30.
            if (this.iGtime == this.m_iWaitTime + 10)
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
        /// Each spawn overwrites this, leaving only the last U301 referenced.
        /// </summary>
        private BeUnit kMan_1 = null;

        private int iOwnDeadUnitCount = 0;
    }
}
