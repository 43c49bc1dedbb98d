/*
 * Runs one base-versus-base stage. OnGameBegin loads enemy table 505 and places an invincible left
 * base with two U003 units. It places an invincible right base with a U004, six U005 units and a
 * locked U505 unit, then registers three stars. OnSecondEvent steps a timeline on iGtime that
 * labels the bases, shows a banner and later releases the U505 unit toward the left base.
 * OnUnitDead counts camp 0 non-building losses and answers the U004's death with a U010 attacker,
 * and WinGame turns that count into stars before the base class finishes the win.
 */
using System;


namespace Logic
{
    public class MapLevel_5_5 : BeFbBaseMap
    {
        /// <summary>
        /// 加载地图完毕开场逻辑入口
        /// </summary>
        /// <returns>无</returns>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(505);
            // Runs before every spawn below, since each spawn position is an offset from the base
            // coordinate fields.
            SetBasePos(1500, 5000, 7500, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);//设为基地，防止被nuu复制

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);//设为基地，防止被nuu复制
            m_RightBase.ActSetUnitInvincible(true);

            // The U004 ID is kept so OnUnitDead can spot its death; the six U005 units stand in
            // pairs at x-500, x-2000 and x-3000, z±300.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());

            // Created locked 400 in front of the right base; OnSecondEvent frees it at m_iWaitTime
            // + 19.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U505", m_iRightBaseX - 400, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // On a win SetStart calls these same star indexes with -1 as the second argument; the
            // third arguments 30 and 15 equal its loss thresholds.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            //处理上场英雄位置偏差
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                ++iOwnDeadUnitCount;
            }


            // When the U004 dies, assist 6 is shown and a U010 is spawned where it stood and sent
            // to the left base.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }

            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // Runs last here, so the base handler sees the U010 already spawned.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is set on any win; star 1 needs at most 30 camp 0 losses and star 2 at most 15.
        /// Example: 20 losses give stars 0 and 1, while 31 give only star 0.
        /// </summary>
        void SetStart()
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
            // Runs first. The checks below are equality tests on iGtime, so each fires only on a
            // tick where iGtime holds that exact value.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }

            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

            // Example: with m_iWaitTime 10, the banner shows at 10, and at 29 the U505 unit is
            // unlocked, sent to the left base and given its shout.
            if (iGtime == m_iWaitTime + 19)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }

        BeUnit kMan = null;
        BeUnit kMan_1 = null;

        long iArmBase = 0;

        int iOwnDeadUnitCount = 0;// 我方死亡单位计数
    }

}
