using System;
using Logic;

/// <summary>
/// Animation clip name of each UnitActionType, indexed by its value; a model's clips are named
/// after the action ("Stand", "Walk", "Attack_A" ...).
/// </summary>
public static class UnitActionNameMap
{
    public static readonly int iCount = Enum.GetValues(typeof(UnitActionType)).Length;
    public static string[] kAnimationName;

    public static void StaticInit()
    {
        if (kAnimationName != null)
        {
            return;
        }

        kAnimationName = new string[iCount];
        for (int i = 0; i < iCount; i++)
        {
            kAnimationName[i] = ((UnitActionType)i).ToString();
        }
    }
}
