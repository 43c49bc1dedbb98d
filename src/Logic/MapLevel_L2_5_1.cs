/*
 * Scripts a smaller lane level. OnGameBegin places a camp-0 base with two units on the left, and a
 * camp-1 base on the right with six units in Z pairs plus one centre unit whose ID is kept in
 * iArmBase. When that unit dies, OnUnitDead calls AddGameAssist(6) and spawns a UY04 unit at its
 * spot that marches on the left base. Camp-0 deaths that are not buildings are counted and turned
 * into star settings by SetStart when WinGame runs. OnSecondEvent shows base popups on the first
 * tick and a banner at m_iWaitTime.
 */
namespace Logic
{
    public class MapLevel_L2_5_1 : BeFbBaseMap
    {   
        /// <summary>
        /// ID of the right unit at base X−1500. OnUnitDead compares each dead unit's ID against it.
        /// </summary>
        private long iArmBase = 0;
        /// <summary>
        /// Deaths of camp-0 non-building units, the input to SetStart's star thresholds.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;

            m_iLevel = 1;

            InitEmenyDic(1501);
                               
            SetBasePos(1500, 5000, 7500, 5000);
          

            //左方
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);            
           
            // Only two left units, at X+500 with Z +300 and −300.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());
        
            
            //右方
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            
            // This unit is stored first in m_RightBaseID. The six others stand in Z pairs at X
            // offsets 500, 2000 and 3000 from the right base.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            
            // Spawn points are set once here, 300 from each base, and are not moved again in this
            // level.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Stars 1 and 2 carry 30 and 15, matching the death limits tested in SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }   
        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 units that are not buildings add to the count that SetStart reads.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }      

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            // Both checks test the same ID, so one death runs both blocks in order: the assist
            // call first, then the spawn.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);           

            }

            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The new unit appears where the iArmBase unit stood and is ordered to the left
                // base. kMan keeps only the latest one.
                kMan = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is always set. With 15 or fewer deaths stars 1 and 2 are set too, with 16 to 30
        /// only star 1, so 31 deaths leaves star 0 alone.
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
            base.OnSecondEvent();

            // These fire once, on the tick when iGtime equals 1, showing popups over both bases
            // with a 60000 duration argument.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }

            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }

        /// <summary>
        /// Field for the UY04 spawn, declared after the methods and set only in OnUnitDead.
        /// </summary>
        private BeUnit kMan = null;
    }
}
