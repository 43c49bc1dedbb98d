/*
 * Builds and scripts a level with two mirrored camps. OnGameBegin places an invincible base for
 * camp 0 on the left and one for camp 1 on the right, and lines each up with defenders whose IDs
 * fill m_LeftBaseID and m_RightBaseID. OnUnitDead tallies camp 0 non-building losses. When the
 * center unit Num1 or Num2 dies, OnUnitDead sends a U010 from that side toward the opposing base
 * and pulls that side's spawn point back to its base. WinGame sets stars from the loss tally via
 * SetStart, while OnSecondEvent shows pop-ups and a banner at set values of iGtime.
 */
namespace Logic
{
    public class MapLevel_6_6 : BeFbBaseMap
    {
        /// <summary>
        /// ID of the camp 0 unit on the left center line at base X + 2300; its death drives the
        /// left branch of OnUnitDead.
        /// </summary>
        long Num1 = 0;
        /// <summary>
        /// ID of the camp 1 unit on the right center line at base X - 2300.
        /// </summary>
        long Num2 = 0;
        /// <summary>
        /// Keeps only the latest U010 created in OnUnitDead.
        /// </summary>
        BeUnit Monster = null;
        /// <summary>
        /// Camp 0 non-building deaths, the input to SetStart.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(606);
            SetBasePos(1000, 4800, 9500, 4800);
            // Each spawn point starts 2500 from its base toward the middle, with the offset added
            // on the left and subtracted on the right.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            // Invincible camp 0 base at angle 0, followed by defender pairs at Z ±400 and X
            // offsets 500, 1400, 2300 and 3200; Num1 sits alone at 2300 on the center line.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0.0, 0, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            // Camp 1 copy of the layout, facing PI with subtracted offsets; Num2 goes into
            // m_RightBaseID after the paired units.
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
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

            // Soldier positions here use 2600 from each base, separate from the born fields set
            // above.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // On a win, SetStart resets the same three indices with -1 as the second argument.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // The tally updates before base.OnUnitDead, for any camp 0 unit that is not a
            // building.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // When Num1 dies, a camp 0 U010 appears at left base X + 2200 bound for the right
            // base, and the left spawn point moves in from base + 2500 to base + 300. Both spawn
            // points are sent again, so the right one is unchanged.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
            // Mirror for camp 1: the U010 marches on the left base and the right spawn point
            // becomes right base X - 300.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
        }
        protected override void WinGame()
        {
            // Stars are assigned before base.WinGame.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            // Star 0 is set on every win. For example, 12 losses also set stars 1 and 2, 25 set
            // star 1 only, and 40 add nothing more.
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
            // The base handler runs before this level's iGtime checks.
            base.OnSecondEvent();
            //检查关卡时间事件
            if (iGtime == 1)
            {
                // Overhead pop-ups on both bases last 60000; they fire only on a tick where iGtime
                // is exactly 1.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The banner fires when iGtime equals the m_iWaitTime value that was also passed to
            // SetBarrierInfo.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
