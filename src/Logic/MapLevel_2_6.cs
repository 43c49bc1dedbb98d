/*
 * Sets up a level with an invincible left and right base, four towers on each side and three star
 * goals. Each second tick it shows pop-up text over both bases and, on a repeating schedule, sends
 * a non-attacking unit from near the left base across to the right base. OnUnitDead counts the
 * deaths of non-building units with ICamp 0 into iOwnDeadUnitCount, and SetStart reads that count
 * when WinGame runs to decide which stars stay active. OnSecondEvent calls base.OnSecondEvent
 * first, so every iGtime check below sees the value after the base call.
 */
using System;

namespace Logic
{
    public class MapLevel_2_6 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(206);
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            // Every unit below is placed as an offset from m_iLeftBasePosX/Z and m_iRightBaseX/Z,
            // so this call comes first; if those fields take these four values, the left towers
            // land at (2000,5200), (2000,4400), (3000,5200) and (3000,4400).
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Only the tower IDs are kept in m_LeftBaseID. The towers sit 500 and 1500 ahead of
            // the base and 400 to either side.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            // The right side mirrors the left: it faces Math.PI, takes 1 instead of 0 as the fifth
            // argument, and its towers are offset back toward the middle.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The limits 30 and 15 match the death counts that SetStart checks on a win; the
            // second argument is 0 here and -1 there.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are skipped, so only unit deaths with ICamp 0 feed the star rating.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The count is updated before the base call, so anything the base call does already
            // sees this death counted.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // SetStart runs before base.WinGame, so the stars are settled first.
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Star 0 is set on every win. With 12 deaths stars 1 and 2 are also set, with 20 only
            // star 1, and with 31 or more neither.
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
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Fires when iGtime - m_iWaitTime is a multiple of 20, except at m_iWaitTime + 180.
            // With m_iWaitTime 10 it fires at ticks 10, 30 … 170, 210, but not at 190. C#
            // remainder keeps the sign of the dividend, so a difference such as -20 also gives 0
            // and the check can fire before m_iWaitTime.
            if ((iGtime - m_iWaitTime) % 20 == 0 & iGtime != m_iWaitTime + 180)
            {
                // kCar holds only the newest carrier. It starts 2000 right of the left base and
                // 600 below it, and is sent to a point 500 past the right base on the same 600
                // offset.
                kCar = BeMain.KLogicMain.ActCreateUnit("U206", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 600, Math.PI, 1, m_iLevel);
                // The 20 * 1000 duration mirrors the 20-tick spacing between spawns.
                BeMain.KIClientMain.AddUnitPop(kCar.ActGetUnitID(), "我是运钱的,不要打我啊", "OverHead Ref", 0.15f, 20 * 1000);
                kCar.ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_ATTACK, 100000);
                kCar.ActSetFinalPos(m_iRightBaseX + 500, m_iRightBaseZ - 600);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        private BeUnit kCar = null;
        /// <summary>
        /// This is set only by the field initializer; OnGameBegin does not reset it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
    }

}
