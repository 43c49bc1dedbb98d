/*
 * On an AddMoneyOnSecond trigger, adds the row's feature value to the player's money. How often
 * that happens depends on the caller that raises the trigger, and other trigger types do nothing.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// 每秒加钱
    /// </summary>
    public class GameFeature_06 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.AddMoneyOnSecond)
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
