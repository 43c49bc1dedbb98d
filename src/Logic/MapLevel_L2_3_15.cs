/*
 * Scripts one level on top of BeFbBaseMap. OnGameBegin builds an invincible base with two U003
 * units on the left, an invincible base with six units on the right, and three star goals.
 * OnUnitDead counts camp-0 non-building deaths in iOwnDeadUnitCount, and WinGame reads that count
 * through SetStart to pick the earned stars before the base class finishes the win. OnSecondEvent
 * runs a timeline keyed on iGtime that labels both bases and sends four attackers at the left
 * base. OnGameBegin must run before the timeline reaches second 1, since that step dereferences
 * m_LeftBase and m_RightBase.
 */
using System;
namespace Logic {
    public class MapLevel_L2_3_15 : BeFbBaseMap {
        public override void OnGameBegin() {
            // Clearing iGtime restarts the OnSecondEvent timeline. SetBasePos comes before every
            // spawn below, and all of them are placed relative to m_iLeftBasePosX/Z and
            // m_iRightBaseX/Z.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1315);
            SetBasePos(3000, 6100, 8000, 5000);
            // The two bases are kept in m_LeftBase and m_RightBase rather than in the ID lists;
            // only the units around them go into m_LeftBaseID and m_RightBaseID.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The left pair sits 500 ahead in X and 300 to either side in Z. If the left base were
            // at X 3000, Z 6100, they would land at (3500, 6400) and (3500, 5800).
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            // Right-side units pass Math.PI and 1 where the left side passes 0 and 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Three pairs step back along X at 500, 1000 and 1500 from the right base, each pair
            // 400 above and below it in Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Stars 1 and 2 get 30 and 15, the same limits SetStart later tests iOwnDeadUnitCount
            // against.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1); // 如何通过关卡
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        // 友军死亡计数
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID) {
            // Buildings in camp 0 never raise the count. base.OnUnitDead still runs for every
            // death, whether or not it was counted.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        /// <summary>
        /// SetStart runs before base.WinGame, so the star results are set before the base class's
        /// win handling starts.
        /// </summary>
        protected override void WinGame() {
            SetStart();
            base.WinGame();
        }

        private void SetStart() {
            // Star 0 is set on every win. A count of 0 to 15 adds stars 1 and 2, 16 to 30 adds
            // star 1 only, and above 30 adds nothing. With 20 deaths, the first test fails and 20
            // falls in 16 to 30, so stars 0 and 1 are set.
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
            // Each step below fires only in a call where iGtime equals its exact second.
            base.OnSecondEvent();
            if (iGtime == 1) {
                // The pops use "守卫！" (guard) over the left base and "摧毁！" (destroy) over the
                // right.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Every attacker starts at (m_iMiddleX, m_iMiddleZ), i.e. (100, 4000), and heads for
            // the left base. With an m_iWaitTime of 20, two U301 appear at seconds 20 and 21 and
            // two U309 at 30 and 31.
            if (iGtime == m_iWaitTime) {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 1) {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 10) {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 11) {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The banner shares the second of the first spawn.
            if (iGtime == m_iWaitTime) {
                ShowBanner(5);
            }
        }
        /// <summary>
        /// This is the common start point for every attacker the timeline creates.
        /// </summary>
        private int m_iMiddleX = 100;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// kMan_1 is overwritten on each spawn, so it holds only the latest attacker.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// OnUnitDead writes this count and SetStart reads it at the win.
        /// </summary>
        private Int32 iOwnDeadUnitCount = 0;
    }
}
