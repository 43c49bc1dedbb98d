/*
 * Provides static helpers that map scripts call when units die. One helper lifts invincibility
 * from the next building in a camp's chain, and another spawns a camp's UY04 or UZ04 unit and
 * sends it down that camp's road. DeathUnitToSetInvincible pairs with the BuildCreat lists the
 * maps build: it looks only at the head of each list, so each building is unlocked only after the
 * one before it falls. DeathFunc holds a callback in a static field shared by all instances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class DeathFunc
    {
        public delegate void AfterDeathFunc(int iUnitTypeID, bool bInvincible = false);  //定义一个委托
        /// <summary>
        /// Static, so each DeathFunc constructor overwrites it for every instance, including with
        /// null when no callback is passed.
        /// </summary>
        public static AfterDeathFunc m_kAfterDeathFunc;   //BeMonster的回调函数
        private List<string> m_ParamLt = new List<string>();  //用于函数参数的列表
        public DeathFunc(AfterDeathFunc kTempFunc = null, List<string> ParamLt = null)
        {
            m_kAfterDeathFunc = kTempFunc;
            // The list is replaced by the argument, so a call without ParamLt leaves this field
            // null rather than empty.
            m_ParamLt = ParamLt;
        }
    }
    public class UnitDeath  //兵死亡处理
    {
        //死亡，取消特定兵的无敌
        public static void SetSpecialUnitInvincible(int iUnitTypeID)
        {

            // Scans every unit and lifts invincibility from only the first one of the given type;
            // null entries are skipped. If no unit of that type exists, nothing changes.
            FreeList kLst = BeMain.KLogicMain.GetAllUnitList();

            int Count = kLst.Count;

            for (int i = 0; i < Count; i++)
            {
                BeUnit kTempUnit = (BeUnit)kLst[i].v;
                if (kTempUnit == null)
                {
                    continue;
                }
                if (kTempUnit.KAttr.iUnitTypeID == iUnitTypeID)
                {
                    kTempUnit.ActSetUnitInvincible(false);
                    return;
                }
            }
        }
        //取消特定兵的无敌
        public static void SetSpecialUnitInvincible(BeUnit kBeUnit)
        {
            kBeUnit.ActSetUnitInvincible(false);
        }
        //单位死亡时，建筑无敌设置
        public static void DeathUnitToSetInvincible(BeUnit kUnit, ref List<BuildCreat> m_LeftBuildLt, ref List<BuildCreat> m_RightBuildLt)
        {
            // Both lists are checked against the same dead unit. Only the head entry can match,
            // and the base entry is never removed, so the base stays at index 0 once it is all
            // that is left.
            if (kUnit.KAttr.iUnitTypeID == m_RightBuildLt[0].m_iUnitTypeID && m_RightBuildLt[0].m_eBUILDTYPE != BUILDTYPE.BASE_BUILD)
            {
                // Lifts invincibility from the type named by the head entry's m_iDeath and then
                // drops the head, so the next building becomes the one that can unlock a further
                // one.
                SetSpecialUnitInvincible(m_RightBuildLt[0].m_iDeath);
                m_RightBuildLt.Remove(m_RightBuildLt[0]);
            }
            if (kUnit.KAttr.iUnitTypeID == m_LeftBuildLt[0].m_iUnitTypeID && m_LeftBuildLt[0].m_eBUILDTYPE != BUILDTYPE.BASE_BUILD)
            {
                SetSpecialUnitInvincible(m_LeftBuildLt[0].m_iDeath);
                m_LeftBuildLt.Remove(m_LeftBuildLt[0]);
            }
        }
        //创建一只侍卫兽
        public static BeUnit CreateShouHuShou(BeUnit kUnit, int iShouHuShouLevel = 1)
        {
            int iTypeID = BeSupport.IDStrToInt("UY04");
            // Camp 1 gets UZ04; every other camp gets UY04.
            if (kUnit.KAttr.ICamp == 1)
            {
                iTypeID = BeSupport.IDStrToInt("UZ04");
            }
            int iCamp = kUnit.KAttr.ICamp;
            // The AddGameAssist call only happens when the unit belongs to a camp other than the
            // local main player's.
            if(iCamp!= BeMain.KLogicMain.GetPlayerCamp(BeMain.KLogicMain.MainPlayer))
            {
                BeMain.KIClientMain.AddGameAssist(6);
            }
            BeCampData kCampData = BeMain.KLogicMain.GetBeCampData(iCamp);
            BeUnit kMonster = BeMain.KLogicMain.KUnitMgr.CreateUnit(iTypeID, -1, -1, iCamp, iCamp, iShouHuShouLevel);
            // The new unit takes its target and route from the camp data, so it walks the same
            // path that camp's other units are given there.
            kMonster.SetUnitMoveTargetPos(kCampData.iAttackX, kCampData.iAttackY);
            kMonster.SetUnitRoadPoint(kCampData.kPlayerRoadPoint);
            return kMonster;
        }
    }
}
