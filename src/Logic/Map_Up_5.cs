/*
 * Builds the fifth UP-difficulty stage. The left camp gets an invincible U001 base plus a U003.
 * The right camp gets an invincible U004 base, four U005 units and a UU05 hero. The hero stays
 * idle until the wait time has passed, then marches on the left base. OnSecondEvent reads the base
 * class's iGtime after the base handler runs, to show one pop-up per base at second 1 and to
 * release the hero at m_iWaitTime.
 */
using System;

/// <summary>
/// UP难度五关地图
/// </summary>
/// 
namespace Logic
{
    public class Map_Up_5 : BeFbBaseMap
    {
        /// <summary>
        /// Picked once when the map object is built; Unity's integer Random.Range excludes the
        /// upper bound, so values run 50001–50014. It is passed to InitEmenyDic.
        /// </summary>
        private int iNum = UnityEngine.Random.Range(50001, 50015);
        private BeUnit kHero = null;
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = BeMain.KLogicMain.IPlayerRank;
            // Every unit in this stage uses player rank minus 8 as its level.
            m_iLevel -= 8;
            InitEmenyDic(iNum);       
            
            SetBasePos(1500, 5000, 5500, 5000);
            BeMain.KIClientMain.SetMapDragArea(44, 26);
            //创建左边塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID());
             //创建右边主城    
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);
            // The four U005 units sit 500 and 1000 to the left of the right base (x 5000 and
            // 4500), at z offsets of ±300 and ±400.
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ + 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ - 300, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ + 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 1000, m_iRightBaseZ - 400, Math.PI, 1, m_iLevel).ActGetUnitID());
            //创建右边英雄
            kHero = BeMain.KLogicMain.ActCreateUnit("UU05", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel, 0);
            // The hero is held idle here and only released when iGtime reaches m_iWaitTime in
            // OnSecondEvent.
            kHero.ActSetUnitIdle(true, 99999999);
            //设置左右路兵营地
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true);
            //创建英雄卡牌
            BeMain.KLogicMain.AddHeroOnStart(-300);
            //设置波的信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
        }

        /// <summary>
        /// 秒事件
        /// </summary>
        public override void OnSecondEvent()
        {
            // The base handler runs first, so both checks below read iGtime after the base class
            // has handled this second.
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
            if (iGtime == m_iWaitTime)
            {
                kHero.ActSetUnitIdle(false, 99999999);
                // The hero's final target is the left base position set by SetBasePos, (1500,
                // 5000).
                kHero.ActSetFinalPos(m_iLeftBasePosX, m_iLeftBasePosZ);
            }
        }    
    }
}
