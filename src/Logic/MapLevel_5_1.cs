/*
 * Scripts one level on top of BeFbBaseMap. OnGameBegin loads enemy wave data for key 501 and
 * builds an invincible camp-0 base with two flanking units. It also builds an invincible camp-1
 * base with a row of flanking units, then registers three star goals. OnUnitDead counts the player
 * camp's non-building losses, and when the camp-1 unit whose ID is held in iArmBase dies, it
 * spawns a U010 unit there and marches it at the player base. WinGame has SetStart turn that loss
 * count into awarded stars before the base class completes the win, and OnSecondEvent shows timed
 * texts and a banner.
 */
using System;

namespace Logic
{
    public class MapLevel_5_1 : BeFbBaseMap
    {
        private BeUnit kMan = null;//创建大兵  
        /// <summary>
        /// Set once in OnGameBegin from the U004 unit, then compared against every dead unit's ID
        /// in OnUnitDead.
        /// </summary>
        private long iArmBase = 0;//召唤大兵的基地
        /// <summary>
        /// Only raised in OnUnitDead and only read by SetStart when the level is won.
        /// </summary>
        private int iOwnDeadUnitCount = 0;//玩家阵营死亡单位数量
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            //初始化刷怪配置数据
            InitEmenyDic(501);

            //刷我方基地
            SetBasePos(1500, 5000, 7500, 5000);
            // Camp 0 faces angle 0 and camp 1 faces Math.PI, so the two sides face each other
            // along the X axis.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0.0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0.0, 0, m_iLevel).ActGetUnitID());
            //刷对方基地
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The U004 ID is kept apart from the list as well as added to it, so OnUnitDead can
            // react to this one unit's death.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //设置目标
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Registered with 0 as the second argument here and re-sent with -1 by SetStart on a
            // win; the third arguments 30 and 15 are the same loss limits SetStart tests.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart();
            Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are left out, so only camp-0 units of other races add to the loss count.
            if (kDeadUnit.KAttr.ICamp == 0&&kDeadUnit.KAttr.uUnitRace!=UnitRaceType.U_Building)
            {
                iOwnDeadUnitCount += 1;
            }

            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }

            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // The new U010 appears at the dead U004's spot (1500 in front of the camp-1 base),
                // belongs to camp 1, and is sent toward the camp-0 base.
                kMan = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            // In this level the base handler runs after the level's own reactions.
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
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
            // Worked example: 12 losses award stars 0, 1 and 2; 20 losses award stars 0 and 1; 31
            // losses award only star 0, since neither branch matches.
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
            // Runs after base.OnSecondEvent, so it sees iGtime as the base class leaves it for
            // this tick.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            // m_iWaitTime is the same value passed to SetBarrierInfo in OnGameBegin.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
