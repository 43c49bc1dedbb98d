/*
 * Sets up a two-sided lane level. On start it places a base building for each camp with a mirrored
 * row of defensive units, an immobile right-camp hero, soldier spawn points and wave settings. Two
 * specific defensive units are remembered by ID. When either of them dies, OnUnitDead spawns a
 * U010 unit for that camp, aimed at the opposing base, and pulls that camp's soldier spawn point
 * back toward its own base; the right-side death also frees the hero and sends it at the left
 * base. Left-camp non-building deaths are counted across the match and read by SetStart when
 * WinGame runs.
 */
namespace Logic
{
    public class MapLevel_L2_6_8 : BeFbBaseMap
    {
        /// <summary>
        /// Unit ID of the left camp's U002, placed 2300 to the right of the left base. OnUnitDead
        /// compares each dead unit against it. It stays 0 until OnGameBegin assigns it.
        /// </summary>
        private long Num1 = 0;
        /// <summary>
        /// Unit ID of the right camp's U004, placed 2300 left of the right base. OnUnitDead
        /// compares against it to trigger the right-side U010 spawn and the hero's release.
        /// </summary>
        private long Num2 = 0;


        /// <summary>
        /// Right-camp U615 unit, created locked in place. OnUnitDead unlocks and redirects it after
        /// the Num2 unit dies, so OnGameBegin has to run before that death can be handled.
        /// </summary>
        private BeUnit kHero = null;
        /// <summary>
        /// Holds the last U010 spawned by either tracked death; a second spawn overwrites the first
        /// reference.
        /// </summary>
        private BeUnit Monster = null;

        /// <summary>
        /// Number of left-camp units that died and were not buildings; SetStart turns it into
        /// ActSetStarActive calls.
        /// </summary>
        private int iOwnDeadUnitCount = 0;

        public override void OnGameBegin()
        {
            this.iGtime = 0;
            this.m_iLevel = 1;
            this.InitEmenyDic(1608);
            this.SetBasePos(1000, 4800, 9500, 4800);

            //左家底
            this.m_iLeftBornPosX = this.m_iLeftBasePosX + 2500;
            this.m_iLeftBornPosZ = this.m_iLeftBasePosZ;

            // The right born point mirrors the left one, 2500 in from its base. Both born points
            // are later passed together to SetSoliderPos in OnUnitDead.
            this.m_iRightBornPosX = this.m_iRightBaseX - 2500;
            this.m_iRightBornPosZ = this.m_iRightBaseZ;

            // The left base is flagged invincible and as the base building; the right base below
            // gets the same two flags.
            this.m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", this.m_iLeftBasePosX, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1);
            this.m_LeftBase.ActSetUnitInvincible(true);
            this.m_LeftBase.ActSetUnitBaseBuilding(true);

            //基地阵法
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", this.m_iLeftBasePosX + 500, this.m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());

            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 1400, this.m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 1400, this.m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
            
            // The U002's ID is kept in Num1 as well as added to the list, so its death can be
            // singled out.
            this.Num1 = BeMain.KLogicMain.ActCreateUnit("U002", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_LeftBaseID.Add(this.Num1);
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 2300, this.m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());

            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 3200, this.m_iLeftBasePosZ + 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", this.m_iLeftBasePosX + 3200, this.m_iLeftBasePosZ - 400, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1).ActGetUnitID());


            //右家底  
            this.m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", this.m_iRightBaseX, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1);
            this.m_RightBase.ActSetUnitBaseBuilding(true);
            this.m_RightBase.ActSetUnitInvincible(true);

            //基地阵法
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", this.m_iRightBaseX - 500, this.m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());

            // The right formation mirrors the left one with negative X offsets and facing
            // System.Math.PI. The U004 at -2300 is stored in Num2 and appended to m_RightBaseID
            // only at the end of the block.
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1400, this.m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 1400, this.m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());

            this.Num2 = BeMain.KLogicMain.ActCreateUnit("U004", this.m_iRightBaseX - 2300, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID();
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2300, this.m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 2300, this.m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());

            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3200, this.m_iRightBaseZ + 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", this.m_iRightBaseX - 3200, this.m_iRightBaseZ - 400, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1).ActGetUnitID());
            this.m_RightBaseID.Add(this.Num2);

