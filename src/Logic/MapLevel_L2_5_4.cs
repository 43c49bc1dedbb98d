/*
 * Sets up one fixed map level and scripts its events. OnGameBegin places both bases, their
 * flanking buildings, a held-back unit and the star rules. OnUnitDead counts own-side losses and
 * reacts when the unit whose ID is in iArmBase falls. OnSecondEvent fires one-off pop-ups and
 * releases the held unit at set iGtime values, and WinGame calls SetStart to set the stars from
 * the loss count before handing off to the base class. OnGameBegin must run first, since the other
 * handlers read the units and IDs it stores.
 */
using UnityEngine;

namespace Logic
{
    public class MapLevel_L2_5_4 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the unit spawned when the iArmBase unit dies and stays null until then.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// Created in OnGameBegin and pinned in place; OnSecondEvent later frees it and sends it
        /// toward the left base.
        /// </summary>
        BeUnit kMan_1 = null;
        /// <summary>
        /// Unit ID of the U004 building, which is also added to m_RightBaseID. OnUnitDead compares
        /// each dead unit's ID against it.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// 游戏开始时调用
        /// </summary>
        public override void OnGameBegin()
        {
            // Resets the clock that OnSecondEvent's one-off checks compare against with ==.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1504);
            SetBasePos(1500, 5000, 7500, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            // 500 * 3 places this building 1500 left of the right base, the same X offset where
            // OnUnitDead later spawns UY04.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 500 * 3, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // Stays unable to move until OnSecondEvent frees it at m_iWaitTime + 19.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U504", m_iRightBaseX - 400, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The third arguments, 30 and 15 for stars 1 and 2, match the loss limits SetStart
            // checks when the game is won.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Counts dead units with ICamp 0 that are not buildings; only SetStart reads it.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                ++iOwnDeadUnitCount;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Both checks test the same ID, so a single death of the iArmBase unit triggers the
            // assist call and then the UY04 spawn.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The unit spawns where the dead building stood and heads for the left base.
                kMan = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }

        protected override void WinGame()
        {
            // Runs before base.WinGame, so the stars are already set when the base class handles
            // the win.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            // Star 0 is set on every win, while stars 1 and 2 depend on iOwnDeadUnitCount. With 0
            // to 15 losses both are set, with 16 to 30 only star 1, and above 30 neither, so 20
            // losses gives stars 0 and 1.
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
            // Each check uses ==, so each block runs only on the one tick where iGtime equals that
            // value.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // 19 ticks after the banner, kMan_1 is freed, ordered to the left base, and given its
            // own pop-up.
            if (iGtime == m_iWaitTime + 19)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);                
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
