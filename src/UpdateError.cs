/// <summary>
/// Update failure codes with UpdateError_OK at 0, so default(UpdateError) means no error; the rest
/// count up implicitly to UpdateError_SerAppNoMD5 at 19.
/// </summary>
public enum UpdateError
{
    UpdateError_OK = 0,
    UpdateError_CanNotFindData,
    UpdateError_ReadGameConfigFail1,
    UpdateError_ReadGameConfigFail2,
    UpdateError_ReadServerStreamingGameConfigFail,
    UpdateError_ReadServerGameVersion,
    UpdateError_ReadStreamingGameVersion,
    UpdateError_ReadStreamingFileList,
    UpdateError_ReadServerFileList,
    UpdateError_ReadServerResVerFail,
    UpdateError_ReadResVerFail,
    /// <summary>
    /// Values here are implicit, so inserting a member in the middle shifts every later number and
    /// stored numbers would map to other names.
    /// </summary>
    UpdateError_ABCanNotWrite,
    UpdateError_JsonCanNotWrite,
    UpdateError_DownLoadAB,
    UpdateError_DownLoadABMD5,
    UpdateError_AppNeedUpdate,
    UpdateError_ReadDependFile,
    UpdateError_ReadDomainConfig,
    UpdateError_AppDownloadMD5,
    UpdateError_SerAppNoMD5,
}
