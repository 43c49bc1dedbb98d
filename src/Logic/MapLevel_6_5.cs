/*
 * Sets up and runs a two-camp level that is mirrored left to right. OnGameBegin builds an
 * invincible base for camp 0 on the left and one for camp 1 on the right, each fronted by a grid
 * of units whose IDs go into m_LeftBaseID and m_RightBaseID, and adds a frozen camp 1 hero near
 * the right base. OnUnitDead counts camp 0 non-building losses and watches the two center units
 * Num1 and Num2. When one of them dies, its side gets a U010 unit marching on the enemy base and
 * its spawn point pulls back toward home; Num2's death also releases the hero. WinGame turns the
 * loss count into star results through SetStart, and OnSecondEvent shows timed pop-ups and a
 * banner.
 */
namespace Logic
{
    public class MapLevel_6_5 : BeFbBaseMap
    {
        /// <summary>
        /// Unit ID of the camp 0 center unit created at left base X + 2300; OnUnitDead matches dead
        /// units against it to trigger the left-side response.
        /// </summary>
        long Num1 = 0;
        /// <summary>
        /// Unit ID of the mirrored camp 1 center unit at right base X - 2300.
        /// </summary>
        long Num2 = 0;
        /// <summary>
        /// Camp 1 hero, created unable to move; only the death of the unit whose ID is Num2 frees
        /// it.
        /// </summary>
        BeUnit kHero = null;
        /// <summary>
        /// Holds the latest U010 unit spawned in OnUnitDead; a second spawn replaces the reference.
        /// </summary>
        BeUnit Monster = null;
        /// <summary>
        /// Number of camp 0 deaths that are not buildings; SetStart reads it to choose the stars.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(605);
            SetBasePos(1000, 4800, 9500, 4800);
            // Spawn points start 2500 from each base toward the middle, mirrored (the left adds,
            // the right subtracts), with Z on the base line; OnUnitDead later moves them to 300
            // from the base.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            // Left base: camp 0, facing angle 0, invincible and flagged as a base building. Its
            // defenders stand in pairs at Z ±400 and X offsets 500, 1400, 2300 and 3200, with Num1
            // alone on the center line at 2300.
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
            // The right side mirrors the left with camp 1, facing angle PI and subtracted X
            // offsets. Num2 is created here but added to m_RightBaseID last, after the eight
            // paired units.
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

            // Hero stands 700 in front of the right base and is frozen, so it holds position until
            // OnUnitDead frees it.
            kHero = BeMain.KLogicMain.ActCreateUnit("U605", m_iRightBaseX - 700, m_iRightBaseZ, System.Math.PI, 1, m_iLevel, 0);
            kHero.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // SetStart sets these three star indices again on a win, with the second argument -1
            // instead of 0 and the same third values 30 and 15.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Counting runs before base.OnUnitDead and covers every camp 0 unit that is not a
            // building, including units never listed in m_LeftBaseID.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Num1 dying spawns a camp 0 U010 at left base X + 2200 that heads for the right base.
            // It also moves the left spawn point from base + 2500 to base + 300, which is 2200
            // closer to home. SetSoliderPos gets both current spawn points, so the right side
            // keeps its present value.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
            // Mirror of the Num1 case for camp 1: the U010 heads for the left base and the right
            // spawn point moves to right base X - 300.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, System.Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
                // 关键时刻 英雄冲呀
                kHero.ActSetUnitCanNotMove(false);
                // Once it can move, the hero is sent to the left base, and a pop-up is shown over
                // it for 6000.
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }
        protected override void WinGame()
        {
            // Stars are settled before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        private void SetStart()
        {
            // Star 0 is set on every win; the rest depend on iOwnDeadUnitCount. For example, 10
            // losses set stars 1 and 2, 20 losses set only star 1, and 31 or more set neither.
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
            // The base handler runs first, then this level's checks on iGtime.
            base.OnSecondEvent();
            //检查关卡时间事件
            if (iGtime == 1)
            {
                // Both bases get an overhead pop-up lasting 60000. Because the tests are
                // equalities, each one fires only on a tick where iGtime has exactly that value.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // This is the same m_iWaitTime that OnGameBegin passes to
            // BarrierPubFunc.SetBarrierInfo.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
