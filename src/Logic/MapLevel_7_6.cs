/*
 * Builds and runs one scripted stage on top of BeFbBaseMap. OnGameBegin places an invincible base
 * for each camp. Camp 0 gets two U003 flankers, and camp 1 gets four extra units: two U008 and two
 * U005 further forward. OnGameBegin also passes the wave settings to BarrierPubFunc and registers
 * three star goals. OnSecondEvent fires labels, a banner and two U301 spawns on exact iGtime
 * values. OnUnitDead counts camp-0 non-building deaths, and WinGame turns that count into stars.
 */
using System;

namespace Logic
{
    /// <summary>
    /// 自动生成新地图默认类型
    /// </summary>
    public class MapLevel_7_6 : BeFbBaseMap
    {
        /// <summary>
        /// 地图开始
        /// </summary>
        public override void OnGameBegin()
        {
            // iGtime goes back to 0 so the exact-second triggers in OnSecondEvent can fire for
            // this run.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(706);
            //玩家基地生成
            SetBasePos(3000, 6100, 8000, 5000);
            // Camp-0 base at angle 0, made invincible and flagged as the base building.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // U003 flankers sit 500 further along X than the base and 300 to each side on Z. Their
            // IDs go into m_LeftBaseID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1, 1).ActGetUnitID());
            //敌方基地生成
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // U008 units are 500 lower on X than the camp-1 base, and U005 units are 1500 lower.
            // Each pair is split 400 to either side on Z and faces Math.PI.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            //设置小兵点
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //设置波次信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The thresholds here (-1, 30, 15) match the loss limits that SetStart compares
            // against on a win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so only camp-0 units that are not buildings add to
            // iOwnDeadUnitCount. The base handler is called for every death.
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
            // Stars are set before base.WinGame runs its own win handling.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            // Star 0 is set on every win. Example: 10 losses sets stars 1 and 2; 25 losses sets
            // star 1 only; 40 losses sets neither.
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
        /// Mid-map point where the camp-1 U301 units appear.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        /// <summary>
        /// Reassigned by each spawn, so it refers only to the newest U301.
        /// </summary>
        private BeUnit kMan_1 = null;
        private int iOwnDeadUnitCount = 0;

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Labels over both bases are added once, at iGtime 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000); 
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000); 
            }

            // An exact match fires once: a camp-1 U301 spawns at the middle and is given the
            // camp-0 base as its final position.
            if (iGtime == m_iWaitTime)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // A second identical U301 follows five seconds later.
            if (iGtime == m_iWaitTime + 5)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            

            // Banner shown on the same second as the first spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
