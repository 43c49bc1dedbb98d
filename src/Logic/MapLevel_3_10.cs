/*
 * Sets up a two-camp lane level and scripts it by the clock. OnGameBegin places an invincible base
 * building and its guard units for camp 0 and camp 1, then registers the wave settings and the
 * star goals. OnSecondEvent uses iGtime to show pop-ups, a banner and two timed U309 spawns that
 * march on the camp 0 base. OnUnitDead counts camp 0 non-building losses into iOwnDeadUnitCount,
 * and WinGame turns that count into the stars awarded before handing over to the base class.
 */
using System;

namespace Logic
{
    public class MapLevel_3_10 : BeFbBaseMap
    {
        
        /// <summary>
        /// Spawn point for the scripted U309 units; it is fixed and does not depend on the base
        /// positions.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        
        /// <summary>
        /// Holds only the most recently spawned scripted unit, because each spawn overwrites it.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Camp 0 non-building deaths; SetStart reads it at the win, and this class never resets
        /// it.
        /// </summary>
        int iOwnDeadUnitCount = 0;    
       
     
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
          
            // The argument differs per level class (310 here) and is passed before any unit is
            // created.
            InitEmenyDic(310);
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);      
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());              
            // The camp 1 base faces Math.PI. Its six guards stand in three columns at 500, 1000
            // and 1500 lower x than the base, each pair 400 above and below its z.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX,m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());       
            // Soldier points sit 300 inside each base along x, on the same side as that base's
            // guards.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            // Passes the inherited wave fields through unchanged; this class never assigns them,
            // so their values come from the base class.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars 1 and 2 start with limits 30 and 15, the same numbers SetStart tests
            // iOwnDeadUnitCount against.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);    
           
            Log.Debug("Level_1_2");
        }

        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The loss is counted before the base handler runs, so the tally is already current
            // whatever the base does next.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        /// <summary>
        /// Stars are settled first, so they are in place before the base win handling runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Star 0 is always set. With 12 losses stars 1 and 2 are also set, with 20 losses only
        /// star 1, and with 31 or more no further star.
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
            // The base call comes first, so every check below sees iGtime after the base class's
            // per-second work.
            base.OnSecondEvent();

            // The equality tests fire only on their exact second; here both bases get a pop-up
            // once, at second 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            
            // If m_iWaitTime were 30, U309 units would appear at seconds 30 and 56, each sent from
            // the middle point to the camp 0 base.
            if (iGtime == m_iWaitTime)  
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }       
         
            if (iGtime == m_iWaitTime+26)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // This falls on the same second as the first spawn, so the banner follows the unit's
            // creation.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }
    }
}
