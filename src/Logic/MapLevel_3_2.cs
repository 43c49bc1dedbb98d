/*
 * Builds a battle level between a left and a right camp and scripts it by the second. OnGameBegin
 * creates an invincible base and two towers for each side, sets the soldier spawn points, hands
 * the wave settings to BarrierPubFunc and initialises stars 0 to 2. OnSecondEvent shows base
 * pop-ups when iGtime is 1 and sends a single right-camp U301 toward the left base at m_iWaitTime.
 * Left-camp non-building deaths are counted in OnUnitDead and turned into stars by SetStart when
 * WinGame runs.
 */
using System;
using Logic;
using UnityEngine;

namespace Logic
{
    public class MapLevel_3_2 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // Reset because each scripted event in OnSecondEvent waits for one exact value of
            // iGtime.
            iGtime = 0;

            m_iLevel = 1;
            // Called with this level's own number, 302.
            InitEmenyDic(302);

            //设置基地位置
            SetBasePos(3000, 6100, 8000, 5000);

            // 根据基地名称创建基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX,
                m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);

            m_LeftBase.ActSetUnitInvincible(true);
            // 设置为基地类型建筑物（被敌人消灭后，系统判断为 敌方判负)
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //创建左侧基地的两个塔
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500,
                m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            // Left towers at 500 past m_iLeftBasePosX, Z plus and minus 300. Only their ids are
            // stored.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500,
                m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());

            // Right-camp units take Math.PI as the fourth argument, left-camp ones take 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX,
                m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            //创建右侧基地的防御塔
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500,
                m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // The right side gets one U005 pair here, 500 below m_iRightBaseX at Z plus and minus
            // 400.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500,
                m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());

            //设置出兵位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            // m_iWaitTime passed here is also the time of the U301 spawn in OnSecondEvent.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);//30个地方死亡人数
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);//胜利时间
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Buildings are excluded, so only left-camp non-building units raise iOwnDeadUnitCount.
        /// The count is taken before the base class handles the death.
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
        /// Stars are decided before base.WinGame runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always set. With 15 or fewer losses stars 1 and 2 are set, with 16 to 30 only
        /// star 1, and above 30 neither. For example, 31 losses leave only star 0.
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

        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Overwritten by each spawn, so it holds only the latest unit.
        /// </summary>
        BeUnit kMan_1 = null;
        int iOwnDeadUnitCount = 0;
        public override void OnSecondEvent()
        {
            // The checks below read iGtime after the base handler has run.
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // With m_iWaitTime = 8, the single right-camp U301 appears at the middle point on the
            // call where iGtime is 8 and is sent to the left base's position.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // Shown on the same call as the spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);//5为剪刀石头布，显示胜利。
            }
        }
    }
}
