/*
 * Sets up a level with the same base, tower and star layout as the other maps, plus one enlarged
 * unit, kMan, that is frozen beside the left base until m_iWaitTime. At that point it is released
 * and sent to the right base with two timed pop-ups. OnUnitDead counts the deaths of non-building
 * units with ICamp 0, and WinGame passes that count through SetStart to pick the active stars.
 * OnSecondEvent calls base.OnSecondEvent before it compares iGtime.
 */
using System;

namespace Logic
{
    public class MapLevel_2_7 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(207);
            BeMain.KIClientMain.SetMapDragArea(63, 26);
            // The units below are positioned as offsets from the base position fields, so this
            // runs before any unit is created.
            SetBasePos(1500, 4800, 7500, 4800);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ + 400, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1500, m_iLeftBasePosZ - 400, 0, 0, m_iLevel).ActGetUnitID());
            // kMan stands 500 ahead of the left base, level with the front towers and midway
            // between them in Z. ActSetUnitCanNotMove holds it there until OnSecondEvent releases
            // it.
            kMan = BeMain.KLogicMain.ActCreateUnit("U204", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, 0, m_iLevel);
            kMan.ActSetUnitCanNotMove(true);

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Here the front pair of right towers uses U007, while the back pair stays U005.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The limits 30 and 15 here match the death thresholds that SetStart applies on a win.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only non-building deaths with ICamp 0 are counted; buildings never affect the stars.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            // The increment comes before the base call, so the death is already counted by
            // anything the base call triggers.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        protected override void WinGame()
        {
            // The stars are set before base.WinGame runs.
            SetStart();
            base.WinGame();
        }

        private void SetStart()
        {
            // Star 0 is always set. With 10 deaths stars 1 and 2 are also set, with 25 only star
            // 1, and above 30 neither.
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
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
                // kMan is scaled to 2 on the first tick rather than at creation in OnGameBegin,
                // where it only gets the movement lock.
                BeMain.KIClientUnitMgr.SetUnitScaleByID(kMan.ActGetUnitID(), 2);
            }
            if (iGtime == m_iWaitTime)
            {
                // The movement lock is lifted before the destination is set, in the same tick.
                kMan.ActSetUnitCanNotMove(false);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.08f, 4000);
                kMan.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
            }
            // This second pop-up follows the release by 5 ticks. Both of kMan's pop-ups use 0.08f
            // and 4000, smaller and shorter than the 0.15f and 60000 used for the bases.
            if (iGtime == m_iWaitTime + 5)
            {
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "为了胜利！", "OverHead Ref", 0.08f, 4000);
            }
            // This has the same condition as the release block, so the banner shows in the same
            // tick, after kMan has been sent off.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        private BeUnit kMan = null;
        /// <summary>
        /// This is set only by the field initializer, not by OnGameBegin.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
    }

}
