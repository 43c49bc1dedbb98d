/*
 * Builds a defence level where camp 0 guards an invincible left base and camp 1 holds an
 * invincible right base backed by six supporting units. OnGameBegin creates the bases, registers
 * the waves, stars and hero, and sets the m_LeftBase and m_RightBase references that OnSecondEvent
 * depends on, so it must be called first. Once iGtime equals m_iWaitTime, OnSecondEvent sends a
 * single U309 from a fixed middle point toward the left base. Camp-0 non-building losses counted
 * in OnUnitDead decide the star calls that SetStart makes when WinGame runs.
 */
using System;

namespace Logic
{
    /// <summary>
    ///  关卡2：全民皆兵 玩家防守
    /// </summary>
    public class MapLevel_L2_7_4 : BeFbBaseMap
    {
        /// <summary>
        /// Fixed spawn coordinates for the U309, unrelated to the base positions.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        /// <summary>
        /// Holds the spawned unit only while its destination is set.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Starts at 0 for each instance and is not cleared by OnGameBegin.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // Zeroes the counter that OnSecondEvent tests for the popups and the spawn.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1704);

            SetBasePos(3000, 6100, 8000, 5000);

            // Camp-0 base at facing 0. Its two supporting units sit at X+500 and Z±300.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            // Camp-1 base facing Math.PI, half a turn from the left side.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Pairs at X-500, X-1000 and X-1500, split 400 either side of Z. A base at x 8000
            // would put them at x 7500, 7000 and 6500.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            // Soldier positions are offset 300 along +X from the left base and 300 along -X from
            // the right base.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //激活星星

            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The thresholds 30 and 15 match the loss limits tested in SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //英雄出现
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 losses that are not buildings add to the tally, and the base class is
            // always notified afterwards.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        /// <summary>
        /// 获胜
        /// </summary>		
        protected override void WinGame()
        {
            // Star calls are made from the final tally before the base class handles the win.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always updated. Losses of 15 or fewer also update stars 1 and 2. Losses of 16
        /// to 30 update only star 1. More than 30 add nothing further.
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

        public override void OnSecondEvent()
        {
            // The base handler runs before the iGtime comparisons, which therefore see its result.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                // Popups at second 1 need both base references from OnGameBegin.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // The single scripted spawn: one camp-1 U309 sent to the left base. It fires only when
            // iGtime equals m_iWaitTime exactly.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }


            //开始出怪
            if (iGtime == m_iWaitTime)
            {
                // The banner appears on the same tick as the U309.
                ShowBanner(5);
            }
        }

    }
}
