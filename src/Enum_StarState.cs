/// <summary>
/// Look of a task star, used as its sprite alpha: hidden while unfinished, shown once finished.
/// </summary>
public enum Enum_StarState
{
    Unfinished = 0,
    Finished = 1,
}
