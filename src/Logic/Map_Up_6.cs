/*
 * Builds the sixth UP-difficulty stage. The left camp gets an invincible U001 base and a U003. The
 * right camp gets an invincible U006 base, a U005 beside it, a forward U004 whose id is kept in
 * iCount, and a U005 behind that. Right-side soldiers start at the forward U004. Once that unit
 * dies, OnUnitDead moves their position back beside the U006 base. One pop-up per base is shown at
 * second 1.
 */
using System;
/// <summary>
/// UP难度六关地图
/// </summary>
/// 
namespace Logic
{
    public class Map_Up_6 : BeFbBaseMap
    {
        /// <summary>
        /// Chosen once per map instance, in 50001–50014 because the upper bound is exclusive. It
        /// selects the data loaded by InitEmenyDic.
        /// </summary>
        private int iNum = UnityEngine.Random.Range(50001, 50015);
        private long iCount = 0;
        public override void OnGameBegin()
        {
            iGtime = 0;
            m_iLevel = BeMain.KLogicMain.IPlayerRank;
            // Every unit in this stage is created at player rank minus 3.
            m_iLevel -= 3;
            InitEmenyDic(iNum);    
            
            SetBasePos(2500, 4800, 9000, 4800);
            //创建左边塔
            m_LeftBase = BeMain.KLogicMain.ActCreateUnit("U001", m_iLeftBasePosX, m_iLeftBasePosZ, 0, 0, m_iLevel);
            m_LeftBase.ActSetUnitInvincible(true);
            m_LeftBase.ActSetUnitBaseBuilding(true);
            m_LeftBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U003", m_iLeftBasePosX + 500, m_iLeftBasePosZ, 0, 0, m_iLevel).ActGetUnitID());
            //创建右边主城  
            m_RightBase = BeMain.KLogicMain.ActCreateUnit("U006", m_iRightBaseX, m_iRightBaseZ, Math.PI, 1, m_iLevel);
            m_RightBase.ActSetUnitInvincible(true);
            m_RightBase.ActSetUnitBaseBuilding(true);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());
            // With the right base at x 9000, this forward U004 stands at x 7000. Its unit id is
            // kept so OnUnitDead can recognise its death.
            iCount = BeMain.KLogicMain.ActCreateUnit("U004", m_iRightBaseX - 2000, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID();
            m_RightBaseID.Add(iCount);
            m_RightBaseID.Add(BeMain.KLogicMain.ActCreateUnit("U005", m_iRightBaseX - 2500, m_iRightBaseZ, Math.PI, 1, m_iLevel).ActGetUnitID());
            //设置左右路兵营地
            BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 2300, m_iRightBaseZ,true);
            //创建英雄卡牌
            BeMain.KLogicMain.AddHeroOnStart(-300);
            //设置波的信息
            BarrierPubFunc.SetBarrierInfo(m_iWaveTime, m_iWaitTime, m_iMaxTurn, m_bFinalTurn, m_iSecondMoney);
        }
        public override void OnUnitDead(BeUnit kDeadUnit, BeUnit kKillerUnit, int iSkillTypeID)
        {
            // Only the death of the forward U004 moves the right soldier x to 9000 − 300 = 8700.
            // Every death is then passed on to the base handler.
            if (kDeadUnit.ActGetUnitID() == iCount)
            { BeMain.KLogicMain.SetSoliderPos(m_iLeftBasePosX + 300, m_iLeftBasePosZ, m_iRightBaseX - 300, m_iRightBaseZ, true); }
            base.OnUnitDead(kDeadUnit, kKillerUnit, iSkillTypeID);
        }
        /// <summary>
        /// 秒事件
        /// </summary>
        public override void OnSecondEvent()
        {
            base.OnSecondEvent();
            if (iGtime == 1)
            {
                BeMain.KIClientMain.AddUnitPop(m_LeftBase.ActGetUnitID(), "守卫！", "OverHead Ref", 0.25f, 60000);
                BeMain.KIClientMain.AddUnitPop(m_RightBase.ActGetUnitID(), "摧毁！", "OverHead Ref", 0.25f, 60000);
            }
        }
    }
}
