/*
 * Builds and scores a two-camp lane level with a six-unit right side and two U211 units parked
 * beside the right main building. OnGameBegin creates both sides, freezes the two parked units,
 * sets spawn points and registers three star goals. OnUnitDead counts the player's non-building
 * deaths, and WinGame passes the count through SetStart to choose which stars are re-sent at the
 * win. At m_iWaitTime, OnSecondEvent frees both parked units, sends them toward the left base and
 * shows a banner.
 */
namespace Logic
{
    public class MapLevel_L2_2_13 : BeFbBaseMap
    {
        /// <summary>
        /// kMan_1 and kMan_2 are set only in OnGameBegin and dereferenced in OnSecondEvent, so
        /// OnGameBegin must run first. Neither unit is in m_RightBaseID.
        /// </summary>
        BeUnit kMan_1 = null;
        BeUnit kMan_2 = null;

        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1213);
            BeMain.KIClientMain.SetMapDragArea(57, 26);

            SetBasePos(1500, 4800, 7500, 4800);

            // 左侧基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The left flankers form a 2×2 grid at X+500 and X+1500, each at Z+400 and Z-400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());

            //右侧
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, global::System.Math.PI, 1, m_iLevel, -1);//电池基地
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The pair sits at X-500 with Z+200 and Z-200, inside the U007 pair that stands at
            // Z±400 in the same column.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U211", m_iRightBaseX - 500, m_iRightBaseZ + 200, global::System.Math.PI, 1, m_iLevel, -1);
            kMan_1.ActSetUnitCanNotMove(true);
            kMan_2 = BeMain.KLogicMain.ActCreateUnit("U211", m_iRightBaseX - 500, m_iRightBaseZ - 200, global::System.Math.PI, 1, m_iLevel, -1);
            kMan_2.ActSetUnitCanNotMove(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            // The middle and back rows are U005 pairs at X-1000 and X-1500, so m_RightBaseID holds
            // six ids against four on the left.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ + 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ - 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());

            // Spawn points sit 300 inward from each main building along X.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // SetStart re-sends these indices with -1 at the win, and the values 30 and 15 match
            // its death thresholds.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15); //造成15为伤亡


            BeMain.KLogicMain.AddHeroOnStart(-300); //每关初始会增加一个相同的技能消耗300的英雄

            Log.Debug("Level_1_2");
        }

        private int iOwnDeadUnitCount = 0; //己方做成伤亡数量
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Camp 0 is the camp argument used for the left-side units, and buildings are excluded
            // from the count.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) //被击杀单位是自己 且不是建筑
            {
                iOwnDeadUnitCount = iOwnDeadUnitCount + 1;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        void SetStart()
        {
            // Star 0 is always re-sent. Up to 15 deaths keeps stars 1 and 2, 16 to 30 keeps only
            // star 1, and 31 or more keeps neither.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            if (!(iOwnDeadUnitCount > 15))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15); //造成15为伤亡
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
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            if (iGtime == m_iWaitTime)
            {
                // Both units are unfrozen before either one gets its destination, the left base
                // position.
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_2.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                kMan_2.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // This check uses the same condition as the release block, so the units are sent
            // before the banner shows.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }


    }
}
