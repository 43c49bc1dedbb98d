/*
 * Sets up a level where both bases are invincible. The left base has two escorts, the right base
 * has ten ring units plus one frozen special unit, and InitEmenyDic receives 1411. OnGameBegin
 * builds the layout and registers three star entries. OnUnitDead keeps a tally of camp-0
 * non-building deaths. WinGame runs SetStart with that tally before the base win logic, so only
 * the earned star entries are re-sent. OnSecondEvent fires labels at tick 1, a banner at
 * m_iWaitTime, and the special unit's advance at m_iWaitTime + 80.
 */
using System;
#region 武侠地图

namespace Logic
{
    public class MapLevel_L2_4_11 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(1411);
            // All later positions are offsets from the four base fields, so the escorts and ring
            // follow any change to the base coordinates.
            SetBasePos(1700, 3700, 7500, 3800);
            // Facing 0 with fifth argument 0 is used for the left side, and Math.PI with 1 for the
            // right. The camp-0 check in OnUnitDead matches the left side's 0.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            // The two escorts sit at +500 in X and ±300 in Z from the left base. They are tracked
            // only by ID.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // The rings widen away from the right base: ±400 at -500, ±600 at -1000, ±800 at
            // -1500, and ±1000 plus ±300 at -2000. All ten IDs are stored in m_RightBaseID.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ + 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1000, m_iRightBaseZ - 600, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ + 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U008", m_iRightBaseX - 1500, m_iRightBaseZ - 800, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 1000, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());

            // The special unit starts 700 in front of the right base and cannot move until
            // OnSecondEvent frees it. That method uses kMan, so OnGameBegin has to run first.
            kMan = BeMain.KLogicMain.ActCreateUnit("U411", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            kMan.ActSetUnitCanNotMove(true);
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            // Star 1's 30 and star 2's 15 equal the death limits checked in SetStart. Star 0 is
            // registered with -1.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);

            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
           
        }
        BeUnit kMan = null;
        /// <summary>
        /// Deaths counted in OnUnitDead, read only when the game is won.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings never raise the count, even in camp 0.
            if (kDeadUnit.KAttr.ICamp==0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit,iSkillTypeID);
        }
        protected override void WinGame()
        {
            // Running SetStart first means the star updates reach KLogicMain before the base win
            // handling.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
                // With 15 or fewer losses, all three stars are re-sent. With 16 to 30, stars 0 and
                // 1 are re-sent. Above 30, only star 0 is re-sent.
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
            // Equality tests mean each event happens on exactly one tick. A value of iGtime that
            // is never reached means the event never fires.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // For example, if m_iWaitTime is 30, the banner appears at tick 30 and kMan starts
            // toward the left base at tick 110.
            if (iGtime == m_iWaitTime + 80)
            {
                kMan.ActSetUnitCanNotMove(false);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
#endregion
