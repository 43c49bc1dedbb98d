/// <summary>
/// Two building model states, stored in one byte because the enum is declared over byte.
/// </summary>
public enum BuildingModelState : byte
{
    BuildingModel_Whole  = 0,
    BuildingModel_Broken = 1
}
