/*
 * Holds the user-facing Chinese text for each UpdateError and a lookup table from error to text.
 * The table starts empty, and UpdateErrorDicInit fills it with twenty entries taken from the
 * static fields, so lookups made before that call find nothing. The fields are plain static
 * strings, so reassigning one after initialization leaves the table unchanged until
 * UpdateErrorDicInit runs again. Running it again overwrites entries through the indexer instead
 * of throwing on duplicate keys.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UpdateErrorDes
{
    /// <summary>
    /// The OK entry maps to an empty message.
    /// </summary>
    public static string pUpdateError_OK = string.Empty;
    public static string pUpdateError_CanNotFindData = "找不到服务端文件资源";
    public static string pUpdateError_ReadGameConfigFail1 = "找不到客户端Gameconfig";
    public static string pUpdateError_ReadGameConfigFail2 = "客户端gameconfig地址为空";
    /// <summary>
    /// The several "please retry later" messages differ only in their trailing punctuation (!, !!,
    /// .., ..., or none), which is the only visible difference between those error codes.
    /// </summary>
    public static string pUpdateError_ReadServerStreamingGameConfigFail = "版本正在更新中,请稍后重试!";
    public static string pUpdateError_ReadServerGameVersion = "网络连接失败，请检查网络设置";
    public static string pUpdateError_ReadStreamingGameVersion = "找不到客户端版本文件";
    public static string pUpdateError_ReadStreamingFileList = "找不到客户端只读空间的filelist";
    public static string pUpdateError_ReadServerFileList = "版本正在更新中,请稍后重试!!";
    public static string pUpdateError_ReadServerResVerFail = "找不到服务端资源版本号";
    public static string pUpdateError_ReadResVerFail = "找不到客户端资源版本号";
    /// <summary>
    /// ABCanNotWrite and JsonCanNotWrite share the same disk-full text, so the message alone cannot
    /// tell them apart.
    /// </summary>
    public static string pUpdateError_ABCanNotWrite = "磁盘满了，请清理磁盘";
    public static string pUpdateError_JsonCanNotWrite = "磁盘满了，请清理磁盘";
    public static string pUpdateError_DownLoadAB = "版本正在更新中,请稍后重试..";
    public static string pUpdateError_DownLoadABMD5 = "下载资源安装出现错误,请重试";
    public static string pUpdateError_AppNeedUpdate = "游戏程序版本过低";
    public static string pUpdateError_ReadDependFile = "无法找到资源依赖文件";
    public static string pUpdateError_ReadDomainConfig = "无法找到服务器列表";
    public static string pUpdateError_AppDownloadMD5 = "版本正在更新中,请稍后重试...";
    public static string pUpdateError_SerAppNoMD5 = "版本正在更新中,请稍后重试";


    /// <summary>
    /// Indexing with an UpdateError that was never added throws KeyNotFoundException; TryGetValue
    /// avoids that.
    /// </summary>
    public static Dictionary<UpdateError, string> UpdateErrorDic = new Dictionary<UpdateError, string>();

    public static void UpdateErrorDicInit()
    {
        // The order of these assignments does not matter, because each key is set exactly once per
        // call.
        UpdateErrorDic[UpdateError.UpdateError_OK] = pUpdateError_OK;
        UpdateErrorDic[UpdateError.UpdateError_ABCanNotWrite] = pUpdateError_ABCanNotWrite;
        UpdateErrorDic[UpdateError.UpdateError_CanNotFindData] = pUpdateError_CanNotFindData;
        UpdateErrorDic[UpdateError.UpdateError_JsonCanNotWrite] = pUpdateError_JsonCanNotWrite;
        UpdateErrorDic[UpdateError.UpdateError_DownLoadAB] = pUpdateError_DownLoadAB;
        UpdateErrorDic[UpdateError.UpdateError_DownLoadABMD5] = pUpdateError_DownLoadABMD5;
        UpdateErrorDic[UpdateError.UpdateError_ReadGameConfigFail1] = pUpdateError_ReadGameConfigFail1;
        UpdateErrorDic[UpdateError.UpdateError_ReadGameConfigFail2] = pUpdateError_ReadGameConfigFail2;
        UpdateErrorDic[UpdateError.UpdateError_ReadResVerFail] = pUpdateError_ReadResVerFail;
        UpdateErrorDic[UpdateError.UpdateError_ReadServerFileList] = pUpdateError_ReadServerFileList;
        UpdateErrorDic[UpdateError.UpdateError_ReadServerGameVersion] = pUpdateError_ReadServerGameVersion;
        UpdateErrorDic[UpdateError.UpdateError_ReadServerResVerFail] = pUpdateError_ReadServerResVerFail;
        UpdateErrorDic[UpdateError.UpdateError_ReadServerStreamingGameConfigFail] = pUpdateError_ReadServerStreamingGameConfigFail;
        UpdateErrorDic[UpdateError.UpdateError_ReadStreamingFileList] = pUpdateError_ReadStreamingFileList;
        UpdateErrorDic[UpdateError.UpdateError_ReadStreamingGameVersion] = pUpdateError_ReadStreamingGameVersion;
        UpdateErrorDic[UpdateError.UpdateError_AppNeedUpdate] = pUpdateError_AppNeedUpdate;
        UpdateErrorDic[UpdateError.UpdateError_ReadDependFile] = pUpdateError_ReadDependFile;
        UpdateErrorDic[UpdateError.UpdateError_AppDownloadMD5] = pUpdateError_AppDownloadMD5;
        UpdateErrorDic[UpdateError.UpdateError_SerAppNoMD5] = pUpdateError_SerAppNoMD5;
        UpdateErrorDic[UpdateError.UpdateError_ReadDomainConfig] = pUpdateError_ReadDomainConfig;
        
    }
}
