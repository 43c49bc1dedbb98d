/// <summary>
/// Resource categories with ResourceGroupInvalid at 0 as the default; ResourceGroupCount lands on
/// 13, the number of entries before it, so arrays sized by it give one slot to each value, Invalid
/// included.
/// </summary>
public enum ResourceGroup
{
    ResourceGroupInvalid = 0,
    ResourceGroupCommon,
    ResourceGroupGUI,
    ResourceGroupScene,
    ResourceGroupCharacter,
    ResourceGroupEffect,
    ResourceGroupAudio,
    ResourceGroupText,
    ResourceGroupLua,
    ResourceGroupULua,
    ResourceGroupMovie,
    ResourceGroupTex,
    ResourceGroupMisc,
    ResourceGroupCount
}

/// <summary>
/// DependResourceGroupCount is 5, one for each kind listed above it.
/// </summary>
public enum DependResourceGroup
{
    DependResourceGroupTex = 0,
    DependResourceGroupFBX,
    DependResourceGroupAudio,
    DependResourceGroupMovie,
    DependResourceGroupShader,
    DependResourceGroupCount
}
