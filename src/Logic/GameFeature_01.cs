/*
 * Implements a science that buffs units: when the science's configured trigger time equals the
 * current one and it names a buff, every unit of that player whose type is in the science's target
 * list gets the buff. The parameterised entry point does nothing for this feature.
 */
using System.Collections.Generic;

namespace Logic
{
    public class GameFeature_01 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            // Acts only on the trigger time configured for this science; every other trigger
            // returns at once.
            BeBuffActTimeType eBuffActTimeType = (BeBuffActTimeType)kUnitScience.iBuffActTime;
            if (eBuffActTimeType != eCurType)
                return;

            // A buff ID of 0 means this science adds no buff.
            if ((kUnitScience.iBuffID == 0))
                return;

            NormalAddBuff(iPlayerIndex, kUnitScience);
            return;
        }

        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
        }

        /// <summary>
        /// 默认添加buff
        /// </summary>
        private void NormalAddBuff(int iPlayerIndex, Table.UnitScience kUnitScience)
        {
            if (kUnitScience.sFeatureTarget.Count == 0)
                return;

            //修改hash查找方便
            Dictionary<int, int> kUnitCollection = new Dictionary<int, int>();                  //方便后面查找
            int iTargetUnitID = 0;
            for (int i = 0; i < kUnitScience.sFeatureTarget.Count; ++i)
            {
                iTargetUnitID = kUnitScience.sFeatureTarget[i];
                kUnitCollection[iTargetUnitID] = iTargetUnitID;
            }

            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iMaxCount = kAllUnit.Count;
            for (int i = 0; i < iMaxCount; i++)
            {
                BeUnit kBeUnit = (BeUnit)kAllUnit[i].v;
                //死亡的也加，因为有爆炸的之后
                if (kBeUnit == null)
                {
                    continue;
                }

                if (kBeUnit.KAttr.iPlayerIndex != iPlayerIndex)
                    continue;

                if (kUnitCollection.ContainsKey(kBeUnit.KAttr.iUnitTypeID))
                {
                    // The unit is passed as both source and receiver of the buff.
                    kBeUnit.AddUnitBuff(kBeUnit, kUnitScience.iBuffID);
                }
            }
        }
    }
}
