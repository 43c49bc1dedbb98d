/*
 * Runs a stage where both bases are invincible, each with a single unit in front of it, so neither
 * base can fall. The enemy table is picked at random when the map object is built. OnGameBegin
 * lowers unit level below the player's rank, sets the map drag area and spawns both sides. The
 * per-second tick shows a one-time pop-up over each base.
 */
using System;

namespace Logic
{
    public class Map_Up_1 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = BeMain.KLogicMain.IPlayerRank;
            // For example, rank 10 gives level 2 for every unit here. No lower bound is applied,
            // so ranks below 9 produce zero or negative levels.
            this.m_iLevel -= 8;
            base.InitEmenyDic(this.iNum);
            base.SetBasePos(1500, 5000, 5500, 5000);
            BeMain.KIClientMain.SetMapDragArea(44f, 26f);
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ, 0.0, 0, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 500, this.m_iRightBaseZ, 3.1415926535897931, 1, this.m_iLevel, -1, 1).ActGetUnitID());
            // The soldier points sit 300 inside each base: left X + 300 and right X - 300.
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


        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so iNum falls between 50001 and
        /// 50014.
        /// </summary>
        private int iNum = UnityEngine.Random.Range(50001, 50015);
    }
}
