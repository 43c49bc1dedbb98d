/*
 * Sets up and scores one stage. OnGameBegin places both bases, their flanking walls and a pinned
 * unit, and registers three star slots. OnSecondEvent runs the timed actions, and OnUnitDead and
 * WinGame turn the player's losses into the final star result. The engine calls these BeFbBaseMap
 * overrides: OnGameBegin first, then OnSecondEvent each tick and OnUnitDead on each death.
 * iOwnDeadUnitCount is the only state shared between callbacks; OnUnitDead writes it and SetStart
 * reads it at victory. Each timed block compares iGtime with one exact value, so it runs only on
 * the tick that matches.
 */
namespace Logic
{
    /// <summary>
    /// id= 1215 认知悖论
    /// 你派去侦察星球的飞行员已经失踪了好几天，你需要派出一个战术小队去解救他，工程师不能站着不动，否则很快就会被干掉的，加油堵路，将会是一场硬仗
    /// </summary>
    public class MapLevel_L2_2_15 : BeFbBaseMap
    {
        /// <summary>
        /// Created beside the right base and pinned in OnGameBegin, then unpinned on the wait-time
        /// tick. OnSecondEvent reads it, so OnGameBegin must run first.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Deaths of non-building camp 0 units; SetStart compares this with 15 and 30.
        /// </summary>
        private int iOwnDeadUnitCount = 0; //我方兵阵亡数

        public override void OnGameBegin()
        {
            // Reset to 0 so the tick checks in OnSecondEvent count from the start of this map.
            base.iGtime = 0;
            base.m_iLevel = 1;
            InitEmenyDic(1215);
            BeMain.KIClientMain.SetMapDragArea(57f, 26f);
            SetBasePos(1500, 4800, 7500, 4800);

            //隔绝塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //隔绝墙
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            // The walls sit in two rows above and below the base's Z line: a left base at (1500,
            // 4800) puts them at X 2000 and 3000, Z 5200 and 4400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());

            //传送门
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //工程师
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U201", m_iRightBaseX - 500, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            // Placed on the X of the first right wall pair, midway between the two in Z, and
            // pinned until OnSecondEvent frees it.
            kMan_1.ActSetUnitCanNotMove(true);

            //传送门隔绝墙
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //过关条件
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Slots 0, 1 and 2 get second argument 0 here and -1 in SetStart; the third values 30
            // and 15 equal SetStart's death cutoffs.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            // SetStart goes first so the star slots are already set when base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // 0 to 15 deaths reissue slots 1 and 2, 16 to 30 reissue only slot 1, and more than 30
            // reissue neither. For example, 20 fails 20 <= 15, passes the second test and keeps
            // slot 1 only.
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

            if (base.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            if (base.iGtime == m_iWaitTime)
            {
                // Released on the wait-time tick and sent to the left base's position; the banner
                // block below shares this condition and runs after it.
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (base.iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
