/*
 * Builds and scores a two-camp lane level. OnGameBegin places an invincible main building with
 * four flanking units on each side, then sets spawn points and three star goals. OnUnitDead counts
 * deaths of the player camp's non-building units. WinGame passes that count through SetStart to
 * choose which stars are re-sent at the win. OnSecondEvent shows pop-ups and a banner at set
 * values of iGtime, and it reads fields that OnGameBegin must have set first.
 */
namespace Logic
{
    public class MapLevel_L2_2_10 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1210);
            BeMain.KIClientMain.SetMapDragArea(57, 26);

            SetBasePos(1500, 4800, 7500, 4800);

            // 左侧基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Four U003 units form a 2×2 grid ahead of the left building, at X+500 and X+1500,
            // each at Z+400 and Z-400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel, -1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel, -1).ActGetUnitID());


            //右侧
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, global::System.Math.PI, 1, m_iLevel, -1);//电池基地
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The right side mirrors the left: offsets are subtracted from X, the camp argument is
            // 1 and the angle is π instead of 0.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, global::System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());

            // Spawn points sit 300 inward from each main building along X: X+300 on the left,
            // X-300 on the right.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // SetStart re-sends these same star indices with -1 at the win, and the third
            // arguments 30 and 15 match its death thresholds.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15); //造成15为伤亡


            BeMain.KLogicMain.AddHeroOnStart(-300); //每关初始会增加一个相同的技能消耗300的英雄

            Log.Debug("Level_1_2");
        }

        private int iOwnDeadUnitCount = 0; //己方做成伤亡数量
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Camp 0 is the camp argument used for the left-side units, so only the player's
            // non-building deaths are counted.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building) //被击杀单位是自己 且不是建筑
            {
                iOwnDeadUnitCount = iOwnDeadUnitCount + 1;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // SetStart runs first so that the star calls are made before the base win handling.
            SetStart();
            base.WinGame();
        }


        void SetStart()
        {

            // Star 0 is always re-sent. With 10 deaths stars 1 and 2 follow, with 20 only star 1,
            // and with 31 neither.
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

            // Fires only on the tick where iGtime is exactly 1; OnGameBegin resets it to 0.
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
