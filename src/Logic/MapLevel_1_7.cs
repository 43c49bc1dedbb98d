/*
 * Builds and scripts a two-base lane level that matches the 1_6 layout but adds a chain of three
 * timed spawns. OnGameBegin creates the invincible bases, two left towers, three right towers, the
 * reinforcement points and three star slots. OnSecondEvent fires base bubbles at second 1 and then
 * spawns one unit at each of m_iWaitTime, +10 and +20, each aimed at the left base. OnUnitDead
 * feeds iOwnDeadUnitCount, and WinGame passes it through SetStart to decide the stars before the
 * base win logic runs.
 */
using System;
using Logic;

namespace Logic
{
    public class MapLevel_1_7 : BeFbBaseMap
    {
        /// <summary>
        /// Overwritten by each scripted spawn, so only the latest of the three units is held.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// ID of the U004 tower, placed 1500 in front of the right base; OnUnitDead compares deaths
        /// against it.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// Counts camp-0 deaths other than buildings; it is never reset within the level.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;


            m_iLevel = 1;

            InitEmenyDic(107);

            //设置镜头区域；
            BeMain.KIClientMain.SetMapDragArea(57, 26);

            //设置两家基地的坐标；
            SetBasePos(1500, 5000, 6500, 5000);


            //创建两边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //创建玩家拥有的基地防御塔
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());


            //创建玩家目标的基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //创建目标基地防御塔
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            //设置增援的位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级信息
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);


            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The count is taken before base.OnUnitDead, so this death is already included if the
            // base handler reaches a win.
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Client assist 6 is raised only for the death of the stored U004 tower.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
        }
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Losses of 15 or fewer keep stars 1 and 2, 16 to 30 keep only star 1, and more than
            // 30 keep just star 0, which is always set.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if ((iOwnDeadUnitCount > 15) && (iOwnDeadUnitCount <= 30))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // These checks run after base.OnSecondEvent, so they see iGtime as it stands once the
            // base handler has run.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            if (iGtime == m_iWaitTime)
            {
                // First scripted unit, spawned 300 in front of the right base, which is the right
                // reinforcement point.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL26", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "为了荣耀！冲啊~", "OverHead Ref", 0.1f, 6000);
            }
            // For example, with m_iWaitTime 30 the three spawns land at seconds 30, 40 and 50;
            // each test matches exactly one tick.
            if(iGtime == m_iWaitTime+10)
            {
                // The UL34 spawn repeats at m_iWaitTime + 20 with a different bubble.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL34", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "让我来召唤更多的狗狗吧！", "OverHead Ref", 0.1f, 8000);
            }
            if (iGtime == m_iWaitTime+20)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UL34", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "我也来召唤狗狗！", "OverHead Ref", 0.1f, 8000);
            }
        }
    }
}
