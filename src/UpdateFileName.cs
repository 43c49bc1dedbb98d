/// <summary>
/// 更新资源时，用到的文件
/// </summary>
public static class UpdateFileName
{
    /// 合并数据文件
    public static string MergeDataFile = "MergeDataFile.pak";

    /// 文件列表
    public static string FileList = "filelist.json";
    public static string MergeFileList= "MergeFileList.json";

	/// ab分版本文件
	public static string ABDataVerName = "ABDataResVer.json";

    //依赖关系文件
    public static string DependName = "depend.json";

    /// 延载资源的文件
    public static string LateLoadResName = "lateLoad.json";

    /// 游戏的配置文件名
    public static string Game_Config = "config/game_config.json";

    /// 版本配置文件名
    public static string GameVersion = "config/game_version.json";

    /// 底层域名
    public static string Domain_Config = "config/domain_config.json";

    /// 版本对应的补丁列表的UTL文件
    public static string FullVersionAddrName = "FullVersionAddr.json";

    /// 预更新地址信息
    public static string Android_Update_Config = "config/android_update_config.json";
    public static string IOS_Update_Config = "config/ios_update_config.json";

    /// 所有的shader合并的文件名
    public static string AllShaderFileName = "all_shader.ab";
    /// <summary>
    /// Bundle name without the .ab extension used in AllShaderFileName.
    /// </summary>
    public static string AllShaderName = "all_shader";

    public static string LateLoadResTitle = "lateLoadResInfo";

    /// <summary>
    /// Plain concatenation that adds no separator, so kLocalDataSvrAddr must end in one: an address
    /// of "svr/" gives "svr/config/game_version.json". The address is set in SetupUpdateInfo, which
    /// must run first.
    /// </summary>
    public static string GetGameVersionURL()
    {
        return (UpdateControllerEx.instance.kLocalDataSvrAddr + GameVersion);
    }

    /// <summary>
    /// Needs kServerGameVersion and m_kGameConfig, both set during SetupUpdateInfo. The path is the
    /// publish address, the channel name, a slash, then the iOS config file.
    /// </summary>
    public static string GetIOSUpdateURL()
    {
        return (UpdateControllerEx.instance.kServerGameVersion.mLastPublishAddr + UpdateControllerEx.instance.m_kGameConfig.mChannelName + "/" + IOS_Update_Config);
    }

    /// <summary>
    /// Same layout as GetIOSUpdateURL, but ending with the Android config file.
    /// </summary>
    public static string GetAndroidUpdateURL()
    {
        return (UpdateControllerEx.instance.kServerGameVersion.mLastPublishAddr + UpdateControllerEx.instance.m_kGameConfig.mChannelName + "/" + Android_Update_Config);
    }
}
