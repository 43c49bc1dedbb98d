/*
 * Runs a level with an invincible camp-0 base plus one U003, and an invincible camp-1 base plus
 * one U005, leaving win and loss to base.OnUnitDead. This class only tallies the player's
 * non-building losses, converts them to stars when WinGame is called, and shows base pop-ups and a
 * banner at set seconds.
 */
namespace Logic
{
    public class MapLevel_L2_1_2 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            this.m_iLevel = 1;

            InitEmenyDic(1102);

            this.SetBasePos(1500, 5000, 5500, 5000);
            //设置左方基地
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit
                    ("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // The extra unit's ID goes into m_LeftBaseID, and the U005 below goes into
            // m_RightBaseID; both lists are fields of the base class.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                    ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            //设置右方基地
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit
                    ("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                  ("U005", m_iRightBaseX - 500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID());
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
                iOwnDeadUnitCount++;
            }
            // The tally is updated before the base call, so if that call leads into WinGame,
            // SetStart already sees this death.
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
            // Up to 15 losses send stars 1 and 2, 16 to 30 send only star 1, and more send
            // neither. For example, 31 losses send star 0 alone.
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
            // At second 1 both bases get pop-ups lasting 60 * 1000 = 60000. m_LeftBase and
            // m_RightBase are set in OnGameBegin, which must run first.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
