/*
 * Builds one level on a two-camp map, then scripts its timeline and its star result. OnGameBegin
 * places each camp's invincible base and the units flanking it, plus one right-camp unit held in
 * place beside the enemy base, and sets the opening star states. OnUnitDead keeps a running count
 * of the left camp's non-building losses. WinGame hands that count to SetStart, which decides
 * which stars to grant. OnSecondEvent compares iGtime against fixed seconds and against
 * m_iWaitTime to show speech pops, a banner, and the release of the held unit toward the left
 * base.
 */
using UnityEngine;
using System;
using Logic;

namespace Logic
{
    public class MapLevel_2_15 : BeFbBaseMap
    {
        /// <summary>
        /// Right-camp unit that is created unable to move and is freed only when OnSecondEvent
        /// reaches m_iWaitTime. It is null until OnGameBegin runs.
        /// </summary>
        private BeUnit kMan_1 = null;

        /// <summary>
        /// Count of dead left-camp units that are not buildings. Being private, it changes only in
        /// OnUnitDead and is read only in SetStart, so it covers the whole life of this map
        /// instance.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            //主地图
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(215);
            //地图拖放区域
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置英雄点
            SetBasePos(1500, 4800, 7500, 4800); //己方和敌方基地坐标

            // Every unit below is placed at an offset from m_iLeftBasePosX/Z or m_iRightBaseX/Z,
            // so those fields must already hold the base positions here. With a left base at
            // (1500, 4800), the four U003 units land at (2000, 5200), (2000, 4400), (3000, 5200)
            // and (3000, 4400).
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Only the ID of each flanking unit is kept, appended to m_LeftBaseID. No BeUnit
            // reference is stored.
            long kLeftBaseID = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID);

            long kLeftBaseID1 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID1);

            long kLeftBaseID2 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID2);

            long kLeftBaseID3 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID3);


            // Right-side units pass Math.PI where the left side passes 0, and their offsets are
            // negative X, pointing toward the left base.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);


            // kMan_1 sits 500 left of the right base, in the row between the two U007 units.
            // Unlike those units, its ID is not added to m_RightBaseID.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U201", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);


            long kRightBaseID = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID);

            long kRightBaseID1 = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID1);

            long kRightBaseID2 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID2);

            long kRightBaseID3 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID3);

            long kRightBaseID4 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID4);

            long kRightBaseID5 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID5);

            // Passes points 300 in from each base toward the other, for example (1800, 4800) and
            // (7200, 4800) with the bases above.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);


            // Opening star states: index 0 with -1 as the third argument, and indices 1 and 2 with
            // 30 and 15, the same values SetStart passes on a win. The middle argument is 0 here
            // and -1 there.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Deaths of the right camp and of left-camp buildings leave the counter unchanged. The
            // base handling still runs for every death.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        protected override void WinGame()
        {
            // The star states are set before base.WinGame runs, so they are in place ahead of
            // whatever the base win handling does.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Index 0 is always set. Indices 1 and 2 depend on the death count: 10 deaths gives 0, 1
        /// and 2; 20 deaths gives 0 and 1; 31 or more gives 0 only. The third arguments 30 and 15
        /// match the death limits used for indices 1 and 2.
        /// </summary>
        private void SetStart()
        {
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

            // Every check here is exact equality, tested after base.OnSecondEvent has run, so each
            // block fires on a single second. The base pops use a 60000 duration argument, against
            // 4000 for the later pops.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // At m_iWaitTime, kMan_1 is freed and given the left base as its final position. Its
            // follow-up pops come 4, 8 and 12 seconds later, for example at 24, 28 and 32 if
            // m_iWaitTime is 20.
            if (iGtime == (m_iWaitTime))
            {
                kMan_1.ActSetUnitCanNotMove(false);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "呵呵！", "OverHead Ref", 0.05f, 4000);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == (m_iWaitTime + 4))
            {
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "竟然打到这儿来了！", "OverHead Ref", 0.05f, 4000);
            }

            if (iGtime == (m_iWaitTime + 8))
            {
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "勇气可嘉！", "OverHead Ref", 0.05f, 4000);
            }

            if (iGtime == (m_iWaitTime + 12))
            {
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "但是我也不会留情的！", "OverHead Ref", 0.05f, 4000);
            }

            // This fires on the same second as the release above, so the banner and kMan_1's first
            // pop appear together.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }

}
