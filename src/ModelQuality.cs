/// <summary>
/// Model quality stored in one byte, with ModelQuality_Hight at 0 and ModelQuality_Low at 1.
/// </summary>
public enum ModelQuality : byte
{
    ModelQuality_Hight    = 0,
    ModelQuality_Low      = 1
}
