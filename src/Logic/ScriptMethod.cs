/*
 * Relays robot card settings from map scripts to BeMain.KLogicMain.SetRightCardToUnit, either as
 * eight ids given as strings or as a single card slot with a type id and level.
 */
namespace Logic
{
    /// <summary>
    /// Map scripts set the robot player's (index 1) cards through this.
    /// </summary>
    public class ScriptMethod
    {
        public void SetRobotCard(string sUnit1, string sUnit2, string sUnit3, string sUnit4, string sUnit5, string sUnit6, string sUnit7, string sUnit8)
        {
            // Each string goes through BeSupport.IDStrToInt, and the eight ids are handed on in
            // the same order.
            BeMain.KLogicMain.SetRightCardToUnit(BeSupport.IDStrToInt(sUnit1), BeSupport.IDStrToInt(sUnit2),
                BeSupport.IDStrToInt(sUnit3), BeSupport.IDStrToInt(sUnit4), BeSupport.IDStrToInt(sUnit5),
                BeSupport.IDStrToInt(sUnit6), BeSupport.IDStrToInt(sUnit7), BeSupport.IDStrToInt(sUnit8));
        }

        public void SetRobotCard(int iIndex, int iUnitTypeID, int iLevel)
        {
            BeMain.KLogicMain.SetRightCardToUnit(iIndex, iUnitTypeID, iLevel);
        }
    }
}
