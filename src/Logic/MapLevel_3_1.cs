/*
 * Sets up a smaller level with its own base positions, two left towers, one right tower and three
 * star goals. At m_iWaitTime it spawns one unit at a fixed point and sends it to the left base.
 * Deaths of non-building units with ICamp 0 are counted in OnUnitDead, and WinGame passes that
 * count through SetStart to choose the active stars. Unlike the other maps, it does not call
 * SetMapDragArea.
 */
using System;

namespace Logic
{
    public class MapLevel_3_1 : BeFbBaseMap
    {
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(301);
            // These positions differ from the other maps, and the units below are offsets from
            // them: if the fields take these values, the left towers land at (3500,6400) and
            // (3500,5800).
            SetBasePos(3000, 6100, 8000, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // The two left towers are 300 to either side of the base rather than 400.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // Only one right tower is placed, 500 toward the middle and level with the base.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            // The limits 30 and 15 match the death thresholds in SetStart.
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only non-building deaths with ICamp 0 count toward the star rating.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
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
            // Star 0 is always set. With 15 or fewer deaths stars 1 and 2 follow, with 16 to 30
            // only star 1, and with more than 30 neither.
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else
                if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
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
            }
            if (iGtime == m_iWaitTime)
            {
                // The spawn point is (m_iMiddleX, m_iMiddleZ), which is (1000,4000). It takes 1 as
                // the fifth argument, like the right-side units, but is sent to the left base.
                kMan_1 = BeMain.KLogicMain.ActCreateUnit("U301", m_iMiddleX, m_iMiddleZ, 0, 1, m_iLevel);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
        /// <summary>
        /// These fields are read only by the spawn in OnSecondEvent.
        /// </summary>
        private int m_iMiddleX = 1000;
        private int m_iMiddleZ = 4000;
        private BeUnit kMan_1 = null;
        private int iOwnDeadUnitCount = 0;

    }

}
