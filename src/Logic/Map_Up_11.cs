/*
 * Runs a stage with invincible bases on both sides and a line of right-side guards. Destroying one
 * U004 guard spawns a new enemy, UY04, in its place. OnGameBegin picks a random enemy table,
 * places two U003 units ahead of the left base and lines up U005 and U004 units in front of the
 * enemy base, storing the U004's ID in Num1. OnUnitDead spawns the UY04 when that unit dies and
 * sends it to the left base. OnSecondEvent shows the one-time pop-ups, and GetArmyFactoryPos maps
 * each camp to its base X.
 */
using System;

namespace Logic
{
    public class Map_Up_11 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            // Level equals the player's rank, with no offset.
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            base.InitEmenyDic(this.iNum);
            base.SetBasePos(1000, 1000, 7500, 1000);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Two U003 units stand 700 ahead of the left base, at Z + 300 and Z - 300.
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 700, this.m_iLeftBasePosZ + 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 700, this.m_iLeftBasePosZ - 300, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 300, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The U004 stands 1300 in front of the enemy base, between the U005 pair at -500 and
            // the single U005 at -1800.
            this.Num1 = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX - 1300, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_RightBaseID.Add(this.Num1);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1800, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // Both soldier points sit 300 inside their bases.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 300, this.m_iLeftBasePosZ, this.m_iRightBaseX - 300, this.m_iRightBaseZ, true);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (this.iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // When the tracked U004 dies, a UY04 appears at the same spot, right X - 1300, and is
            // given the left base as its final position. Every other death goes straight to the
            // base handler.
            if (kDeadUnit.ActGetUnitID() == this.Num1)
            {
                // Monster holds only the most recently spawned UY04.
                this.Monster = BeMain.KLogicMain.ActCreateUnit("UY04", this.m_iRightBaseX - 1300, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
                this.Monster.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            // Camp 0 gives {left X, 1000} and camp 1 gives {right X, 1000}. Any other camp gets
            // the zero-filled {0, 0}.
            int[] array = new int[2];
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


        /// <summary>
        /// Drawn once per map object. Unity's integer Random.Range excludes the upper bound, so the
        /// value lies between 50001 and 50014.
        /// </summary>
        private int iNum = UnityEngine.Random.Range(50001, 50015);

        private BeUnit Monster = null;

        /// <summary>
        /// Holds the U004's unit ID after OnGameBegin. It starts at 0.
        /// </summary>
        private long Num1 = 0L;
    }
}
