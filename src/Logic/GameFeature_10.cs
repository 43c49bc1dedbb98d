/*
 * On a Normal trigger, caps the HP of every non-building unit on the field, belonging to any
 * player, at a percentage of its max HP. The percentage is the row's feature value.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// 战略性清理
    /// </summary>
    public class GameFeature_10 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.Normal)
            {
                return;
            }
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iUnitNum = kAllUnit.Count;
            for (int i = 0; i < iUnitNum; i++)
            {
                BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                if (pkUnit == null)
                {
                    continue;
                } 

                if((pkUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
                {
                    // Integer math truncates: max HP 999 at 33 gives 32967 / 100 = 329. Units
                    // already at or below the cap keep their HP, so HP is only ever lowered here.
                    int iReHp = pkUnit.KAttr.iUnitMaxHp * kUnitScience.iFeatureValue / 100;
                    if (iReHp < pkUnit.KAttr.IUnitHp)
                    {
                        pkUnit.KAttr.IUnitHp = iReHp;
                    }
                }
            }
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }

    }
}
