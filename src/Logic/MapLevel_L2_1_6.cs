/*
 * Sets up one level map on BeFbBaseMap, grades the win by player-side losses and reacts when one
 * tracked enemy unit dies. OnGameBegin places both bases and flanking units, keeps the U004 unit's
 * ID in iArmBase and arms three star slots. OnUnitDead counts camp 0 non-building deaths and
 * checks each dead unit against iArmBase. WinGame calls SetStart to rewrite the stars from that
 * count before the base victory handling.
 */
namespace Logic
{
    public class MapLevel_L2_1_6 : BeFbBaseMap
    {
		/// <summary>
		/// Camp 0 non-building deaths in this run; only SetStart reads it, when the level is won.
		/// </summary>
		private int iOwnDeadUnitCount = 0;
		/// <summary>
		/// ID of the U004 unit made in OnGameBegin; it stays 0 until then.
		/// </summary>
		long iArmBase = 0;
		
        public override void OnGameBegin()
        {
            iGtime = 0;

            m_iLevel = 1;

            InitEmenyDic(1106);

            //设置地图的拖动范围
            BeMain.KIClientMain.SetMapDragArea(57, 26);
            SetBasePos(1500, 5000, 6500, 5000);

            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //我方基地
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            //敌方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // This unit is created 1500 left of the enemy base, and its ID is both tracked here
            // and added to m_RightBaseID.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel)
                .ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID());

            // Soldier positions are shifted 300 toward the middle from each base rather than using
            // the base points themselves.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级条件
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Slots 1 and 2 carry the limits 30 and 15 that SetStart later compares the loss count
            // with.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only units in camp 0, the fifth argument used for the left-side units, that are not
            // buildings are counted.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) 
            {
                iOwnDeadUnitCount++; 
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
			// Checked after the base handler, so the assist call follows whatever that handler
			// does for this death.
			if(iArmBase == kDeadUnit.ActGetUnitID())
			{
				BeMain.KIClientMain.AddGameAssist(6);
			}
        }

        protected override void WinGame()
        {
            // Stars are rewritten before base.WinGame so the final state is set when the victory
            // handling runs.
            SetStart();
            base.WinGame();
        }

        //极简设定
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            // Worked cases: 15 deaths set slots 0, 1 and 2; 16 set slots 0 and 1; 31 set slot 0
            // only.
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
                // Shown on the tick where iGtime is 1, after base.OnSecondEvent has run.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
			
			//幻象英灵2波
            if(iGtime == m_iWaitTime)
            {
                // Fires when iGtime equals m_iWaitTime, the value passed to SetBarrierInfo at
                // start.
                ShowBanner(5);
            }
        }
    }
}
