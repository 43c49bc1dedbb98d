/*
 * Sets up a two-camp lane level and scripts it by the clock. OnGameBegin builds an invincible base
 * plus guards for each camp, then registers wave settings and star goals. OnSecondEvent uses
 * iGtime for pop-ups at second 1, a banner at m_iWaitTime, and three U309 spawns at 10, 50 and 80
 * seconds past it, each sent toward the camp 0 base. OnUnitDead tallies camp 0 non-building
 * deaths, and WinGame turns the tally into stars before the base class finishes the win.
 */
using System;

namespace Logic
{
    public class MapLevel_3_13 : BeFbBaseMap
    {
        
        /// <summary>
        /// Fixed spawn point for all three scripted units.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        
        /// <summary>
        /// Refers only to the latest of the three spawned units; earlier references are
        /// overwritten.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Camp 0 non-building deaths across the whole level; read only by SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;    
       
     
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
          
            // This class passes 313, before creating any unit.
            InitEmenyDic(313);
            SetBasePos(3000, 6100, 8000, 5000);
            // The camp 0 base uses heading 0 and camp 0, and its two guards stand 500 ahead in x
            // at 300 either side of its z.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);      
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());              
            // The camp 1 base faces Math.PI. Its guards form three pairs at 500, 1000 and 1500
            // lower x, each 400 either side of its z.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX,m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());       
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            // The inherited wave fields are passed as they are; this class never assigns them.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars 1 and 2 register limits 30 and 15, the same cut-offs SetStart uses.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);    
           
            Log.Debug("Level_1_2");
        }

        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Counting happens before the base handler, so the tally is current whatever it does.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        /// <summary>
        /// SetStart must run before base.WinGame so the stars are decided first.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Star 0 always. With 15 or fewer losses stars 1 and 2 as well, with 16 to 30 only star 1,
        /// and past 30 nothing more.
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0);   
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
            // Checks below read iGtime after the base's per-second step.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            
            // If m_iWaitTime were 30, spawns come at 40, 80 and 110; each test needs that exact
            // second.
            if (iGtime == m_iWaitTime + 10)
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }       
         
            if (iGtime == m_iWaitTime+50)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // The third and last scripted spawn, 30 seconds after the second.
            if (iGtime == m_iWaitTime + 80)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The banner appears at m_iWaitTime, ten seconds before the first spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }
    }
}
