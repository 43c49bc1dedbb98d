/*
 * Sets up and scripts one two-camp level. OnGameBegin resets the tick counter and places an
 * invincible base for camp 0 and for camp 1, with guards around each. It also holds one extra camp
 * 1 unit in place, then registers spawn points, level info and three star goals. OnUnitDead
 * tallies camp 0 non-building deaths, and WinGame passes that tally through SetStart to pick the
 * stars. OnSecondEvent times the pop-ups, and at m_iWaitTime it frees the held unit and sends it
 * at the left base.
 */
using System;


namespace Logic
{
    public class MapLevel_2_11 : BeFbBaseMap
    {
        #region GameStartEvent  游戏开始事件
        /// <summary>
        /// Kept apart from m_RightBaseID so OnSecondEvent can release it later; it stays null until
        /// OnGameBegin creates it.
        /// </summary>
        BeUnit kMan = null;

        public override void OnGameBegin()
        {
            // Resetting iGtime lines the equality checks in OnSecondEvent (1 and m_iWaitTime) up
            // with this run's start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(211);

            //修改摄像机可移动范围
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置基地初始位置
            SetBasePos(1500, 4800, 7500, 4800);

            //创建左方基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, Math.PI * 2 * 0, 0, m_iLevel);
            // Facing Math.PI * 2 * 0 is 0 radians for camp 0, while camp 1 units below use Math.PI
            // * 2 * 0.5, which is π, so the two sides point opposite ways.
            m_LeftBase.ActSetUnitInvincible(true);        //设置单位无敌
            m_LeftBase.ActSetUnitBaseBuilding(true);      //设置单位为基地
            //创建左方4个基地士兵
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            // The four guards sit +500 and +1500 along X and ±400 along Z from the left base; with
            // the base at 1500,4800 they would stand at X 2000 and 3000, Z 4400 and 5200.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());

            //创建右方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI * 2 * 0.5, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);     //设置单位为基地
            m_RightBase.ActSetUnitInvincible(true);       //设置单位无敌

            //创建右方的基地怪（新类型）
            kMan = BeMain.KLogicMain.ActCreateUnit("U211", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI * 2 * 0.5, 1, m_iLevel);
            // Locked in place until OnSecondEvent clears the flag at m_iWaitTime; it is not added
            // to m_RightBaseID, so only kMan holds it.
            kMan.ActSetUnitCanNotMove(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());

            //设置士兵出生点
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //关卡信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //Active事件通知客户端显示

            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Stars 1 and 2 are announced with 30 and 15, the same limits SetStart tests against
            // iOwnDeadUnitCount on a win.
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
                // Only camp 0 units that are not buildings count. The shown code sets the field to
                // 0 only in its initializer, so the tally runs for the life of this map object.
                iOwnDeadUnitCount = iOwnDeadUnitCount + 1; 
            }
            // The base handler still runs for every death, counted or not.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        #endregion

        #region Win & Lose
        protected override void WinGame()
        {
            // Stars are marked before base.WinGame so their state is in place before the base win
            // handling runs.
            SetStart();
            base.WinGame();
        }
        

        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // Star 0 is always marked. With 10 deaths stars 1 and 2 are marked too, with 20 only
            // star 1, and with 31 or more neither.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1,30);
                BeMain.KLogicMain.ActSetStarActive(2, -1,15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1,30);
            }
        }
        #endregion

        #region SecondEvent 秒事件
        public override void OnSecondEvent()
        {
            // The base tick logic runs first, so the checks below see iGtime as it stands after
            // that call.
            base.OnSecondEvent();

            // These equality checks fire only on the tick where iGtime has exactly that value.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);      //客户端地方单位冒弹窗
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);      //客户端右方单位冒弹窗
            }

            if (iGtime == m_iWaitTime)
            {
                // Unlocks kMan, gives it the left base coordinates as its final position and shows
                // a pop-up above it with a duration argument of 16000.
                kMan.ActSetUnitCanNotMove(false);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "我可是小头目！", "OverHead Ref", 0.15f, 16000);

            }

            // Same condition as the block above, so the banner appears on the same tick, right
            // after kMan is released.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        #endregion       
    }
}
