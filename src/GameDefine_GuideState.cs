/// <summary>
/// Guide states run from Guide_UnDo at 0 to Guide_Done at 3.
/// </summary>
public enum GuideState
{
    Guide_UnDo,
    Guide_CanDo,
    Guide_Doing,
    Guide_Done,
}

public enum LeadType
{
    Lead_Force,
    Lead_UnForce,
}

public enum Enum_SkipState
{
    Skip,
    UnSkip,
}

internal enum Enum_SpeakType
{
    Self_Speak,
    Other_Speak,
}
