/*
 * Lists eight guide backgrounds, numbered 0 to 7 in order.
 */
using UnityEngine;

public enum Enum_GuideBG
{
    Bg_Dog,
    Bg_TuTuBing,
    Bg_GaoDunBing,
    Bg_ShouHuShou,
    Bg_UnitDesc,
    Bg_Science,
    Bg_MoJing,
    Bg_Win,
}
