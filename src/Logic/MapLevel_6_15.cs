/*
 * Scripts level 6-15 on top of BeFbBaseMap, loading wave key 615. It mirrors level 6-14's layout:
 * two invincible bases, 900-unit rows of flanking units, key units U002 and U004 tracked through
 * Num1 and Num2, and spawn points that start far forward. It adds a frozen camp-1 U615 unit in
 * front of the enemy base. OnUnitDead reacts to either key unit's death by sending a U010 at the
 * opposing base and pulling that side's spawn point back to 300 from its base. When the U004 dies,
 * it also frees the U615 and sends it at the player base. WinGame uses SetStart to turn the camp-0
 * loss count into stars, and OnSecondEvent adds opening texts and a banner.
 */
using System;

namespace Logic
{
    /// <summary>
    /// 关卡6-15的配置数据
    /// </summary>
    public class MapLevel_6_15 : BeFbBaseMap
    {
        /// <summary>
        /// ID of the camp-0 U002 unit, matched in OnUnitDead to trigger the camp-0 U010 spawn and
        /// spawn-point pullback.
        /// </summary>
        private long Num1 = 0;//召唤大兵的基地
        /// <summary>
        /// ID of the camp-1 U004 unit; its death also releases kHero.
        /// </summary>
        private long Num2 = 0;//召唤大兵的基地
        /// <summary>
        /// Created frozen in OnGameBegin and only set moving when the Num2 unit dies.
        /// </summary>
        private BeUnit kHero = null;
        /// <summary>
        /// Overwritten by each key-unit spawn, so it refers only to the latest U010.
        /// </summary>
        private BeUnit Monster = null;
        /// <summary>
        /// Raised by OnUnitDead for non-building camp-0 deaths and read by SetStart.
        /// </summary>
        private int iOwnDeadUnitCount = 0;//玩家阵营死亡单位数量
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            //初始化刷怪配置数据
            InitEmenyDic(615);
            //刷我方基地
            SetBasePos(1000, 4800, 9500, 4800);
            // Born positions begin 2500 in from each base. OnUnitDead moves one side back to 300
            // and passes both fields to SetSoliderPos.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Flanking pairs sit at +500, +1400, +2300 and +3200 from the left base, at +400 and
            // -400 on Z.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 900, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 900, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            // Centred in the third row; with a left base X of 1000 this U002 stands at X 3300.
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 500 + 1800, m_iLeftBasePosZ, 0.0, 0, m_iLevel).ActGetUnitID();
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 1800, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 1800, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 2700, m_iLeftBasePosZ + 400, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500 + 2700, m_iLeftBasePosZ - 400, 0.0, 0, m_iLevel).ActGetUnitID());

            //刷对方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 900, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 900, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            // The U004 mirrors Num1 on the camp-1 side at 2300 in from that base, and is added to
            // m_RightBaseID last.
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 500 - 1800, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 1800, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 1800, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 2700, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500 - 2700, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Num2);
            // This call passes an extra trailing 0 that the other ActCreateUnit calls here do not
            // pass. The U615 stands 700 in front of the camp-1 base and is locked in place until
            // the U004 falls.
            kHero = BeMain.KLogicMain.ActCreateUnit("U615", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0);
            kHero.ActSetUnitCanNotMove(true);

            // Start points are 2600 in from each base, while the born fields hold 2500 in and are
            // only used once a key unit dies.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //设置目标
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart();
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so only other camp-0 units count toward the star limits.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount += 1;
            }

            // The base handler sees the death before the key-unit reactions below.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);



            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                // Spawned 2200 in from the camp-0 base, just behind the fallen U002, for camp 0
                // and sent toward the camp-1 base.
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 500 + 1700, m_iLeftBasePosZ, 0, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                // Both born fields are re-sent, so camp 1 keeps 2500 in unless its own key unit
                // has already died.
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                // Mirror of the Num1 branch for camp 1: spawned 2200 in from that base and sent
                // toward the camp-0 base.
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 500 - 1700, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);
                // The move lock is cleared before the destination is set so the U615 can leave its
                // post; the overhead text runs for 6000, against 60000 for the opening texts.
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }



        }

        //完成目标
        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }

        /// <summary>
        /// 设置完成通关目标
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // Worked example: 15 losses award stars 0, 1 and 2; 22 award stars 0 and 1; 31 or more
            // award only star 0.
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


        /// <summary>
        /// 服务器计时事件
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // Shows texts over both bases once, when iGtime reads 1 after base.OnSecondEvent.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            // The banner fires when iGtime equals m_iWaitTime, the wait value also passed to
            // SetBarrierInfo.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
