/*
 * Sets up a mirrored two-base lane level. Each side gets an invincible base, eight paired guard
 * buildings and one central building, and an enemy hero is pinned near the right base. OnUnitDead
 * tallies the player's non-building losses and reacts to the fall of either central building.
 * OnSecondEvent shows timed popups and a banner. WinGame turns the loss tally into star results
 * before the base win logic runs.
 */
using System;

namespace Logic
{
    public class MapLevel_L2_6_1 : BeFbBaseMap
    {
        /// <summary>
        /// Unit id of the left central U002 building. It stays 0 until OnGameBegin runs, and
        /// OnUnitDead matches each death against it.
        /// </summary>
        private long Num1 = 0;
        /// <summary>
        /// Unit id of the right central U004 building. Its death is the only thing that frees
        /// kHero.
        /// </summary>
        private long Num2 = 0;
        /// <summary>
        /// Enemy hero, created unable to move. OnUnitDead lifts that lock once the Num2 building
        /// dies.
        /// </summary>
        private BeUnit kHero = null;
        /// <summary>
        /// Holds only the most recent U010 unit, so a second central-building death overwrites the
        /// reference to the first.
        /// </summary>
        private BeUnit Monster = null;

        /// <summary>
        /// Counts deaths of camp 0 units that are not buildings. SetStart reads it to grade the
        /// stars.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            this.iGtime = 0;
            // m_iLevel is passed to every unit creation below, so it must be set before them.
            this.m_iLevel = 1;// 修改为正常难度，修改建筑关卡强度为1
            this.InitEmenyDic(1601);
            this.SetBasePos(1000, 4800, 9500, 4800);
            // Spawn points sit 2500 inward from each base along X, with Z unchanged. For example,
            // a left base at X 1000 spawns at 3500, and a right base at X 9500 spawns at 7000.
            this.m_iLeftBornPosX = this.m_iLeftBasePosX + 2500;
            this.m_iLeftBornPosZ = this.m_iLeftBasePosZ;
            this.m_iRightBornPosX = this.m_iRightBaseX - 2500;
            this.m_iRightBornPosZ = this.m_iRightBaseZ;

            // Left-side units use facing 0 and 0 as the fifth argument. The right side uses
            // Math.PI and 1, mirroring the layout across the lane.
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0, 0, this.m_iLevel);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);
            // Left guard buildings come in Z pairs at +400 and -400, at X offsets 500, 1400, 2300
            // and 3200 from the base. Each id is added to m_LeftBaseID.
            BeUnit u9 = BeMain.KLogicMain.ActCreateUnit("U009", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u9.ActGetUnitID());


            BeUnit u91 = BeMain.KLogicMain.ActCreateUnit("U009", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u91.ActGetUnitID());


            BeUnit u3 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 1400, this.m_iLeftBasePosZ + 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u3.ActGetUnitID());


            BeUnit u31 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 1400, this.m_iLeftBasePosZ - 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u31.ActGetUnitID());

            BeUnit u2 = BeMain.KLogicMain.ActCreateUnit("U002", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ, 0, 0, this.m_iLevel);
            // The central building at offset 2300 is remembered in Num1 and is also listed in
            // m_LeftBaseID in its layout order.
            Num1 = u2.ActGetUnitID();
            this.m_LeftBaseID.Add(Num1);
            BeUnit u32 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ + 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u32.ActGetUnitID());
            BeUnit u33 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ - 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u33.ActGetUnitID());
            BeUnit u34 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 3200, this.m_iLeftBasePosZ + 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u34.ActGetUnitID());
            BeUnit u35 = BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 3200, this.m_iLeftBasePosZ - 400, 0, 0, this.m_iLevel);
            this.m_LeftBaseID.Add(u35.ActGetUnitID());
            // The right base gets the base-building flag before invincibility, the reverse of the
            // left. Both bases end with both flags set.
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, Math.PI, 1, this.m_iLevel);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1400, this.m_iRightBaseZ + 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1400, this.m_iRightBaseZ - 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());

            // Num2 is captured here but added to m_RightBaseID only after the other eight
            // right-side units, so it ends last in that list.
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX - 2300, this.m_iRightBaseZ, Math.PI, 1, this.m_iLevel).ActGetUnitID();
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2300, this.m_iRightBaseZ + 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2300, this.m_iRightBaseZ - 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3200, this.m_iRightBaseZ + 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3200, this.m_iRightBaseZ - 400, Math.PI, 1, this.m_iLevel).ActGetUnitID());
            this.m_RightBaseID.Add(Num2);
            // Only this creation passes the two trailing arguments. The hero stands 700 in front
            // of the right base.
            kHero = BeMain.KLogicMain.ActCreateUnit("U601", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, this.m_iLevel, 0, 1);
            kHero.ActSetUnitCanNotMove(true); // 不要让英雄移动

            // These soldier positions use offsets of 2600 directly rather than the 2500 stored in
            // the born fields. The stored fields and the positions in use therefore differ by 100
            // until a central building dies.
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 2600, this.m_iLeftBasePosZ, this.m_iRightBaseX - 2600,
            this.m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            // The third values 30 and 15 match the loss limits that SetStart checks at the win.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);

            global::Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only camp 0 non-building deaths count, so lost towers and bases never affect the
            // star grade.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // On the left central building's death, a U010 appears 2200 from the left base and
            // heads for the right base, and left soldiers now spawn 300 from their base. The right
            // born fields are re-sent as they stand, so if Num2 already died the right 300 spawn
            // is kept.
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", this.m_iLeftBasePosX + 2200, this.m_iLeftBasePosZ, 0, 0, this.m_iLevel);
                Monster.ActSetFinalPos(this.m_iRightBaseX, this.m_iRightBaseZ);
                this.m_iLeftBornPosX = this.m_iLeftBasePosX + 300;
                this.m_iLeftBornPosZ = this.m_iLeftBasePosZ;
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBornPosX, this.m_iLeftBornPosZ, this.m_iRightBornPosX, this.m_iRightBornPosZ, true);
            }

            // This mirrors the left case. If this building dies first, the left born fields still
            // hold 2500, so this call shifts left soldiers from the 2600 set at start to 2500. The
            // hero is then unlocked, sent to the left base, and given a popup lasting 6000.
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", this.m_iRightBaseX - 2200, this.m_iRightBaseZ, Math.PI, 1, this.m_iLevel);
                Monster.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                this.m_iRightBornPosX = this.m_iRightBaseX - 300;
                this.m_iRightBornPosZ = this.m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBornPosX, this.m_iLeftBornPosZ, this.m_iRightBornPosX, this.m_iRightBornPosZ, true);
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }
        protected override void WinGame()
        {
            // Star states are set before base.WinGame handles the win.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            // Star 0 is always re-sent. With 15 or fewer losses stars 1 and 2 follow, with 16 to
            // 30 only star 1, and above 30 neither. For example, 20 losses re-sends stars 0 and 1.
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
            // The base handler runs first, so the checks below see iGtime as it stands after that
            // call.
            base.OnSecondEvent();
            // Equality tests make each block fire once, when the counter reaches that value. If
            // m_iWaitTime were 1, both blocks would fire in the same call.
            if (iGtime == 1)
            {
                // Both bases get popups lasting 60000: "守卫！" over the player's base and "摧毁！" over
                // the enemy's.
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }

            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5); //创建出船
            }
        }
    }
}
