/*
 * Sets up and scores one base-defence level. OnGameBegin builds an invincible left base with ten
 * support units and a vulnerable right base, then passes the wave settings to BarrierPubFunc and
 * seeds three star slots. OnUnitDead counts fallen non-building units of camp 0. WinGame hands
 * that count to SetStart to choose the final stars. OnSecondEvent shows pop-ups and a banner at
 * set values of iGtime.
 */
namespace Logic
{
    public class MapLevel_8_12 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            InitEmenyDic(812);

            SetBasePos(1700, 3700, 7500, 3800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Ten support units flank the left base, mirrored about its Z: two U007 at X+500,
            // Z±300, then U003 pairs at X+1000 (Z±500), X+1500 (Z±700) and X+2000 (Z±1000 and
            // Z±300).
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 1000, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 300, 0, (int)BeCampType.BCT_LEFT, m_iLevel).ActGetUnitID());

            // Faces System.Math.PI, half a turn from the left base's angle of 0, and stays
            // vulnerable.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(false);
            // Soldier points sit 300 inward from each base along X, at that base's own Z.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //set star
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Slots 1 and 2 start with 30 and 15, the same numbers SetStart uses as dead-unit
            // limits.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 units whose race is not U_Building are counted; the base handler still
            // runs for every death.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // Stars are set before the base win handling runs.
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Slot 0 is set for any count. Example: 12 deaths sets slots 1 and 2, 20 sets slot 1
            // only, and 31 makes no call for either.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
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
            // Tested after base.OnSecondEvent, so it sees any change the base makes to iGtime; at
            // 1 the left base gets a "guard" pop-up and the right a "destroy" one.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
