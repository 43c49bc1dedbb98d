
/*
 * Sets up and scores a level map that uses enemy data id 1406. OnGameBegin creates both bases with
 * their escorts and the three star goals. OnUnitDead tallies deaths of non-building camp-0 units.
 * WinGame sends that tally to SetStart, which grants stars before the base win handling runs.
 * OnSecondEvent shows pop-ups and a banner at fixed values of iGtime.
 */
namespace Logic
{
    public class MapLevel_L2_4_6 : BeFbBaseMap
    {
        int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            // OnSecondEvent compares iGtime against 1 and m_iWaitTime, so it starts from 0 here.
            this.iGtime = 0;
            this.m_iLevel = 1;

            this.InitEmenyDic(1406);

            this.SetBasePos(1700, 3700, 7500, 3800);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel).ActGetUnitID());

            // The right side mirrors the left. Units get pi in place of 0.0 and 1 as the fifth
            // argument, and X offsets are subtracted instead of added.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            // Unlike the 1405 map, the middle pair at (−1000, ±600) is U008. The pairs at −500 and
            // −1500 are unchanged.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 600, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 600, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ + 800, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1500, this.m_iRightBaseZ - 800, 3.1415926535897931, 1, this.m_iLevel).ActGetUnitID());
            // The soldier points sit 300 in from each base on X at that base's own Z: left X + 300
            // and right X − 300.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            BeMain.KLogicMain.ActSetStarActive(0, 0);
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
            // Stars are decided from the loss count before the base win handling runs.
            SetStart();
            base.WinGame();
        }

        void SetStart()
        {

            BeMain.KLogicMain.ActSetStarActive(0, -1);
            // A loss count of 15 or less grants stars 1 and 2. A count of 16 to 30 grants star 1
            // only. Star 0, set just above, does not depend on the count.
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
            // At iGtime 1, a pop-up is attached to each main base by its unit id, with the same
            // style, scale and 60000 value for both.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                this.ShowBanner(5);
            }
        }

    }
}
