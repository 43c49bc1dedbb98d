/*
 * Builds a stage with an invincible left base and two towers, plus an invincible right base and
 * one tower. OnSecondEvent then runs a timed script off iGtime: base pop-ups at second 1, and a
 * single U301 sent from the middle at m_iWaitTime. OnUnitDead counts left-side losses that are not
 * buildings, and WinGame turns that count into stars through SetStart.
 */
using System;

namespace Logic
{
    public class MapLevel_7_1 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // Resetting iGtime here makes the second-1 pop-ups and the m_iWaitTime spawn count
            // from this start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(701); //设置怪物波数
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Towers sit 500 ahead of the left base on x and 300 to either side on z, and their
            // IDs are kept in m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel,
                        -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI,
                        (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // Each soldier point is 300 in from its own base, toward the other side.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);


            //设置波数信息 
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //关卡星星初始化:0:关卡进度;1:关卡死亡;2:防守基地血量
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments, 30 for star 1 and 15 for star 2, match the loss limits SetStart
            // checks for those stars.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);


            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so losing the towers placed above never raises the count.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The death is counted before the base handler runs, so anything that handler triggers
            // already sees it.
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
            // Star 0 is always marked with -1. With 15 or fewer losses stars 1 and 2 are marked
            // too, and with 16 to 30 only star 1 is, so 20 losses mark stars 0 and 1. Above 30,
            // only star 0 is marked.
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
            // The U301 spawns on the right camp at (1000, 4000) and is given the left base
            // position as its final point.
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
        /// This counts every left-camp unit that is not a building, not only heroes, and nothing in
        /// this class resets it.
        /// </summary>
        int iOwnDeadUnitCount = 0;//己方英雄死亡个数
    }
}
