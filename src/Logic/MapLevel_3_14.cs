/*
 * Sets up a two-camp lane level and drives it by the second. OnGameBegin places an invincible base
 * with guards for camp 0 and camp 1 and registers wave and star settings. OnSecondEvent reads
 * iGtime to show pop-ups at second 1 and a banner at m_iWaitTime. It then spawns two pairs, a U309
 * and a U301 one second apart, at 10/11 and 60/61 seconds past m_iWaitTime, all sent to the camp 0
 * base. OnUnitDead tallies camp 0 non-building losses, which WinGame turns into stars before the
 * base win handling.
 */
using System;

namespace Logic
{
    public class MapLevel_3_14 : BeFbBaseMap
    {
        
        /// <summary>
        /// Shared spawn point for both unit types in the scripted pairs.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        
        /// <summary>
        /// Holds only the latest spawned unit; the U301 spawn replaces the U309 reference one
        /// second later.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Deaths of camp 0 units that are not buildings; SetStart reads it when the level is won.
        /// </summary>
        int iOwnDeadUnitCount = 0;    
       
     
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
          
            // This class passes 314 before any unit exists.
            InitEmenyDic(314);
            SetBasePos(3000, 6100, 8000, 5000);
            // Camp 0 base at heading 0; its two guards stand 500 ahead in x, 300 either side of
            // its z.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);      
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());
            // The camp 1 base faces Math.PI. Six guards stand in pairs at 500, 1000 and 1500 lower
            // x, each 400 either side of its z.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());       
            // Soldier points are 300 in from each base along x.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            // Forwards the inherited wave fields unchanged; this class never writes them.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars 1 and 2 carry limits 30 and 15, matching the thresholds in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);    
           
            Log.Debug("Level_1_2");
        }

        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The loss is tallied before the base handler runs, so the count is current for
            // whatever follows.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        /// <summary>
        /// Stars are fixed before base.WinGame runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Star 0 is always set. For example, 8 losses add stars 1 and 2, 22 add only star 1, and
        /// 35 add neither.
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
            // Every check below compares iGtime after the base per-second step.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            
            // If m_iWaitTime were 30, U309 spawns at 40 and U301 at 41. Each test fires only on
            // its exact second.
            if (iGtime == m_iWaitTime + 10)
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime + 11)
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The second pair repeats the first 50 seconds later: U309 at m_iWaitTime + 60, then
            // U301 one second after.
            if (iGtime == m_iWaitTime + 60)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            if (iGtime == m_iWaitTime + 61)
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The banner appears at m_iWaitTime, ten seconds before the first pair.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }
    }
}
