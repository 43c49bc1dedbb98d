/// <summary>
/// Kinds of goods; GoodType_None is 0, the default for an unset field.
/// </summary>
public enum Enum_GoodType
{
    GoodType_None,
    GoodType_Hero,
    GoodType_Skill,
    GoodType_Good,
    GoodType_Super,
}
