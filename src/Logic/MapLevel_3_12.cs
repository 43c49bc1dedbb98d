/*
 * Sets up a two-camp lane level and drives it on a per-second schedule. OnGameBegin places an
 * invincible base with guard units for camp 0 and camp 1 and registers wave and star settings.
 * OnSecondEvent keys off iGtime: pop-ups at second 1, a banner at m_iWaitTime, then U309 spawns 20
 * and 60 seconds after that, marching on the camp 0 base. OnUnitDead counts camp 0 non-building
 * deaths, and WinGame maps that count to stars before the base win handling.
 */
using System;

namespace Logic
{
    public class MapLevel_3_12 : BeFbBaseMap
    {
        
        /// <summary>
        /// Spawn point for the scripted units; it is fixed and separate from the base coordinates.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        
        /// <summary>
        /// Only the newest scripted unit is held here, since each spawn reassigns it.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Camp 0 losses other than buildings; this class never resets it after OnGameBegin.
        /// </summary>
        int iOwnDeadUnitCount = 0;    
       
     
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
          
            // This class passes 312; the call precedes all unit creation.
            InitEmenyDic(312);
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);      
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());              
            // The camp 1 base uses heading Math.PI and camp 1. Its guards are offset to lower x in
            // steps of 500, with pairs 400 apart either side of its z.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX,m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());       
            // Each soldier point lies 300 inward from its base along x.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            // Hands the inherited wave fields on unchanged; this class does not set them.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars 1 and 2 carry limits 30 and 15, the same values SetStart checks the loss count
            // against.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);    
           
            Log.Debug("Level_1_2");
        }

        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Counted ahead of the base handler, so the count is already updated for anything that
            // follows.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

        }

        /// <summary>
        /// Awarding stars before base.WinGame keeps them in place when the base win logic runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Star 0 is always set. For example, 10 losses add stars 1 and 2, 25 losses add only star
        /// 1, and 40 losses add neither.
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
            // Base per-second work comes first; every check below compares against iGtime
            // afterwards.
            base.OnSecondEvent();

            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            
            // If m_iWaitTime were 40, spawns land at seconds 60 and 100. These are exact matches,
            // so each fires at most once if iGtime moves by one per call.
            if (iGtime == m_iWaitTime + 20)
            {

                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }       
         
            if (iGtime == m_iWaitTime+60)
            {
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U309", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }

            // The banner comes at m_iWaitTime itself, 20 seconds before the first spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }

        }
    }
}
