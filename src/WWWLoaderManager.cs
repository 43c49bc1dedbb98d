/*
 * Deduplicates and schedules asynchronous loads keyed by full path, keeping each WWWLoader in a
 * loading map until it finishes and then in a done map. AsyncLoad returns any loader already known
 * for the path, calling back at once if it is done or queuing the callback otherwise. New requests
 * add loaders for their dependencies first and then their own. Breath, ticked each frame by
 * ResourceManager, moves successful loaders to the done map and fires their callbacks, drops
 * failed ones, and starts waiting loaders under m_nMaxLoadingCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WWWLoaderManager
{
    private const float s_fDieTime = 900f;

    private bool m_bIsDisposeing;
    //没有加载完成的，还在加载队列里的
    //key: fullpath value: WWWLoader
    private Dictionary<string, WWWLoader> m_CacheLoadMap = new Dictionary<string, WWWLoader>();
    //已经加载完成的
    private Dictionary<string, WWWLoader> m_CacheDoneMap = new Dictionary<string, WWWLoader>();

    /// <summary>
    /// Only the selective clear honours this set. ClearAll and UnloadByPath remove such loaders
    /// anyway.
    /// </summary>
    private HashSet<string> m_DontReleaseFileList = new HashSet<string>();
    private HashSet<ResourceGroup> m_DontReleaseGroupList = new HashSet<ResourceGroup>();

    /// <summary>
    /// Reused scratch lists: keys are collected first and the maps are changed afterwards, because
    /// a Dictionary cannot be modified while being enumerated.
    /// </summary>
    private List<string> m_kDoneList = new List<string>();
    private List<string> m_kTempClear = new List<string>();

    /// <summary>
    /// Limit on loaders in main loading at once, changed by SetMaxLoadingCount. A value of 0 or
    /// less stops any new load from starting.
    /// </summary>
    private int m_nMaxLoadingCount = 2;

    public WWWLoaderManager()
    {
    }

    public void Init()
    {
    }

    public void SetMaxLoadingCount(int nMaxLoadingCount)
    {
        m_nMaxLoadingCount = nMaxLoadingCount;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool isDisposing)
    {
        if (m_bIsDisposeing == false)
            m_bIsDisposeing = true;
        else
            return;
    }

    public void UnloadWWWLoader(WWWLoader kWWWLoader, bool bForce)
    {
        if (kWWWLoader == null)
            return;
        UnloadByPath(kWWWLoader.FullPath, bForce);
    }

    /// <summary>
    /// Checks the done map first, then the loading map. An unknown path does nothing.
    /// </summary>
    public void UnloadByPath(string resPath, bool bForce)
    {
        WWWLoader kWWWLoader = null;
        if (m_CacheDoneMap.TryGetValue(resPath, out kWWWLoader))
        {
            kWWWLoader.ClearWWWLoader(bForce);
            m_CacheDoneMap.Remove(resPath);
        }
        else if (m_CacheLoadMap.TryGetValue(resPath, out kWWWLoader))
        {
            kWWWLoader.ClearWWWLoader(bForce);
            m_CacheLoadMap.Remove(resPath);
        }
    }

    //清除所有资源
    public void ClearAll(bool bForce)
    {
        ClearCacheMap(ref m_CacheLoadMap, true);
        ClearCacheMap(ref m_CacheDoneMap, true);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 清除缓存
    /// </summary>
    /// <param name="kCacheMap"></param>
    /// <param name="bForce">强制清除引用计数被标记过的资源</param>
    /// <param name="bWithOutDontRelease">排除永久驻留资源、本次不卸载资源、GUI资源和Shader</param>
    private void ClearCacheMap(ref Dictionary<string, WWWLoader> kCacheMap,
        bool bForce = false, bool bWithOutDontRelease = false, HashSet<string> kTempDontReleaseFileList = null)
    {
        m_kTempClear.Clear();
        bool bContains = false;
        foreach (KeyValuePair<string, WWWLoader> kWWWLoaderMap in kCacheMap)
        {
            bContains = false;

            if (bWithOutDontRelease)
            {
                //是永久驻留资源
                if (m_DontReleaseFileList.Contains(kWWWLoaderMap.Value.FullPath))
                {
                    bContains = true;
                }

                // && binds tighter than ||, so the null check covers only the temporary list. GUI
                // and shader loaders are kept even when no list is passed.
                if (bContains == false)
                {
                    //本次不卸载资源
                    if (kTempDontReleaseFileList != null && kTempDontReleaseFileList.Contains(kWWWLoaderMap.Value.FullPath) == true
                        || kWWWLoaderMap.Value.kWWWLoaderData.eResourceGroup == ResourceGroup.ResourceGroupGUI
                        || kWWWLoaderMap.Value.kWWWLoaderData.eWWWAssetType == WWWAssetType.WWWAssetType_Shader
                        )
                    {
                        bContains = true;
                    }
                }

                if (bContains == false)
                {
                    m_kTempClear.Add(kWWWLoaderMap.Key);
                }
            }
            else
            {
                m_kTempClear.Add(kWWWLoaderMap.Key);
            }
        }
        foreach (string szMapPath in m_kTempClear)
        {
            if (kCacheMap.ContainsKey(szMapPath))
            {
                kCacheMap[szMapPath].ClearWWWLoader(bForce);
                kCacheMap.Remove(szMapPath);
            }
        }
    }

    public void ClearAllExceptNerverRelase(HashSet<string> kTempDontReleaseFileList)
    {
        // In-flight loads get no exemptions here, so GUI and shader loads still loading are
        // dropped.
        ClearCacheMap(ref m_CacheLoadMap);
        //这个方法排除了Shader
        ClearCacheMap(ref m_CacheDoneMap, false, true, kTempDontReleaseFileList);

        // Collecting managed garbage first drops references to Unity assets, so UnloadUnusedAssets
        // can free more of them.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Failed loads are removed by Breath, so they do not keep this false.
    /// </summary>
    public bool IsAllPreLoaded()
    {
        return m_CacheLoadMap.Count <= 0;
    }

    private void AddWWWLoaderToLoadMap(WWWLoader kWWWLoader)
    {
        // On a duplicate path the first loader stays in the map. The new one is returned to the
        // caller but never ticked by Breath.
        if (m_CacheLoadMap.ContainsKey(kWWWLoader.FullPath))
        {
            //本应该不可能
            Log.Error("[AddWWWLoaderToLoadMap] had add " + kWWWLoader.FullPath);
        }
        else
        {
            m_CacheLoadMap.Add(kWWWLoader.FullPath, kWWWLoader);
        }
    }

    public WWWLoader AsyncLoad(WWWLoaderData kWWWLoaderData, AsyncLoadCompleteHandler onAsyncLoadComplete = null, object context = null)
    {
        WWWLoader kWWWLoader = AsyncLoadImp(kWWWLoaderData, onAsyncLoadComplete, context);
        return kWWWLoader;
    }

    //GetWWWLoader：
    //从doneMap中Get，能Get到，标记Time;
    //如果是在LoadMap中，加入请求缓存，等加载完成后回调
    private WWWLoader AsyncLoadImp(WWWLoaderData kWWWLoaderData, AsyncLoadCompleteHandler onAsyncLoadComplete, object context)
    {
        WWWLoader kWWWLoader = GetWWWLoader(kWWWLoaderData.szFullPath);
        if (kWWWLoader != null)
        {
            if (kWWWLoader.isDone == true)
            {
                kWWWLoader.m_kSameRequestCache.Callback(onAsyncLoadComplete, kWWWLoader, context);
            }
            else
            {
                kWWWLoader.m_kSameRequestCache.AddRequest(new SRCData(onAsyncLoadComplete, context));
            }
            return kWWWLoader;
        }
        else
        {
            if (kWWWLoaderData.kDependWWWLoaderDatas != null)
            {
                kWWWLoaderData.kDependWWWLoaders = new List<WWWLoader>();
                foreach (WWWLoaderData kDependWWWLoaderData in kWWWLoaderData.kDependWWWLoaderDatas)
                {
                    //使用UITextureManager创建一个贴图的话，会创建对应的AB，
                    //但是对应的AB已经读取了内存，重新使用WWW读取会报错说一个文件同时加载两次。
                    //在该个方法中加此判断阻止依赖创建WWWLoader
                    if (UITextureManager.Instance.HasTexture(kDependWWWLoaderData.szRelativePath) == false)
                    {
                        // Dependencies already loading or done are reused. New ones go into the
                        // loading map before the main loader and carry no callback of their own.
                        WWWLoader kDependWWWLoader = GetWWWLoader(kDependWWWLoaderData.szFullPath);
                        if (kDependWWWLoader == null)
                        {
                            kDependWWWLoader = new WWWLoader(kDependWWWLoaderData, this);
                            AddWWWLoaderToLoadMap(kDependWWWLoader);
                        }
                        kWWWLoaderData.kDependWWWLoaders.Add(kDependWWWLoader);
                    }
                }
            }

            kWWWLoader = new WWWLoader(kWWWLoaderData, this);

            kWWWLoader.m_kSameRequestCache.AddRequest(new SRCData(onAsyncLoadComplete, context));

            AddWWWLoaderToLoadMap(kWWWLoader);
        }
        return kWWWLoader;
    }

    /// <summary>
    /// Example: with the limit at 2, one loader in main loading and three in Invalid, one more
    /// starts this frame and two wait.
    /// </summary>
    public void Breath(float deltaTime)
    {
        int nLoadingCount = 0;
        //WWWLoaderManager.Breath每帧执行检查加载中的map，把已经完成的移到doneMap
        if (this.m_CacheLoadMap.Count > 0)
        {
            m_kDoneList.Clear();
            foreach (KeyValuePair<string, WWWLoader> item in m_CacheLoadMap)
            {
                item.Value.Breath(deltaTime);
                if (item.Value.GetWWWLoaderState() == WWWLoader.WWWLoaderState.WWWLoaderState_MainLoading)
                    nLoadingCount++;
                else if (item.Value.GetWWWLoaderState() == WWWLoader.WWWLoaderState.WWWLoaderState_Done)
                    m_kDoneList.Add(item.Key);
            }

            foreach (string szFullPath in m_kDoneList)
            {
                if (m_CacheLoadMap.ContainsKey(szFullPath))
                {
                    WWWLoader kWWWLoader = m_CacheLoadMap[szFullPath];
                    // A non-null Error counts as failure. The loader is removed from the loading
                    // map and CallBackAll is not called for it here.
                    if (kWWWLoader.Error == null)
                    {
                        m_CacheLoadMap.Remove(szFullPath);
                        m_CacheDoneMap.Add(szFullPath, kWWWLoader);

                        kWWWLoader.m_kSameRequestCache.CallBackAll(kWWWLoader);

                        //延时加载设置
                        if (ResourceManager.Instance.m_kLateLoadResList.Contains(kWWWLoader.RelativePath))
                        {
                            UITextureManager.Instance.AddObject(kWWWLoader.RelativePath, kWWWLoader.AB.mainAsset);
                            UnloadWWWLoader(kWWWLoader, false);
                        }
                    }
                    else
                    {
                        UnloadWWWLoader(kWWWLoader, false);
                    }
                }
            }
            foreach (KeyValuePair<string, WWWLoader> item in m_CacheLoadMap)
            {
                //如果超过最大值，就不再开始新的加载。
                if (nLoadingCount < m_nMaxLoadingCount)
                {
                    if (item.Value.GetWWWLoaderState() == WWWLoader.WWWLoaderState.WWWLoaderState_Invalid)
                    {
                        item.Value.BeginLoad(deltaTime);
                        nLoadingCount++;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    //传进去一个资源的res名字。
    public WWWLoader GetWWWLoader(string szResPath)
    {
        WWWLoader kWWWLoader = null;
        // A done-map hit refreshes the loader's time, but a loading-map hit does not. Null entries
        // in either map are pruned and treated as misses.
        if (m_CacheDoneMap.TryGetValue(szResPath, out kWWWLoader))
        {
            if (kWWWLoader != null)
            {
                kWWWLoader.UpdateTime();
                return kWWWLoader;
            }
            else
            {
                m_CacheDoneMap.Remove(szResPath);
            }
        }
        if (m_CacheLoadMap.TryGetValue(szResPath, out kWWWLoader))
        {
            if (kWWWLoader != null)
            {
                return kWWWLoader;
            }
            else
            {
                m_CacheLoadMap.Remove(szResPath);
            }
        }
        return null;
    }

    public void DontReleaseFile(WWWLoader kWWWLoader)
    {
        // Nothing in this class removes entries, so a registered path stays exempt from the
        // selective clear for the manager's lifetime.
        if (m_DontReleaseFileList.Contains(kWWWLoader.FullPath) == false)
        {
            m_DontReleaseFileList.Add(kWWWLoader.FullPath);
        }
    }

    public void CancelLoad(string resPath)
    {

    }

    public void CancelLoad(string resPath, AsyncLoadCompleteHandler onAsyncLoadComplete)
    {
    }

    public int CacheLoadMapCount
    {
        get
        {
            return m_CacheLoadMap.Count;
        }
    }
}
