/*
 * Boss level: the right camp's base is a UF04 unit made unable to move. Its HP is captured right
 * after InitBossHP and compared with its current HP every second, and again on win or loss. The
 * difference is stored in m_iBossDamegedValue and passed as the second argument of
 * ActSetStarActive for index 0.
 */
namespace Logic
{
    public class Map_WoldBoss_1 : BeFbBaseMap
    {
        /// <summary>
        /// Boss HP read right after InitBossHP, before any damage; SetUnitDamage treats it as the
        /// full amount.
        /// </summary>
        int iUnitHp = 0;
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            this.SetBasePos(2000, 1000, 6500, 1000);

            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            // The boss is created at level 1, while the left base uses m_iLevel, which comes from
            // the player rank.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("UF04", this.m_iRightBaseX, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT,1,-1,1);
            this.m_RightBase.ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_MOVE, 10000000);

            BeMain.KLogicMain.InitBossHP(this.m_RightBase);
            this.iUnitHp = this.m_RightBase.CurHp;
            BeMain.KIClientMain.InitBossLevelBlood(BeSupport.IDStrToInt("UF04"),this.m_RightBase);

            //士兵出生点设定
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            // Wave time and per-second money are overridden here so that SetBarrierInfo reads the
            // new values.
            this.m_iWaveTime = 60;
            this.m_iSecondMoney = 100;
            BeMain.KLogicMain.ActSetInitMoney(600);
            //设定波数
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            global::Log.Debug("BOSS战！！");
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            this.SetUnitDamage();
            BeMain.KLogicMain.ActSetStarActive(0, this.m_iBossDamegedValue, -1);
        }

        protected override void LoseGame()
        {
            base.LoseGame();
            this.SetUnitDamage();
            BeMain.KLogicMain.ActSetStarActive(0, this.m_iBossDamegedValue, -1);
        }

        protected override void WinGame()
        {
            base.WinGame();
            this.SetUnitDamage();
            BeMain.KLogicMain.ActSetStarActive(0, this.m_iBossDamegedValue, -1);
        }

        /// <summary>
        /// Damage is starting HP minus current HP, or the whole starting HP once current HP drops
        /// below zero. For example, 50000 at start with 12000 left gives 38000.
        /// </summary>
        private void SetUnitDamage()
        {
            if (this.m_RightBase.CurHp < 0)
                this.m_iBossDamegedValue = this.iUnitHp;
            else 
                this.m_iBossDamegedValue = this.iUnitHp - this.m_RightBase.CurHp;
        }


        //重生点特殊设定
        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            // Camps other than left and right fall through the switch and get {0, 0}. Z is fixed
            // at 1000, the value passed as both Z arguments to SetBasePos.
            int[] piPos = new int[2];
            switch (iCamp)
            {
                case (int)BeCampType.BCT_LEFT:
                    {
                        piPos[0] = this.m_iLeftBasePosX;
                        piPos[1] = 1000;
                        break;
                    }
                case (int)BeCampType.BCT_RIGHT:
                    {                        
                        piPos[0] = this.m_iRightBaseX;
                        piPos[1] = 1000;
                        break;
                    }
            }
            return piPos;
        }
    }
}
