/*
 * Sets up one level map on top of BeFbBaseMap and rates the win by how many player-side units
 * died. OnGameBegin resets iGtime, places both bases and their flanking units, stores the flanking
 * IDs in the inherited lists and arms three star slots. OnUnitDead feeds iOwnDeadUnitCount, which
 * WinGame passes through SetStart before the base victory handling. OnSecondEvent reads m_LeftBase
 * and m_RightBase, so OnGameBegin must run first.
 */
namespace Logic
{
    public class MapLevel_L2_1_5 : BeFbBaseMap
    {
        /// <summary>
        /// Counts deaths of camp 0 units that are not buildings during one run; only SetStart reads
        /// it, once the level is won.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;

            m_iLevel = 1;

            InitEmenyDic(1105);

            //设置地图的拖动范围
            BeMain.KIClientMain.SetMapDragArea(43, 26);
            SetBasePos(1500, 5000, 5500, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //我方基地
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            // The two units sit 500 right of the left base at plus and minus 400 on Z; only their
            // IDs are kept.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            //敌方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Four units in two columns, 500 and 900 left of the enemy base, at plus and minus 300
            // and 400 on Z; each ID goes into m_RightBaseID.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 900, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 900, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX, m_iLeftBasePosZ, m_iRightBaseX, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级条件
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Slots 1 and 2 get the limits 30 and 15, the same bounds SetStart tests the death
            // count against.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The camp test matches the fifth argument 0 used when the left-side units are
            // created; the base handler still runs for every death.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) 
            {
                iOwnDeadUnitCount++; 
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // Star state is written first so it is in place before the base victory handling runs.
            SetStart();
            base.WinGame();
        }

        //极简设定
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            // Worked cases: 12 deaths set slots 0, 1 and 2; 22 set slots 0 and 1; 31 set slot 0
            // only, leaving slots 1 and 2 as OnGameBegin armed them.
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

            if (iGtime == 1)
            {
                // Runs on the tick where iGtime is 1, checked after base.OnSecondEvent has handled
                // this second.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
			
			//幻象英灵2波
            if(iGtime == m_iWaitTime)
            {
                // Fires on the tick where iGtime equals m_iWaitTime, the value handed to
                // SetBarrierInfo at start.
                ShowBanner(5);
            }
        }
    }
}
