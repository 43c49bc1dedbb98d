/*
 * Runs a level that sets the map drag area to 43f, 26f and pits an invincible camp-0 base with two
 * U003 units against an invincible camp-1 base with two U005 units. Win and loss are left to
 * base.OnUnitDead. Player losses that are not buildings are counted and converted to stars when
 * WinGame is called, and OnSecondEvent times the pop-ups and the banner.
 */
namespace Logic
{
    public class MapLevel_L2_1_4 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            this.m_iLevel = 1;

            InitEmenyDic(1104);
            BeMain.KIClientMain.SetMapDragArea(43f, 26f);

            this.SetBasePos(1500, 5000, 5500, 5000);
            //设置左方基地
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit
                    ("U002", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                    ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                    ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            //设置右方基地
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit
                    ("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            // The two U005 units stand 500 in front of the right base, at Z 300 either side of
            // m_iLeftBasePosZ, and their IDs join m_RightBaseID.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                  ("U005", m_iRightBaseX - 500, m_iLeftBasePosZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
               ("U005", m_iRightBaseX - 500, m_iLeftBasePosZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ,
             this.m_iRightBaseX, this.m_iRightBaseZ, true);
            //关卡信息
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //添加英雄兵
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_4");

        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,
     int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The count is updated before base.OnUnitDead, so if the base call ends the game
            // through WinGame, SetStart already sees this death.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Maps the loss count to stars: 0 to 15 sends stars 1 and 2, 16 to 30 sends only star
            // 1, and over 30 sends neither, with star 0 always sent. Example: 30 losses still pass
            // the second test, so star 1 is sent.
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
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
            }
            // Equality, not a range: the banner fires only on the one tick where iGtime matches
            // m_iWaitTime, after base.OnSecondEvent has run.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
