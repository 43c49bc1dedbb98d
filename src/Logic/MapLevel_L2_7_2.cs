/*
 * Sets up a defence level where camp 0 guards an invincible left base against camp 1, whose
 * invincible right base has two supporting units. OnGameBegin places the bases, registers the
 * waves and stars, and adds the hero. It must run before OnSecondEvent, which reads m_LeftBase and
 * m_RightBase. OnSecondEvent sends two camp-1 U301 units from a fixed middle point toward the left
 * base, five ticks apart. OnUnitDead counts camp-0 non-building losses, which WinGame turns into
 * star calls through SetStart.
 */
using System;

namespace Logic
{
    /// <summary>
    ///  关卡2：全民皆兵 玩家防守
    /// </summary>
    public class MapLevel_L2_7_2 : BeFbBaseMap
    {
        /// <summary>
        /// Fixed spawn coordinates for the scripted attackers.
        /// </summary>
        int m_iMiddleX = 1000;
        int m_iMiddleZ = 4000;
        /// <summary>
        /// Replaced by the second spawn, so it only keeps the latest unit.
        /// </summary>
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Not reset by OnGameBegin, so it counts losses from the moment this instance exists.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // Zeroes the clock that OnSecondEvent compares against.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1702);

            SetBasePos(3000, 6100, 8000, 5000);

            // Camp-0 base at facing 0. The two supporting units are placed at X+500, Z±300 from
            // it.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Two camp-1 supporting units at X-500, one 400 on each side of the base's Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // Soldier positions are 300 along +X from the left base and 300 along -X from the
            // right base.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //激活星星

            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // These thresholds equal the loss bounds in SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //英雄出现
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 non-building deaths are counted, and the event is always forwarded to
            // the base class.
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
            // Star calls are decided from the tally before the base class's win handling.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// With 0 to 15 losses, stars 0, 1 and 2 are updated. With 16 to 30, stars 0 and 1. Above
        /// 30, only star 0.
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
            // Checks run after the base handler and see the iGtime it leaves.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // The first U301 comes at m_iWaitTime and the second at m_iWaitTime+5. If m_iWaitTime
            // were 10, they would come at 10 and 15. Each is sent to the left base, and exact
            // equality means each fires once per matching tick.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel, -1, 1);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }


            //开始出怪
            if (iGtime == m_iWaitTime)
            {
                // The banner appears with the first spawn.
                ShowBanner(5);
            }
        }

    }
}
