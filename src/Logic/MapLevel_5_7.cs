/*
 * Builds a two-sided lane level and then steers it through engine callbacks. OnGameBegin places a
 * left base with two U003 escorts and a right base with a U004, six U005 guards and a frozen U507
 * leader, then sets three star goals. OnUnitDead counts camp-0 non-building losses and answers the
 * U004's death with an assist and a U010 push. OnSecondEvent times pop-ups, the banner and the
 * leader's release off iGtime. WinGame applies the star results via SetStart before the base win
 * handling.
 */
using System;

namespace Logic
{
    public class MapLevel_5_7 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;

            // 507 is the only level-specific value here besides the U507 leader type; the rest of
            // the layout is the shared one.
            InitEmenyDic(507);

            // All positions below are offsets from the base coordinate fields, so this call must
            // precede every ActCreateUnit.
            SetBasePos(1500, 5000, 7500, 5000);

            // Left-side units pass 0 as facing and fifth argument, while right-side ones pass
            // Math.PI and 1; OnUnitDead counts deaths only for ICamp 0.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // The U004's ID is stored separately because OnUnitDead compares every dead unit
            // against it. With the right base at X 7500, it stands at 6000 and the U005 pairs at
            // 7000, 5500 and 4500, 300 either side in Z.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            // The leader is frozen 400 in front of the right base until OnSecondEvent releases it
            // at iGtime == m_iWaitTime + 19.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U507", m_iRightBaseX - 400, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The limits 30 and 15 passed here for stars 1 and 2 are the death-count thresholds
            // SetStart checks at the win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        BeUnit kMan = null;
        BeUnit kMan_1 = null;
        long iArmBase = 0;
        /// <summary>
        /// Running total of this side's non-building deaths, read only by SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit,int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }

            // The base handler runs first. Both following checks test the U004's ID, so its death
            // triggers assist 6 and a U010 that spawns where the U004 stood and marches to the
            // left base.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI , 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }

        /// <summary>
        /// SetStart must run before base.WinGame so the star results are set when the win is
        /// handled.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Star 0 is always granted. Fifteen or fewer deaths add stars 1 and 2, 16 to 30 add
            // only star 1, and above 30 add neither.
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
        /// <summary>
        /// 每秒事件
        /// </summary>
        public override void OnSecondEvent()
        {
            // Checks below use exact equality on iGtime after the base tick, so each block fires
            // only on the tick where iGtime matches.
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                 BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                 BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {

                ShowBanner(5);
            }
            // The leader is freed 19 ticks after the banner and sent at the left base, with a
            // 6000-long pop-up against the 60000 used for the base pop-ups.
            if (iGtime == (m_iWaitTime + 19))
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
            
        }
    }
}
