/*
 * Sets up and runs one battle level between a left camp and a right camp, each with an invincible
 * base building and towers around it. OnGameBegin places both bases and their towers, sets the
 * soldier spawn points, passes the wave settings to BarrierPubFunc and initialises three star
 * conditions. OnSecondEvent then runs a fixed script keyed on iGtime: it shows base pop-ups at 1
 * and, from m_iWaitTime on, sends five right-camp units from a middle point toward the left base.
 * OnUnitDead counts the left camp's non-building losses, and WinGame turns that count into the
 * final star settings.
 */
using System;
using Logic;
using UnityEngine;

namespace Logic
{
    public class MapLevel_3_15 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            // Every scripted event in OnSecondEvent is keyed on an exact value of iGtime, so it is
            // reset before anything is created.
            iGtime = 0;

            // Level value passed to every ActCreateUnit call in this class, including the timed
            // spawns in OnSecondEvent.
            m_iLevel = 1;
           
            // Called with this level's own number, 315.
            InitEmenyDic(315);

            //设置基地位置
            SetBasePos(3000, 6100, 8000, 5000);

            // 根据基地名称创建基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX,
                m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);

            // The left base is made invincible before it is flagged as the base building.
            m_LeftBase.ActSetUnitInvincible(true);
            // 设置为基地类型建筑物（被敌人消灭后，系统判断为 敌方判负)
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //创建左侧基地的两个塔
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500,
                m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            // The two left towers sit 500 past m_iLeftBasePosX and 300 either side on Z. Only
            // their unit ids are kept, in m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500,
                m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());

            // Right-camp units are created with Math.PI as the fourth argument, where left-camp
            // units take 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX,
                m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            //创建右侧基地的防御塔
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500,
                m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // The six right towers form three pairs offset 500 (U007), 1000 (U008) and 1500 (U005)
            // below m_iRightBaseX, each pair at Z plus and minus 400. Only their ids go into
            // m_RightBaseID.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500,
                m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000,
                m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000,
                m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500,
                m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500,
                m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());

            //设置出兵位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            // Passes the inherited m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn and
            // m_iSecondMoney to BarrierPubFunc. The same m_iWaitTime is the offset for every timed
            // spawn in OnSecondEvent.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Stars 0 to 2 start with 0 as the second argument. SetStart later calls the same
            // indices with -1 and the same third arguments (-1, 30, 15).
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);//30个地方死亡人数
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);//胜利时间
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Only left-camp units that are not buildings are counted, so towers and the base never
        /// add to iOwnDeadUnitCount. The base class still receives every death after the count.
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
        /// SetStart runs before base.WinGame, so the star states are already applied when the base
        /// win handling executes. Nothing in this class sets stars on a loss.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is set on every win. Stars 1 and 2 depend on iOwnDeadUnitCount: 0 to 15 losses
        /// set both, 16 to 30 set only star 1, and more than 30 set neither. For example, 20 losses
        /// take the else-if branch and set stars 0 and 1.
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

        /// <summary>
        /// Spawn point shared by every timed right-camp unit below.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Each spawn overwrites this field, so it holds only the most recently created unit.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Left-camp non-building deaths, incremented in OnUnitDead and read by SetStart on a win.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnSecondEvent()
        {
            // The checks below read iGtime after the base handler has run. Each block fires only
            // on the call where iGtime matches its target exactly.
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                // Pop-ups over both bases, shown on the call where iGtime is 1.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Spawn schedule with W = m_iWaitTime: U301 at W and W+1, U309 at W+60 and W+61, and
            // U316 at W+100. Every spawned unit is right-camp and is sent to the left base's
            // position. With W = 10, the last unit appears when iGtime is 110.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 1)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ + 0, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 60)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 61)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ + 0, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 100)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U316", m_iMiddleX, m_iMiddleZ + 0, 0, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // Fires on the same call as the first U301 spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);//5为剪刀石头布，显示胜利。
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);//5为剪刀石头布，显示胜利。
            }
        }
    }
}
