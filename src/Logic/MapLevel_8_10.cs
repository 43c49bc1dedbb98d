/*
 * Sets up and runs one two-base stage. OnGameBegin loads enemy data keyed 810, places the left
 * base with ten units recorded in m_LeftBaseID, places the attackable right base, and sets the
 * starting star state. OnUnitDead counts left-side non-building losses in iOwnDeadUnitCount.
 * WinGame passes that count through SetStart to pick the stars before the base class completes the
 * win. OnSecondEvent adds popups over both bases at second 1 and shows a banner when the timer
 * reaches m_iWaitTime.
 */
using System;

namespace Logic
{
    public class MapLevel_8_10 : BeFbBaseMap
    {
        /// <summary>
        /// SetStart reads this count at victory. Only the field initializer zeroes it, because
        /// OnGameBegin leaves it alone.
        /// </summary>
        private int iOwnDeadUnitCount = 0;


        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            // Selects this stage's enemy table with key 810.
            InitEmenyDic(810);


            // The arguments evaluate to 1700, 3700, 7500 and 3800, since the cast truncates
            // 3800.0. Every later placement reads the base position fields, so this call goes
            // first.
            SetBasePos(1700, 37 * 100, 7500, (int)(38.0 * 100));
            // The left base is made invincible; the right base below is explicitly not.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Ten IDs are stored: two U007 at X+500, Z±300, then U003 pairs mirrored about the
            // base Z at X+1000 (±500), X+1500 (±700) and X+2000 (±1000 and ±300).
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());


            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ + 500, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1000, m_iLeftBasePosZ - 500, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 700, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 700, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 1000, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 1000, 0, 0, m_iLevel).ActGetUnitID());

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2000, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());



            // The right base gets rotation Math.PI and 1 in the slot where the left-side units
            // pass 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(false);


            // Both points sit at their base's Z, one 300 beyond the left base on X and one 300
            // before the right base on X.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            
            // Passes the inherited wave, wait, turn and money fields with whatever values they
            // hold now.
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);


            // Each star starts with second argument 0. The third arguments 30 and 15 equal the
            // death limits that SetStart tests.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(Logic.BeUnit kDeadUnit, Logic.BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp-0 deaths of units that are not buildings count toward the star limits. The
            // base handler runs for every death regardless.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                ++iOwnDeadUnitCount;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        
        protected override void WinGame() 
        {
            // SetStart runs before base.WinGame, so the star state is final when the base win
            // handling starts.
            SetStart();

            base.WinGame();
        }

        /// <summary>
        /// 通关星星显示问题
        /// </summary>
        private void SetStart() 
        {
            // Star 0 switches on every victory. At 15 or fewer deaths stars 1 and 2 also switch,
            // at 16 to 30 only star 1 does, and above 30 neither does. For example, 31 deaths
            // fails both tests, leaving star 0 alone switched.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            if (!(iOwnDeadUnitCount > 15))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if(iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        public override void OnSecondEvent()
        {
            // The base per-second handling runs before these checks, so they see iGtime as the
            // base leaves it.
            base.OnSecondEvent();

            // At second 1 both bases get a popup with scale 0.15 and duration 60 * 1000 = 60000.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60 * 1000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60 * 1000);
            }

            // If m_iWaitTime is 1, this banner coincides with the popups above.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
