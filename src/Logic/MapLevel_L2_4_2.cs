/*
 * Sets up and runs one attack-and-defend stage with a light enemy guard. OnGameBegin places an
 * invincible player base with two U007 units and an invincible enemy base guarded by two U005.
 * OnSecondEvent shows overhead prompts when iGtime is 1 and the banner at m_iWaitTime. OnUnitDead
 * counts player losses that are not buildings, and WinGame maps that count to stars, so
 * OnGameBegin must run before the other methods.
 */
namespace Logic
{
    /// <summary>
    /// 主线第2章 第4关关卡逻辑
    /// </summary>
    public class MapLevel_L2_4_2 : BeFbBaseMap
    {
        /// <summary>
        /// 游戏开始
        /// </summary>
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(1402);
            // Runs before any unit is created, since every placement below is computed from the
            // base position fields.
            SetBasePos(1700, 3700, 7500, 3800);

            //玩家方基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            BeUnit bLeft1 = BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel);
            m_LeftBaseID.Add(bLeft1.ActGetUnitID());

            BeUnit bLeft2 = BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel);
            m_LeftBaseID.Add(bLeft2.ActGetUnitID());

            //敌方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The two U005 guards stand 500 in front of the enemy base, mirrored at +400 and -400
            // on Z. Their IDs go into m_RightBaseID.
            BeUnit bRight1 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight1.ActGetUnitID());

            BeUnit bRight2 = BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel);
            m_RightBaseID.Add(bRight2.ActGetUnitID());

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
            // Star 0 is always set. With 15 or fewer losses, stars 1 and 2 follow; with 16 to 30,
            // only star 1 follows; above 30, neither does.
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

            // Each block tests iGtime with ==, so it fires only on the call where the clock equals
            // that exact value.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref");
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref");
            }

            if (iGtime == m_iWaitTime)      //进攻开始
            {
                ShowBanner(5);
            }
        }
    }
}
