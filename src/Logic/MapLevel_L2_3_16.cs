/*
 * Scripts one level on top of BeFbBaseMap. OnGameBegin places an invincible base with two U003
 * units on the left and an invincible base with six units on the right, and sets three star goals.
 * OnUnitDead tallies camp-0 non-building deaths, and WinGame grades stars from that tally via
 * SetStart before the base class's win handling. OnSecondEvent labels both bases at second 1 and
 * sends a single U316 toward the left base at m_iWaitTime. OnGameBegin has to run first, because
 * the timeline reads m_LeftBase and m_RightBase.
 */
using System;
namespace Logic {
    public class MapLevel_L2_3_16 : BeFbBaseMap {
        public override void OnGameBegin() {
            // Resetting iGtime restarts the timeline. Every spawn below is placed relative to the
            // base position fields, so SetBasePos precedes them.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1316);
            SetBasePos(3000, 6100, 8000, 5000);
            // Neither base ID goes into m_LeftBaseID or m_RightBaseID; those lists hold only the
            // surrounding units.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The right units form three pairs at 500, 1000 and 1500 back along X from the right
            // base, 400 either side in Z. They pass Math.PI and 1 where the left side passes 0 and
            // 0.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Stars 1 and 2 carry 30 and 15, matching the limits in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1); // 如何通过关卡
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        // 友军死亡计数
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            // Only non-building units of camp 0 increment the count. The base handler still sees
            // every death.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        /// <summary>
        /// Stars are graded before base.WinGame runs.
        /// </summary>
        protected override void WinGame() {
            SetStart();
            base.WinGame();
        }

        private void SetStart() {
            // Star 0 is always set. A count of 0 to 15 adds stars 1 and 2, and 16 to 30 adds star
            // 1. For example, 31 deaths leaves only star 0.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30) {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        // 计秒计时
        public override void OnSecondEvent() {
            // Steps fire only in a call where iGtime equals their exact second.
            base.OnSecondEvent();
            if (iGtime == 1) {
                // The pops show "守卫！" (guard) on the left base and "摧毁！" (destroy) on the right.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The lone attacker starts at (100, 4000) and heads to the left base.
            if (iGtime == m_iWaitTime) {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U316", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The banner appears in the same second as the spawn.
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
        private int m_iMiddleX = 100;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// This field holds the attacker spawned at m_iWaitTime.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// OnUnitDead fills this count and SetStart reads it.
        /// </summary>
        private Int32 iOwnDeadUnitCount = 0;
    }
}
