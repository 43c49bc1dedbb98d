/*
 * Builds a level with two invincible bases and ten ring units in front of the right base, plus two
 * frozen special units released at different times; InitEmenyDic is given 1413. OnGameBegin
 * creates the layout and registers three star entries. OnUnitDead tallies camp-0 non-building
 * deaths. WinGame runs SetStart with that tally to re-send the earned star entries before the base
 * win logic. OnSecondEvent shows labels at tick 1 and a banner at m_iWaitTime. It frees kMan_1 at
 * m_iWaitTime + 40 and kMan_2 at m_iWaitTime + 80, sending each toward the left base.
 */
using System;
#region 武侠地图

namespace Logic
{
    public class MapLevel_L2_4_13 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1413);
            // Units are placed at offsets from the base position fields, so the escorts, ring and
            // special units all shift with the bases.
            SetBasePos(1700, 3700, 7500, 3800);
            // The left side gets facing 0 and fifth argument 0. The right side gets Math.PI and 1.
            // The loss count only counts camp 0.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // Two escorts stand at +500 X and ±300 Z from the left base. Only their IDs are
            // stored.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // The ring mirrors in Z and widens away from the right base: ±400 at 500 back, ±600 at
            // 1000, ±800 at 1500, and ±1000 and ±300 at 2000. That puts ten IDs in m_RightBaseID.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // Both special units are the same type, placed 1300 in front of the right base at Z
            // +300 and -300. Each is frozen until its own release tick in OnSecondEvent. Both
            // fields are null until this point, and OnSecondEvent dereferences them.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1300, m_iRightBaseZ+300, Math.PI, 1, m_iLevel, -1, 1);
            kMan_1.ActSetUnitCanNotMove(true);
            kMan_2 = BeMain.KLogicMain.ActCreateUnit("U412", m_iRightBaseX - 1300, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1);
            kMan_2.ActSetUnitCanNotMove(true);
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // The values 30 and 15 given to stars 1 and 2 equal the loss limits checked in
            // SetStart.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
           
        }
        /// <summary>
        /// Released 40 ticks earlier than kMan_2.
        /// </summary>
        BeUnit kMan_1 = null;
        BeUnit kMan_2 = null;
        /// <summary>
        /// Read only in SetStart when the game is won.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Building deaths never count, whatever their camp.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit,kKillerUnit, iSkillTypeID);
        }
        protected override void WinGame()
        {
            // SetStart must run before base.WinGame so the star updates go out first.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
             BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                // With 12 losses, all three stars are re-sent. With 18 losses, stars 0 and 1 are
                // re-sent. With 35 losses, only star 0 is re-sent.
                if (iOwnDeadUnitCount <=15)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                    BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
                    return;
                }
                if (iOwnDeadUnitCount > 15&& iOwnDeadUnitCount <= 30)
                {
                    BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                    return;
                }

        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // The checks use ==, so each fires on exactly one tick.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // Staggered release: if m_iWaitTime is 20, the banner shows at tick 20, kMan_1 moves
            // at tick 60 and kMan_2 at tick 100.
            if (iGtime == m_iWaitTime + 40)
            {
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // Same steps as the kMan_1 release above, for the second unit.
            if (iGtime == m_iWaitTime + 80)
            {
                kMan_2.ActSetUnitCanNotMove(false);
                kMan_2.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
#endregion
