/*
 * Runs a smaller map stage: an invincible camp-0 base on the left with two U007 escorts faces an
 * invincible camp-1 base with one U005 in front of it. Apart from pop text at second 1 and a
 * banner at m_iWaitTime, no units are spawned on a timer. Camp-0 non-building deaths are counted
 * and set the stars in WinGame.
 */
using System.Runtime.CompilerServices;

namespace Logic
{
    public class MapLevel_L2_4_1 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            base.InitEmenyDic(1401);
            // Called before placement, since every unit below is offset from the inherited base
            // position fields.
            base.SetBasePos(1700, 3700, 7500, 3800);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U007 units guard the left base, 500 ahead and 300 to either side in Z.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            // A single U005 stands 500 in front of the right base on its Z line.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Counts camp-0 losses other than buildings; the base class gets the event every time.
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
        /// On a win star 0 always turns on. At most 15 deaths also adds stars 1 and 2, and 16 to 30
        /// adds star 1 alone.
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
            // Only a banner marks m_iWaitTime here; no unit is created.
            if (this.iGtime == this.m_iWaitTime)
            {
                base.ShowBanner(5);
            }
        }

        /// <summary>
        /// It has no initializer, so it starts at the int default of 0.
        /// </summary>
        private int iOwnDeadUnitCount;
    }
}
