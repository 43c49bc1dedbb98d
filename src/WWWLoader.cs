/*
 * Loads one resource through a state machine that Breath advances each tick. BeginLoad picks
 * WaitDependLoad when a dependency list is given, else MainLoading; MainLoading gets the bytes
 * either from a WWW request or from a synchronous disk read, depending on path type, platform and
 * whether the resource counts as a bundle. Bundle bytes then pass through an asynchronous
 * AssetBundle build, and OnWWWLoaded sets m_bDone, records the first error and pulls out the main
 * object, all objects or an audio clip. Dependency loaders are shared: the constructor raises
 * their counts, ClearDependWWWLoaders lowers them, and a count reaching zero asks the manager to
 * unload that loader. Callers construct, call BeginLoad, then tick Breath until isDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Acts as a coroutine: MoveNext returns true until loading is done, so a caller can yield on it.
/// </summary>
public class WWWLoader : IEnumerator
{


    /// <summary>
    /// Order of moves: Invalid until BeginLoad, then WaitDependLoad, MainLoading,
    /// AsyncLoadAssetBundle (bundles only), Done; a dependency error or exhausted retries jump
    /// straight to Done.
    /// </summary>
    public enum WWWLoaderState
    {
        WWWLoaderState_Invalid = 0,
        WWWLoaderState_WaitDependLoad = 1,  //等待依赖资源
        WWWLoaderState_MainLoading = 2,  //加载本身文件,file 或者是 hgab
        WWWLoaderState_AsyncLoadAssetBundle = 3,  //加载AB包
        WWWLoaderState_Done = 4,  //加载结束
    }

    public object[] LoadUIArg;
    public SameRequestCache m_kSameRequestCache = new SameRequestCache();

    //加载状态
    private WWWLoaderState m_eCurrWWWLoaderState;
    /// <summary>
    /// Stamped with the raw local clock when a bundle is obtained in OnWWWLoaded and again by
    /// UpdateTime.
    /// </summary>
    public DateTime m_dLastActiveTime;
    //加载尝试的次数与WWWLoaderData.nMaxTryCount有关系
    private int m_nCurrTryCount;

    //网络加载
    private WWW m_kwww;
    // 加载出的资源
    private Object[] m_kAllAsset;
    /// <summary>
    /// Taken from the bundle's mainAsset, falling back to the first LoadAll object when that is
    /// null; in editor mode it comes from Resources.LoadAssetAtPath.
    /// </summary>
    private Object m_kMainAsset;
    private AssetBundle m_AB;
    /// <summary>
    /// Set by OnWWWLoaded and OnEditorResLoaded even when an error was recorded, so isDone means
    /// finished, not succeeded.
    /// </summary>
    private bool m_bDone;
    private bool m_bDispose;
    /// <summary>
    /// First error wins: a dependency failure, the WWW error or a missing WWW in the bundle path;
    /// later stages only copy in an error while this is still null.
    /// </summary>
    private string m_szError;
    private bool m_bAutoUnload;
    //是不是被其它引用，这个是相对于本身分配的内存而言
    private bool m_bDepend;
    //这个是计数，支持多次引用
    private int m_nDependCount;
    /// <summary>
    /// Used here only to unload this loader once its dependency count drops to zero.
    /// </summary>
    private WWWLoaderManager m_kWWWLoaderManager;
    /// <summary>
    /// ClearDependWWWLoaders clears and nulls the dependency list on this data object itself, not
    /// on a copy held by the loader.
    /// </summary>
    private WWWLoaderData m_kWWWLoaderData;
    private AssetBundleRequest m_kAssetBundleRequest;

    //本地硬盘加载
    private AssetBundleCreateRequest m_kAssetBundleCreateRequest;
    private AssetBundle m_HGAB;
    private AudioClip m_kAudioClip;
    /// <summary>
    /// Filled from the WWW or from ResourceManager.LoadFile, and kept after loading so Bytes can
    /// still return it.
    /// </summary>
    private byte[] m_kFileBytes;

    /// <summary>
    /// Each dependency's reference count rises here; ClearDependWWWLoaders releases them.
    /// </summary>
    public WWWLoader(WWWLoaderData kWWWLoaderData, WWWLoaderManager kWWWLoaderManager)
    {
        m_kWWWLoaderManager = kWWWLoaderManager;
        m_kWWWLoaderData = kWWWLoaderData;

        //这个是依赖于本身的文件(就是Dependencies加载的部分)
        if (m_kWWWLoaderData.kDependWWWLoaders != null)
        {
            // A loader listed twice is counted twice, matching the two ReleaseDepend calls
            // ClearDependWWWLoaders makes for it.
            foreach (WWWLoader k in m_kWWWLoaderData.kDependWWWLoaders)
            {
                k.AddDepend();
            }
        }
    }

    /// <summary>
    /// Only the escaping differs by case: a local path with a space becomes %20 on iPhone, or on
    /// Android for writable paths, but is passed unchanged on Windows.
    /// </summary>
    public WWW CreateWWW(string szPath)
    {
        string szRealPath = szPath;
        if (m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_Server ||
           m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_ServerData)
        {
            // Server paths are URI-escaped; local paths are escaped only on Android writable paths
            // and on iPhone.
            szRealPath = Uri.EscapeUriString(szPath);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocalData ||
                    m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_WriteLocal)
                {
                    szRealPath = Uri.EscapeUriString(szPath);
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                szRealPath = Uri.EscapeUriString(szPath);
            }


        }

        // The request starts at construction; Breath polls isDone on later ticks.
        return new WWW(szRealPath);
    }

    public WWWLoaderState GetWWWLoaderState()
    {
        return m_eCurrWWWLoaderState;
    }

    public WWWLoaderData kWWWLoaderData
    {
        get
        {
            return m_kWWWLoaderData;
        }
    }

    public void BeginLoad(float deltaTime)
    {
        // Only the first call starts a load; later calls are ignored.
        if (m_eCurrWWWLoaderState != WWWLoaderState.WWWLoaderState_Invalid)
        {
            return;
        }
        //先加载依赖的文件
        if (m_kWWWLoaderData.kDependWWWLoaders != null)
        {
            // A non-null but empty list still passes through WaitDependLoad, which clears on the
            // next Breath because nothing is pending.
            m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_WaitDependLoad;
        }
        else
        {
            m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_MainLoading;
        }
    }

    protected void CheckMainAssetLoad()
    {
    }


    /// <summary>
    /// Synchronous read; File.ReadAllBytes throws on a missing file, and the exception reaches the
    /// caller.
    /// </summary>
    public byte[] LoadFile(string path)
    {
        return File.ReadAllBytes(path);
    }

    /// <summary>
    /// m_bDepend is set by AddDepend from a dependant's constructor, so a shader or audio loader
    /// that another loader depends on is read as a bundle.
    /// </summary>
    private bool IsAssetBundle()
    {
        //只有 资源 场景 属性的才算是一个ld，其它如shader,audio等等。。。都不算
        if (m_bDepend || m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Asset ||
            m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Scene)
        {
            return true;
        }
        return false;
    }

    private bool IsUseWWWLoad()
    {
        bool bWWWLoad = false;

        if (m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_Server ||
           m_kWWWLoaderData.eArchivePathType == ArchivePathType.ArchivePath_ServerData)
        {
            bWWWLoad = true;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer
            )
        {
            if (IsAssetBundle())
            {
                bWWWLoad = false;
            }

            else
            {
                bWWWLoad = true;
            }

        }
        else
        {
            bWWWLoad = true;

        }

        return bWWWLoad;
    }

    // 文件加载完毕
    private void OnFileBytes(WWW aWWW)
    {
        if (aWWW != null)
        {
            m_kFileBytes = aWWW.bytes;
        }
        else
        {
            m_kFileBytes = ResourceManager.LoadFile(m_kWWWLoaderData);
        }


        bool bCreateRequest = false;
        // Drops any bundle from an earlier pass so OnWWWLoaded cannot pick up a stale one.
        m_HGAB = null;
        // Bundles build asynchronously from the bytes; a null request (no bytes) falls through to
        // Done.
        if (m_szError == null && IsAssetBundle())
        {
            //异步加载 AB 资源
            m_kAssetBundleCreateRequest = HGABMemCreate();


            if (m_kAssetBundleCreateRequest != null)
            {
                m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_AsyncLoadAssetBundle;
                bCreateRequest = true;
            }
        }
        // For a disk read that returned no bytes, www is null as well, so OnWWWLoaded ends in its
        // www-is-null branch and records an error for the path.
        if (!bCreateRequest)
        {
            //加载完毕
            m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_Done;
            OnWWWLoaded();
        }
    }

    /// <summary>
    /// Each call runs at most one branch of the else-if chain, so leaving WaitDependLoad for
    /// MainLoading takes effect only on the next call. A disk-read bundle needs one tick to read
    /// and start the build, then further ticks until the build reports done.
    /// </summary>
    public void Breath(float deltaTime)
    {
        if (m_eCurrWWWLoaderState == WWWLoaderState.WWWLoaderState_Invalid || m_eCurrWWWLoaderState == WWWLoaderState.WWWLoaderState_Done)
        {
            return;
        }

        // Editor-local data skips all stages and finishes in one tick.
        if (m_kWWWLoaderData.bIsLoadFromEditorLocalData)
        {
            OnEditorResLoaded();
            m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_Done;
            return;
        }

        //加载本身文件
        if (m_eCurrWWWLoaderState == WWWLoaderState.WWWLoaderState_MainLoading)
        {
            if (IsUseWWWLoad())
            {
                // Created on the first MainLoading tick, so no request starts before all
                // dependencies have finished.
                if (m_kwww == null)
                {
                    m_kwww = CreateWWW(m_kWWWLoaderData.szFullPath);
                }

                // While the download is running nothing happens, and the next tick polls again.
                if (m_kwww.isDone)
                {
                    if (m_kwww.error != null)
                    {
                        Log.Warning(string.Format("Load {0} , try count: {1}, enter error: {2}",
                            m_kWWWLoaderData.szFullPath, m_nCurrTryCount, m_kwww.error));
                        // With nMaxTryCount 3, the first attempt plus three retries are made
                        // before giving up.
                        if (m_nCurrTryCount >= m_kWWWLoaderData.nMaxTryCount)
                        {
                            //加载出错。。。
                            OnWWWLoaded();
                            m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_Done;
                        }
                        else
                        {
                            // The new request is polled from the next tick on; the count rises
                            // only on failures, not on the first attempt.
                            m_kwww = CreateWWW(m_kWWWLoaderData.szFullPath);
                            m_nCurrTryCount++;
                        }

                    }
                    else
                    {
                        //处理二进制
                        OnFileBytes(m_kwww);
                    }
                }
            }
            else
            {
                //同步读取硬盘资源
                OnFileBytes(null);
            }
        }



        //等待异步创建AssetBundle
        else if (m_eCurrWWWLoaderState == WWWLoaderState.WWWLoaderState_AsyncLoadAssetBundle)
        {
            // The request is not null here, because OnFileBytes enters this state only after
            // getting a non-null request.
            if (m_kAssetBundleCreateRequest.isDone)
            {
                m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_Done;
                m_HGAB = m_kAssetBundleCreateRequest.assetBundle;
                m_kAssetBundleCreateRequest = null;
                OnWWWLoaded();
            }
        }

        //等待依赖资源加载
        else if (m_eCurrWWWLoaderState == WWWLoaderState.WWWLoaderState_WaitDependLoad)
        {
            bool bAllDependLoadDone = true;

            foreach (WWWLoader kDepend in m_kWWWLoaderData.kDependWWWLoaders)
            {
                // Any failed dependency fails this loader immediately, even if others are still
                // loading.
                if (kDepend.Error != null)
                {
                    // Only the first failing dependency in list order is reported, and its own
                    // error text is appended.
                    m_szError = "Load Error Depend File " + kDepend.Error;
                    break;
                }
            }

            if (m_szError == null)
            {
                foreach (WWWLoader kDepend in m_kWWWLoaderData.kDependWWWLoaders)
                {
                    if (kDepend.isDone == false)
                    {
                        bAllDependLoadDone = false;
                        break;
                    }
                }

                // The main file is not fetched until every dependency reports done.
                if (bAllDependLoadDone)
                {
                    //依赖文件加载完毕，再加载本身
                    m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_MainLoading;
                }

            }
            // 依赖文件加载出错
            else
            {
                // The dependency error is already set, so OnWWWLoaded skips extraction and only
                // disposes.
                OnWWWLoaded();
                m_eCurrWWWLoaderState = WWWLoaderState.WWWLoaderState_Done;
            }
        }
    }

    /// <summary>
    /// Returns null when no bytes were read, which sends OnFileBytes straight to Done.
    /// </summary>
    private AssetBundleCreateRequest HGABMemCreate()
    {
        if (m_kFileBytes == null)
        {
            return null;
        }
        // The byte buffer is handed to ResourceManager before the bundle is built from it.
        ResourceManager.OnPreHGABMemCreate(m_kFileBytes);
        return AssetBundle.CreateFromMemory(m_kFileBytes);
    }

    public bool IsDepend()
    {
        return m_bDepend;
    }

    //依赖的资源+1
    public void AddDepend()
    {
        // The flag stays true after the count falls back to zero, so IsAssetBundle keeps treating
        // this loader as a bundle.
        m_bDepend = true;
        ++m_nDependCount;
    }

    //依赖计数器-1
    public void ReleaseDepend()
    {
        // Extra releases below zero are ignored.
        if (m_nDependCount <= 0)
        {
            return;
        }
        --m_nDependCount;

        //依赖计数归0了，并且不是着色器，那么卸载
        if (m_nDependCount == 0 && m_kWWWLoaderData.eWWWAssetType != WWWAssetType.WWWAssetType_Shader)
        {
            m_kWWWLoaderManager.UnloadWWWLoader(this, false);
        }
    }

    // 释放AB包(包括依赖资源)
    public void ClearWebStream()
    {
        //清理【依赖资源】
        if (m_kWWWLoaderData.kDependWWWLoaders != null)
        {
            foreach (WWWLoader k in m_kWWWLoaderData.kDependWWWLoaders)
            {
                // Recurses into dependencies first; a shared dependency is visited once per path
                // to it.
                k.ClearWebStream();
            }
        }

        if (m_AB != null)
        {
            m_kAssetBundleCreateRequest = null;
            m_AB.Unload(false);
            m_AB = null;
        }
    }

    #region 属性与变量
    /// <summary>
    /// Null means no failure so far; it is not reset by a retry.
    /// </summary>
    public string Error
    {
        get
        {
            return m_szError;
        }
    }

    public bool bAutoUnload
    {
        get
        {
            return m_bAutoUnload;
        }
        set
        {
            m_bAutoUnload = value;
        }
    }
    /// <summary>
    /// Only Asset, StreamAudio and Texture types load an object here; any other type just finishes
    /// with no asset and no error.
    /// </summary>
    public void OnEditorResLoaded()
    {
        //先判断主资源加载和依赖资源加载
        if (m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Asset ||
            m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_StreamAudio ||
            m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Texture)
        {
            m_kMainAsset = Resources.LoadAssetAtPath(FullPath, typeof(Object));

            //如果是StreamAudio，则直接加载音频剪辑
            if (m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_StreamAudio)
            {
                // The WWW is null on this path, so GetWWWAudioClip takes its editor branch and
                // casts the loaded main asset.
                GetWWWAudioClip();
            }
        }
        m_bDone = true;
    }

    public void OnWWWLoaded()
    {
        m_bDone = true;

        // A WWW error is copied only if no earlier error, such as a dependency failure, was set.
        if (m_szError == null && www != null)
        {
            m_szError = www.error;
        }


        if (m_szError == null)
        {
            if (IsAssetBundle())
            {
                try
                {
                    if (m_HGAB != null)
                    {
                        m_AB = m_HGAB; //异步的asset bundle
                    }
                    else
                    {
                        if (www == null)
                        {
                            Log.Error("OnWWWLoaded: www is null");
                            m_szError = "Load Error File " + FullPath;
                            // With www null, Dispose only marks this loader disposed.
                            Dispose();
                            return;
                        }
                        m_AB = www.assetBundle;//默认的www返回的assetbundle

                    }
                    m_dLastActiveTime = System.DateTime.Now;
                }
                catch (System.Exception ex)
                {
                    Log.Error("OnWWWLoaded: IsAssetBundle ------>" + ex.Message);
                    // The exception leaves Breath after the state is already Done and m_bDone is
                    // true, so the loader is not retried.
                    throw;
                }

                
            }


            // Dependency bundles keep their AB loaded for dependants; only the WWW is disposed.
            if (m_bDepend)
            {
                try {
                    // m_bDepend implies IsAssetBundle, so m_AB was assigned above; if it is still
                    // null this line throws, and the catch logs and rethrows.
                    m_kMainAsset = m_AB.mainAsset;
                    m_kAllAsset = m_AB.LoadAll();
                    if (m_kMainAsset == null && m_kAllAsset != null && m_kAllAsset.Length > 0)
                    {
                        m_kMainAsset = m_kAllAsset[0];
                    }

                    // Only the WWW is released here; the bundle stays for dependants until
                    // ClearWebStream or a clear method unloads it.
                    Dispose();
                }
                catch (System.Exception ex)
                {
                    Log.Error("OnWWWLoaded: m_bDepend ------>" + ex.Message);
                    throw;
                }
            }
            else if (m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Asset)
            {
                try
                {
                    m_kMainAsset = m_AB.mainAsset;
                    m_kAllAsset = m_AB.LoadAll();
                    if (m_kMainAsset == null && m_kAllAsset != null && m_kAllAsset.Length > 0)
                    {
                        m_kMainAsset = m_kAllAsset[0];
                    }
                    // Plain assets unload their bundle right after extracting objects, keeping
                    // only loaded objects.
                    ClearWWWLoaderOnLoad();
                }
                catch (System.Exception ex)
                {
                    Log.Error("OnWWWLoaded: WWWAssetType_Asset ------>" + ex.Message);
                    throw;
                }
            }
            else if (m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Shader)
            {
                try
                {
                    m_kMainAsset = m_AB.mainAsset;
                    Log.Debug("Delay Time " + FullPath);

                    m_kAllAsset = m_AB.LoadAll();
                    if (m_kMainAsset == null && m_kAllAsset != null && m_kAllAsset.Length > 0)
                    {
                        m_kMainAsset = m_kAllAsset[0];
                    }
                }
                catch (System.Exception ex)
                {
                    Log.Error("OnWWWLoaded: WWWAssetType_Shader ------>" + ex.Message);
                    throw;
                }
            }
            else if (m_kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_StreamAudio)
            {
                try
                {
                        GetWWWAudioClip();
                }
                catch (System.Exception ex)
                {
                    Log.Error("OnWWWLoaded: WWWAssetType_StreamAudio ------>" + ex.Message);
                    throw;
                }

               
            }
        }
        else
        {
            // On error no objects are extracted and m_AB stays null; only the WWW is released.
            Dispose();
        }
    }

    public void Dispose()
    {
        // Dispose is idempotent; the WWW is disposed at most once.
        if (!m_bDispose)
        {
            if (www != null)
            {
                www.Dispose();
            }

            m_bDispose = true;
        }
    }

    /// <summary>
    /// Lets callers mark the loader as recently used with the raw local clock.
    /// </summary>
    public void UpdateTime()
    {
        m_dLastActiveTime = System.DateTime.Now;
    }

    /// <summary>
    /// Returns null when an error is set, or when there is neither a WWW nor editor data.
    /// </summary>
    public AudioClip GetWWWAudioClip()
    {
        if (m_kAudioClip == null && Error == null)
        {
            if (www != null)
            {
                // Audio is taken from WWW once and cached; the clip is named by relative path for
                // diagnostics.
                m_kAudioClip = www.GetAudioClip(false, m_kWWWLoaderData.bAudioStream);
                m_kAudioClip.name = RelativePath;
            }
            else if (m_kWWWLoaderData.bIsLoadFromEditorLocalData)
            {
                // Null when the editor main asset is not an AudioClip.
                m_kAudioClip = m_kMainAsset as AudioClip;
            }
        }

        return m_kAudioClip;
    }
    public WWW www
    {
        get
        {
            return m_kwww;
        }
        set
        {
            m_kwww = value;
        }
    }

    public AssetBundle AB
    {
        get
        {
            return m_AB;
        }
    }

    public WWWAssetType eWWWAssetType
    {
        get
        {
            return m_kWWWLoaderData.eWWWAssetType;
        }
    }

    public Object MainAsset
    {
        get
        {
            return m_kMainAsset;
        }
    }

    /// <summary>
    /// Returns the AssetBundle object itself, not the m_kAllAsset array, and becomes null once the
    /// bundle is unloaded.
    /// </summary>
    public Object AllAsset
    {
        get
        {
            return m_AB;
        }
    }

    /// <summary>
    /// Still holds the file bytes after loading, since no clear method nulls them.
    /// </summary>
    public byte[] Bytes
    {
        get
        {
            return m_kFileBytes;
        }
    }

    //资源RelativePath路径，用于提示
    public string RelativePath
    {
        get
        {
            return m_kWWWLoaderData.szRelativePath;
        }
    }
    //资源全路径
    public string FullPath
    {
        get
        {
            return m_kWWWLoaderData.szFullPath;
        }
    }
    //资源文件名
    public string ResName
    {
        get
        {
            return Path.GetFileNameWithoutExtension(m_kWWWLoaderData.szFullPath);
        }
    }
    #endregion

    #region 一些简单的方法
    // 释放依赖的文件并清空依赖列表
    public void ClearDependWWWLoaders()
    {
        if (m_kWWWLoaderData.kDependWWWLoaders != null)
        {
            foreach (WWWLoader kWWWLoader in m_kWWWLoaderData.kDependWWWLoaders)
            {
                kWWWLoader.ReleaseDepend();
            }
            // Clear runs before nulling, so anything else holding the same list object sees it
            // empty.
            m_kWWWLoaderData.kDependWWWLoaders.Clear();
            m_kWWWLoaderData.kDependWWWLoaders = null;
        }
    }

    // 在使用了AB包完成一系列操作之后
    //1.ClearDependWWWLoaders
    //2.Dispose
    //3.AssetBundle.Unload(false)
    //4.AudioClip清空
    public void ClearWWWLoaderOnLoad()
    {
        ClearDependWWWLoaders();
        Dispose();

        if (m_AB != null)
        {
            m_kAssetBundleCreateRequest = null;
            m_AB.Unload(false);
            m_AB = null;
        }

        if (m_kAudioClip != null)
        {
            if (!m_kWWWLoaderData.bIsLoadFromEditorLocalData)
            {
                // Editor-loaded clips belong to the asset database and are not destroyed.
                UnityEngine.Object.DestroyObject(m_kAudioClip);
            }
            m_kAudioClip = null;
        }
    }

    /// <summary>
    /// bForce matters only for the Asset type; a clear that is not forced just drops references and
    /// leaves the objects to Unity.
    /// </summary>
    public void ClearWWWLoader(bool bForce)
    {
        ClearDependWWWLoaders();
        Dispose();

        switch (m_kWWWLoaderData.eWWWAssetType)
        {
            case WWWAssetType.WWWAssetType_Asset:
                {
                    // Forced clears destroy GameObjects, Components and ScriptableObjects; other
                    // objects are unloaded as assets.
                    if (bForce && m_kAllAsset != null)
                    {
                        // Example: a prefab GameObject is destroyed with DestroyImmediate, with
                        // asset destruction allowed, while a Texture2D goes through
                        // Resources.UnloadAsset.
                        for (int i = 0; i < m_kAllAsset.Length; ++i)
                        {
                            Object kObj = m_kAllAsset[i];
                            System.Type kType = kObj.GetType();
                            if (kType == typeof(GameObject) ||
                                kType.IsSubclassOf(typeof(GameObject)) ||
                                kType == typeof(Component) ||
                                kType.IsSubclassOf(typeof(Component)) ||
                                kType == typeof(ScriptableObject) ||
                                kType.IsSubclassOf(typeof(ScriptableObject)))
                            {
                                UnityEngine.Object.DestroyImmediate(kObj, true);
                            }
                            else
                            {
                                Resources.UnloadAsset(kObj);
                            }
                        }

                    }
                }
                break;
        }

        // References are dropped only when the array exists; an editor-loaded main asset, which
        // has no array, keeps its reference.
        if (m_kAllAsset != null)
        {
            m_kMainAsset = null;
            m_kAllAsset = null;
        }

        if (m_AB != null)
        {
            m_kAssetBundleCreateRequest = null;
            m_AB.Unload(false);
            m_AB = null;
        }

        if (m_kAudioClip != null)
        {
            if (!m_kWWWLoaderData.bIsLoadFromEditorLocalData)
            {
                UnityEngine.Object.DestroyObject(m_kAudioClip);
            }
            m_kAudioClip = null;
        }
    }

    /// <summary>
    /// Counts this loader's own download only, and progress uses it for each dependency; on the
    /// disk path m_kwww stays null, so this reads 0 until done.
    /// </summary>
    public float progressex
    {
        get
        {
            float f = 1.0f;

            if (!m_bDone)
            {
                // Capped below 1 so callers never see completion before m_bDone is set.
                if ((m_kwww != null) && (m_kwww.progress >= 1.0f))
                {
                    return 0.999999f;
                }

                float fProgress = 0;
                if (m_kwww != null)
                {
                    fProgress = m_kwww.progress;
                }

                float fTotal = 0;
                float fLoaded = 0;

                //自身比重
                fTotal += m_kWWWLoaderData.uFileSize;
                fLoaded += m_kWWWLoaderData.uFileSize * fProgress;

                f = fLoaded / fTotal;
            }
            else
            {
                f = 1.0f;
            }

            return f;
        }
    }

    /// <summary>
    /// Example: one dependency of size 1 finished and self of size 1 at 50% gives (1 + 0.5) / 2 =
    /// 0.75.
    /// </summary>
    public float progress
    {
        get
        {
            float f = 1.0f;

            if (!m_bDone)
            {
                if ((m_kwww != null) && (m_kwww.progress >= 1.0f))
                {
                    return 0.999999f;
                }

                float fProgress = 0;
                if (m_kwww != null)
                {
                    fProgress = m_kwww.progress;
                }

                float fTotal = 0;
                float fLoaded = 0;
                if (m_kWWWLoaderData.kDependWWWLoaders != null)
                {
                    foreach (WWWLoader kDependWWWLoader in m_kWWWLoaderData.kDependWWWLoaders)
                    {
                        //依赖部分
                        fTotal += kDependWWWLoader.m_kWWWLoaderData.uFileSize;
                        // Dependencies weigh by uFileSize; two deps of size 1 at 50% plus self at
                        // 0 give 1/3.
                        fLoaded += kDependWWWLoader.m_kWWWLoaderData.uFileSize * kDependWWWLoader.progressex;
                    }
                }

                //自身比重
                fTotal += m_kWWWLoaderData.uFileSize;
                fLoaded += m_kWWWLoaderData.uFileSize * fProgress;

                // uFileSize defaults to 1, so fTotal is never zero unless size 0 is passed with no
                // dependencies.
                f = fLoaded / fTotal;
            }
            else
            {
                f = 1.0f;
            }

            return f;
        }
    }

    public bool isDone
    {
        get
        {
            return m_bDone;
        }
    }
    /// <summary>
    /// A null Current gives the coroutine nothing else to wait on between MoveNext calls.
    /// </summary>
    public object Current
    {
        get
        {
            return null;
        }
    }
    /// <summary>
    /// Does not advance the load; Breath must be ticked elsewhere, or a coroutine yielding on this
    /// loader never finishes.
    /// </summary>
    public bool MoveNext()
    {
        return !isDone;
    }
    public void Reset()
    {
    }
    #endregion
}
