/*
 * Turns relative asset-bundle paths into full local paths or server URLs and classifies them.
 * ABDefine sorts a path into a ResourceGroup by keyword, maps groups to folder names and
 * WWWAssetType load kinds, names the per-platform bundle folder and gathers files recursively.
 * ArchivePath.Init builds the local base paths from Unity's streaming-assets and persistent-data
 * folders and must run before its properties or GetResFullPath are used; the server bases come
 * only from the WebAssetbundleBasePath setter. GetResFullPath joins one of those bases with a
 * relative path, and GetWWWNoCacheUrl also handles the query string for server URLs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class ABDefine
{
    public static string szSuffix = ".ab";
    public static string szSuffixAudio = ".mp3";
    
    public static ResourceGroup GetResourceGroupType(string szResPath)
    {
        // The first match wins, so order matters: "gui/effect_a" is an Effect, not a GUI path.
        // Only all-lowercase and capitalized forms match, so "EFFECT" falls through.
        if (szResPath.Contains("effect") || szResPath.Contains("Effect"))
        {
            return ResourceGroup.ResourceGroupEffect;
        }
        else if (szResPath.Contains("scene") || szResPath.Contains("Scene") )
        {
            return ResourceGroup.ResourceGroupScene;
        }
        else if (szResPath.Contains("gui") || szResPath.Contains("Gui"))
        {
            return ResourceGroup.ResourceGroupGUI;
        }
        else if (szResPath.Contains("character") || szResPath.Contains("Character"))
        {
            return ResourceGroup.ResourceGroupCharacter;
        }
        else if (szResPath.Contains("audio") || szResPath.Contains("Audio"))
        {
            return ResourceGroup.ResourceGroupAudio;
        }
        else if ((szResPath.Contains("text") || szResPath.Contains("Text")) && !szResPath.Contains("exture"))
        {
            return ResourceGroup.ResourceGroupText;
        }
        else if (szResPath.Contains("lua") || szResPath.Contains("Lua"))
        {
            return ResourceGroup.ResourceGroupLua;
        }
        else if (szResPath.Contains("movie") || szResPath.Contains("Movie"))
        {
            return ResourceGroup.ResourceGroupMovie;
        }
        else if (szResPath.Contains("tex") || szResPath.Contains("Tex"))
        {
            return ResourceGroup.ResourceGroupTex;
        }
        else if (szResPath.Contains("misc") || szResPath.Contains("Misc"))
        {
            return ResourceGroup.ResourceGroupMisc;
        }
        // Paths that match no keyword fall back to the Common group.
        return ResourceGroup.ResourceGroupCommon;
    }

    public static string GetResourceGroupPathName(ResourceGroup eResourceGroup)
    {
        switch (eResourceGroup)
        {
            case ResourceGroup.ResourceGroupScene:
                return "scene";
            case ResourceGroup.ResourceGroupEffect:
                return "effect";
            case ResourceGroup.ResourceGroupGUI:
                return "gui";
            case ResourceGroup.ResourceGroupCharacter:
                return "character";
            case ResourceGroup.ResourceGroupAudio:
                return "audio";
            case ResourceGroup.ResourceGroupText:
                return "text";
            case ResourceGroup.ResourceGroupLua:
                return "lua";
            // Lua and ULua share the "lua" folder; groups not listed, such as Misc's counterpart
            // Common, give an empty string.
            case ResourceGroup.ResourceGroupULua:
                return "lua";
            case ResourceGroup.ResourceGroupMovie:
                return "movie";
            case ResourceGroup.ResourceGroupTex:
                return "tex";
            case ResourceGroup.ResourceGroupMisc:
                return "misc";
        }
        return string.Empty;
    }

    public static string GetDependResourceGroupPathName(DependResourceGroup eDependResourceGroup)
    {
        switch (eDependResourceGroup)
        {
            case DependResourceGroup.DependResourceGroupTex:
                return "tex";
            case DependResourceGroup.DependResourceGroupFBX:
                return "fbx";
            case DependResourceGroup.DependResourceGroupAudio:
                return "audio";
            case DependResourceGroup.DependResourceGroupMovie:
                return "movie";
            case DependResourceGroup.DependResourceGroupShader:
                return "shader";
        }
        // Every group not listed, including an unknown value, maps to the "common" folder.
        return "common";
    }

    public static WWWAssetType GetWWWAssetType(ResourceGroup eResourceGroup)
    {
        // Groups not listed here, including Misc, ULua and Common, give WWWAssetType_Unknown.
        switch (eResourceGroup)
        {
            case ResourceGroup.ResourceGroupScene:
                return WWWAssetType.WWWAssetType_Scene;
            case ResourceGroup.ResourceGroupGUI:
            case ResourceGroup.ResourceGroupCharacter:
            case ResourceGroup.ResourceGroupEffect:
            case ResourceGroup.ResourceGroupTex:
                return WWWAssetType.WWWAssetType_Asset;
            case ResourceGroup.ResourceGroupAudio:
                return WWWAssetType.WWWAssetType_StreamAudio;
            case ResourceGroup.ResourceGroupText:
                return WWWAssetType.WWWAssetType_Text;
            case ResourceGroup.ResourceGroupLua:
                return WWWAssetType.WWWAssetType_Lua;
            case ResourceGroup.ResourceGroupMovie:
                return WWWAssetType.WWWAssetType_Movie;
        }
        return WWWAssetType.WWWAssetType_Unknown;
    }

    public static WWWAssetType GetWWWAssetTypeInDep(string szResPath)
    {
        // Case-sensitive prefix test with forward slashes only; "dep/tex/" gives Texture here,
        // while ResourceGroupTex gives Asset in GetWWWAssetType.
        if (szResPath.StartsWith("dep/fbx/"))
        {
            return WWWAssetType.WWWAssetType_Asset;
        }
        else if (szResPath.StartsWith("dep/movie/"))
        {
            return WWWAssetType.WWWAssetType_Movie;
        }
        else if (szResPath.StartsWith("dep/text/"))
        {
            return WWWAssetType.WWWAssetType_Text;
        }
        else if (szResPath.StartsWith("dep/tex/"))
        {
            return WWWAssetType.WWWAssetType_Texture;
        }
        else if (szResPath.StartsWith("dep/audio/"))
        {
            return WWWAssetType.WWWAssetType_StreamAudio;
        }
        else if (szResPath.StartsWith("dep/shader/"))
        {
            return WWWAssetType.WWWAssetType_Shader;
        }

        return WWWAssetType.WWWAssetType_Unknown;
    }

    public static string GetPlatformName()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return "ab/ios";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return "ab/android";
        }
        // Every platform other than iOS and Android, the editor included, uses the pc folder.
        return "ab/pc";
    }

    //获得这个包中所有的文件
    public static void GetAllFile(DirectoryInfo kSource, ref List<FileInfo> kfiles)
    {
        //获得所有的文件夹   
        DirectoryInfo[] dirs = kSource.GetDirectories();
        // Depth-first: files in subfolders go into the list before this folder's own files, and
        // the list is appended to, never cleared.
        foreach (DirectoryInfo dir in dirs)
        {
            GetAllFile(dir, ref kfiles);
        }

        //这个文件夹下所有的文件添加到数组中
        FileInfo[] filenames = kSource.GetFiles();
        foreach (FileInfo file in filenames)
        {
            kfiles.Add(file);
        }
    }
}

public class ArchivePath
{
    public ArchivePath()
    {
    }

    /// <summary>
    /// WEB（服务器）资源路径
    /// </summary>
    static string m_szWebAssetbundleBasePath = string.Empty;
    /// <summary>
    /// The server base plus the platform folder; set only by the WebAssetbundleBasePath setter.
    /// </summary>
    static string m_szWebAssetbundleDataPath = string.Empty;

    static string m_szStreamingDataPath = string.Empty;
    static string m_szStreamingAssetsPath = string.Empty;

    static string m_szWriteLocalPath = string.Empty;
    static string m_szWriteLocalDataPath = string.Empty;

    static string m_szWriteLocalNoWWWPath = string.Empty;
    static string m_szWriteLocalDataNoWWWPath = string.Empty;

    public static void Init()
    {
        string szPlatformName = ABDefine.GetPlatformName();

        m_szStreamingAssetsPath = Application.streamingAssetsPath;
        m_szWriteLocalNoWWWPath = Application.persistentDataPath;
        m_szWriteLocalDataNoWWWPath = m_szWriteLocalNoWWWPath + "/" + szPlatformName + "/";
        m_szStreamingDataPath = Application.streamingAssetsPath + "/" + szPlatformName + "/";
        if (Application.platform != RuntimePlatform.Android)
        {
            m_szStreamingAssetsPath = "file:///" + m_szStreamingAssetsPath;
            m_szStreamingDataPath = "file:///" + m_szStreamingDataPath;
        }
        m_szWriteLocalPath = "file:///" + m_szWriteLocalNoWWWPath;
        m_szWriteLocalDataPath = "file:///" + m_szWriteLocalDataNoWWWPath;

        Log.Debug("Application dataPath:" + Application.dataPath);
        Log.Debug("StreamingAssetsPath : " + m_szStreamingAssetsPath);
        Log.Debug("StreamingDataPath : " + m_szStreamingDataPath);
        Log.Debug("WriteLocalPath : " + m_szWriteLocalPath);
        Log.Debug("WriteLocalDataPath : " + m_szWriteLocalDataPath);
        Log.Debug("WriteLocalDataNoWWWPath : " + m_szWriteLocalDataNoWWWPath);
    }

    public static string WriteLocalNoWWWPath
    {
        get { return m_szWriteLocalNoWWWPath; }
    }

    public static string WriteLocalDataNoWWWPath
    {
        get { return m_szWriteLocalDataNoWWWPath; }
    }

    public static string WriteLocalPath
    {
        get { return m_szWriteLocalPath; }
    }

    public static string WriteLocalDataPath
    {
        get { return m_szWriteLocalDataPath; }
    }

    public static string StreamingDataPath
    {
        get { return m_szStreamingDataPath; }
    }

    public static string StreamingAssetsPath
    {
        get { return m_szStreamingAssetsPath; }
    }

    public static string WebAssetbundleBasePath
    {
        get { return m_szWebAssetbundleBasePath; }
        set
        {
            // An empty value is ignored and the previous base is kept. For a value of "a\\b" on
            // Android, the base becomes "a/b/" and the data path "a/b/ab/android/".
            if (value.Length > 0)
            {
                m_szWebAssetbundleBasePath = value.Replace('\\', '/');
                if (m_szWebAssetbundleBasePath[m_szWebAssetbundleBasePath.Length - 1] != '/')
                {
                    m_szWebAssetbundleBasePath += "/";
                }
                m_szWebAssetbundleDataPath = m_szWebAssetbundleBasePath + ABDefine.GetPlatformName() + "/";
            }
        }
    }

    public static string WebAssetbundleDataPath
    {
        get { return m_szWebAssetbundleDataPath; }
    }

    /// <summary>
    /// 资源文件完整路径（资源文件相对路径）
    /// </summary>
    /// <param name="szResPath">Relative路径</param>
    /// <param name="eArchivePathType">存档路径类型</param>
    public static string GetResFullPath(string szResPath, ArchivePathType eArchivePathType)
    {
        string szBasePath = string.Empty;
        string szFullPath;
        // A type with no case here, such as ArchivePath_URL, leaves the base empty, so
        // Path.Combine returns szResPath unchanged.
        switch (eArchivePathType)
        {
            case ArchivePathType.ArchivePath_StreamingAssets:
                szBasePath = m_szStreamingAssetsPath;
                break;
            case ArchivePathType.ArchivePath_StreamingData:
                szBasePath = m_szStreamingDataPath;
                break;
            case ArchivePathType.ArchivePath_WriteLocal:
                szBasePath = m_szWriteLocalPath;
                break;
            case ArchivePathType.ArchivePath_WriteLocalData:
                szBasePath = m_szWriteLocalDataPath;
                break;
            case ArchivePathType.ArchivePath_Server:
                szBasePath = m_szWebAssetbundleBasePath;
                break;
            case ArchivePathType.ArchivePath_ServerData:
                szBasePath = m_szWebAssetbundleDataPath;
                break;
            case ArchivePathType.ArchivePath_WriteLocalNoWWW:
                szBasePath = m_szWriteLocalNoWWWPath;
                break;
            case ArchivePathType.ArchivePath_WriteLocalDataNoWWW:
                szBasePath = m_szWriteLocalDataNoWWWPath;
                break;
        }

        // Path.Combine may insert a backslash between the parts on Windows, so all backslashes are
        // turned into forward slashes.
        szFullPath = Path.Combine(szBasePath, szResPath);
        szFullPath = szFullPath.Replace('\\', '/');
        return szFullPath;
    }

    public static string UrlEncode(string str)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str);
        // Every UTF-8 byte, letters included, becomes an escape in lowercase hex: "A" gives "%41",
        // "é" gives "%c3%a9".
        for (int i = 0; i < byStr.Length; i++)
        {
            sb.Append(@"%" + System.Convert.ToString(byStr[i], 16));
        }
        return (sb.ToString());
    }


    public static string GetWWWNoCacheUrl(string szResPath, ArchivePathType eArchivePathType)
    {
        string szNoCache = string.Empty;

        if (eArchivePathType == ArchivePathType.ArchivePath_Server
            || eArchivePathType == ArchivePathType.ArchivePath_ServerData
            || eArchivePathType == ArchivePathType.ArchivePath_URL)
        {
            string[] arrStrux = szResPath.Split('?');
            // Without a '?' a query of the time text, milliseconds and three random numbers is
            // added, so each request gets a different URL and misses any cache.
            if (arrStrux.Length <= 1)
            {
                System.DateTime time = System.DateTime.Now;
                string sTime = time.ToString("yyyyMMddHHmmss") + System.DateTime.Now.Millisecond.ToString();

                sTime += "r" + (Random.Range(0, int.MaxValue));
                sTime += "r" + (Random.Range(0, int.MaxValue));
                sTime += "r" + (Random.Range(0, int.MaxValue));
                szNoCache = "?nocache=" + sTime;
            }
            else
            {
                // With a query present, the text before the first '?' is the path and the
                // remaining parts are rejoined with '?', so "a.ab?v=3" keeps "?v=3" and no nocache
                // value is added.
                szResPath = arrStrux[0];
                for (int i = 1; i < arrStrux.Length; ++i)
                {
                    szNoCache += "?" + arrStrux[i];
                }

            }
        }

        // Local path types skip the branch above and get no query at all.
        string szURL = GetResFullPath(szResPath, eArchivePathType);
        szURL += szNoCache;

        Log.Debug(szURL);

        return szURL;
    }     
}

public class AudioClipWrap : MonoBehaviour
{
    [SerializeField]
    public AudioClip kAudioClip;    
}

public class DiskFullException : System.Exception
{
    public DiskFullException()
    {
    }

    public DiskFullException(string message)
        : base(message)
    {
    }

    public DiskFullException(string message, System.Exception innerException)
        : base(message, innerException)
    {
    }
}
