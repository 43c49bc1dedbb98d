/*
 * Gives a lasting buff to a player's units by two routes. DoApply, on an immediate Normal trigger,
 * buffs every unit the player owns. DoApplyByParam, on an AddBuff trigger that matches the row's
 * timing and has a nonzero buff ID, buffs only the unit whose ID is passed in, optionally limited
 * to the listed unit types. Both scan the global unit list and add the buff with the unit as its
 * own source.
 */
using System.Collections.Generic;
namespace Logic
{
    /// <summary>
    /// 加持续buff
    /// </summary>
    public class GameFeature_03 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.Normal)
            {
                return;
            }
            if (eCurType != BeBuffActTimeType.ActNow)
            {
                return;
            }
            //获取所有的单位
            AddBuffForever(iPlayerIndex, kUnitScience);
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            BeBuffActTimeType eBeBuffActTimeType = (BeBuffActTimeType)kUnitScience.iBuffActTime;
            if (eBeBuffActTimeType != eCurType)
                return;
            if (kUnitScience.iBuffID == 0)
            {
                return;
            }
            if (eScienceType != UnitScienceType.AddBuff)
            {
                return;
            }
            // iParam must box a long, because an unboxing cast to long throws InvalidCastException
            // for any other boxed type, such as int.
            AddBuffForever(iPlayerIndex, kUnitScience, (long)iParam);
        }

        /// <summary>
        /// Every non-null unit owned by iPlayerIndex gets the buff, buildings included.
        /// </summary>
        private void AddBuffForever(int iPlayerIndex, Table.UnitScience kUnitScience)
        {
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iUnitNum = kAllUnit.Count;
            for (int i = 0; i < iUnitNum; i++)
            {
                BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                if (pkUnit == null)
                {
                    continue;
                }
                if(pkUnit.KAttr.iPlayerIndex==iPlayerIndex)
                {
                    pkUnit.AddUnitBuff(pkUnit, kUnitScience.iBuffID);
                }
            }            
        }

        /// <summary>
        /// Does nothing without targets. A first target of 0 matches any type; otherwise the unit's
        /// type must be one of the targets.
        /// </summary>
        private void AddBuffForever(int iPlayerIndex, Table.UnitScience kUnitScience, long iUnitID)
        {           
            if (kUnitScience.sFeatureTarget.Count == 0)
            {       
                return;
            }
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iUnitNum = kAllUnit.Count;
            if (kUnitScience.sFeatureTarget[0] == 0)
            {
                for (int i = 0; i < iUnitNum; i++)
                {
                    BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                    if (pkUnit == null)
                    {
                        continue;
                    }
                    if (pkUnit.KAttr.iPlayerIndex == iPlayerIndex && pkUnit.KAttr.iUnitID == iUnitID)
                    {
                        pkUnit.AddUnitBuff(pkUnit, kUnitScience.iBuffID);
                    }
                }
            }
            else
            {
                // The dictionary serves as a set for constant-time lookups, so repeated targets
                // such as 101, 102, 101 collapse to keys 101 and 102.
                Dictionary<int, int> sUnitTypeIDDic = new Dictionary<int, int>();
                int iUnitTypeID = 0;
                for (int i = 0; i < kUnitScience.sFeatureTarget.Count;i++ )
                {
                    iUnitTypeID = kUnitScience.sFeatureTarget[i];
                    sUnitTypeIDDic[iUnitTypeID] = iUnitTypeID;
                }
                for (int i = 0; i < iUnitNum; i++)
                {
                    BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                    if (pkUnit == null)
                    {
                        continue;
                    }                    
                    if (pkUnit.KAttr.iPlayerIndex == iPlayerIndex && pkUnit.KAttr.iUnitID == iUnitID 
                        && sUnitTypeIDDic.ContainsKey(pkUnit.KAttr.iUnitTypeID))
                    {
                        pkUnit.AddUnitBuff(pkUnit, kUnitScience.iBuffID);
                    }
                }               
            }

        }
    }
}
