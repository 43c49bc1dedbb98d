/*
 * Runs a level with an invincible camp-0 base guarded by two U003 units and an invincible camp-1
 * base guarded by two U005 units, with win and loss left to base.OnUnitDead. The class counts the
 * player's non-building losses, turns that count into star settings in WinGame, and shows base
 * pop-ups and a banner at set seconds.
 */
namespace Logic
{
    public class MapLevel_L2_1_3 : BeFbBaseMap
    {
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            this.m_iLevel = 1;

            InitEmenyDic(1103);

            this.SetBasePos(1500, 5000, 5500, 5000);
            //设置左方基地
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit
                    ("U001", m_iLeftBasePosX, m_iLeftBasePosZ, System.Math.PI, 0, m_iLevel, -1);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBase.ActSetUnitInvincible(true);
            // Two U003 units sit 500 in front of the left base at Z +300 and -300, and both IDs go
            // into m_LeftBaseID on the base class.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                    ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit
        ("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel, -1).ActGetUnitID());
            //设置右方基地
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit
                    ("U006", m_iRightBaseX, m_iLeftBasePosZ, 0.0, 1, m_iLevel, -1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
                  ("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit
               ("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1).ActGetUnitID());

            // Soldier positions are the base points themselves, with no offset.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ,
             this.m_iRightBaseX, this.m_iRightBaseZ, true);
            //关卡信息
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            //设置星级
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            //添加英雄兵
            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_3");

        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,
     int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // Counting comes before the base call, so if that call reaches WinGame the tally
            // already includes this death.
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
            // Up to 15 losses send stars 1 and 2, 16 to 30 send only star 1, and above 30 send
            // neither; star 0 is sent in every case. Example: 16 losses send stars 0 and 1.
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
            // Pop-ups appear over both bases at second 1, each lasting 60 * 1000 = 60000;
            // OnGameBegin must have set both base fields by then.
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
