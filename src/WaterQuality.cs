/// <summary>
/// Members are declared from high to low, but the values order Low 0 &lt; Medium 1 &lt; High 2, so
/// numeric comparisons follow quality.
/// </summary>
public enum WaterQuality
{
    High   = 2,
    Medium = 1,
    Low    = 0,
}
