/*
 * Resolves resource names into loader requests and hands them to a WWWLoaderManager that it owns
 * and ticks every frame. A request gets a group folder prefix and a suffix. GetFullPath then picks
 * a streaming-data or write-local path from the kLocalDataListInfo table, and
 * GetDependWWWLoaderDatas attaches dependency requests from kLocalDependInfoDict before the
 * manager queues it. Both tables are assigned from outside and read on every request, so they must
 * be set before loads that need write-local paths or dependencies. SyncLoadText instead reads text
 * at once, from project folders in the editor or from an in-memory asset bundle on devices, after
 * passing the bytes through a static method loaded by reflection in Init.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 资源管理
/// </summary>
public class ResourceManager : MonoBehaviour
{
    static private ResourceManager m_Instance = null;
    /// <summary>
    /// The first read creates a GameObject kept across scene loads by DontDestroyOnLoad, attaches
    /// this component and runs Init, so every caller shares one instance. Until something reads
    /// this property no instance exists and Update never runs.
    /// </summary>
    static public ResourceManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject kGameObject = new GameObject("ResourceManager");
                DontDestroyOnLoad(kGameObject);
                m_Instance = kGameObject.AddComponent<ResourceManager>();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Resolved in Init from the assembly stored in the ABMemCreate text asset and stays null until
    /// then. OnPreHGABMemCreate invokes it on bytes that are about to become an asset bundle.
    /// </summary>
    public static System.Reflection.MethodInfo MemCreateAB;

    private WWWLoaderManager m_kWWWLoaderManager = new WWWLoaderManager();

    /// <summary>
    /// Set once in Init so a second call does nothing. Update checks it so the loader manager is
    /// ticked only after initialisation.
    /// </summary>
    private bool m_bInit = false;

    protected void Init()
    {
        if (m_bInit == false)
        {
            m_bInit = true;
            Log.Debug("ResourceManager Init");
            ArchivePath.Init();
            m_kWWWLoaderManager.Init();
            SetDataPathDic();

            // The TextAsset's raw bytes are an assembly image. After Assembly.Load has read them
            // the asset is no longer needed and is unloaded.
            UnityEngine.TextAsset text = Resources.Load("ABMemCreate", typeof(TextAsset)) as TextAsset;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(text.bytes);
            Resources.UnloadAsset(text);

            // If the type is missing, type is null and GetMethod throws here. If only the method
            // is missing, MemCreateAB stays null and each later Invoke throws inside
            // OnPreHGABMemCreate's try block, where it is logged.
            System.Type type = assembly.GetType("ABMemCreate");
            MemCreateAB = type.GetMethod("MemCreateAB");
        }
    }

    /// <summary>
    /// Invokes MemCreateAB with a null target, which reflection accepts only for a static method,
    /// and passes the array as its single argument. Any exception, from the call itself or from a
    /// null MemCreateAB, is logged and swallowed, so the caller goes on to build the bundle from
    /// the same array reference.
    /// </summary>
    public static void OnPreHGABMemCreate(byte[] kBytes)
    {
        long nLength = kBytes != null ? kBytes.Length : 0;
        try
        {
            MemCreateAB.Invoke(null, new object[] { kBytes });
        }
        catch (System.Exception ex)
        {
            Log.Debug("ABMemCreate Error: " + ex.Message);
        }
    }
    
    /// <summary>
    /// Per-group map from a file name without extension to a full path. GetFullPath and
    /// IsExistsFile read it only for groups where IsLoadFromEditorLocalData is true.
    /// </summary>
    public Dictionary<ResourceGroup, Dictionary<string, string>> m_DataPathDic = new Dictionary<ResourceGroup, Dictionary<string, string>>();

    void SetDataPathDic()
    {}

    /// <summary>
    /// Advances all pending loads by the frame delta. This happens only while this component is
    /// enabled and has been initialised.
    /// </summary>
    void Update()
    {
        if (m_bInit)
        {
            m_kWWWLoaderManager.Breath(Time.deltaTime);
        }
    }

    public WWWLoaderManager kWWWLoaderManager
    {
        get
        {
            return m_kWWWLoaderManager;
        }
    }

    /// <summary>
    /// Bundle entries keyed by relative path (group folder, name and suffix). An entry's
    /// mStreamFile chooses streaming data or write-local storage, and its mSize feeds uFileSize.
    /// While this is null, every bundle resolves to streaming data.
    /// </summary>
    public ABDataInfoDict m_kLocalDataListInfo;
    public ABDataInfoDict kLocalDataListInfo
    {
        get
        {
            return this.m_kLocalDataListInfo;
        }
        set
        {
            this.m_kLocalDataListInfo = value;
        }
    }

    /// <summary>
    /// Maps a bundle's relative path to the relative paths it depends on. While this is null,
    /// requests carry no dependencies.
    /// </summary>
    public ABDependInfoDict m_kLocalDependInfoDict;
    public ABDependInfoDict kLocalDependInfoDict
    {
        get
        {
            return this.m_kLocalDependInfoDict;
        }
        set
        {
            this.m_kLocalDependInfoDict = value;
        }
    }

    public void SetWebBasePath(string url)
    {
        ArchivePath.WebAssetbundleBasePath = url;
    }

    //异步加载场景
    public WWWLoader AsyncLoadScene(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupScene, onAsyncLoadComplete, context);
    }

    //异步加载角色
    public WWWLoader AsyncLoadCharacter(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupCharacter, onAsyncLoadComplete, context);
    }

    //异步加载ui
    public WWWLoader AsyncLoadGUI(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupGUI, onAsyncLoadComplete, context);
    }

    //异步加载音频
    public WWWLoader AsyncLoadAudio(string resName, bool bStream = false, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        // Audio keeps the caller's own extension instead of the bundle suffix, and this is the
        // only wrapper that forwards bStream.
        return AsyncLoadFromResNameWithSuffix(resName, bStream, ResourceGroup.ResourceGroupAudio, onAsyncLoadComplete, context);
    }

    //异步加载特效
    public WWWLoader AsyncLoadEffect(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupEffect, onAsyncLoadComplete, context);
    }

    public WWWLoader AsyncLoadTex(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupTex, onAsyncLoadComplete, context);
    }

    //加上AB后缀
    public WWWLoader AsyncLoadFromABResName(string resName, ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        // Example: resName "hero" with ResourceGroupCharacter becomes "hero" plus
        // ABDefine.szSuffix here, and AsyncLoad then prefixes the character folder. Null or empty
        // names return null and queue nothing.
        if (resName == string.Empty || resName == null)
        {
            Log.Warning("AsyncLoadFromABResName szRelativePath is empty");
            return null;
        }
        string szRelativePath = resName + ABDefine.szSuffix;
        return AsyncLoad(szRelativePath, false, eResourceGroup, onAsyncLoadComplete, context);
    }

    public WWWLoader AsyncLoadFromResNameWithSuffix(string resNameWithSuffix, bool bStream, ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        // A null name, or one that is only an extension, is rejected with a null loader. Any other
        // name goes to AsyncLoad unchanged.
        if (resNameWithSuffix == null || Path.GetFileNameWithoutExtension(resNameWithSuffix) == string.Empty)
        {
            Log.Warning("AsyncLoadFromOggResName szRelativePath is empty");
            return null;
        }
        return AsyncLoad(resNameWithSuffix, bStream, eResourceGroup, onAsyncLoadComplete, context);
    }

    /// <summary>
    /// Builds the same key GetFullPath looks up: group folder, "/", name, then the audio suffix for
    /// ResourceGroupAudio or the bundle suffix otherwise. Without a data list it returns false even
    /// if the file exists.
    /// </summary>
    public bool IsExistsFile(string resName, ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid)
    {
        string szRelativePath = ABDefine.GetResourceGroupPathName(eResourceGroup) + "/" + resName;
        if (eResourceGroup == ResourceGroup.ResourceGroupAudio)
        {
            szRelativePath += ABDefine.szSuffixAudio;
        }
        else
        {
            szRelativePath += ABDefine.szSuffix;
        }
        bool hasFile = false;

        if (IsLoadFromEditorLocalData(eResourceGroup)
            && m_DataPathDic.ContainsKey(eResourceGroup))
        {
            string szKey = Path.GetFileNameWithoutExtension(szRelativePath);
            Dictionary<string, string> szValueDic = m_DataPathDic[eResourceGroup];
            if (szValueDic.ContainsKey(szKey))
            {
                hasFile = true;
            }
        }
        else if (kLocalDataListInfo != null)
        {
            if (kLocalDataListInfo.mkDictABDataInfo.ContainsKey(szRelativePath))
            {
                hasFile = true;
            }
        }
        return hasFile;
    }

    /// <summary>
    /// 异步加载一个文件
    /// </summary>
    /// <param name="szRelativePath">"CRCDB.bytes"</param>
    /// <param name="bStream">是否以流方式加载音频</param>
    /// <param name="onAsyncLoadComplete">加载完成回调方法</param>
    /// <param name="context">回调时传回的上下文</param>
    /// <returns></returns>
    public WWWLoader AsyncLoad(string szRelativePath, bool bStream = false, ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        // ResourceGroupInvalid means the path already contains its folder. Any other group adds
        // its folder, and this prefixed path becomes the key for the data list, the dependency
        // table and CreateWWWLoader.
        if (eResourceGroup != ResourceGroup.ResourceGroupInvalid)
        {
            szRelativePath = ABDefine.GetResourceGroupPathName(eResourceGroup) + "/" + szRelativePath;
        }
        WWWLoaderData kWWWLoaderData = WWWLoaderData.CreateWWWLoader(szRelativePath);
        // These fields must be set before GetFullPath, which branches on
        // bIsLoadFromEditorLocalData and eResourceGroup.
        kWWWLoaderData.bIsLoadFromEditorLocalData = IsLoadFromEditorLocalData(eResourceGroup);
        kWWWLoaderData.eResourceGroup = eResourceGroup;
        kWWWLoaderData.eWWWAssetType = ABDefine.GetWWWAssetType(eResourceGroup);
        kWWWLoaderData.bAudioStream = bStream;
        // GetFullPath fails only when editor-local loading is on and the name is unmapped, and
        // then nothing is queued. Otherwise the manager may return an existing loader for the same
        // full path instead of a new one.
        if (GetFullPath(szRelativePath, ref kWWWLoaderData))
        {
            GetDependWWWLoaderDatas(szRelativePath, ref kWWWLoaderData);
            return m_kWWWLoaderManager.AsyncLoad(kWWWLoaderData, onAsyncLoadComplete, context);
        }
        return null;
    }

    public WWWLoader LoadAllShader()
    {
        return null;
    }

    public string SyncLoadText(string resName, ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupText, string fileExt = ".xml")
    {
        string szText = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            //加载Assets/Data下的资源
            string szFullPath = new DirectoryInfo("Assets/Data/").FullName
                + ABDefine.GetResourceGroupPathName(eResourceGroup)
                + Path.DirectorySeparatorChar + resName + fileExt;
            if (File.Exists(szFullPath) == false)
            {
                //加载Assets/uLua下的资源
                szFullPath = new DirectoryInfo("Assets/uLua/").FullName
                   + ABDefine.GetResourceGroupPathName(eResourceGroup)
                   + Path.DirectorySeparatorChar + resName + fileExt;
                if (File.Exists(szFullPath) == false)
                {
                    Log.Error("SyncLoadText: FileNotFound ----> " + resName + fileExt);
                    return string.Empty;
                }
            }
            // Windows matches names regardless of case, so File.Exists succeeds on a wrong casing.
            // Directory.GetFiles returns the name as stored on disk, so a request for "Item.xml"
            // when the file is "item.xml" fails the comparison and returns empty. Both separators
            // are normalised first so mixed slashes do not cause a mismatch.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                szFullPath = szFullPath.Replace('\\', Path.DirectorySeparatorChar);
                szFullPath = szFullPath.Replace('/', Path.DirectorySeparatorChar);
                string szPathDir = Path.GetDirectoryName(szFullPath);
                string szCheckFileName = Path.GetFileName(szFullPath);
                string[] szFiles = Directory.GetFiles(szPathDir, szCheckFileName, SearchOption.TopDirectoryOnly);
                if (szFiles[0] != szFullPath)
                {
                    Log.Error("SyncLoadText: 文件名大小写不对 ----> " + resName + fileExt);
                    return string.Empty;
                }
            }
            szText = File.ReadAllText(szFullPath, Encoding.UTF8);
        }
        else
        {
            // The directory part is dropped, so "ui/login" becomes "login" and is looked up
            // directly under the group folder with the bundle suffix.
            int index = resName.LastIndexOf('/');
            if (index != -1)
            {
                resName = resName.Substring(index + 1);
            }
            string szRelativePath = resName + ABDefine.szSuffix;
            szRelativePath = ABDefine.GetResourceGroupPathName(eResourceGroup) + "/" + szRelativePath;

            AssetBundle kAssetBundle = null;
            // This loader data only resolves a path for LoadFile and never reaches the manager, so
            // no caching, dependencies or callbacks apply.
            WWWLoaderData kWWWLoaderData = WWWLoaderData.CreateWWWLoader(szRelativePath);
            kWWWLoaderData.bIsLoadFromEditorLocalData = false;
            kWWWLoaderData.eResourceGroup = eResourceGroup;
            kWWWLoaderData.eWWWAssetType = ABDefine.GetWWWAssetType(eResourceGroup);
            kWWWLoaderData.bAudioStream = false;

            if (GetFullPath(szRelativePath, ref kWWWLoaderData))
            {
                // A null array or a failed bundle leaves szText empty. Unload(true) destroys the
                // TextAsset only after its text has been copied into szText.
                byte[] kBytes = LoadFile(kWWWLoaderData);
                OnPreHGABMemCreate(kBytes);
                kAssetBundle = kBytes != null ? AssetBundle.CreateFromMemoryImmediate(kBytes) : null;
                if (kAssetBundle != null)
                {
                    TextAsset textAssets = kAssetBundle.mainAsset as TextAsset;
                    szText = textAssets.text;
                    kAssetBundle.Unload(true);
                }
            }
        }
        return szText;
    }

    /// <summary>
    /// Returns false for every group, so AsyncLoad and IsExistsFile take the data-list branches
    /// instead of m_DataPathDic.
    /// </summary>
    public bool IsLoadFromEditorLocalData(ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid)
    {
        return false;
    }

    /// <summary>
    /// Returns "&lt;platform&gt;/&lt;movie folder&gt;/&lt;movieName&gt;" unless the data list has
    /// an entry for the movie with mStreamFile false. In that case it returns the
    /// ArchivePath_WriteLocalDataNoWWW path. A missing list or missing entry falls back to the
    /// packaged form.
    /// </summary>
    public string GetMoviePath(string movieName)
    {
        string szMovieRelativePath = ABDefine.GetResourceGroupPathName(ResourceGroup.ResourceGroupMovie) + "/" + movieName;
        string szPath = ABDefine.GetPlatformName() + "/" + szMovieRelativePath;
        string szWritePath = ArchivePath.GetResFullPath(szMovieRelativePath, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
        if (kLocalDataListInfo != null)
        {
            if (kLocalDataListInfo.mkDictABDataInfo.ContainsKey(szMovieRelativePath) == true)
            {
                if (kLocalDataListInfo.mkDictABDataInfo[szMovieRelativePath].mStreamFile == true)
                {
                    return szPath;
                }
                else
                {
                    return szWritePath;
                }
            }
            else
            {
                return szPath;
            }
        }
        else
        {
            return szPath;
        }
    }

    /// <summary>
    /// Fills szFullPath and eArchivePathType in place. The data-list and fallback branches always
    /// return true without touching the disk, so a missing file only shows up when it is read.
    /// </summary>
    protected bool GetFullPath(string resPath, ref WWWLoaderData kWWWLoaderData)
    {
        bool hasFile = true;
        if (kWWWLoaderData.bIsLoadFromEditorLocalData && m_DataPathDic.ContainsKey(kWWWLoaderData.eResourceGroup))
        {
            string szKey = Path.GetFileNameWithoutExtension(resPath);
            Dictionary<string, string> szValueDic = m_DataPathDic[kWWWLoaderData.eResourceGroup];
            if (szValueDic.ContainsKey(szKey))
            {
                kWWWLoaderData.szFullPath = szValueDic[szKey];
                kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_StreamingData;
            }
            if (kWWWLoaderData.szFullPath == null || kWWWLoaderData.szFullPath == string.Empty)
            {
                hasFile = false;
            }
        }
        else if (kLocalDataListInfo != null)
        {
            if (kLocalDataListInfo.mkDictABDataInfo.ContainsKey(resPath))
            {
                if (kLocalDataListInfo.mkDictABDataInfo[resPath].mStreamFile == true)
                {
                    kWWWLoaderData.szFullPath = ArchivePath.GetResFullPath(resPath, ArchivePathType.ArchivePath_StreamingData);
                    kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_StreamingData;
                }
                else
                {
                    kWWWLoaderData.szFullPath = ArchivePath.GetResFullPath(resPath, ArchivePathType.ArchivePath_WriteLocalData);
                    kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_WriteLocalData;
                }
                // A recorded size of 0 is raised to 1, so a listed file never carries a zero
                // uFileSize.
                kWWWLoaderData.uFileSize = (uint)kLocalDataListInfo.mkDictABDataInfo[resPath].mSize;
                if (kWWWLoaderData.uFileSize == 0)
                {
                    kWWWLoaderData.uFileSize = 1;
                }
            }
            else
            {
                kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_StreamingData;
                kWWWLoaderData.szFullPath = ArchivePath.GetResFullPath(resPath, ArchivePathType.ArchivePath_StreamingData);
            }
        }
        else
        {
            kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_StreamingData;
            kWWWLoaderData.szFullPath = ArchivePath.GetResFullPath(resPath, ArchivePathType.ArchivePath_StreamingData);
        }
        // Path types other than these four keep the nMaxTryCount that CreateWWWLoader set.
        if (kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocalData
            || kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocal
            || kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_StreamingData
            || kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_StreamingAssets)
        {
            //手机本地或客户端文件，请求重试应是0次
            kWWWLoaderData.nMaxTryCount = 0;
        }
        return hasFile;
    }

    /// <summary>
    /// Adds one loader data per listed dependency. Each takes its asset type from its own path via
    /// GetWWWAssetTypeInDep, and the bool GetFullPath returns is not used. Editor-local requests,
    /// or a missing table, leave kDependWWWLoaderDatas unset.
    /// </summary>
    protected void GetDependWWWLoaderDatas(string szRelativePath, ref WWWLoaderData kWWWLoaderData)
    {
        if (!kWWWLoaderData.bIsLoadFromEditorLocalData && kLocalDependInfoDict != null)
        {
            if (kLocalDependInfoDict.mkABDependInfoDict.ContainsKey(szRelativePath))
            {
                kWWWLoaderData.kDependWWWLoaderDatas = new List<WWWLoaderData>();

                foreach (string szDependRelativePath in kLocalDependInfoDict.mkABDependInfoDict[szRelativePath])
                {
                    WWWLoaderData kDependWWWLoaderData = WWWLoaderData.CreateWWWLoader(szDependRelativePath);
                    GetFullPath(szDependRelativePath, ref kDependWWWLoaderData);
                    kDependWWWLoaderData.eWWWAssetType = ABDefine.GetWWWAssetTypeInDep(szDependRelativePath);
                    kWWWLoaderData.kDependWWWLoaderDatas.Add(kDependWWWLoaderData);
                }
            }
        }
    }

    /// <summary>
    /// Skips group prefixes, the data list and dependencies. The caller picks the storage type, and
    /// GetFullPath never runs, so the retry count stays as created.
    /// </summary>
    public WWWLoader AsyncLoadFile(string szPath, ArchivePathType eArchivePathType, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        WWWLoaderData kWWWLoaderData = WWWLoaderData.CreateWWWLoader(szPath);
        kWWWLoaderData.eArchivePathType = eArchivePathType;
        kWWWLoaderData.szFullPath = ArchivePath.GetWWWNoCacheUrl(szPath, eArchivePathType);
        return m_kWWWLoaderManager.AsyncLoad(kWWWLoaderData, onAsyncLoadComplete, context);
    }

    /// <summary>
    /// Fetches a server file as text. OpenDataUrl below keeps the asset type CreateWWWLoader gives.
    /// </summary>
    public WWWLoader OpenUrl(string szRelativePath, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        WWWLoaderData kWWWLoaderData = WWWLoaderData.CreateWWWLoader(szRelativePath);
        kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_Server;
        kWWWLoaderData.szFullPath = ArchivePath.GetWWWNoCacheUrl(szRelativePath, ArchivePathType.ArchivePath_Server);
        kWWWLoaderData.eWWWAssetType = WWWAssetType.WWWAssetType_Text;
        return m_kWWWLoaderManager.AsyncLoad(kWWWLoaderData, onAsyncLoadComplete, context);
    }

    public WWWLoader OpenDataUrl(string szRelativePath, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        WWWLoaderData kWWWLoaderData = WWWLoaderData.CreateWWWLoader(szRelativePath);
        kWWWLoaderData.eArchivePathType = ArchivePathType.ArchivePath_ServerData;
        kWWWLoaderData.szFullPath = ArchivePath.GetWWWNoCacheUrl(szRelativePath, ArchivePathType.ArchivePath_ServerData);
        return m_kWWWLoaderManager.AsyncLoad(kWWWLoaderData, onAsyncLoadComplete, context);
    }

    public void UnloadWWWLoader(WWWLoader wwwLoader, bool bForce = false)
    {
        m_kWWWLoaderManager.UnloadWWWLoader(wwwLoader, bForce);
    }

    /// <summary>
    /// Clears every loader still in progress. Finished loaders are cleared too, except permanent
    /// files, GUI and shader loaders, and the given paths.
    /// </summary>
    public void ClearAllExceptNerverRelase(HashSet<string> kTempDontReleaseFileList)
    {
        m_kWWWLoaderManager.ClearAllExceptNerverRelase(kTempDontReleaseFileList);
    }

    //后台加载的UI（延时）
    public List<string> m_kLateLoadResList = new List<string>();
    /// <summary>
    /// Same request as AsyncLoadGUI. Late handling applies only if the loader's RelativePath is in
    /// m_kLateLoadResList when Breath sees it finish.
    /// </summary>
    public WWWLoader AsyncLoadLateGUI(string resName, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        return AsyncLoadFromABResName(resName, ResourceGroup.ResourceGroupGUI, onAsyncLoadComplete, context);
    }

    /// <summary>
    /// 读取文件,加载资源文件
    /// </summary>
    /// <param name="kWWWLoaderData"></param>
    /// <returns></returns>
    public static byte[] LoadFile(WWWLoaderData kWWWLoaderData)
    {
        //kWWWLoaderData.szRelativePath 用于从包内资源读取文件
        //kWWWLoaderData.szFullPath 文件的全路径，用于从本地读取文件
        string szFullPath = kWWWLoaderData.szFullPath;
        szFullPath = szFullPath.Replace("file:///", string.Empty);
        byte[] kBytes = null;

        // The Windows editor always reads from disk. Elsewhere only write-local types read from
        // disk, and all other types go through UpdateNativePlugin using the platform name plus
        // szRelativePath instead of szFullPath.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (File.Exists(szFullPath))
            {
                kBytes = File.ReadAllBytes(szFullPath);
            }
        }
        else if (kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocalData
            || kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocal)
        {
            if (File.Exists(szFullPath))
            {
                kBytes = File.ReadAllBytes(szFullPath);
            }
        }
        else
        {
            //此处得到：Android/CRCDB.bytes
            szFullPath = ABDefine.GetPlatformName() + "/" + kWWWLoaderData.szRelativePath;
            //若能找到原始资源
            if (UpdateNativePlugin.IsAssetFileExists(szFullPath) == true)
            {
                kBytes = UpdateNativePlugin.ReadAssetFile(szFullPath);
            }
        }

        // Null means the file was missing, and the logged path is the last one tried.
        if (kBytes == null)
        {
            string szMessage = "LoadFile: " + szFullPath + " can not find";
            Log.Error(szMessage);
        }
        return kBytes;
    }
}
