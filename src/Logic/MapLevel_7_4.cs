/*
 * Builds a stage with an invincible left base and two towers, plus an invincible right base
 * flanked by two U008 towers. OnSecondEvent then scripts the match off iGtime: base pop-ups at
 * second 1, and two U301 units sent from the middle toward the left base, one at m_iWaitTime and
 * one 26 seconds later. OnUnitDead tallies left-side losses that are not buildings, and WinGame
 * passes that tally through SetStart to decide which stars are marked.
 */
using System;

namespace Logic
{
    public class MapLevel_7_4 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // iGtime restarts at zero so both U301 spawns and the pop-ups fire at fixed offsets
            // from this start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(704); //设置怪物波数
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The two left towers stand 500 ahead of the base and 300 to either side on z.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel,
                        -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel,
                        -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The two right-side U008 towers sit 500 toward the middle and 400 either side on z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI,
                        (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI,
                        (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // Each soldier point is 300 from its base, toward the middle.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //设置波数信息 
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //关卡星星初始化:0:关卡进度;1:关卡死亡;2:防守基地血量
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The limits here, 30 for star 1 and 15 for star 2, line up with the loss checks in
            // SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);


            global::Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only left-camp units that are not buildings raise the count.
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The base handler runs after the count is updated, so the count already includes this
            // death.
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
            // For example, 12 losses mark stars 0, 1 and 2, 30 losses mark stars 0 and 1, and 31
            // losses mark star 0 only.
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
        /// The middle spawn point shared by both U301 units.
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
            if (iGtime == m_iWaitTime)
            {
                // The first U301 spawns for the right camp at the middle point and heads for the
                // left base.
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The second U301 comes 26 seconds after the first, e.g. at 56 if m_iWaitTime is 30.
            // After that, kMan_1 refers only to this newer unit.
            if (iGtime == (m_iWaitTime + 26))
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
        /// The loss tally for left units that are not buildings. It never decreases and is read
        /// once at the win.
        /// </summary>
        int iOwnDeadUnitCount = 0;//己方英雄死亡个数
    }
}
