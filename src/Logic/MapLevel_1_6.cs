/*
 * Sets up and scripts a two-base lane level. OnGameBegin places both bases and their towers, the
 * reinforcement points, the wave settings and three star slots. OnSecondEvent shows timed speech
 * bubbles and spawns one scripted right-side unit. OnUnitDead counts camp-0 losses, which SetStart
 * turns into the star result when WinGame runs. OnGameBegin must run first, because the later
 * handlers read m_LeftBase, m_RightBase and the base positions that it sets.
 */
using System;
using Logic;

namespace Logic
{
    public class MapLevel_1_6 : BeFbBaseMap
    {
        /// <summary>
        /// Holds only the most recently spawned scripted unit and stays null until the first spawn.
        /// </summary>
        BeUnit kMan = null;
        /// <summary>
        /// Unit ID of the U004 tower, kept so OnUnitDead can recognise that tower's death; it is 0
        /// until OnGameBegin creates the tower.
        /// </summary>
        long iArmBase = 0;
        /// <summary>
        /// Number of camp-0 units that are not buildings and have died this match; SetStart reads
        /// it on a win.
        /// </summary>
        int iOwnDeadUnitCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;

           
            m_iLevel = 1;

            InitEmenyDic(106);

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
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1).ActGetUnitID());


            //设置增援的位置
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);

            //设置波次信息

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);

            //设置星级信息
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Stars 1 and 2 carry the limits 30 and 15, the same bounds that SetStart checks
            // iOwnDeadUnitCount against.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);


            BeMain.KLogicMain.AddHeroOnStart(-300);

            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so losing the camp-0 towers costs no stars.
            if ((kDeadUnit.KAttr.ICamp == 0) && (kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
            {
                iOwnDeadUnitCount++;
            }

            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            // Only the tower whose ID is in iArmBase triggers client assist 6; the U005 towers in
            // m_RightBaseID do not.
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
        }
        protected override void WinGame()
        {
            // The star state is settled before base.WinGame runs.
            SetStart();
            base.WinGame();
        }
        void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // For example, 10 losses award stars 0, 1 and 2, 20 losses award stars 0 and 1, and 31
            // losses match neither branch, leaving only star 0.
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
            // This block and the next both fire in the same tick, the banner first and then the
            // spawn.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            if (iGtime == m_iWaitTime)
            {
                // Spawns at m_iRightBaseX - 300, the same right-side point given to SetSoliderPos,
                // and sends the unit to the left base position.
                kMan = BeMain.KLogicMain.ActCreateUnit("UL26", m_iRightBaseX - 300, m_iRightBaseZ, Math.PI, 1, m_iLevel, -1, 1);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan.ActGetUnitID(), "让你尝尝我们的狗海大军！", "OverHead Ref", 0.1f, 6000);


            }


        }
    }
}
