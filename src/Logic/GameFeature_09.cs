/*
 * On a Normal trigger, picks the build list for the player's camp and finds the first unit on the
 * field whose type matches that list's first entry. It then kills every enemy that the skill
 * lookup returns within the row's feature range of that unit. A null or empty list, or no matching
 * unit, ends without effect.
 */
using System.Collections.Generic;
using Table;
namespace Logic
{
    /// <summary>
    /// 老a
    /// </summary>
    public class GameFeature_09 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.Normal)
            {
                return;
            }
            int iCamp = BeMain.KLogicMain.GetPlayerCamp(iPlayerIndex);
            List<BuildCreat> kBuildCreatLt = null;
            // Camp 0 uses the map's left build list; any other camp value uses the right one.
            if (iCamp == 0)
            {
                kBuildCreatLt = BeMain.KLogicMain.BaseMap.LeftBuildLt;
            }
            else
            {
                kBuildCreatLt = BeMain.KLogicMain.BaseMap.RightBuildLt;
            }
            if (kBuildCreatLt == null)
            {
                return;
            }
            if (kBuildCreatLt.Count == 0)
                return;
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iUnitNum = kAllUnit.Count;
            for (int i = 0; i < iUnitNum; i++)
            {   
                BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                if (pkUnit == null)
                {
                    continue;
                }

                // The type is compared regardless of owner. The early return means only the first
                // matching unit acts, even if several units share the type.
                if (pkUnit.ActGetUnitTypeID() == (long)kBuildCreatLt[0].m_iUnitTypeID)
                {
                    //获取伤害范围内对方单位  用范围来秒杀对方的基地
                    List<BeUnit> kOtherUnit = BeSkill.FindEnemyUnitAtUnit(pkUnit, kUnitScience.iFeatureRange, true, true, true, true);
                    BeUnit kUnit = null;
                    for (int j = 0; j < kOtherUnit.Count; j++)
                    {
                        kUnit = kOtherUnit[j];
                        kUnit.SetDead(true);
                    }
                    return;
                }
            }
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }

    }
}
