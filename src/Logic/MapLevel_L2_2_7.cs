/*
 * Sets up a level like its neighbours, plus a left-camp unit, kMan, that is held still beside the
 * left base until the wave wait ends and then marches on the right base. OnGameBegin creates the
 * bases, their flanking units and kMan. OnSecondEvent enlarges kMan on second 1, releases and
 * redirects it at m_iWaitTime, and adds a second pop-up five seconds later. OnUnitDead tallies
 * left-camp non-building losses, and WinGame turns that tally into star results through SetStart
 * before calling the base class.
 */
using System;
using Logic;
namespace Logic
{
    /// <summary>
    /// 玩法:特殊的怪物:以命保护好自己的脆皮挂
    /// </summary>
    public class MapLevel_L2_2_7 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1207);
            // Passes 63 directly, whereas the neighbouring levels get 57 from 4760 * 12 / 1000.
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            SetBasePos(1500, 4800, 7500, 4800);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            // kMan sits 500 ahead of the left base on its Z line, between the two nearer U003
            // units at Z ±400, and cannot move until OnSecondEvent frees it.
            kMan = BeMain.KLogicMain.ActCreateUnit("U204", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);
            kMan.ActSetUnitCanNotMove(true);
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // On the right side, the two units 500 from the base use U007 and the two at 1500 use
            // U005, all facing Math.PI.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            //按需求策划要求：需要在初始状态有一个英雄
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Set once in OnGameBegin and used by OnSecondEvent on seconds 1, m_iWaitTime and
        /// m_iWaitTime + 5.
        /// </summary>
        BeUnit kMan = null;
        
        private int iOwnDeadUnitCount = 0;
        /// <summary>
        /// Left-camp deaths are counted unless the unit's race is U_Building; the base handler
        /// always runs afterwards.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// The star results are written by SetStart before base.WinGame is called.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }


        /// <summary>
        /// Star 0 is always set. A count of 15 or less sets stars 1 and 2, 16 to 30 sets only star
        /// 1, and above 30 sets neither.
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
           
              
                if (iGtime == 1)
                {
                    BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                    BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
                    // The 2.0 scale is applied by unit ID through the client unit manager, on the
                    // same second as the base pop-ups.
                    BeMain.KIClientUnitMgr.SetUnitScaleByID(kMan.ActGetUnitID(), 2.0f);
                }
                if (iGtime == m_iWaitTime)
                {
                    // kMan's movement is unlocked first; then it gets a pop-up and is sent to the
                    // right base position.
                    kMan.ActSetUnitCanNotMove(false);
                    BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.08f, 4000);
                    kMan.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                }
                // Five seconds after release (second 35 if m_iWaitTime is 30), kMan shows a second
                // pop-up lasting 4000.
                if (iGtime == m_iWaitTime + 5)
                {
                    BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "为了胜利！", "OverHead Ref", 0.08f, 4000);
                }
                // This is a separate check on the same second as the release, and it only shows
                // the banner.
                if (iGtime == m_iWaitTime)
                {
                    ShowBanner(5);
                }
            
        }

    }
}
