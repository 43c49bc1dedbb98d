/*
 * Sets up one level map on BeFbBaseMap with a U001 player base and five flanking enemy units,
 * rating the win by player-side losses. OnGameBegin builds both bases, records every flanking ID,
 * keeps the U004 unit's ID in iArmBase and arms three star slots. OnUnitDead counts camp 0
 * non-building deaths and compares each dead unit with iArmBase. WinGame calls SetStart to set
 * stars from that count before the base victory handling.
 */
namespace Logic
{
    public class MapLevel_L2_1_9 : BeFbBaseMap
    {
		/// <summary>
		/// Camp 0 non-building losses in this run, read only by SetStart after a win.
		/// </summary>
		private int iOwnDeadUnitCount = 0;
		/// <summary>
		/// ID of the U004 unit, assigned in OnGameBegin and 0 before that.
		/// </summary>
		long iArmBase = 0;
		
        public override void OnGameBegin()
        {
            iGtime = 0;

            m_iLevel = 1;

            InitEmenyDic(1109);

            //设置地图的拖动范围
            BeMain.KIClientMain.SetMapDragArea(57, 26);
            SetBasePos(1500, 5000, 6500, 5000);

            // The player base here is created from U001, and its ID is what the first pop-up in
            // OnSecondEvent uses.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //我方基地
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            //敌方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // Created 1500 left of the enemy base; its ID is tracked for OnUnitDead and added to
            // m_RightBaseID.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel)
                .ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());

            // A second pair sits 2000 left of the enemy base at plus and minus 300 on Z, mirroring
            // the pair at 500.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级条件
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            // Slots 1 and 2 get 30 and 15, the same bounds SetStart checks the death count
            // against.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Camp 0 matches the fifth argument used when the left-side units are made; buildings
            // in it are not counted.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) 
            {
                iOwnDeadUnitCount++; 
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
			// Tested after base.OnUnitDead has processed this death.
			if(iArmBase == kDeadUnit.ActGetUnitID())
			{
				BeMain.KIClientMain.AddGameAssist(6);
			}
        }

        protected override void WinGame()
        {
            // Stars are set before base.WinGame so they are final when the victory handling runs.
            SetStart();
            base.WinGame();
        }

        //极简设定
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            // Worked cases: 8 deaths set slots 0, 1 and 2; 18 set slots 0 and 1; 33 set slot 0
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
                // Runs on the tick where iGtime is 1, after the base second handler.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
			
			//幻象英灵2波
            if(iGtime == m_iWaitTime)
            {
                // Fires when iGtime equals m_iWaitTime, the value given to SetBarrierInfo.
                ShowBanner(5);
            }
        }
    }
}
