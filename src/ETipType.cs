/// <summary>
/// Kind of a new-content tip, the values of NewContentData.uType: a troop, a hero (team) or a
/// system unlock.
/// </summary>
public enum ETipType
{
    Army = 1,
    Team = 2,
    System = 3,
}
