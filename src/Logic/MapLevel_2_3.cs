/*
 * Builds one level on a two-camp map and grades the win by the player's losses. OnGameBegin places
 * an invincible base for each camp: four U003 units flank the left base and four U005 units flank
 * the right, then it sets the opening star states. OnUnitDead counts left-camp non-building
 * deaths, and WinGame reads that count through SetStart to choose which stars to grant.
 * OnSecondEvent adds base pops at second 1 and a banner at m_iWaitTime.
 */
using UnityEngine;
using System;
using Logic;

namespace Logic
{
    public class MapLevel_2_3 : BeFbBaseMap
    {

        /// <summary>
        /// Losses of the left camp that are not buildings. It is private, so only OnUnitDead raises
        /// it and only SetStart reads it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            //主地图
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(203);
            //地图拖放区域
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置英雄点
            SetBasePos(1500, 4800, 7500, 4800); //己方和敌方基地坐标

            // All placements here are offsets from the base position fields, which must already be
            // set. With a left base at (1500, 4800), the U003 units sit at (2000, 5200), (2000,
            // 4400), (3000, 5200) and (3000, 4400).
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            long kLeftBaseID = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID);

            long kLeftBaseID1 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID1);

            long kLeftBaseID2 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID2);

            long kLeftBaseID3 = BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(kLeftBaseID3);


            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The right side's four U005 units mirror the left layout at negative offsets, 500 and
            // 1500 left of the base. With a right base at (7500, 4800), they sit at x 7000 and
            // 6000.
            long kRightBaseID = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID);

            long kRightBaseID1 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID1);

            long kRightBaseID2 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID2);

            long kRightBaseID3 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID3);

            // Each point lies 300 from its base toward the other base.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The opening star calls pass 0 as the middle argument, and the win calls in SetStart
            // pass -1. The third arguments 30 and 15 are the same in both places.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only left-camp units whose race is not U_Building raise the count. base.OnUnitDead
            // still runs for every death.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        protected override void WinGame()
        {
            // SetStart runs before base.WinGame, so the star calls land ahead of the base win
            // handling.
            SetStart();

            base.WinGame();
        }

        /// <summary>
        /// Index 0 is granted on every win. Losses of 15 or fewer add indices 1 and 2, and 16 to 30
        /// add index 1 only. For example, 12 losses gives three calls, 25 gives two, and 40 gives
        /// one.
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

            // Each check is an exact match on iGtime after base.OnSecondEvent has run, so each
            // fires on a single second. The two base pops take a 60000 duration argument.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);

            }


            // The banner uses the same m_iWaitTime passed to SetBarrierInfo in OnGameBegin.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }

}
