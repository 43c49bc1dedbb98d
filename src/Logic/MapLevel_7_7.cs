/*
 * Builds and runs one scripted stage on top of BeFbBaseMap. OnGameBegin places an invincible base
 * for each camp. Camp 0 gets two U003 flankers, and camp 1 gets six extra units in three pairs,
 * 500, 1000 and 1500 lower on X. OnGameBegin then passes the wave settings to BarrierPubFunc and
 * registers three star goals. OnSecondEvent fires one-off labels, a banner and two U301 spawns
 * when iGtime equals set values. Camp-0 non-building deaths are counted in OnUnitDead and decide
 * the star outcome in WinGame.
 */
using System;

namespace Logic
{
    /// <summary>
    /// 自动生成新地图默认类型
    /// </summary>
    public class MapLevel_7_7 : BeFbBaseMap
    {
        /// <summary>
        /// 地图开始
        /// </summary>
        public override void OnGameBegin()
        {
            // Resetting iGtime lets the second-based triggers in OnSecondEvent match again from
            // the start.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(707);
            //玩家基地生成
            SetBasePos(3000, 6100, 8000, 5000);
            // Camp-0 base faces angle 0 and is set invincible and marked as the base building.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U003 units at +500 on X and ±300 on Z from the camp-0 base. Only their IDs are
            // stored.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            //敌方基地生成
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Camp-1 pairs step back along X: U007 at -500, U008 at -1000 and U005 at -1500. Each
            // pair is ±400 on Z and faces Math.PI.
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
            // Star goals start with thresholds -1, 30 and 15, matching the limits applied in
            // SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only non-building camp-0 units are counted. The base call afterwards still handles
            // every death.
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
            // SetStart has already set the stars when base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            // Star 0 is set on any win. Example: 15 losses passes the <= 15 test and sets stars 1
            // and 2. 16 losses drops to the 16–30 branch and sets star 1 only. Above 30, no
            // further star is set.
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
        /// Middle spawn point used by the U301 units.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Overwritten by each spawn and keeps only the latest U301.
        /// </summary>
        private BeUnit kMan_1 = null;
        private int iOwnDeadUnitCount = 0;

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // At iGtime 1, both bases get an overhead label, added once by unit ID.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000); 
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000); 
            }

            // Exact equality means this spawn fires only on the second that equals m_iWaitTime.
            // The camp-1 U301 walks from the middle to the camp-0 base.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // A second U301 follows the same route five seconds later.
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The banner appears on the same second as the first spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
