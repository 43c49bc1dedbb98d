/*
 * Sets up a lane level with two bases, one on each side. OnGameBegin places a camp 0 base with two
 * U003 units on the left, and a camp 1 base with one U004 unit, six U005 units and a locked U514
 * unit on the right. OnUnitDead counts camp 0 non-building deaths. When the U004 unit dies, it
 * spawns a U010 unit aimed at the left base before calling the base class. OnSecondEvent runs
 * timed popups and later frees the U514 unit, and WinGame turns the death count into star results
 * before the base win logic runs.
 */
using System;

namespace Logic
{
    //第514关
    public class MapLevel_5_14 : BeFbBaseMap
    {
        /// <summary>
        /// Builds the map once per game. Every unit is placed by an offset from the two base
        /// positions: right-side units sit 500, 2000 or 3000 toward the left base, in rows at z
        /// +300 and -300.
        /// </summary>
        public override void OnGameBegin()
        {
            //设置时间
            iGtime = 0;
            //设置游戏难度
            m_iLevel = 1;
            //初始化怪
            InitEmenyDic(514);
            //初始化
            SetBasePos(1500, 5000, 7500, 5000);
            // Both main bases are made invincible and flagged as base buildings. The left base is
            // camp 0 facing 0 radians, and the right base is camp 1 facing Math.PI.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            // Only IDs are kept in m_LeftBaseID and m_RightBaseID, not the unit objects.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 300, 0, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 300, 0, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            // The U004 unit's ID goes into iArmBase as well as m_RightBaseID, because OnUnitDead
            // compares every dead unit's ID against it.
            iArmBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iArmBase);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3000, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());

            // Placed 400 in front of the right base and locked in place until OnSecondEvent frees
            // it at m_iWaitTime + 19.
            kMan_1 = BeMain.KLogicMain.ActCreateUnit("U514", m_iRightBaseX - 400, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            kMan_1.ActSetUnitCanNotMove(true);
            // Soldier spawn points are 300 in front of each base, toward the middle of the lane.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ);
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            //星级
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            // Stars 1 and 2 carry 30 and 15, the same numbers SetStart checks the death count
            // against.
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            Log.Debug("Level_1_2");
        }

        /// <summary>
        /// Holds the U010 unit spawned when U004 dies; it stays null until then.
        /// </summary>
        private BeUnit kMan = null;
        private BeUnit kMan_1 = null;
        private long iArmBase = 0;
        /// <summary>
        /// Counts camp 0 non-building deaths; only SetStart reads it.
        /// </summary>
        private int iOwnDeadUnitCount = 0;
        /// <summary>
        /// The count and the U004 checks both run before base.OnUnitDead, so the U010 unit already
        /// exists when the base class handles the death.
        /// </summary>
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Buildings are excluded, so building losses never cost stars.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount++;
            }
            if (iArmBase == kDeadUnit.ActGetUnitID())
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            if (kDeadUnit.ActGetUnitID() == iArmBase)
            {
                // Spawns at U004's spot, 1500 left of the right base, and is sent toward the left
                // base.
                kMan = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 1500, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                kMan.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }

        //胜利条件
        protected override void WinGame()
        {
            // SetStart runs first, so the star calls are made before the base class's win
            // handling.
            SetStart();
            base.WinGame();
        }
        
        //设置是否添加星级
        private void SetStart()
        {
            //通关
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            //根据我方死亡人数设置通关条件
            if(iOwnDeadUnitCount<=15)
            {
                // A count of up to 15 earns stars 1 and 2. Star 0 is activated above whatever the
                // count is.
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if(iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                // A count of 16 to 30, say 20, earns only star 1. A count above 30, say 31, earns
                // neither, leaving only star 0.
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }

        //将军出现的波次
        public override void OnSecondEvent()
        {
            // Base processing runs first. Each check below is an exact match on iGtime, so each
            // event fires only on the tick where iGtime equals that value.
            base.OnSecondEvent();
            //出生点信息
            if (iGtime == 1)
            {
                // Both base popups use a duration argument of 60000, against 6000 for the release
                // popup.
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫基地", "OverHead Ref", 0.1f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁基地", "OverHead Ref", 0.1f, 60000);
            }
            // If m_iWaitTime were 30, the banner would show at 30 and the U514 unit would be
            // released at 49.
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
            if (iGtime == m_iWaitTime + 19)
            {
                // Unlocking movement and setting the left base as the final position sends the
                // unit marching.
                kMan_1.ActSetUnitCanNotMove(false);
                kMan_1.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kMan_1.ActGetUnitID(), "全军出击！", "OverHead Ref", 0.1f, 6000);
            }
        }
    }
}
