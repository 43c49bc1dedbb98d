/*
 * Preloads every UI prefab not on the late list at startup, reporting progress on the update
 * screen. It then puts each loaded prefab into LoadRealization.DicSource so LoadUI can instantiate
 * it without waiting. UISourceInit starts the coroutine. The state moves from LOADING to
 * LOADINGSUCCESS, and the optional callback runs only after the cache is filled. Loaders whose
 * assets were cached are marked so they are not released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameDefine;
using System.IO;
using Logic;

public class PreResLoaded : SingletonBehaviour<PreResLoaded>
{
    GameDefine.PREUILOADSTATE m_PreUILoadState = GameDefine.PREUILOADSTATE.UNLOAD;

    //预加载资源分成多部分，UI部分  模型音效等 分多少份加载 UI预加载进度占比
    float m_fUILoadTotalRate = 1.0f;


    event DelegateM.UILoadOK e_UILoadOK;
    GameDefine.PREUILOADSTATE GetUILoadedState()
    {
        return m_PreUILoadState;
    }

    void ChangeUILoadState()
    {
        m_PreUILoadState = GameDefine.PREUILOADSTATE.LOADINGSUCCESS;
    }

    public void UISourceInit(DelegateM.UILoadOK LoadSuccessCallback = null)
    {
        StartCoroutine(UISourceLoad(LoadSuccessCallback));
    }

    IEnumerator UISourceLoad(DelegateM.UILoadOK LoadSuccessCallback)
    {
        m_PreUILoadState = PREUILOADSTATE.LOADING;

        FPSControl.SetFPSToMax();

        ResourceManager.Instance.kWWWLoaderManager.SetMaxLoadingCount(8);

        //开始预加载资源
        UpdateManager.instance.kAppUpdateUI.SelfFNOnBeginUpdateEvent(UpdateEvent.UpdateEvent_LoadRes);

        float fDisplayProgress = 0.0f;
        float fToProgress = 0.0f;
        Dictionary<string, WWWLoader> kLoadDict = new Dictionary<string, WWWLoader>();
        string fileName = string.Empty;
        // Late UIs are left for on-demand loading; a name listed twice is logged and queued only
        // once.
        foreach (string file in UISystem.AllUIList)
        {
            if( UISystem.LateUIList.Contains( file ) == true )
            {
                continue;
            }
            fileName = Path.GetFileNameWithoutExtension( file );
            if (kLoadDict.ContainsKey(file) == false)
            {
                kLoadDict.Add(file, ResourceManager.Instance.AsyncLoadGUI(fileName, null, null));
            }
            else
            {
                Log.Error("UI had add " + file);
            }
        }

        // The total is read after all requests are queued. Progress is the finished fraction
        // scaled by m_fUILoadTotalRate, so at 1.0 the UI part fills the whole bar.
        float fTotalLoadCount = ResourceManager.Instance.kWWWLoaderManager.CacheLoadMapCount;
        float beginTime = Time.realtimeSinceStartup;
        if (fTotalLoadCount > 0)
        {
            while (true)
            {
                fToProgress = ((fTotalLoadCount - ResourceManager.Instance.kWWWLoaderManager.CacheLoadMapCount) / fTotalLoadCount) * m_fUILoadTotalRate;

                if (fDisplayProgress < fToProgress)
                {
                    fDisplayProgress = fToProgress;
                    UpdateManager.instance.kAppUpdateUI.SelfFNOnUpdateProgress(fDisplayProgress, 0, 0, UpdateEvent.UpdateEvent_LoadRes);
                }
                if (ResourceManager.Instance.kWWWLoaderManager.IsAllPreLoaded() && (fDisplayProgress >= fToProgress) )
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        Log.Debug("PreUILoaded fTotalLoadCount " + fTotalLoadCount + " " + (Time.realtimeSinceStartup - beginTime).ToString());
        foreach (KeyValuePair<string, WWWLoader> kv in kLoadDict)
        {
            // Names already cached are skipped, which keeps Dictionary.Add from throwing.
            if (LoadRealization.Instance.DicSource.ContainsKey(kv.Key))
            {
                continue;
            }
            // A failed or empty load is logged and left out of the cache, so later LoadUI calls
            // for that name report it as not cached.
            try
            {
                if ((kv.Value.MainAsset as GameObject) == null)
                {
                    Log.Error("MainAsset is Null: " + kv.Key);
                    continue;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("UISourceLoad Exception: [" + kv.Key + "]----->" + ex.Message);
                continue;
            }

            LoadRealization.Instance.DicSource.Add(kv.Key, kv.Value.MainAsset as GameObject);

            PanelResources tmpPanelRes = (kv.Value.MainAsset as GameObject).GetComponent<PanelResources>();

            if (tmpPanelRes != null)
            {
                tmpPanelRes.AddUITextureCount();
            }

            // Keeps the loader from being released, as DicSource goes on referencing its asset.
            ResourceManager.Instance.kWWWLoaderManager.DontReleaseFile(kv.Value);
        }

        // UI部分资源已全部加载
        ChangeUILoadState();

        if (LoadSuccessCallback != null)
        {
            LoadSuccessCallback();
        }
        FPSControl.SetFPSToNormal();
    }
}
