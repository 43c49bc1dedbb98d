/*
 * Sets up and scores one defend stage with no scripted units. OnGameBegin places both invincible
 * bases, four walls on the left and two on the right, and registers three star slots. OnUnitDead
 * counts the player's non-building losses in iOwnDeadUnitCount. WinGame hands that count to
 * SetStart, which chooses the stars to reissue before the base win logic runs. OnSecondEvent only
 * shows labels on tick 1 and a banner on the wait-time tick.
 */
namespace Logic
{
    /// <summary>
    /// id= 1202 传法塔
    /// 这是一个波达克人的关卡，玩家在关卡开始时拥有30个团队经验点数（拥有400现金），这个棋子不再移动，波达克人会试着摧毁传送塔，你需要防御住传送塔，保证传送塔不能被摧毁！！小心狙击兵、和战斗兵。关卡将在16分钟后结束。防御住这16分钟将获得胜利。
    /// </summary>
    public class MapLevel_L2_2_2 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0; //我方兵阵亡数

        public override void OnGameBegin()
        {
            // Reset so the tick-1 and wait-time checks count from the start of this map.
            base.iGtime = 0;
            base.m_iLevel = 1;
            InitEmenyDic(1202);
            BeMain.KIClientMain.SetMapDragArea(57f, 26f);
            SetBasePos(1500, 4800, 7500, 4800);

            //隔绝塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, base.m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //隔绝墙
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            // The offsets give two rows of walls, 500 and 1500 right of the left base and 400
            // above and below its Z.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0.0, 0, base.m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0.0, 0, base.m_iLevel).ActGetUnitID());

            //传送塔
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, 3.1415926535897931, 1, base.m_iLevel);
            // Right-side units pass π and 1 where the left-side ones pass 0.0 and 0.
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //传送塔城墙
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());
            // One pair only, 500 left of the right base and 400 to either side of its Z.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, 3.1415926535897931, 1, base.m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //过关条件
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The third arguments 30 and 15 of slots 1 and 2 are the same cutoffs SetStart applies
            // to iOwnDeadUnitCount.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings and every camp other than 0 are skipped; base.OnUnitDead runs for every
            // death either way.
            if( kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building )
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
            // For example, 15 deaths pass 15 <= 15 and reissue slots 1 and 2, 16 reissue only slot
            // 1, and 31 leave just slot 0.
            if ( iOwnDeadUnitCount <= 15 )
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
                ShowBanner(5);
            }
        }
    }
}
