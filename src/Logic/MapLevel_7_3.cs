/*
 * Builds a stage with an invincible left base and two towers, plus an invincible right base
 * flanked by two U008 towers. OnSecondEvent then runs a timed script off iGtime: base pop-ups at
 * second 1, and a single U301 sent from the middle at m_iWaitTime. OnUnitDead tallies left-side
 * losses that are not buildings, and WinGame passes that tally through SetStart to choose which
 * stars are marked.
 */
using System;

namespace Logic
{
    public class MapLevel_7_3 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // Starting iGtime at zero anchors the second-1 and m_iWaitTime events in
            // OnSecondEvent.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(703); //设置怪物波数
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The left towers are placed 500 ahead on x and 300 to each side on z, and their IDs
            // are stored in m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel,
                        -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The right side gets two U008 towers, 500 toward the middle and 400 to either side on
            // z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI,
                        (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI,
                        (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // The soldier points sit 300 in from each base toward the middle.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //设置波数信息 
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //关卡星星初始化:0:关卡进度;1:关卡死亡;2:防守基地血量
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Stars 1 and 2 are opened with limits 30 and 15, the same numbers SetStart uses when
            // the stage is won.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);


            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Deaths of buildings on either side are ignored, as are deaths of right-camp units.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The base handler runs after the count is updated.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }


        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Star 0 is marked in every case. Up to 15 losses also mark stars 1 and 2, and 16 to
            // 30 losses mark star 1 only.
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

        /// <summary>
        /// The spawn point used for the U301.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        BeUnit kMan_1 = null;


        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The U301 joins the right camp at (1000, 4000) with the left base position as its
            // final point.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        /// <summary>
        /// Counts all left-camp units that are not buildings, and is used only by SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;//己方英雄死亡个数
    }
}
