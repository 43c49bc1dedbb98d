/// <summary>
/// Reflection resolution runs from Low 0 to High 2; color depth has two formats.
/// </summary>
public enum ReflectionRenderResolution
{
    Low,
    Medium,
    High,
}

public enum RenderColorDepth
{
    RGB565,
    ARGB32,
}
