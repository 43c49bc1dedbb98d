/*
 * On a Normal trigger, kills every non-building unit the player owns and counts the row's feature
 * value once for each. The total is then paid to the player in a single AddPlayerMoney call.
 */
using Table;
namespace Logic
{
    /// <summary>
    /// 围品技能
    /// </summary>
    public class GameFeature_08 : GameFeatureBase
    {
        public override void DoApply(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType)
        {
            if (eScienceType != UnitScienceType.Normal)
            {
                return;
            }
            int iRetMoney = 0;
            FreeList kAllUnit = BeMain.KLogicMain.GetAllUnitList();
            int iUnitNum = kAllUnit.Count;
            for (int i = 0; i < iUnitNum; i++)
            {
                BeUnit pkUnit = (BeUnit)(kAllUnit[i].v);
                if (pkUnit == null)
                {
                    continue;
                }

                // Buildings are skipped. With 4 matching units and a feature value of 30,
                // iRetMoney reaches 120; with none, 0 is still passed to AddPlayerMoney.
                if (pkUnit.KAttr.iPlayerIndex == iPlayerIndex
                    && (pkUnit.KAttr.uUnitRace != UnitRaceType.U_Building))
                {
                    pkUnit.SetDead(true);//围品改为死亡
                    iRetMoney += kUnitScience.iFeatureValue;
                }
            }

            BeMain.KLogicMain.AddPlayerMoney(iPlayerIndex, iRetMoney, true);
        }
        public override void DoApplyByParam(int iPlayerIndex, Table.UnitScience kUnitScience, BeBuffActTimeType eCurType, UnitScienceType eScienceType, object iParam)
        {
            
        }

    }
}
