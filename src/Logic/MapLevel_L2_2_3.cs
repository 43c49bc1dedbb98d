/*
 * Builds and scores one stage. OnGameBegin places an invincible base on each side with four walls
 * apiece and registers three star slots, and OnSecondEvent adds labels on tick 1 and a banner on
 * the wait-time tick. OnUnitDead counts player losses in iOwnDeadUnitCount, the one field shared
 * across callbacks. WinGame passes through SetStart so that count picks the stars before
 * base.WinGame runs. Timed blocks test iGtime for equality, so each runs on a single tick.
 */
namespace Logic
{
    /// <summary>
    /// id= 1203 保护传法塔
    /// 您是地球联邦的军队，准备对敌人的空间站进行攻击。首先你需要摧毁敌人的空间入口，这样主力部队才能到达你扫清的站点。然后，你需要扫清一路上敌人的防御，直到到达他们的加强型核心区。一路上，你可以小试新兵种如：远程攻击型的【狙击兵】，发射激光的【激光车】，轻型装甲兵【饿虎-20】，重型装甲兵【蛟龙-30 】还有强力的水陆装甲兵 【猛犸-40】等你使用。小心敌人的【重型坦克】哦！ 保护你们的补给塔直到敌人被消灭 
    /// </summary>
    public class MapLevel_L2_2_3 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0; //我方兵阵亡数

        public override void OnGameBegin()
        {
            // Zeroed here because OnSecondEvent matches exact iGtime values counted from the start
            // of the map.
            base.iGtime = 0;
            base.m_iLevel = 1;
            InitEmenyDic(1203);
            BeMain.KIClientMain.SetMapDragArea(57f, 26f);
            SetBasePos(1500, 4800, 7500, 4800);

            //隔绝塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            // Made invincible and flagged as a base building right after creation; OnSecondEvent
            // later reads its ID for the tick-1 label.
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //隔绝墙
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());

            //传送塔
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            //传送塔城墙
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            // Two pairs, 500 and 1500 left of the right base, mirroring the left walls' offsets.
            // For example, a right base at (7500, 4800) gives X 7000 and 6000, Z 5200 and 4400.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            // The m_iWaitTime passed here is also the tick on which OnSecondEvent shows the
            // banner.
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
            // Only camp 0 non-building deaths count, so walls and bases dying never change the
            // star result.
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
            // Slot 0 is reissued on every win, whatever the losses.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                // Reached only when the count is above 15. At 31 or more deaths neither branch
                // matches, so slots 1 and 2 are not reissued at win.
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            if (base.iGtime == 1)
            {
                // Labels "守卫！" (guard) and "摧毁！" (destroy) go over the left and right bases.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            if (base.iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
