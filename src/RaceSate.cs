/// <summary>
/// Race states: RS_OUT_RACE is 0, the default, and RS_IN_RACE is 1.
/// </summary>
public enum RaceSate
{

    RS_OUT_RACE = 0,
    RS_IN_RACE  = 1

}
