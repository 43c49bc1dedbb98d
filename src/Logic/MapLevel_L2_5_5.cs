/*
 * Scripts one map level that spawns the two bases with their side buildings, keeps one unit held
 * near the right base, and grades the win with stars. OnGameBegin builds the field and records the
 * U004 building's ID in iArmBase. OnUnitDead tallies non-building losses with ICamp 0 and answers
 * that building's death with an assist call and a new UY04 unit. OnSecondEvent shows pop-ups, then
 * a banner, then releases the held unit at fixed iGtime values, and WinGame sets stars from the
 * tally through SetStart.
 */
using UnityEngine;

namespace Logic
{
    public class MapLevel_L2_5_5 : BeFbBaseMap
    {
        /// <summary>
        /// Assigned only when the iArmBase building dies; null before that.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// Pinned at creation and released by OnSecondEvent at m_iWaitTime + 19.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// ID of the U004 building; OnUnitDead matches dead units against it.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// 游戏开始时调用
        /// </summary>
        public override void OnGameBegin()
        {
            // OnSecondEvent's one-off checks compare iGtime by equality, so starting it at 0 lines
            // up their ticks.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1505);
            SetBasePos(1500, 5000, 7500, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // 500 * 3 gives an offset of 1500 from the right base, matching where UY04 appears in
            // OnUnitDead.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 500 * 3, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // Held in place here; OnSecondEvent lifts this and sends the unit toward the left
            // base.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U505", m_iRightBaseX - 400, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Stars 1 and 2 get 30 and 15, the same loss limits SetStart tests.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Only SetStart reads this tally of fallen non-building units with ICamp 0.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                ++iOwnDeadUnitCount;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // The two checks share one condition, so that building's death produces both the
            // assist call and the UY04 spawn in a single call.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The new unit appears at the dead building's X offset and marches to the left
                // base.
                kMan = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }

        protected override void WinGame()
        {
            // Sets the stars before base.WinGame takes over the win.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            // Star 0 is set on any win. Up to 15 losses also sets stars 1 and 2, and 16 to 30 sets
            // star 1 only, so 31 losses leaves just star 0.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {            
            base.OnSecondEvent();
            // These are equality tests, so each block fires on a single tick only.
            if (iGtime == 1)
            {         
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // Nineteen ticks after the banner, the held unit is freed, sent to the left base and
            // given a pop-up.
            if (iGtime == m_iWaitTime + 19)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
