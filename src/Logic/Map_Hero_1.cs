
/*
 * Sets up a boss stage in which the left base must hold off a single enemy boss unit. OnGameBegin
 * spawns an invincible left base with three units in a row ahead of it, then places the enemy unit
 * UH01 at the right base, sends it toward the left base and gives it a boss health bar. OnUnitDead
 * watches one of the defending units: when it dies, the soldier position is pulled back toward the
 * base. OnSecondEvent shows a one-time pop-up over each side. Left-side spawns pass 0 as the fifth
 * ActCreateUnit argument, and the right-side spawn passes 1.
 */
namespace Logic
{
    public class Map_Hero_1 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            // Every unit spawned here takes the player's rank as its level.
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            base.InitEmenyDic(2001);
            base.SetBasePos(1000, 1000, 7500, 1000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // The defenders sit at left X offsets +500 (U009), +1500 (U002) and +2000 (U003), and
            // their IDs go into m_LeftBaseID.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            // iCount keeps the U002 unit's ID so that OnUnitDead can tell when it has died.
            this.iCount = BeMain.KLogicMain.ActCreateUnit("U002", this.m_iLeftBasePosX + 1500, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_LeftBaseID.Add(this.iCount);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2000, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            // The enemy unit faces rotation π, the opposite of the left units' 0. Unlike the left
            // base, it is not made invincible, so it can be killed.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("UH01", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            BeMain.KIClientMain.InitBossLevelBlood(BeSupport.IDStrToInt("UH01"), this.m_RightBase);
            // The left soldier point starts at left X + 1800, just past the U002 unit at +1500. It
            // moves back to +300 once that unit dies.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 1800, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            BeMain.KLogicMain.AddHeroOnStart(-300);
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only the death of the unit stored in iCount moves the soldier point. base.OnUnitDead
            // still runs afterward for every death.
            if (kDeadUnit.ActGetUnitID() == this.iCount)
            {
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX, this.m_iRightBaseZ, true);
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // base.OnSecondEvent runs first, so this check sees iGtime after the base tick. iGtime
            // is reset to 0 in OnGameBegin and not changed here, so the pop-ups depend on the base
            // class advancing it.
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
        }

        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            int[] array = new int[2];
            // Camp 0 gives the left base X and camp 1 the right base X, both paired with Z = 1000.
            // Any other camp returns {0, 0}, because a new int array is zero-filled.
            switch (iCamp)
            {
            case 0:
                array[0] = this.m_iLeftBasePosX;
                array[1] = 1000;
                break;
            case 1:
                array[0] = this.m_iRightBaseX;
                array[1] = 1000;
                break;
            }
            return array;
        }


        private long iCount = 0L;
    }
}
