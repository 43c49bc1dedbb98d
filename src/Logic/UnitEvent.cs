/*
 * Detects when the only units left on the field are the two main bases, of types "UY00" and
 * "UZ00". The check is skipped entirely unless the unit list holds fewer than 3 entries.
 */
using Table;

namespace Logic
{
    public class UnitEvent
    {
        //检测场中是否只剩下基地
        public static bool CheckOnlyBase()
        {
            int BaseCount = 0;
            FreeList AllUnit = BeMain.KLogicMain.GetAllUnitList();
            int lenght = AllUnit.Count;
            if (lenght < 3)
            {
                for (int i = 0; i < lenght; ++i)
                {
                    BeUnit kCurUnit = (BeUnit)AllUnit[i].v;
                    if (kCurUnit == null)
                        continue;

                    if (kCurUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UY00") || kCurUnit.ActGetUnitTypeID() == Logic.BeSupport.IDStrToInt("UZ00"))
                    {
                        BaseCount++;
                    }
                }
            }

            // For example, a list with exactly both base entries returns true. A list with 3 or
            // more entries returns false without being scanned.
            if (BaseCount == 2)
            {
                return true;
            }

            return false;
        }
    }
}
