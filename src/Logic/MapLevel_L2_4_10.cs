/*
 * Builds one level with an invincible left base and two escorts, an invincible right base ringed
 * by ten units, and one held-back special unit, then runs a timeline on iGtime. OnGameBegin places
 * everything and registers three star entries. OnUnitDead counts non-building camp-0 losses in
 * iOwnDeadUnitCount. WinGame hands that count to SetStart, which re-sends only the star entries
 * the count still qualifies for. OnSecondEvent shows labels over the bases at tick 1, a banner at
 * m_iWaitTime, and releases the held unit toward the left base 80 ticks later.
 */
using System;
#region 武侠地图

namespace Logic
{
    public class MapLevel_L2_4_10 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            // Every unit below sits at an offset from m_iLeftBasePosX/Z or m_iRightBaseX/Z, so
            // changing the base positions moves the whole layout with them.
            InitEmenyDic(1410);
            SetBasePos(1700, 3700, 7500, 3800);
            // Left-side units get facing 0 and 0 as the fifth argument. Right-side units get
            // Math.PI, a half turn, and 1. OnUnitDead counts camp 0, which matches the 0 used
            // here.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // The two escorts sit 500 in front of the left base and 300 to either side in Z. Only
            // their IDs are kept, in m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The right-side pairs mirror each other in Z and spread wider further from the base:
            // ±400 at 500 back, ±600 at 1000, ±800 at 1500, then ±1000 and ±300 at 2000. That
            // gives ten IDs in m_RightBaseID.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // kMan is frozen 700 in front of the right base. OnSecondEvent dereferences it, so
            // this assignment must run before that tick.
            kMan = BeMain.KLogicMain.ActCreateUnit("U410", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            kMan.ActSetUnitCanNotMove(true);
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The third values 30 and 15 are the same loss limits SetStart tests. Star 0 gets -1,
            // matching its unconditional award on a win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
           
        }
        BeUnit kMan = null;
        /// <summary>
        /// This is a running total for the whole match, and SetStart is the only reader.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp==0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The base handler still runs for every death, whether or not it was counted.
            base.OnUnitDead(kDeadUnit, kKillerUnit,iSkillTypeID);
        }
        protected override void WinGame()
        {
            // The star results are sent before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            // Star 0 is re-sent on every win. With 10 losses, stars 1 and 2 follow. With 20
            // losses, only star 1 follows. With 31 or more, neither follows.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                if (iOwnDeadUnitCount <=15)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                    BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
                    return;
                }
                if (iOwnDeadUnitCount > 15&& iOwnDeadUnitCount <= 30)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                    return;
                }

        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Each check uses ==, so each action fires only on the single tick where iGtime equals
            // that value.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // If m_iWaitTime is 20, the banner shows at tick 20 and kMan is unfrozen and sent
            // toward the left base at tick 100.
            if (iGtime == m_iWaitTime + 80)
            {
                kMan.ActSetUnitCanNotMove(false);
                kMan.ActSetFinalPos(m_iLeftBasePosX , m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
#endregion
