/*
 * Sets up a two-camp stage. OnGameBegin places an invincible base for camp 0 on the left and one
 * for camp 1 on the right, and builds extra structures whose IDs go into m_LeftBaseID and
 * m_RightBaseID. It also stores the IDs of three "U004" buildings in Num1 to Num3. OnSecondEvent
 * runs the base tick first, then shows a pop-up over each base when iGtime is 1. OnUnitDead checks
 * each death against the three stored IDs; on a match it spawns a "UY04" unit at that building's
 * spot, sends it toward the left base, and then passes the death to the base class.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class Map_Up_13 : BeFbBaseMap
    {
        /// <summary>
        /// Unity's integer Random.Range excludes the upper bound, so iNum is one of 50001 to 50014.
        /// It is drawn once, when the map object is constructed, and only used by InitEmenyDic.
        /// </summary>
        int iNum = UnityEngine.Random.Range(50001, 50015);

        //建筑里面小兵
        BeUnit Monster = null;

        //建筑里面小兵
        Int64 Num1 = 0;
        /// <summary>
        /// Num1, Num2 and Num3 hold unit IDs, not counts. They stay 0 until OnGameBegin stores the
        /// three U004 IDs, and OnUnitDead compares every dead unit against them.
        /// </summary>
        Int64 Num2 = 0;
        Int64 Num3 = 0;

        public override void OnGameBegin()
        {
            this.iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(iNum);

            // Must run before any unit is created, because every position below is an offset from
            // m_iLeftBasePosX/Z or m_iRightBaseX/Z. For example, Num1's U004 sits 1300 back from
            // the right base X at Z+300.
            SetBasePos(1000, 1000, 7500, 1000);

            //左边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel);
            // Only the two main bases get the invincible and base-building flags; the U003 and
            // U005 structures created next get neither.
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 700, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 700, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel).ActGetUnitID());

            //右边基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());

            Num1 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1300, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(Num1);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1800, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());

            Num3 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1300, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(Num3);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1800, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());

            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2600, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(Num2);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3100, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);//第二个英雄跟随

            BeMain.KLogicMain.AddHeroOnStart(-300);

            // Passes the wave, wait, turn and money settings held by the base class; nothing in
            // this method assigns them.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
        }

        public override void OnSecondEvent()
        {
            base.OnSecondEvent();

            // This runs after base.OnSecondEvent, so it sees iGtime as the base tick left it. It
            // is an equality test, so the pop-ups are only issued on a second where iGtime is
            // exactly 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
        }

        //建筑物被毁
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                // The replacement spawns at the same offset as Num1's building (1300 back, Z+300),
                // in camp 1 at m_iLevel, and heads for the left base.
                Monster = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1300, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (kDeadUnit.ActGetUnitID() == Num3)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1300, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 2600, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The base handler runs after any spawn, so by the time it sees the death the
            // replacement unit already exists.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        internal override int[] GetArmyFactoryPos(int iCamp)
        {
            // A new int[2] starts as {0, 0}, so a camp other than 0 or 1 gets {0, 0} back. Camp 1
            // returns {m_iRightBaseX, 1000}; Z is fixed at 1000 rather than read from the base Z.
            int[] iRet = new int[2];
            switch (iCamp)
            {
                case 0:
                    {
                        iRet[0] = m_iLeftBasePosX;
                        iRet[1] = 1000;
                        break;
                    }

                case 1:
                    {
                        iRet[0] = m_iRightBaseX;
                        iRet[1] = 1000;
                        break;
                    }
                default:
                    break;
            }
            return iRet;
        }
    }
}
