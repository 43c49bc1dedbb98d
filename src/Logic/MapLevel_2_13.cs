/*
 * Sets up and scripts a two-camp level in which two camp 1 units are held near the right base and
 * released together. OnGameBegin places invincible bases for both camps, four camp 0 guards, the
 * two held units in kMan_1 and kMan_2, and six more camp 1 guards. It then registers spawn points,
 * level info and three star goals. OnUnitDead counts camp 0 non-building deaths, which SetStart
 * turns into stars when WinGame runs. OnSecondEvent shows base pop-ups at iGtime 1, and at
 * m_iWaitTime it frees both held units, sends them at the left base and shows a banner.
 */
using System;


namespace Logic
{
    public class MapLevel_2_13 : BeFbBaseMap
    {
        #region GameStartEvent  游戏开始事件
        /// <summary>
        /// The held units are kept only in these two fields, not in m_RightBaseID, so OnSecondEvent
        /// can reach them at m_iWaitTime; both stay null until OnGameBegin runs.
        /// </summary>
        BeUnit kMan_1 = null;
        BeUnit kMan_2 = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            // The level number passed here is 213; the neighbouring level classes pass 211, 212
            // and 214.
            InitEmenyDic(213);

            //修改摄像机可移动范围
            BeMain.KIClientMain.SetMapDragArea(63, 26);

            //设置基地初始位置
            SetBasePos(1500, 4800, 7500, 4800);

            //创建左方基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, Math.PI * 2 * 0, 0, m_iLevel);
            // The camp 0 base is created with facing 0 radians and level m_iLevel, which is 1
            // here.
            m_LeftBase.ActSetUnitInvincible(true);        //设置单位无敌
            m_LeftBase.ActSetUnitBaseBuilding(true);      //设置单位为基地

            //创建左方4个基地士兵
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            // Four guards sit +500 and +1500 along X and ±400 along Z from the left base, all in
            // camp 0.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, Math.PI * 2 * 0, 0, m_iLevel).ActGetUnitID());

            //创建右方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI * 2 * 0.5, 1, m_iLevel);
            // The camp 1 base faces π radians, which is Math.PI * 2 * 0.5.
            m_RightBase.ActSetUnitBaseBuilding(true);     //设置单位为基地
            m_RightBase.ActSetUnitInvincible(true);       //设置单位无敌

            //创建右方的基地怪（三人型）
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U211", m_iRightBaseX - 500, m_iRightBaseZ + 200, Math.PI * 2 * 0.5, 1, m_iLevel);
            // kMan_1 and kMan_2 sit 500 back along X and 200 either side along Z, inside the ±400
            // guard pair at that X, and stay locked until m_iWaitTime.
            kMan_1.ActSetUnitCanNotMove(true);
            kMan_2 = BeMain.KLogicMain.ActCreateUnit("U211", m_iRightBaseX - 500, m_iRightBaseZ - 200, Math.PI * 2 * 0.5, 1, m_iLevel);
            kMan_2.ActSetUnitCanNotMove(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            // The other guards form pairs 1000 and 1500 back from the right base at ±400 along Z;
            // if the base is at 7500,4800 they would stand at X 6500 and 6000.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI * 2 * 0.5, 1, m_iLevel).ActGetUnitID());

            //设置士兵出生点
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //关卡信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //Active事件通知客户端显示

            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Stars 1 and 2 are announced with 30 and 15, the same numbers SetStart compares
            // against the death count.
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
                // Counts camp 0 units that are not buildings; the tally starts at 0 from the field
                // initializer and only grows.
                iOwnDeadUnitCount = iOwnDeadUnitCount + 1;
            }
            // Every death, counted or not, still goes on to the base handler.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        #endregion

        #region Win & Lose
        protected override void WinGame()
        {
            // The stars are fixed before base.WinGame runs its own win handling.
            SetStart();
            base.WinGame();
        }
        

        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // Star 0 is always marked. For example, 12 deaths marks stars 1 and 2 as well, 25
            // marks only star 1, and 40 marks neither.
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
            // The base handler runs first; the checks below compare iGtime as it stands after that
            // call.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                // Sent once, on the tick where iGtime is exactly 1, with a duration argument of
                // 60000 for each base.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);      //客户端地方单位冒弹窗
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);      //客户端右方单位冒弹窗
            }

            if (iGtime == m_iWaitTime)
            {
                // Each held unit is unlocked and given its own pop-up with duration 16000, then
                // both get the left base coordinates as their final position, all within this one
                // tick.
                kMan_1.ActSetUnitCanNotMove(false);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "我可是小头目！", "OverHead Ref", 0.15f, 16000);
                kMan_2.ActSetUnitCanNotMove(false);
                BeMain.KIClientMain.AddUnitPop(kMan_2.ActGetUnitID(), "我也是小头目！", "OverHead Ref", 0.15f, 16000);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan_2.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);

            }

            // Uses the same condition as the release above, so the banner appears on that tick
            // right after both units are freed.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        #endregion       
    }
}
