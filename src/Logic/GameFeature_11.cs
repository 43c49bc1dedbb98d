/*
 * Gives the player a one-off amount of gold, read from the science row's iFeatureValue, when a
 * Normal science is applied through DoApply.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// 加钱--金币加成（资产）
    /// </summary>
    public class GameFeature_11 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            // A one-off gold grant for Normal sciences.
            if (eScienceType != UnitScienceType.Normal)
            {
                return;
            }
            BeMain.KLogicMain.AddPlayerMoney(iPlayerIndex, kUnitScience.iFeatureValue, true);
        }
        /// <summary>
        /// This parameterised path does nothing, so calls that carry a parameter grant no gold.
        /// </summary>
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {

        }
    }
}
