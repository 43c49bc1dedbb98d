/*
 * Builds and scores one assault stage. OnGameBegin places both bases, four walls per side and a
 * pinned kMan in front of the left base, then registers three star slots. OnSecondEvent labels the
 * bases and enlarges kMan on tick 1. On the wait-time tick it releases kMan toward the right base
 * with a shout, and adds a second shout five ticks later. OnUnitDead counts the player's
 * non-building losses, and WinGame runs SetStart on that count before base.WinGame. Every timed
 * block tests iGtime for equality, so each fires on one tick only.
 */
namespace Logic
{
    /// <summary>
    /// 1205 攻略地球联邦
    /// 这是你进攻地球的第一个联邦军哨点，工程师和重要战士被困在哨点酋长的行宫前，你需要破坏中心防区， 来保障研究哨的安全，将你对战区的控制扩大到整个前沿阵地！
    /// </summary>
    public class MapLevel_L2_2_5 : BeFbBaseMap
    {
        BeUnit kMan = null;
        private int iOwnDeadUnitCount = 0; //我方兵阵亡数
        public override void OnGameBegin()
        {
            // Zeroed so the tick checks, including m_iWaitTime + 5, count from the start of this
            // map.
            base.iGtime = 0;
            base.m_iLevel = 1;
            InitEmenyDic(1205);
            BeMain.KIClientMain.SetMapDragArea(63f, 26f);
            SetBasePos(1500, 4800, 7500, 4800);

            //隔绝塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //隔绝墙
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());

            //工程师
            kMan = BeMain.KLogicMain.ActCreateUnit("U204", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            // Placed 500 right of the left base on its Z line, between the first pair of left
            // walls.
            kMan.ActSetUnitCanNotMove(true);

            //传送门
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            //传送门隔绝墙
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            // A nearer pair 500 left of the right base and a farther pair 1500 left, each 400 to
            // either side of its Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //过关条件
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp 0 non-building deaths count; base.OnUnitDead runs for all deaths.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // For example, 0 deaths keep slots 1 and 2, while exactly 30 fails 30 <= 15 but passes
            // 30 <= 30 and keeps slot 1.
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
                // Sets kMan's client-side scale to 2.0 on the same tick as the base labels.
                BeMain.KIClientUnitMgr.SetUnitScaleByID(kMan.ActGetUnitID(), 2.0f);
            }

            if (base.iGtime == m_iWaitTime)
            {
                kMan.ActSetUnitCanNotMove(false);
                // "冲啊！" (charge) appears over kMan with 0.08f and 4000 as the last two arguments,
                // against 0.15f and 60000 for the base labels.
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.08f, 4000);
                kMan.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            }

            // Fires five ticks after the release; for example, a wait time of 20 shows "为了胜利！"
            // (for victory) at iGtime 25.
            if (base.iGtime == m_iWaitTime + 5)
            {
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "为了胜利！", "OverHead Ref", 0.08f, 4000);
            }

            // Same condition as the release block, which runs first on that tick.
            if (base.iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
