/*
 * Sets up and scripts a two-base lane level whose right side has four towers: U004 at 1500 in
 * front of the base, two U005 towers side by side at 500, and one U005 at 2000. OnGameBegin builds
 * this layout, the player side, the reinforcement points and the star slots. OnSecondEvent then
 * sends a UL46 unit at m_iWaitTime and a UM07 unit five seconds later, both marching to the left
 * base. Camp-0 losses counted in OnUnitDead decide, through SetStart at WinGame, how many of the
 * three stars are kept.
 */
using System;
using Logic;

namespace Logic
{
    public class MapLevel_1_8 : BeFbBaseMap
    {
        /// <summary>
        /// Only the latest scripted spawn is kept here; the UM07 unit replaces the UL46 one.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// Starts at 0 and is set once OnGameBegin creates the U004 tower.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// Camp-0 non-building losses; this is the only input to the star result.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;

            
            m_iLevel = 1;

            InitEmenyDic(108);

            //设置镜头区域；
            BeMain.KIClientMain.SetMapDragArea(57, 26);

            //设置两家基地的坐标；
            SetBasePos(1500, 5000, 6500, 5000);

            
            //创建两边基地
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel, -1, 1);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);

            //创建玩家拥有的基地防御塔
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel, -1, 1).ActGetUnitID());


            //创建玩家目标的基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);

            //创建目标基地防御塔
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            // The two U005 towers at x - 500 sit 300 above and below the base line, so the right
            // base has four towers instead of three.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ+300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ-300, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            //设置增援的位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级信息
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The thresholds 30 and 15 mirror the loss limits applied in SetStart.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);


            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // A camp-0 tower that falls is not counted, because buildings are filtered out.
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Only the U004 tower's death, matched by the ID stored in iArmBase, raises assist 6.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
        }
        protected override void WinGame()
        {
            // SetStart runs first so the final stars are recorded before base.WinGame.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // For example, 16 losses skip the first branch and keep star 1, while 15 losses keep
            // stars 1 and 2.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if ((iOwnDeadUnitCount > 15) && (iOwnDeadUnitCount <= 30))
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            // The banner and the first spawn share this tick and run in the order written.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            if (iGtime == m_iWaitTime)
            {
                kMan = BeMain.KLogicMain.ActCreateUnit("UL46", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "超人小队，永垂不朽！", "OverHead Ref", 0.1f, 6000);


            }
            // Fires exactly five seconds after the first spawn, as a single one-tick match.
            if (iGtime == m_iWaitTime + 5)
            {
                // The UM07 unit starts at the same right reinforcement point and heads to the left
                // base position.
                kMan = BeMain.KLogicMain.ActCreateUnit("UM07", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "有奶爸在，尔等不用虚！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
