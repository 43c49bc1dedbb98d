/*
 * Builds and runs one scripted stage on top of BeFbBaseMap. OnGameBegin places an invincible base
 * for each camp. Camp 0 gets two U003 flankers, and camp 1 gets six extra units in pairs 500, 1000
 * and 1500 lower on X. OnGameBegin also passes the wave settings to BarrierPubFunc and sets up
 * three star goals. OnSecondEvent labels both bases at iGtime 1, and when iGtime reaches
 * m_iWaitTime it sends a single camp-1 U309 from the middle and shows a banner. OnUnitDead counts
 * camp-0 non-building deaths, and WinGame turns that count into stars.
 */
using System;

namespace Logic
{
    /// <summary>
    /// 自动生成新地图默认类型
    /// </summary>
    public class MapLevel_7_9 : BeFbBaseMap
    {
        /// <summary>
        /// 地图开始
        /// </summary>
        public override void OnGameBegin()
        {
            // Resetting iGtime lets the exact-second checks in OnSecondEvent match from the start
            // of this run.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(709);
            //玩家基地生成
            SetBasePos(3000, 6100, 8000, 5000);
            // Camp-0 base at angle 0 is set invincible and marked as the base building.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // U003 flankers at +500 on X and ±300 on Z from the camp-0 base. Only their IDs are
            // stored.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            //敌方基地生成
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Camp-1 pairs at -500 (U007), -1000 (U008) and -1500 (U005) on X, each ±400 on Z and
            // facing Math.PI.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            //设置小兵点
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Star thresholds -1, 30 and 15 line up with the loss limits applied in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded from the count; the base handler runs for every death
            // regardless.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }



        #region 设定星级
        /// <summary>
        /// 胜利
        /// </summary>
        protected override void WinGame()
        {
            // SetStart fixes the stars before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            // Star 0 is set on every win. Example: 5 losses sets stars 1 and 2; 22 losses sets
            // star 1 only; 35 losses sets nothing beyond star 0.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15) //无伤
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30) //少伤
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        #endregion

        /// <summary>
        /// Middle spawn point for the U309 unit.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Set once here, to the single U309 spawned at m_iWaitTime.
        /// </summary>
        private BeUnit kMan_1 = null;
        private int iOwnDeadUnitCount = 0;

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Overhead labels for both bases are added once, at iGtime 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000); 
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000); 
            }

            // Fires only when iGtime equals m_iWaitTime exactly. A single camp-1 U309 starts
            // mid-map with the camp-0 base as its final position.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The banner appears on the same second as the U309 spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }
    }
}
