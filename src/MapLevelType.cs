/// <summary>
/// Difficulty levels numbered 0 to 3, with Easy lowest and Nightmare highest.
/// </summary>
public enum MapLevelType
{
    Easy = 0,
    Difficult,
    Hell,
    Nightmare
}
