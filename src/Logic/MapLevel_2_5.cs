/*
 * Builds one level on a two-camp map, with a scripted left-camp unit and a star grade based on
 * losses. OnGameBegin places both invincible bases, with four U003 units on the left and a U007
 * pair and a U005 pair on the right, and creates kMan held in place near the left base.
 * OnSecondEvent scales kMan at second 1, then at m_iWaitTime frees it toward the right base with
 * pops and a banner. OnUnitDead counts left-camp non-building deaths, which WinGame passes through
 * SetStart to pick the stars.
 */
using UnityEngine;
using System;
using Logic;

namespace Logic
{
    public class MapLevel_2_5 : BeFbBaseMap
    {
        /// <summary>
        /// Left-camp unit that cannot move until OnSecondEvent frees it at m_iWaitTime. It stays
        /// null before OnGameBegin.
        /// </summary>
        private BeUnit kMan = null;
        /// <summary>
        /// Left-camp losses other than buildings. It is private, so it changes only in OnUnitDead
        /// and is read only in SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            //主地图
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(205);
            //地图拖放区域
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置英雄点
            SetBasePos(1500, 4800, 7500, 4800); //己方和敌方基地坐标

            // All positions below are offsets from the base fields, which must already be set.
            // With a left base at (1500, 4800), the U003 units land at (2000, 5200), (2000, 4400),
            // (3000, 5200) and (3000, 4400).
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

            // kMan sits 500 right of the left base, between the nearer U003 pair. It is kept as a
            // reference, not added to m_LeftBaseID.
            kMan = BeMain.KLogicMain.ActCreateUnit("U204", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            kMan.ActSetUnitCanNotMove(true);


            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The U007 pair stands 500 left of the right base and the U005 pair 1500 left, for
            // example at x 7000 and 6000 with the base at 7500.
            long kRightBaseID = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID);

            long kRightBaseID1 = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID1);

            long kRightBaseID2 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID2);

            long kRightBaseID3 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(kRightBaseID3);

            // Each point lies 300 from its base toward the other.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // These opening calls pass 0 in the middle argument. SetStart repeats the same indices
            // and third arguments with -1 there.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Right-camp deaths and left-camp buildings are skipped. kMan counts if it dies and is
            // not a building.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // The star calls happen before base.WinGame.
            SetStart();

            base.WinGame();
        }

        private void SetStart()
        {
            // Index 0 is set on every win. At most 15 losses adds indices 1 and 2, and 16 to 30
            // adds only 1. For example, 8 losses gives three calls and 30 gives two.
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

            // Exact matches on iGtime after the base update, so each block fires on one second. At
            // second 1, kMan is also scaled by 2.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);

                BeMain.KIClientUnitMgr.SetUnitScaleByID(kMan.ActGetUnitID(), 2f);
            }

            // kMan is freed and sent toward the right base at m_iWaitTime. Its second pop comes 5
            // seconds later.
            if (iGtime == (m_iWaitTime))
            {
                kMan.ActSetUnitCanNotMove(false);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.08f, 4000);
                kMan.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            }

            if (iGtime == (m_iWaitTime + 5))
            {
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "为了胜利！", "OverHead Ref", 0.08f, 4000);
            }

            // This fires on the same second as kMan's release, so the banner and the first pop
            // coincide.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }

    }

}
