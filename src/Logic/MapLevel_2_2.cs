/*
 * Builds one level on a two-camp map, then tracks the player's losses to grade the win.
 * OnGameBegin places each camp's invincible base and its flanking units, with two on the right
 * side, and sets the opening star states. OnUnitDead counts left-camp non-building deaths, and
 * WinGame passes that count through SetStart to choose which stars to grant. OnSecondEvent shows
 * base pops at second 1 and a banner at m_iWaitTime.
 */
using UnityEngine;
using System;
using Logic;

namespace Logic
{
    public class MapLevel_2_2 : BeFbBaseMap
    {

        /// <summary>
        /// Count of dead left-camp non-building units. It is private, so only OnUnitDead raises it
        /// and only SetStart reads it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            //主地图
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(202);
            //地图拖放区域
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置英雄点
            SetBasePos(1500, 4800, 7500, 4800); //己方和敌方基地坐标

            // Every placement below is an offset from the base position fields, so those must be
            // set by this point. With a left base at (1500, 4800), the U003 units land at x 2000
            // and 3000, each at z 5200 and 4400.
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


            // The right side has just two U005 units, both 500 left of its base, at z ±400. Like
            // the left units, only their IDs are kept, in m_RightBaseID.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            long kRightBaseID = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID);

            long kRightBaseID1 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID1);

            // Points 300 in from each base toward the other, for example (1800, 4800) and (7200,
            // 4800).
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Opening star states use a middle argument of 0, where SetStart passes -1 on a win.
            // The third arguments match between the two.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Right-camp deaths and left-camp buildings are not counted. The base handler runs for
            // every death either way.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        protected override void WinGame()
        {
            // Stars are settled before the base win handling runs.
            SetStart();

            base.WinGame();
        }

        /// <summary>
        /// Index 0 is set on every win. Up to 15 losses adds indices 1 and 2; 16 to 30 adds only 1,
        /// so 20 losses gives 0 and 1; more than 30 gives 0 alone.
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

            // Exact-equality checks, run after base.OnSecondEvent, so each block fires on one
            // second only. The 60000 argument keeps the base pops far longer than a 4000 pop.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);

            }


            // The banner fires on the single second where iGtime equals m_iWaitTime, the same
            // value handed to SetBarrierInfo at start.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }

}
