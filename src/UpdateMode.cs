/// <summary>
/// Update modes 0 to 3; UpdateMode_Normal is 0 and so is the default.
/// </summary>
public enum UpdateMode
{
    UpdateMode_Normal = 0,
    UpdateMode_CheckVersionOnly,
    UpdateMode_LoadABDependDictOnly,
    UpdateMode_DownloadAndroidApp
}
