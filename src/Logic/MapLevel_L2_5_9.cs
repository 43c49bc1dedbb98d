/*
 * Runs a longer level: an invincible camp-0 base with two U003 units faces an invincible camp-1
 * base backed by a U004 building, six U005 units and a U509 unit held in place. Win and loss go
 * through base.OnUnitDead. This class keeps a player-loss tally for stars, and when the U004 dies
 * it calls AddGameAssist(6) and spawns a UY04 sent toward the left base. OnSecondEvent shows base
 * pop-ups at second 1 and the banner at m_iWaitTime, then frees the held unit 19 seconds later.
 */
namespace Logic
{
    public class MapLevel_L2_5_9 : BeFbBaseMap
    {
        private BeUnit kMan = null;
        private BeUnit kMan_1 = null;
        /// <summary>
        /// Holds the U004 building's ID. It is 0 until OnGameBegin assigns it, and OnUnitDead
        /// compares each dead unit's ID with it.
        /// </summary>
        private long iArmBase = 0;
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            this.m_iLevel = 1;

            InitEmenyDic(1509);

            this.SetBasePos(1500, 5000, 7500, 5000);
            //设置左方基地
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit
                    ("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                    ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
        ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            //设置右方基地
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit
                    ("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            //右边基地
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004",
        this.m_iRightBaseX - 1500, this.m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            this.m_RightBaseID.Add(iArmBase);
            // Six U005 units are placed in pairs at X offsets -500, -2000 and -3000 from the right
            // base, each pair at Z +300 and -300, and every ID goes into m_RightBaseID.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                  ("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
               ("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
               ("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                  ("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                 ("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
              ("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            //s驱动兵 
            kMan_1 = BeMain.KLogicMain.ActCreateUnit
        ("U509", m_iRightBaseX - 400, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            // Frozen from the start; OnSecondEvent unfreezes it at m_iWaitTime + 19 and only then
            // sets its destination.
            kMan_1.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ,
             this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            //关卡信息
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //添加英雄兵
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");

        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,
      int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                // Only camp-0 units that are not buildings count toward the loss total that
                // SetStart reads when the game is won.
                iOwnDeadUnitCount++;
            }
            // Runs before the U004 checks, so if this call leads into WinGame, SetStart sees the
            // updated loss count.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (this.iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The UY04 appears at the U004's position (right X - 1500, right Z) and heads for
                // the left base point.
                kMan = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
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
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60 * 1000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60 * 1000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // Fires once, 19 seconds after the banner; with m_iWaitTime 20, the banner shows at 20
            // and kMan_1 is released at 39. kMan_1 is null until OnGameBegin creates it.
            if (iGtime == (m_iWaitTime + 19))
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 1 * 1000 * 6);
            }

        }
    }
}
