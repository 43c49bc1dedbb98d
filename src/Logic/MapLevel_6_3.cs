/*
 * Runs a two-sided lane level that differs from its siblings by an extra enemy unit. OnGameBegin
 * calls InitEmenyDic(603), builds both bases and their rows of buildings, records their IDs, and
 * spawns kHero near the right base fixed in place. OnUnitDead counts camp-0 deaths that are not
 * buildings. When the Num1 or Num2 unit falls, it spawns a U010 toward the opposite base and pulls
 * that side's soldier birth point in to 300 from its base. The Num2 death also releases kHero
 * toward the left base. WinGame rates stars from the death count, and OnSecondEvent shows timed
 * pop-ups and a banner.
 */
using System;
using UnityEngine;
namespace Logic
{
    public class MapLevel_6_3 : BeFbBaseMap
    {
        /// <summary>
        /// ID of the left-side U002 on the base line; its death triggers the left U010 spawn.
        /// </summary>
        long Num1 = 0;
        long Num2 = 0;
        /// <summary>
        /// Right-side U603 created in OnGameBegin. It cannot move until the Num2 unit dies, so
        /// OnUnitDead relies on OnGameBegin having set it.
        /// </summary>
        BeUnit kHero = null;
        BeUnit Monster = null;
        int iOwnDeadUnitCount = 0;//英雄及我方士兵死亡个数，用于判断星级
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = 1;
            InitEmenyDic(603);//初始化属性
            SetBasePos(1000, 4800, 9500, 4800);//设置基地位置
            // Initial birth points sit 2500 inside each base, e.g. a right base X of 9500 gives
            // 7000.
            m_iLeftBornPosX = m_iLeftBasePosX + 2500;
            m_iLeftBornPosZ = m_iLeftBasePosZ;
            m_iRightBornPosX = m_iRightBaseX - 2500;
            m_iRightBornPosZ = m_iRightBaseZ;

            // Left units pass 0 and face angle 0.0f, while right units pass 1 and Math.PI;
            // OnUnitDead counts deaths only for ICamp 0.
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U009", m_iLeftBasePosX + 500, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            // The rows run 400 to each side of the base line at X offsets 500, 1400, 2300 and
            // 3200, with Num1 on the line at 2300.
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 1400, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            Num1 = BeMain.KLogicMain.ActCreateUnit("U002", m_iLeftBasePosX + 2300, m_iLeftBasePosZ, 0.0f, 0, m_iLevel).ActGetUnitID();//之所以不直接用变量，是考虑要返回给客户端信息，客户端要根据ID创建
            m_LeftBaseID.Add(Num1);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 2300, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ + 400, 0.0f, 0, m_iLevel).ActGetUnitID());
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 3200, m_iLeftBasePosZ - 400, 0.0f, 0, m_iLevel).ActGetUnitID());

            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U007", m_iRightBaseX - 500, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1400, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            Num2 = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2300, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2300, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 3200, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(Num2);

            // kHero sits 700 in front of the right base, between the U007 pair at 500 and the U005
            // pair at 1400, and is held in place until Num2 falls.
            kHero = BeMain.KLogicMain.ActCreateUnit("U603", m_iRightBaseX - 700, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0, 1);
            kHero.ActSetUnitCanNotMove(true);

            // These positions use 2600 offsets; the 2500 birth fields are first passed to
            // SetSoliderPos inside OnUnitDead.
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 2600, m_iLeftBasePosZ, m_iRightBaseX - 2600, m_iRightBaseZ, true);

            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
            BeMain.KLogicMain.ActSetStarActive(0, 0, -1);
            BeMain.KLogicMain.ActSetStarActive(1, 0, 30);
            //死亡不满15个
            BeMain.KLogicMain.ActSetStarActive(2, 0, 15);
            BeMain.KLogicMain.AddHeroOnStart(-300);
            global::Log.Debug("Level_1_2");
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // A camp-0 building's death does not raise the count used for stars.
            if (kDeadUnit.KAttr.ICamp == 0 && kDeadUnit.KAttr.uUnitRace != UnitRaceType.U_Building)
            {
                this.iOwnDeadUnitCount += 1;
            }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
            if (kDeadUnit.ActGetUnitID() == Num1)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iLeftBasePosX + 2200, m_iLeftBasePosZ, 0.0f, 0, m_iLevel);
                Monster.ActSetFinalPos(m_iRightBaseX, m_iRightBaseZ);
                m_iLeftBornPosX = m_iLeftBasePosX + 300;
                m_iLeftBornPosZ = m_iLeftBasePosZ;
                // The right birth fields pass through unchanged, so only the left spawn point
                // moves to base X + 300.
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

            }
            if (kDeadUnit.ActGetUnitID() == Num2)
            {
                Monster = BeMain.KLogicMain.ActCreateUnit("U010", m_iRightBaseX - 2200, m_iRightBaseZ, Math.PI, 1, m_iLevel);
                Monster.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                m_iRightBornPosX = m_iRightBaseX - 300;
                m_iRightBornPosZ = m_iRightBaseZ;
                BeMain.KLogicMain.SetSoliderPos(m_iLeftBornPosX, m_iLeftBornPosZ, m_iRightBornPosX, m_iRightBornPosZ, true);

                // Releasing kHero and giving it the left base as its target happens only in this
                // branch, so kHero stays fixed if Num2 never dies.
                kHero.ActSetUnitCanNotMove(false);
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
                BeMain.KIClientMain.AddUnitPop(kHero.ActGetUnitID(), "冲啊！", "OverHead Ref", 0.15f, 6000);
            }
        }

        protected override void WinGame()
        {
            SetStart();
            base.WinGame();
        }
        /// <summary>
        ///  通过关卡评星星
        /// </summary>
        private void SetStart()
        {
            BeMain.KLogicMain.ActSetStarActive(0, -1, -1);
            // 0–15 deaths re-sends stars 1 and 2, 16–30 only star 1, and above 30 neither; e.g. 31
            // deaths sends only star 0.
            if (iOwnDeadUnitCount <= 15)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
                //死亡不满15个
                BeMain.KLogicMain.ActSetStarActive(2, -1, 15);
            }
            else if (iOwnDeadUnitCount > 15 && iOwnDeadUnitCount <= 30)
            {
                BeMain.KLogicMain.ActSetStarActive(1, -1, 30);
            }
        }
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            // At 1 both bases get a pop-up; when iGtime equals m_iWaitTime the banner shows, and
            // both can fire in the same call if m_iWaitTime is 1.
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.15f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.15f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                ShowBanner(5);
            }
        }
    }
}
