/*
 * Sets up a stage in which a frozen U507 champion waits near the enemy base while the player's
 * deaths are tallied. OnGameBegin creates both invincible bases, the player's two U003 units, the
 * enemy's U004 and six U005 units, and the champion. It also publishes the star limits. OnUnitDead
 * updates the loss count that SetStart reads once WinGame runs. When the U004 falls, it shows an
 * assist prompt and sends a UY04 toward the player's base. OnSecondEvent adds the base labels at
 * second 1, shows the banner at m_iWaitTime and releases the champion at m_iWaitTime + 19. All of
 * these rely on fields that OnGameBegin sets, so it has to run first.
 */
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// Same layout, with enemy table 1507 and champion U507.
    /// </summary>
    public class MapLevel_L2_5_7 : BeFbBaseMap
    {
        /// <summary>
        /// Holds the UY04 created in OnUnitDead. It stays null until the U004 dies.
        /// </summary>
        BeUnit kMan = null;
        BeUnit kMan_1 = null;
        /// <summary>
        /// Unit ID of the U004 soldier, compared on each unit death.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// 游戏开始时调用
        /// </summary>
        public override void OnGameBegin()
        {
            // OnSecondEvent matches exact values of iGtime, so it is reset to zero before the
            // stage starts.
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1507);
            // The base position fields read by every ActCreateUnit call below come after this
            // call, which receives both bases' coordinates.
            SetBasePos(1500, 5000, 7500, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The player base gets two U003 units, 500 ahead of it and 300 to each side.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            // Enemy units are created facing System.Math.PI with 1 as the fifth argument.
            // OnUnitDead only counts deaths whose ICamp is 0.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The U004 sits 1500 in front of the enemy base, where UY04 appears after it dies.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 500 * 3, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            // Six U005 units in pairs at 500, 2000 and 3000 in front of the enemy base, 300 off
            // the centre line each way.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, System.Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // The champion waits frozen until OnSecondEvent releases it toward the player's base.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U507", m_iRightBaseX - 400, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);

            // Soldiers gather 300 in front of each base.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // Star 0 is published with a limit of -1, that is, no death cap.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Limits of 30 and 15 deaths, also used in SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        /// <summary>
        /// Counts the player's non-building unit deaths, read once at victory.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Both conditions must hold. A player-side tower or any enemy death leaves the counter
            // unchanged.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                ++iOwnDeadUnitCount;
            }
            // Here the base handler runs before the U004 checks, so the assist prompt and the UY04
            // spawn follow the default death handling.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            // The UY04 replacement is sent toward the player's base.
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The UY04 spawns at m_iRightBaseX - 1500, the U004's own X, so it appears where
                // the soldier fell.
                kMan = BeMain.KLogicMain.ActCreateUnit("UY04", m_iRightBaseX - 1500, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }

        protected override void WinGame()
        {
            // Stars are decided before base.WinGame runs, from the count at the moment of victory.
            SetStart();
            base.WinGame();
        }
        /// <summary>
        /// Example: 15 deaths gives all three stars. 30 deaths gives stars 0 and 1. 31 deaths gives
        /// star 0 only.
        /// </summary>
        private void SetStart()
        {
            // At victory the second argument is -1, where OnGameBegin passed 0.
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
            // The two base labels appear once, on the tick when iGtime equals 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // 19 seconds after the banner, the champion is unfrozen and sent toward the player's
            // base.
            if (iGtime == m_iWaitTime + 19)
            {
                // Unfreezing comes before ActSetFinalPos, which sends the champion to the player
                // base's coordinates.
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
