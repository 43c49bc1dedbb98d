/*
 * Scripts a two-camp lane level. OnGameBegin places a camp-0 base with a row of units on the left,
 * a mirrored camp-1 row facing angle PI on the right, and a camp-1 unit that is locked in place.
 * OnUnitDead counts camp-0 deaths that are not buildings. When the unit whose ID is in Num1 or
 * Num2 dies, it spawns a U010 unit that marches on the far base and pulls that side's spawn point
 * back toward its own base; the Num2 case also releases the locked unit. WinGame turns the death
 * count into star settings through SetStart before the base win handling runs, and OnSecondEvent
 * shows timed popups and a banner.
 */
namespace Logic
{
    public class MapLevel_6_1 : BeFbBaseMap
    {
        /// <summary>
        /// ID of the left unit created at base X+2300 on the centre line. Its death triggers the
        /// left-side reaction in OnUnitDead.
        /// </summary>
        private long Num1 = 0;
        /// <summary>
        /// ID of the mirrored right unit at base X−2300. It is added to m_RightBaseID last, after
        /// the eight units around it, and its death triggers the right-side reaction and releases
        /// kHero.
        /// </summary>
        private long Num2 = 0;
        /// <summary>
        /// Camp-1 unit created at right base X−700 and locked in place. OnUnitDead unlocks it when
        /// the Num2 unit dies.
        /// </summary>
        private BeUnit kHero = null;
        /// <summary>
        /// Holds only the most recent U010 spawn; a second spawn replaces the reference.
        /// </summary>
        private BeUnit Monster = null;

        /// <summary>
        /// Deaths of camp-0 units that are not buildings, read by SetStart when the game is won.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            iGtime = 0;

            m_iLevel = 1;

            InitEmenyDic(601);
                               
            SetBasePos(1000, 4800, 9500, 4800);
          

            // Born points sit 2500 inward from each base on the same Z, so a left base X of 1000
            // gives 3500. OnUnitDead later pulls a side's point back to 300 from its base.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;

            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;

            //左方
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);   
                       
           // Left units come in Z pairs at +400 and −400, at X offsets 500, 1400, 2300 and 3200
           // from the base, with the Num1 unit in the middle at +2300. Each ID goes into
           // m_LeftBaseID.
           m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());

            //右方
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

          // The right side mirrors the left with the X offsets subtracted, camp 1 and facing angle
          // PI.
          m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, System.Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, System.Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            // Unlike the other units, this one is created with an extra trailing 0 argument. It is
            // locked so it stays put until the Num2 unit falls.
            kHero = BeMain.KLogicMain.ActCreateUnit("U601", m_iRightBaseX - 700, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, 0);
            kHero.ActSetUnitCanNotMove(true);
            // The first soldier positions use offsets of 2600, not the 2500 held in the born
            // fields above. The born fields reach SetSoliderPos only after a Num unit dies.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Star 1 carries 30 and star 2 carries 15, the same limits SetStart checks against
            // iOwnDeadUnitCount.
            BeMain.KLogicMain.ActSetStarActive(0, 0);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Camp 0 is the camp that every left-side unit here is created with. The count is
            // taken before the base handler is called.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }      

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            // Left-side reaction: spawn a U010 unit at left base X+2200, send it toward the right
            // base, and move the left born point back to base X+300.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {

                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;

                //设置刷兵点
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }

            // Right-side mirror of the Num1 reaction. It also frees kHero, orders it to the left
            // base and shows a popup over it with a 6000 duration argument.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                //设置刷兵点
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
                  
            }
        }      

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Star 0 is set in every case. With 15 or fewer deaths stars 1 and 2 are set, with 16 to
        /// 30 only star 1, and above 30 neither, so 20 deaths leaves stars 0 and 1.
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

            // Exact equality makes each block fire only on the tick when iGtime holds that value.
            // The popups over both bases carry a 60000 duration argument.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            // The banner appears on the tick when iGtime equals m_iWaitTime.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
