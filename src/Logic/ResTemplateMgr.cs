/*
 * Loads character and effect bundles, instantiates each one once as an inactive template under a
 * per-quality root object, and wraps that template in a UnityObjectPool that callers spawn copies
 * from. Pools are created only in the completion handlers, keyed by the loader's ResName, together
 * with the bundle's full path. LoadResUnityObjectPool and LoadResUnityObjectWrap are polled and
 * return null until the pool exists. The LoadResUnityObject coroutine instead waits for the load
 * and hands back a spawned copy through a UnityObjectOutWrap. ClearRes clears every pool and
 * destroys the template root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Logic
{
/// <summary>
/// Holds the coroutine's result, because an iterator method cannot use out parameters. Both fields
/// stay null when the load fails.
/// </summary>
public class UnityObjectOutWrap
{
    public UnityObjectPool m_kUnityObjectPool;
    public UnityObjectWrap m_kUnityObjectWrap;
}


public class ResTemplateMgr
{
    Dictionary<string, UnityObjectPool> kResDic = new Dictionary<string, UnityObjectPool>();
    Dictionary<string, string> kResFullPathDic = new Dictionary<string, string>();
    
    Dictionary<string, bool> kHasLoadingFiles = new Dictionary<string, bool>();

    Transform m_kTransformRoot = null;
    ModelQuality m_eModelQuality = ModelQuality.ModelQuality_Low;

    public ResTemplateMgr(ModelQuality eModelQuality)
    {
        m_eModelQuality = eModelQuality;
    }

    /// <summary>
    /// A single hidden root shared by all instances and kept across scene loads. Copies spawned by
    /// the coroutine are placed under it.
    /// </summary>
    static Transform m_kUnDestoryTempRoot = null;
    public static Transform GetUnDestoryTempRoot()
    {
        if (m_kUnDestoryTempRoot == null)
        {
            {
                GameObject go = new GameObject();
                go.name = "UnDestoryTempRoot";
                GameObject.DontDestroyOnLoad(go);
                go.SetActive(false);
                m_kUnDestoryTempRoot = go.transform;
            }

        }
        return m_kUnDestoryTempRoot;
    }

    /// <summary>
    /// Each manager's templates sit under their own inactive root, named after the quality. The
    /// root is created on first use and kept across scene loads until ClearRes destroys it.
    /// </summary>
    public Transform GetResTemplateMgrRoot()
    {
        if (m_kTransformRoot == null)
        {
            {
                GameObject go = new GameObject();
                go.name = "ResTemplate_"+m_eModelQuality;
                GameObject.DontDestroyOnLoad(go);
                m_kTransformRoot = go.transform;
                m_kTransformRoot.gameObject.SetActive(false);
            }

        }
        return m_kTransformRoot;
    }

    /// <summary>
    /// Yields once per frame until the loader is done, then looks up the pool that the handler
    /// registered. Types other than character and effect end the coroutine with the holder left
    /// empty.
    /// </summary>
    public IEnumerator LoadResUnityObject(string kFileName, ResType kType,UnityObjectOutWrap kUnityObjectOutWrap)
    {
        bool bEnd = false;
        if (string.IsNullOrEmpty(kFileName))
        {
            bEnd = true;
        }

        if (!bEnd)
        {
            UnityObjectPool kTempUnityObjectPool=null;
            UnityObjectPool kUnityObjectPool;
            if (kResDic.TryGetValue(kFileName,out kUnityObjectPool))
            {
                kTempUnityObjectPool = kUnityObjectPool;
            }
            else
            {
                WWWLoader kWWWLoader=null;
                if (kType == ResType.RT_CHARACTER)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadCharacter(kFileName, CharactorAsyncLoadCompleteHandler,null);
                }
                else if (kType == ResType.RT_EFFECT)
                {
                    kWWWLoader = ResourceManager.Instance.AsyncLoadEffect(kFileName, EffectAsyncLoadCompleteHandler,null);
                }
                if (kWWWLoader != null)
                {
                    while (!kWWWLoader.isDone)
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield break;
                }
                // The pool is found only if the completion handler succeeded; after a load error
                // the holder stays empty.
                kResDic.TryGetValue(kWWWLoader.ResName, out kTempUnityObjectPool);
            }

            if (kTempUnityObjectPool!=null)
            {
                kUnityObjectOutWrap.m_kUnityObjectPool = kTempUnityObjectPool;
                kUnityObjectOutWrap.m_kUnityObjectWrap = kTempUnityObjectPool.Spawn();
                // The spawned copy is moved under the shared root that persists across scene
                // loads.
                kUnityObjectOutWrap.m_kUnityObjectWrap.m_kGO.transform.parent = GetUnDestoryTempRoot();
            }
        }
    }

    /// <summary>
    /// Returns a cached pool at once, or null while the name is pending. A first request logs a
    /// warning when no level is loading, marks the name as pending and starts the load. A pool
    /// comes back on this call only if the handler ran before the load call returned; otherwise a
    /// later call finds it once it is registered.
    /// </summary>
    public UnityObjectPool LoadResUnityObjectPool(string kFileName, ResType kType)
    {
        if (string.IsNullOrEmpty(kFileName))
        {
            return null;
        }

        UnityEngine.Object retObj = null;
        UnityObjectPool kRetUnityObjectPool = null;
        UnityObjectPool kUnityObjectPool;
        if(kResDic.TryGetValue(kFileName,out kUnityObjectPool))
        {
            return kUnityObjectPool;
        }
        else
        {
            if (kHasLoadingFiles.ContainsKey(kFileName))
            {
                return null;
            }

            if (!LoadRealization.Instance.IsLevelLoading)
            {
                Log.Warning("no per load "+kFileName);
            }

            kHasLoadingFiles[kFileName] = true;
            WWWLoader kWWWLoader=null;
            if (kType == ResType.RT_CHARACTER)
            {
                kWWWLoader = ResourceManager.Instance.AsyncLoadCharacter(kFileName, CharactorAsyncLoadCompleteHandler,kFileName);
            }
            else if (kType == ResType.RT_EFFECT)
            {
                kWWWLoader = ResourceManager.Instance.AsyncLoadEffect(kFileName, EffectAsyncLoadCompleteHandler,kFileName);
            }
            if (kWWWLoader!=null && kWWWLoader.isDone)
            {
                retObj = kWWWLoader.MainAsset;
            }

            if (kWWWLoader != null)
            {
                kResDic.TryGetValue(kWWWLoader.ResName,out kRetUnityObjectPool);
            }
            else
            {
                Log.Warning("cant find res "+kFileName);
            }
            return kRetUnityObjectPool;
        }
    }
    
    /// <summary>
    /// Spawns a copy from the pool, or returns null while the pool is not ready.
    /// </summary>
    public UnityObjectWrap LoadResUnityObjectWrap(string kFileName, ResType kType)
    {
        UnityObjectPool kUnityObjectPool = LoadResUnityObjectPool(kFileName, kType);
        if (kUnityObjectPool != null)
        {
            return kUnityObjectPool.Spawn();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null for a name with no registered pool, because TryGetValue sets its out value to
    /// null on a miss.
    /// </summary>
    public string GetLoadedResFullPath(string kFileName)
    {
        string retStr;
        if (kResFullPathDic.TryGetValue(kFileName, out retStr))
        {
            return retStr;
        }
        
        return retStr;
    }
    
    /// <summary>
    /// Each pool is cleared before the dictionaries are emptied, and the pending set is reset so
    /// that names can be requested again.
    /// </summary>
    public void ClearRes()
    {
        foreach (KeyValuePair<string, UnityObjectPool> kPair in kResDic)
        {
            kPair.Value.Clear();
        }

        kResDic.Clear();
        kResFullPathDic.Clear();

        if (m_kTransformRoot != null)
        {
            GameObject.DestroyObject(m_kTransformRoot.gameObject);
            m_kTransformRoot = null;
        }
        kHasLoadingFiles.Clear();
    }

    /// <summary>
    /// Ignores a name that already has a pool and any load that reports an error, so a failed name
    /// gets no pool. The template is a new instance under the inactive root. It gets
    /// CharacterGORootWrap and AnimationControl if they are missing and is initialised with the
    /// asset name and this manager's quality. PoolObjectResetFlag decides whether the pool resets
    /// scale.
    /// </summary>
    private void CharactorAsyncLoadCompleteHandler(WWWLoader kWWWLoader, System.Object context)
    {
        if(IsInResDic(kWWWLoader.ResName))
        {
            return;
        }
        if (kWWWLoader.Error != null)
        {
            return;
        }

        GameObject kBaseGO = (GameObject)GameObject.Instantiate(kWWWLoader.MainAsset);
        Transform kTransform = GetResTemplateMgrRoot();
        kBaseGO.transform.parent = kTransform;

        if (kBaseGO.GetComponent<CharacterGORootWrap>() == null)
        {
            kBaseGO.AddComponent<CharacterGORootWrap>();
        }
        if (kBaseGO.GetComponent<AnimationControl>() == null)
        {
            kBaseGO.AddComponent<AnimationControl>();
        }
        string szResName = kWWWLoader.MainAsset.name;
        kBaseGO.GetComponent<CharacterGORootWrap>().InitTemplateObject(szResName, m_eModelQuality);
        bool bRestScale=false;
        if (Singleton<PoolObjectResetFlag>.Instance.IsNeedResetScale(szResName))
        {
            bRestScale = true;
        }

        CommonAsyncLoadComplete(kWWWLoader, kBaseGO,bRestScale);
    }
    /// <summary>
    /// Makes the same checks as the character handler. The template gets an enabled DeadTime, with
    /// runtimeAddDeadTime set only when the component was added here, and its pool always resets
    /// scale.
    /// </summary>
    private void EffectAsyncLoadCompleteHandler(WWWLoader kWWWLoader, System.Object context)
    {
        if (IsInResDic(kWWWLoader.ResName))
        {
            return;
        }
        if (kWWWLoader.Error != null)
        {
            return;
        }

        GameObject kBaseGO = (GameObject)GameObject.Instantiate(kWWWLoader.MainAsset);
        Transform kTransform = GetResTemplateMgrRoot();
        kBaseGO.transform.parent = kTransform;

        DeadTime kDeadTime = kBaseGO.GetComponent<DeadTime>();
        if (kDeadTime == null)
        {
            kDeadTime = kBaseGO.AddComponent<DeadTime>();
            kDeadTime.runtimeAddDeadTime =true;
        }
        kDeadTime.enabled = true;
        CommonAsyncLoadComplete(kWWWLoader, kBaseGO,true);
    }

    bool IsInResDic(string szName)
    {
        if (kResDic.ContainsKey(szName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Registers the pool and the loader's full path under ResName, the key that every lookup in
    /// this class uses.
    /// </summary>
    private UnityObjectPool CommonAsyncLoadComplete(WWWLoader kWWWLoader, GameObject go,bool bRestScale)
    {
        UnityObjectPool kUnityObjectPool = new UnityObjectPool(20, go,bRestScale);
        kResDic[kWWWLoader.ResName] = kUnityObjectPool;
        kResFullPathDic[kWWWLoader.ResName] = kWWWLoader.FullPath;

        //将第一个使出去后立马回收
        UnityObjectWrap kUnityObjectWrap = kUnityObjectPool.Spawn();
        kUnityObjectWrap.Despawn(true);
        return kUnityObjectPool;
    }
}
}
