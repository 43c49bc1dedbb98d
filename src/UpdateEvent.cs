/// <summary>
/// Update event kinds numbered implicitly from 0, ending with UpdateEvent_LoadRes at 10.
/// </summary>
public enum UpdateEvent
{
    UpdateEvent_SetupUpdateInfo = 0,
    UpdateEvent_DownLoadResOnWifi,
    UpdateEvent_DownLoadRes,
    UpdateEvent_RemoveRes,
    UpdateEvent_DownLoadApp,
    UpdateEvent_DownLoadHttpApp,
    UpdateEvent_DetectApp,
    UpdateEvent_DetectRes,
    UpdateEvent_CopyFile,
    UpdateEvent_AppDownloadMD5,
    UpdateEvent_LoadRes,

}
