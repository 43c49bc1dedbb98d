/*
 * Sets up a small two-camp stage scaled to the player's rank: one extra structure by the left base
 * and two U005s flanking a U004 main base on the right. OnSecondEvent runs the base tick and shows
 * a pop-up over each main base when iGtime is 1.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class Map_Up_2 : BeFbBaseMap
    {
        /// <summary>
        /// Unity's integer Random.Range excludes 50015, so the value is 50001 to 50014, used only
        /// by InitEmenyDic.
        /// </summary>
        int iNum = UnityEngine.Random.Range(50001, 50015);

        public override void OnGameBegin()
        {
            this.iGtime = 0;
            m_iLevel = BeMain.KLogicMain.IPlayerRank;
            // Unit level is the rank minus 8. Rank 10 gives level 2, and rank 8 gives 0; ranks
            // below 8 go through as negative levels unchanged.
            m_iLevel -= 8;
            InitEmenyDic(iNum);

            // Every later position is an offset from these base coordinates, so this call must
            // come first.
            SetBasePos(1500, 5000, 5500, 5000);

            BeMain.KIClientMain.SetMapDragArea(44f, 26f);

            //左边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // A single U003 sits 500 in front of the left base, on its Z line.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0.0, 0, m_iLevel).ActGetUnitID());

            //右边基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);

            // The two U005s flank the right base 500 in front at Z+300 and Z-300.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());


            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);//第二个英雄跟随
            BeMain.KLogicMain.AddHeroOnStart(-300);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            // Checked after the base tick as an exact match, so the pop-ups fire only on a second
            // where iGtime is 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
        }

    }
}
