/*
 * Sets up a one-lane level with a left and a right base, each flanked by four units. A per-second
 * script then repeatedly sends a right-camp U206 unit from in front of the left base to a point
 * past the right base. OnUnitDead counts left-camp losses that are not buildings over the whole
 * match. WinGame passes that count through SetStart to decide the star results, then calls the
 * base class. OnGameBegin has to run first, because the other handlers use m_LeftBase, m_RightBase
 * and the star slots it creates.
 */
using System;
using UnityEngine;
namespace Logic
{
    /// <summary>
    /// summary:矿车。
    /// </summary>
    public class MapLevel_L2_2_6 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1206);
            // This is integer arithmetic: 4760 * 12 = 57120, and dividing by 1000 truncates that
            // to 57.
            BeMain.KIClientMain.SetMapDragArea(4760 * 12 / 1000, 26);
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The four U003 units sit at X offsets +500 and +1500 from the left base and at Z
            // offsets of ±400, and their IDs are kept in m_LeftBaseID. The right side below
            // mirrors this with negative X offsets and a facing of Math.PI.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1).ActGetUnitID());
            // Soldier positions are 300 inside each base along X, on the bases' own Z lines.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The stars start with 0 as their second argument. For stars 1 and 2, the third
            // argument (30 and 15) is the same number as the loss limit SetStart checks for that
            // star.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            //按需求策划要求：需要在初始状态有一个英雄
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }


        /// <summary>
        /// Holds only the most recently spawned car, because each spawn in OnSecondEvent replaces
        /// the reference.
        /// </summary>
        BeUnit kCar = null;
        
        private int iOwnDeadUnitCount = 0;

        /// <summary>
        /// Only left-camp units whose race is not U_Building are counted, and every death is still
        /// passed on to the base handler afterwards.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        /// <summary>
        /// SetStart runs before base.WinGame, so the star results are written before the base win
        /// handling runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }


        /// <summary>
        /// Star 0 is set whatever the count. With 12 losses stars 1 and 2 are set, with 20 only
        /// star 1, and with 31 or more no call is made for stars 1 or 2.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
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
          
            
                // Both bases get their overhead pop-ups once, on the second when iGtime is 1.
                if (iGtime == 1)
                {
                    BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                    BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
                }


                // A car spawns whenever the seconds since m_iWaitTime are a multiple of 20, except
                // at m_iWaitTime + 180. With m_iWaitTime = 30, cars come at 30, 50 … 190, skip
                // 210, then resume at 230. C# also gives 0 for a negative multiple of 20, so with
                // that wait a car also appears at second 10.
                if ((iGtime - m_iWaitTime) % 20 == 0 && iGtime != m_iWaitTime + 180)
                {
                    kCar = BeMain.KLogicMain.ActCreateUnit("U206", m_iLeftBasePosX + 3000, m_iLeftBasePosZ - 600, Math.PI, (int)BeCampType.BCT_RIGHT, m_iLevel, -1, 1);

                    BeMain.KIClientMain.AddUnitPop(kCar.ActGetUnitID(), "我是运钱的,不要打我啊", "OverHead Ref", 0.15f, 8000);
                    // The car is right-camp, so BBS_CANNOT_ATTACK is set on it for 100000. Its
                    // route runs from 3000 ahead of the left base to 1500 past the right base,
                    // both at a Z 600 less than the bases.
                    kCar.ActAddBufferStatus(BeBufferStatus.BBS_CANNOT_ATTACK, 100000);
                    kCar.ActSetFinalPos(m_iRightBaseX + 1500, m_iRightBaseZ - 600);
                }
                if (iGtime == m_iWaitTime)
                {
                    ShowBanner(5);
                }
            
        }

    }
}
