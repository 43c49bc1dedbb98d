/*
 * Sets up a level whose per-second loop does all the timing work itself rather than calling
 * base.OnSecondEvent. It advances iGtime, checks for game over, spawns enemy units listed in
 * m_EmenyDic, and declares a win once the wave time has passed. OnGameBegin places both bases,
 * each with four flanking units, and the stars. OnUnitDead counts left-camp non-building losses,
 * and WinGame passes that count through SetStart before the base class takes over. Every check in
 * OnSecondEvent reads iGtime after the increment.
 */
using System;
using Logic;
namespace Logic
{
    /// <summary>
    /// summary:全补长矛兵
    /// </summary>
   public  class MapLevel_L2_2_8:BeFbBaseMap
    {
       public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1208);
            // This is integer division: 57120 / 1000 gives 57.
            BeMain.KIClientMain.SetMapDragArea(4760 * 12 / 1000, 26);
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);

            m_LeftBase.ActSetUnitBaseBuilding(true);

            // The flanking U003 units sit at X +500 and +1500 and Z ±400 from the left base, and
            // the right side mirrors this with negative X offsets.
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

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            //按需求策划要求：需要在初始状态有一个英雄
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
       /// <summary>
       /// A running count of left-camp non-building deaths, read only by SetStart and never reset
       /// in this class.
       /// </summary>
       private int iOwnDeadUnitCount = 0;

       public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
       {
           // Units of race U_Building and all right-camp units are left out of the count.
           if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
           {
               iOwnDeadUnitCount++;
           }

           base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
       }
        /// <summary>
        /// Stars are set first, then the base win handling runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }


        /// <summary>
        /// Star 0 is always set. For example, 10 losses set stars 1 and 2, 25 set only star 1, and
        /// 40 set neither.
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
            // Because base.OnSecondEvent is not called, this increment is the only step forward of
            // the clock here, so the first call sees iGtime 1.
            iGtime++;
          
                if (iGtime == 1)
                {
                    BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                    BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
                }
                // Runs every second, before spawning and the win check, with a success and a
                // failure message type.
                OnMapGameOver(5, 0.3f, MapGameOverMsgType.success_destroy_enemy_barracks, MapGameOverMsgType.failed_finish_game_target_point_in_time);

                // Waves are keyed by seconds since m_iWaitTime: with m_iWaitTime 30, second 45
                // looks up key 15. Seconds before the wait give negative keys, which spawn units
                // only if the dictionary holds such a key.
                if (m_EmenyDic.ContainsKey(iGtime - m_iWaitTime))
                {
                    RobotCreateUnitOnTime(iGtime - m_iWaitTime, m_iLevel);
                }
                // A win is declared once the wave time has passed after the wait, for example at
                // second 330 with a wait of 30 and a wave time of 300. The BMapGameOver test stops
                // WinGame from being called while that flag is set.
                if (iGtime >= (m_iWaveTime + m_iWaitTime) && !BMapGameOver)
                {
                    WinGame();
                }
                if (iGtime == m_iWaitTime)
                {
                    ShowBanner(5);
                }
            
        }

    }
}
