/*
 * Grants free unit draws. A Normal trigger sets the player's free-creation count to the row's
 * feature value and the card price to 100. Each FreeCreateUnit trigger calls SubFreeCreateTime,
 * and resets the card price once that call returns false.
 */
using Table;
namespace Logic
{
    /// <summary>
    //抽卡免费时间
    /// </summary>
    public class GameFeature_05 : GameFeatureBase
    {
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            if (eScienceType != UnitScienceType.FreeCreateUnit)
            {
                return;
            }
            bool bRetBool = true;
            bRetBool=BeMain.KLogicMain.SubFreeCreateTime(iPlayerIndex);
            if (bRetBool)
            {
                return;
            }
            BeMain.KLogicMain.ResetCardPrice(iPlayerIndex);
        }
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType == UnitScienceType.Normal)
            {
                BeMain.KLogicMain.SetFreeCreateTime(iPlayerIndex, kUnitScience.iFeatureValue);
                BeMain.KLogicMain.SetCardPrice(iPlayerIndex, 100);
            }
        }
    }
}