            // The hero sits 700 inside the right base and is locked with ActSetUnitCanNotMove
            // until OnUnitDead releases it. Unlike the other units, its seventh argument is 0
            // rather than -1.
            kHero = BeMain.KLogicMain.ActCreateUnit("U615", this.m_iRightBaseX - 700, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, 0, 1);
            kHero.ActSetUnitCanNotMove(true);
            //士兵出生点设定
            BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBasePosX + 2600, this.m_iLeftBasePosZ, this.m_iRightBaseX - 2600, this.m_iRightBaseZ);
            //设定波数
            BarrierPubFunc.SetBarrierInfo(this.m_iWaveTime, this.m_iWaitTime, this.m_iMaxTurn, this.m_bFinalTurn, this.m_iSecondMoney);
            // Indexes 0, 1 and 2 get third arguments -1, 30 and 15. The 30 and 15 are the same
            // dead-unit limits that SetStart checks when the game is won.
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");        
        }

        /// <summary>
        /// Counts the left camp's non-building losses before delegating to base.OnUnitDead. It then
        /// checks whether the dead unit matches one of the two IDs stored in OnGameBegin.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            if (kDeadUnit.KAttr.ICamp == (int)BeCampType.BCT_LEFT&& kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
          
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
       
            // Left marker down: a left-camp U010 appears 2200 from the left base and is given the
            // right base as its destination, and left soldiers now spawn only 300 out from their
            // base. SetSoliderPos receives both camps' stored born fields, so the right camp keeps
            // whatever point those fields currently hold.
            if (kDeadUnit.ActGetUnitID() == this.Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", this.m_iLeftBasePosX + 2200, this.m_iLeftBasePosZ, 0, (int)BeCampType.BCT_LEFT, this.m_iLevel, -1, 1);
                Monster.ActSetFinalPos(this.m_iRightBaseX, this.m_iRightBaseZ);
                //修改出生点位
                this.m_iLeftBornPosX = this.m_iLeftBasePosX + 300;
                this.m_iLeftBornPosZ = this.m_iLeftBasePosZ;
                //士兵出生点设定
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBornPosX, this.m_iLeftBornPosZ, this.m_iRightBornPosX, this.m_iRightBornPosZ);
            }

            // Right marker down: the mirror spawn happens for the right camp and its born point is
            // pulled to 300 from its base. Then the hero is unlocked, sent toward the left base
            // and shown an overhead popup with a 6000 duration argument.
            if (kDeadUnit.ActGetUnitID() == this.Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", this.m_iRightBaseX - 2200, this.m_iRightBaseZ, System.Math.PI, (int)BeCampType.BCT_RIGHT, this.m_iLevel, -1, 1);
                Monster.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
               
                this.m_iRightBornPosX = this.m_iRightBaseX - 300;
                this.m_iRightBornPosZ = this.m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(this.m_iLeftBornPosX, this.m_iLeftBornPosZ, this.m_iRightBornPosX, this.m_iRightBornPosZ);

                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(this.m_iLeftBasePosX, this.m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f,6000);
            }

        }

        /// <summary>
        /// Stars are settled from iOwnDeadUnitCount before base.WinGame runs.
        /// </summary>
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// Index 0 is set unconditionally. With 15 or fewer own losses, indexes 1 and 2 are set;
        /// with 16 to 30, only index 1; above 30, nothing more. For example, 22 losses fails the
        /// first test and passes the second, so indexes 0 and 1 are set.
        /// </summary>
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);

            if (this.iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);            
            }
            else if (this.iOwnDeadUnitCount > 15 && this.iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        /// <summary>
        /// iGtime is read after base.OnSecondEvent. At value 1 both bases show a popup with a 60000
        /// duration argument, and when iGtime equals m_iWaitTime exactly, ShowBanner(5) is called.
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(this.m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(this.m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
           
            if (iGtime == this.m_iWaitTime)
            {
                this.ShowBanner(5);
            }
        }
    }
}
