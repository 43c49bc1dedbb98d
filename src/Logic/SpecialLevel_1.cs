/*
 * Single-lane special level. The left camp gets an invincible base with three units in front of
 * it, one of them a U002 whose ID is kept, and the right camp's UH01 base is given the left base
 * as its final position. When that U002 dies, left soldiers start spawning 300 from the base
 * instead of 1800. The army factory position for each side is pinned to its base X at Z 1000.
 */
namespace Logic
{
    class SpecialLevel_1 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the unit ID of the U002 guard.
        /// </summary>
        private long iGuardID = 0;
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            this.InitEmenyDic(2001);
            this.SetBasePos(1000, 1000, 7500, 1000);

            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            //基地兵
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());

            // The middle unit's ID is stored here and also added to m_LeftBaseID, so OnUnitDead
            // can match it.
            this.iGuardID = BeMain.KLogicMain.ActCreateUnit("U002", this.m_iLeftBasePosX + 1500, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_LeftBaseID.Add(iGuardID);

            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2000, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
           
            //右家底
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("UH01", this.m_iRightBaseX, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1);

            // Unlike the left base, the right base is given a destination: the left base position.
            this.m_RightBase.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);

            //士兵出生点设定
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 1800, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ);
            //设定波数
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);

            BeMain.KLogicMain.AddHeroOnStart(-300);
        }

        /// <summary>
        /// The spawn point is moved before base.OnUnitDead runs. The right camp's arguments are the
        /// same as at game start, so only the left one changes.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,int iSkillTypeID)
        {
            if (kDeadUnit.ActGetUnitID() == iGuardID)
            {
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ);
            }

            base.OnUnitDead(kDeadUnit,kKillerUnit,iSkillTypeID);

            
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Compared after base.OnSecondEvent; at value 1, each base shows a popup with a 60000
            // duration argument.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref",0.25f,60000);   
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);   
            }
        }

        //---------------------以下特殊地图专用-----------------------------
        //重生点特殊设定
        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            // Camps other than left and right get {0, 0}. For the two sides, X is the base X and Z
            // is fixed at 1000, the value passed as both Z arguments to SetBasePos.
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
