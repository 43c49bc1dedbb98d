/*
 * On a Normal trigger, sets the given player's card price to the science row's feature value;
 * other trigger types leave the price as it is.
 */
using Table;
namespace Logic
{
    /// <summary>
    //变更卡牌报价
    /// </summary>
    public class GameFeature_04 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if(eScienceType !=UnitScienceType.Normal)
                return;
            BeMain.KLogicMain.SetCardPrice(iPlayerIndex, kUnitScience.iFeatureValue);
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience,BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }
    }
}
