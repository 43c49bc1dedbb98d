/*
 * Runs a stage with invincible bases on both sides. The enemy base is guarded by a column of U005
 * units, one U004 and an enemy hero that starts out idle. OnGameBegin picks a random enemy table,
 * spawns every unit and stores the hero and the U004's ID. OnSecondEvent releases the hero toward
 * the left base when iGtime reaches m_iWaitTime. OnUnitDead watches the U004: once it dies, the
 * right soldier point moves from 2300 to 300 short of the enemy base.
 */
using System;

namespace Logic
{
    public class Map_Up_10 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            // Level is the player's rank minus 3, so rank 12 gives level 9. No floor is applied.
            this.m_iLevel -= 3;
            base.InitEmenyDic(this.iNum);
            base.SetBasePos(2500, 4800, 9000, 4800);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            // Four U005 units form two pairs beside the enemy base: at X - 500 with Z ± 300, and
            // at X - 1000 with Z ± 400.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1000, this.m_iRightBaseZ + 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1000, this.m_iRightBaseZ - 400, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The U004 stands 2000 in front of the enemy base, and its ID is kept in iCount for
            // OnUnitDead. Two more U005 units follow at X - 2500, Z ± 300.
            this.iCount = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX - 2000, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_RightBaseID.Add(this.iCount);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2500, this.m_iRightBaseZ + 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2500, this.m_iRightBaseZ - 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The hero is the only spawn here that passes 0 rather than -1 as the seventh
            // argument. It is kept in kHero so OnSecondEvent can act on it later.
            this.kHero = BeMain.KLogicMain.ActCreateUnit("UU10", this.m_iRightBaseX - 500, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, 0, 1);
            // The hero stays idle from the start. Only the matching ActSetUnitIdle(false, …) call
            // in OnSecondEvent releases it.
            this.kHero.ActSetUnitIdle(true, 99999999);
            // The right soldier point starts at right X - 2300, which is 300 past the U004 at
            // -2000 on the side facing the left base.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 2300, this.m_iRightBaseZ, true);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.ActGetUnitID() == this.iCount)
            {
                // Once the U004 is gone, the right point moves up to right X - 300, matching the
                // layout of the simpler Up maps.
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
            // This runs once, on the tick where iGtime equals m_iWaitTime, and needs kHero to have
            // been set by OnGameBegin. If m_iWaitTime is 1, the hero is released on the same tick
            // as the pop-ups.
            if (this.iGtime == this.m_iWaitTime)
            {
                this.kHero.ActSetUnitIdle(false, 99999999);
                // Once released, the hero heads for the left base's coordinates.
                this.kHero.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
        }


        private int iNum = UnityEngine.Random.Range(50001, 50015);

        /// <summary>
        /// Stays null until OnGameBegin spawns the hero.
        /// </summary>
        private BeUnit kHero = null;

        /// <summary>
        /// Holds the ID of the U004 guard, which OnUnitDead compares against each dead unit.
        /// </summary>
        private long iCount = 0L;
    }
}
