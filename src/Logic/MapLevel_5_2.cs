/*
 * Scripts a level on top of BeFbBaseMap with the same layout as wave key 502, plus a camp-1 U502
 * unit held in place beside the enemy base. OnGameBegin builds both bases, the flanking units and
 * the frozen U502, then registers three star goals. OnUnitDead counts non-building losses of camp
 * 0 and spawns a marching U010 when the stored U004 unit dies. OnSecondEvent runs a timeline on
 * the iGtime counter: texts over both bases at 1, a banner at m_iWaitTime, and 19 ticks later the
 * U502 is released toward the player base. WinGame has SetStart turn the loss count into stars
 * before the base win runs.
 */
using System;

namespace Logic
{
    public class MapLevel_5_2 : BeFbBaseMap
    {
        private BeUnit kMan = null;//创建大兵   
        /// <summary>
        /// Created frozen in OnGameBegin and only released by OnSecondEvent at m_iWaitTime + 19.
        /// </summary>
        private BeUnit kMan_1 = null;//创建小兵
        /// <summary>
        /// Matched against each dead unit's ID to trigger the U010 spawn.
        /// </summary>
        private long iArmBase = 0;//召唤大兵的基地
        /// <summary>
        /// Read only by SetStart; nothing resets it after OnGameBegin.
        /// </summary>
        private int iOwnDeadUnitCount = 0;//玩家阵营死亡单位数量
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            //初始化刷怪配置数据
            InitEmenyDic(502);

            //刷我方基地
            SetBasePos(1500, 5000, 7500, 5000);
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel).ActGetUnitID());
            //刷对方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The U004 ID is stored separately so OnUnitDead can tell this unit's death apart from
            // the other camp-1 units.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            // Placed 400 in front of the camp-1 base, just ahead of the base and behind its
            // flanking units. It is made unable to move so it stays there until the timed release.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U502", m_iRightBaseX - 400, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);

            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //设置目标
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // The 30 and 15 here match the loss limits SetStart checks when the level is won.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart();
            Log.Debug("Level_1_2");
        }

        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Building deaths on camp 0 are not counted toward the star limits.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount += 1;
            }

            // Unlike level 5-1, the base handler runs before the U010 spawn, so base logic sees
            // the death first.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);

            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }

            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // Spawned where the U004 stood, in camp 1, and ordered toward the camp-0 base
                // coordinates.
                kMan = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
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
            // Worked example: 15 losses keep all three stars; 16 to 30 keep stars 0 and 1; above
            // 30 only star 0 is sent.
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
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            // Example: with m_iWaitTime at 10, the banner shows on tick 10 and the U502 starts
            // moving on tick 29.
            if (iGtime == (m_iWaitTime + 19))
            {
                // The move lock must be cleared first, otherwise the destination set next would
                // leave the unit in place.
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
