/*
 * PlayerPrefs key names used by the update code. The app download stores its resume byte offset,
 * the expected MD5 and a completion flag under three of them.
 */
using UnityEngine;

public static class UpdateControllerDefine
{
    public static string AppVersionKeyName = "AppVersion"; 
    public static string BuildVersionKeyName = "BuildVersion";
    public static string ResVersionKeyName = "PreResVersion";
    public static string ResBuildVersionKeyName = "ResBuildVersion";
    public static string DownloadAppKeyName = "DownloadApp";
    public static string LastDownloadAppVerKeyName = "LastDownloadAppVer";
    public static string LastDownloadAppVerMD5KeyName = "LastDownloadAppVerMD5";
    public static string DownloadAppCompleteKeyName = "DownloadAppComplete";
}
