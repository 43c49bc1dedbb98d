/*
 * Sets up and runs one attack-and-defend stage. OnGameBegin places an invincible player base with
 * two U007 units, an invincible enemy base with ten guards, and five held units, kMan_1 to kMan_5,
 * that cannot move. OnSecondEvent shows overhead prompts when iGtime is 1 and the banner at
 * m_iWaitTime, then frees the held units in two groups toward the player base. OnUnitDead counts
 * player losses that are not buildings, and WinGame maps that count to stars. OnGameBegin must run
 * first, because the later methods read the units it creates.
 */
using System;
namespace Logic
{
    /// <summary>
    /// 主线第2章 第4关关卡逻辑
    /// </summary>
    public class MapLevel_L2_4_15 : BeFbBaseMap
    {
        /// <summary>
        /// 游戏开始
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(1415);
            // This runs before any unit is created, and every placement below is computed from
            // m_iLeftBasePosX/Z and m_iRightBaseX/Z.
            SetBasePos(1700, 3700, 7500, 3800);

            //玩家方基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Each guard's ID is kept in m_LeftBaseID. The pair sits 500 ahead of the base, at
            // +300 and -300 on Z.
            BeUnit bLeft1 = BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel);
            m_LeftBaseID.Add(bLeft1.ActGetUnitID());

            BeUnit bLeft2 = BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel);
            m_LeftBaseID.Add(bLeft2.ActGetUnitID());

            //敌方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Guards form mirrored pairs at X-500 (±400), X-1000 (±600) and X-1500 (±800),
            // followed by four U005 at X-2000. All ten IDs go into m_RightBaseID.
            BeUnit bRight1 = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight1.ActGetUnitID());

            BeUnit bRight2 = BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight2.ActGetUnitID());

            BeUnit bRight3 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight3.ActGetUnitID());

            BeUnit bRight4 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight4.ActGetUnitID());

            BeUnit bRight5 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight5.ActGetUnitID());

            BeUnit bRight6 = BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight6.ActGetUnitID());


            BeUnit bRight7 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight7.ActGetUnitID());

            BeUnit bRight8 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight8.ActGetUnitID());

            BeUnit bRight9 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight9.ActGetUnitID());

            BeUnit bRight10 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight10.ActGetUnitID());

            // The held units stand among the guards: two U412 at X-1800 (±500), two U410 at X-1300
            // (±300), and one U415 at X-700 on the base line. They are kept in fields, not in
            // m_RightBaseID, so OnSecondEvent can free them.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1800, m_iRightBaseZ + 500, Math.PI, 1, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);

            kMan_2 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1800, m_iRightBaseZ - 500, Math.PI, 1, m_iLevel);
            kMan_2.ActSetUnitCanNotMove(true);

            kMan_3 = BeMain.KLogicMain.ActCreateUnit("U410", m_iRightBaseX - 1300, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel);
            kMan_3.ActSetUnitCanNotMove(true);

            kMan_4 = BeMain.KLogicMain.ActCreateUnit("U410", m_iRightBaseX - 1300, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel);
            kMan_4.ActSetUnitCanNotMove(true);

            kMan_5 = BeMain.KLogicMain.ActCreateUnit("U415", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan_5.ActSetUnitCanNotMove(true);

            // Marks points 300 in from each base, toward the other side.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The thresholds 30 and 15 here match the loss limits that SetStart checks on victory.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// These are null until OnGameBegin assigns them, and OnSecondEvent calls methods on them
        /// with no null check.
        /// </summary>
        BeUnit kMan_1 = null;
        BeUnit kMan_2 = null;
        BeUnit kMan_3 = null;
        BeUnit kMan_4 = null;
        BeUnit kMan_5 = null;

        /// <summary>
        /// Starts at 0, only grows, and is read once, by SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;

        /// <summary>
        /// 单位死亡
        /// </summary>
        /// <param name="kDeadUnit">死亡单位对象</param>
        /// <param name="kKillerUnit">杀死他的单位</param>
        /// <param name="iSkillTypeID">使用技能ID</param>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp 0 units that are not buildings are counted, and the base handling still
            // runs for every death.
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
            // Star settings are updated before the base win handling runs.
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// 设置评价条件
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Star 0 is always set. With 15 or fewer losses, stars 1 and 2 follow; with 16 to 30
            // (for example 20), only star 1 follows; above 30, neither does.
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
            base.OnSecondEvent();

            // Each block tests iGtime with ==, so it runs only on the call where the clock equals
            // that exact value.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref");
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref");
            }

            // The held units are released in two waves, 40 apart. For example, with m_iWaitTime =
            // 60, the two U412 are freed at 100, and the two U410 and the U415 at 140. Each is
            // sent to the player base position.
            if (iGtime == m_iWaitTime + 40)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan_2.ActSetUnitCanNotMove(false);
                kMan_2.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime + 80)
            {
                kMan_3.ActSetUnitCanNotMove(false);
                kMan_3.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan_4.ActSetUnitCanNotMove(false);
                kMan_4.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan_5.ActSetUnitCanNotMove(false);
                kMan_5.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime)      //进攻开始
            {
                ShowBanner(5);
            }
        }
    }
}
