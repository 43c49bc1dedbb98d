/*
 * Sets up and scripts a two-camp level with no held unit. OnGameBegin places invincible bases for
 * camp 0 and camp 1, four guards on the left and six on the right, then registers spawn points,
 * level info and three star goals. OnUnitDead tallies camp 0 non-building deaths, and WinGame
 * passes that tally through SetStart to choose the stars before the base win runs. OnSecondEvent
 * adds pop-ups over both bases at iGtime 1 and shows a banner at m_iWaitTime.
 */
using System;


namespace Logic
{
    public class MapLevel_2_12 : BeFbBaseMap
    {
        #region GameStartEvent  游戏开始事件

        public override void OnGameBegin()
        {
            // m_iLevel is set before any ActCreateUnit call because each creation below passes it
            // as the unit level.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(212);

            //修改摄像机可移动范围
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置基地初始位置
            SetBasePos(1500, 4800, 7500, 4800);

            #region 创建基地品

            #region 创建左方基地
            // SetBasePos is called before any unit is placed; every position below is built from
            // m_iLeftBasePosX/Z or m_iRightBaseX/Z.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, Math.PI * 2 * 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);        //设置单位无敌
            m_LeftBase.ActSetUnitBaseBuilding(true);      //设置单位为基地
            //创建左方4个基地士兵
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            #endregion

            #region 创建右方基地
            // Camp 1 units face Math.PI * 2 * 0.5, which is π radians, opposite to the 0 used for
            // camp 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI * 2 * 0.5, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);     //设置单位为基地
            m_RightBase.ActSetUnitInvincible(true);       //设置单位无敌
            //创建右方的基地怪（新类型）
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            // The right guards form three pairs 500, 1000 and 1500 back from the base along X,
            // each pair ±400 along Z. With the base at 7500,4800 the columns would stand at X
            // 7000, 6500 and 6000.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            #endregion

            #endregion

            //设置士兵出生点
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //关卡信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //Active事件通知客户端显示
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Stars 1 and 2 are announced with 30 and 15, matching the death limits SetStart
            // checks.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //给玩家添加英雄
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        #endregion

        #region UnitDead 死亡
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            //自己死亡的士兵数量
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                // Only camp 0 non-building deaths count; buildings and camp 1 units reach the base
                // handler without being counted.
                iOwnDeadUnitCount = iOwnDeadUnitCount + 1;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        #endregion

        #region Win & Lose
        protected override void WinGame()
        {
            // SetStart must come before base.WinGame so the stars are marked before the base win
            // logic runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // The limits are inclusive: 15 deaths still earns stars 1 and 2, 16 drops star 2, 30
            // keeps star 1, and 31 leaves only star 0.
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
        #endregion

        #region SecondEvent 秒事件
        public override void OnSecondEvent()
        {
            // Base tick logic runs before the checks below, which compare iGtime as it stands
            // after that call.
            base.OnSecondEvent();

            // Both pop-ups are sent once, on the tick where iGtime equals 1, each with a duration
            // argument of 60000.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);      //客户端地方单位冒弹窗
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);      //客户端右方单位冒弹窗
            }
            // Fires only on the exact tick that iGtime equals m_iWaitTime; in this level the
            // banner is the only thing scheduled then.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        #endregion
    }
}
