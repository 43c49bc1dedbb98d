/*
 * On an AddMoneyKillUnit trigger, adds the row's feature value to the player's money once per
 * call. The total depends on how often the caller raises it, and other trigger types do nothing.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// 杀敌加钱
    /// </summary>
    public class GameFeature_07 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.AddMoneyKillUnit)
            {
                return;
            }
            BeMain.KLogicMain.AddPlayerMoney(iPlayerIndex, kUnitScience.iFeatureValue, true);
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }
    }
}
