/*
 * Central loader for the client: it caches preloaded UI prefabs, instantiates UI panels and places
 * them in render order and the scene hierarchy, and runs level loading. A level load clears UI and
 * resources except a keep set, queues the preload list and the scene bundle, and shows progress
 * until every queued load is done. It then switches scene, builds logic map data from the
 * NavMeshCollider object, warms GPU assets and sets up the cameras. Late UIs load on demand:
 * LoadUI starts a download and returns null, Update builds the panel when it arrives, and
 * LateUpdate unloads late bundles left idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System;
using Logic;

public class LoadRealization : SingletonBehaviourGO<LoadRealization>
{
    float progress = 0.0f;
    /// <summary>
    /// Prefab cache keyed by UI or resource name; LoadUI and ResourceLoad instantiate from it
    /// synchronously, and PreResLoaded fills it with the startup UI set.
    /// </summary>
    Dictionary<string, GameObject> dicSource = new Dictionary<string, GameObject>();
    List<string> ltGameSource = new List<string>();
    public List<EventDelegate> OnLoadFinish = new List<EventDelegate>();
    /// <summary>
    /// Full paths of resources that survive the release done at each level load; PrepareGameRes
    /// rebuilds it.
    /// </summary>
    HashSet<string> ltDontRelease = new HashSet<string>();
    Logic.BeMapData m_kBeMapData = null;
    ResPreLoad kResPreLoad = new ResPreLoad();

    public Logic.BeMapData kBeMapData
    {
        get
        {
            return m_kBeMapData;
        }
    }
    public Dictionary<string, GameObject> DicSource
    {
        get
        {
            return dicSource;
        }
        set
        {
            dicSource = value;
        }
    }

    /// <summary>
    /// Fills ltGameSource with fixed asset names; each call appends them again.
    /// </summary>
    public void Init()
    {
        //---------------------------------------
        //自建资源     
        ltGameSource.Add("SkillRing");
        ltGameSource.Add("MA03_missile03");
        ltGameSource.Add("MA02_missile02");
        ltGameSource.Add("MA02_hit02");
        ltGameSource.Add("MA01_missile01");
        ltGameSource.Add("shadow_round");
        ltGameSource.Add("FX_UIjinbi");
        ltGameSource.Add("Ring_green");
        ltGameSource.Add("Ring_red");
        ltGameSource.Add("Ring_blue");
        ltGameSource.Add("Ruchang02");
    }

    /// <summary>
    /// Late-UI downloads still in flight, keyed by UI name; while a name is here, LoadUI returns
    /// null for it without starting a second download.
    /// </summary>
    Dictionary<string, WWWLoader> m_nowWWWloaderDic = new Dictionary<string, WWWLoader>();
    /// <summary>
    /// Finished late-UI loaders kept so later LoadUI calls can instantiate without downloading;
    /// LateUpdate unloads entries left idle longer than m_LoaderClearTime.
    /// </summary>
    Dictionary<string, WWWLoader> m_LateLoadDic = new Dictionary<string, WWWLoader>();
    float m_LoaderNowTime = 0.0f;
    public bool IsLevelLoading { get { return m_bLevelLoading; } }

    void Update()
    {
        // At most one finished download is handled per frame; the break right after each Remove
        // also stops the foreach from continuing over a changed dictionary.
        if (m_nowWWWloaderDic.Count > 0)
        {
            foreach (KeyValuePair<string, WWWLoader> item in m_nowWWWloaderDic)
            {
                if (item.Value.isDone)
                {
                    // A download without a usable screen is dropped, so the wait closes and the UI can be asked for again.
                    if (item.Value.MainAsset as GameObject == null)
                    {
                        m_nowWWWloaderDic.Remove(item.Key);
                        break;
                    }
                    // The panel is instantiated here rather than in LoadUI, and InitWhenLateLoad
                    // receives the arguments stored on the loader when the request was made.
                    GameObject goUsed = GameObject.Instantiate(item.Value.MainAsset as GameObject) as GameObject;

                    GameObject prefab = item.Value.MainAsset as GameObject;
                    if (prefab != null)
                    {
                        PanelResources LoadResource = prefab.GetComponent<PanelResources>();

                        if (LoadResource != null)
                        {
                            // Raises the prefab's texture count; LateUpdate makes the matching
                            // decrement when it unloads this loader.
                            LoadResource.AddUITextureCount();
                        }
                    }

                    goUsed.GetComponent<UIBase>().InitWhenLateLoad(item.Key, item.Value.LoadUIArg);

                    // Kept for reuse by LoadUI; Add throws if an entry with this name is already
                    // present.
                    m_LateLoadDic.Add(item.Key, item.Value);
                    m_nowWWWloaderDic.Remove(item.Key);
                    break;
                }
            }

            // The wait screen opened by LoadUI is closed only once no download is pending.
            if (m_nowWWWloaderDic.Count == 0)
            {
                UISystem.GetUI<WaitUI>().CloseWait(WaitUI.WaitType.WAIT_LOADUI);
            }
        }
    }

    float m_LoaderClearTime = 20.0f;
    void LateUpdate()
    {
        // The timer advances by Time.fixedDeltaTime on each call, and the sweep runs each time it
        // reaches m_LoaderClearTime (20), which is also the idle limit.
        m_LoaderNowTime += Time.fixedDeltaTime;
        if (m_LoaderNowTime >= m_LoaderClearTime)
        {
            m_LoaderNowTime = 0.0f;
            TimeSpan ts = new TimeSpan(0, 0, (int)m_LoaderClearTime);
            System.DateTime curTime = DateTime.Now;
            List<string> tmpRemoveList = new List<string>();
            foreach (KeyValuePair<string, WWWLoader> item in m_LateLoadDic)
            {
                if (item.Value == null)
                {
                    continue;
                }

                // A loader idle longer than 20 seconds since its last LoadUI use is unloaded. For
                // example, one last used 25 seconds ago goes, while one used 15 seconds ago stays
                // until a later sweep.
                if (curTime - item.Value.m_dLastActiveTime > ts)
                {
                    GameObject goUsed = item.Value.MainAsset as GameObject;
                    if (goUsed != null)
                    {
                        PanelResources LoadResource = goUsed.GetComponent<PanelResources>();
                        if (LoadResource != null)
                        {
                            LoadResource.DecUITextureCount();
                        }
                    }

                    ResourceManager.Instance.UnloadWWWLoader(item.Value, false);
                    tmpRemoveList.Add(item.Key);
                }
            }

            // Removal is deferred to this list because the dictionary cannot change while it is
            // being enumerated.
            for (int i = 0; i < tmpRemoveList.Count; ++i)
            {
                m_LateLoadDic.Remove(tmpRemoveList[i]);
            }
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="name"></param>
    public void loadLevel(string name)
    {
        // Clears all open UI and fullscreen mutex data and turns off the UI camera blur before the
        // loading screen is set up.
        UISystem.ClearAllUI();
        Singleton<CurFullMutexUIMar>.Instance.ClearData();
        CameraManager.Instance.goUICamera.camera.GetComponent<MobileBlur>().inBlur = false;
        // Each game state decides what the loading screen shows. PvP and treasure modes show
        // player info and hide the logo, world boss only hides the logo, and PvE and choose show
        // it.
        if (ClientMain.Instance.EGameState == GameState.GS_TREASURE_PLAYER ||
            ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER)
        {
            UISystem.ShowUI<PVPPlayerInfoUI>();
            UISystem.GetUI<PVPPlayerInfoUI>().SetTreasurePlayerInfo();
            UISystem.GetUI<LoadingUI>().SetLogoVisible(false);
        }
        else if (ClientMain.Instance.EGameState == GameState.GS_WORLDBOSS)
        {
            UISystem.GetUI<LoadingUI>().SetLogoVisible(false);
        }
        else if (ClientMain.Instance.EGameState == GameState.GS_PVP)
        {
            UISystem.ShowUI<PVPPlayerInfoUI>();
            UISystem.GetUI<PVPPlayerInfoUI>().SetPlayerInfo();
            UISystem.GetUI<LoadingUI>().SetLogoVisible(false);
        }
        else if (ClientMain.Instance.EGameState == GameState.GS_PVE)
        {
            UISystem.GetUI<LoadingUI>().Show();
            UISystem.GetUI<LoadingUI>().SetLogoVisible(true);
        }
        else if (ClientMain.Instance.EGameState == GameState.GS_CHOOSE)
        {
            UISystem.GetUI<LoadingUI>().SetLogoVisible(true);
        }

        // 如果是引导的的战斗场景，显示一个英雄
        if (GuideManager.Instance.IsInGuideLevel())
        {
            UISystem.GetUI<LoadingUI>().SetLoadBGType(LoadBGType.LoadBGHero);
        }
        else
        {
            UISystem.GetUI<LoadingUI>().SetLoadBGType(LoadBGType.LoadBGCommon);
        }
        UISystem.GetUI<LoadingUI>().Show();

        Log.Debug("begin loading level " + name);
        // The rest of the load runs in STloadLevel over several frames; IsLevelLoading stays true
        // until it finishes.
        StartCoroutine(STloadLevel(name));
    }
    public void UnLoadLevel()
    {
        StartCoroutine(STUnloadLevel());
    }

    IEnumerator STUnloadLevel()
    {
        // Switching to EmptyScene unloads the level scene; the Main Camera is destroyed only after
        // the switch completes.
        AsyncOperation Async = Application.LoadLevelAsync("EmptyScene");
        yield return Async;

        GameObject go = GameObject.Find("Main Camera");
        DestroyImmediate(go); go = null;

        UnitPopMGR.Instance.ClearUnitPop();
    }

    void HideSysBoard()
    {
        if (UISystem.IsUIExist<UISystemNotice>())
        {
            UISystem.GetUI<UISystemNotice>().OnNoticeTweenFinished();
        }
    }

    //==================================
    //同步加载关卡
    //======================================
    bool m_bLevelLoading = false;
    int iLoadCount = 0;
    /// <summary>
    /// Must be started through loadLevel, which prepares the LoadingUI this coroutine updates.
    /// Order matters here: PrepareGameRes builds the keep set before ClearAllExceptNerverRelase
    /// uses it. StartResouceLoad and AsyncLoadScene must also queue their loads before
    /// CacheLoadMapCount is read as the total.
    /// </summary>
    IEnumerator STloadLevel(string name)
    {
        m_bLevelLoading = true;

        FPSControl.SetFPSToMax();

        ResourceManager.Instance.kWWWLoaderManager.SetMaxLoadingCount(8);

        float fToProgress = 0.0f;
        HideSysBoard();
        LoadingUI kLoaingUI = UISystem.GetUI<LoadingUI>();
        kLoaingUI.UpdateProgressBar(0.0f);

        //此处提前收集地编用的prfab
        PrepareGameRes();

        Singleton<UnitRimMaterialMgr>.Instance.ClearAll();

        AudioManager.instance.ClearAllSoundList();
        Logic.ResManager.Instance.ClearRes();

        // 统一释放所有的东西
        ResourceManager.Instance.ClearAllExceptNerverRelase(ltDontRelease);

        //开始加载资源
        StartResouceLoad();
        // 加载地图数据
        WWWLoader wwwLoader = ResourceManager.Instance.AsyncLoadScene(name, null, null);

        // Progress is the fraction of queued loads that have finished: with 40 queued and 10 still
        // pending, (40 - 10) / 40 = 0.75. The bar only moves forward, and a total of zero skips
        // the wait.
        float fTotalLoadCount = ResourceManager.Instance.kWWWLoaderManager.CacheLoadMapCount;
        float beginTime = Time.realtimeSinceStartup;

        float fDisplayProgress = 0.0f;

        if (fTotalLoadCount > 0)
        {
            while (true)
            {
                iLoadCount = 0;

                fToProgress = ((fTotalLoadCount - ResourceManager.Instance.kWWWLoaderManager.CacheLoadMapCount) / fTotalLoadCount);

                if (fDisplayProgress < fToProgress)
                {
                    fDisplayProgress = fToProgress;
                    kLoaingUI.UpdateProgressBar(fDisplayProgress);
                }
                if (ResourceManager.Instance.kWWWLoaderManager.IsAllPreLoaded())
                {
                    break;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        Log.Debug("STloadLevel fTotalLoadCount " + fTotalLoadCount + " " + (Time.realtimeSinceStartup - beginTime).ToString());
        // The scene is activated only after all preloads finish. Its progress is shown as complete
        // at once, and the loop waits until Unity reports the level loaded.
        AsyncOperation op = Application.LoadLevelAsync(name);

        fToProgress = 1.0f;

        while (true)
        {
            if (fDisplayProgress < fToProgress)
            {
                fDisplayProgress = fToProgress;
                kLoaingUI.UpdateProgressBar(fDisplayProgress);
            }
            if (op.isDone && !Application.isLoadingLevel && fDisplayProgress >= fToProgress)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        // Logic map data comes from the NavmenshInfo on the scene's NavMeshCollider object.
        // Without that object or component the logic receives null, and an empty grid array leaves
        // kGridData unset.
        GameObject go = GameObject.Find("NavMeshCollider");
        Logic.BeMapData kBeMapData = null;
        if (go != null)
        {
            // 通过这个地方初始化逻辑数据
            NavmenshInfo kNavmenshInfo = go.GetComponent<NavmenshInfo>();
            if (kNavmenshInfo != null)
            {
				kBeMapData = new Logic.BeMapData();
				kBeMapData.iLeftX = kNavmenshInfo.LeftBottomPositionX;
				kBeMapData.iTopY = kNavmenshInfo.LeftBottomPositionZ;
				kBeMapData.iGridSize = kNavmenshInfo.NavmenshGridSize;

				kBeMapData.iWidth = kNavmenshInfo.SizeX;
				kBeMapData.iHeight = kNavmenshInfo.SizeZ;

                if (kNavmenshInfo.ArrayHasNavMensh.Length > 0)
                {
					kBeMapData.kGridData = kNavmenshInfo.ArrayHasNavMensh;
                }
            }
        }

        Log.Debug("!!!!!!!!kBeMapData " + kBeMapData);
        // This check only logs when the logic object is missing; the InitMapData call below still
        // uses it.
        if (ClientMain.Instance.m_mLogic == null)
        {
            Log.Error("STloadLevel: m_mLogic is null");
        }
        // 初始化逻辑
		Singleton<ClientMain>.Instance.m_mLogic.InitMapData(kBeMapData);
        FighterView.Instance.Init();
        // The scene camera stays off while the pool root is shown for one frame so AssetGPULoader
        // can preload its shaders and objects. The pool root is then hidden and the camera turned
        // back on.
        CameraManager.Instance.goScCamera.SetActive(false);

        GameObject tempGO = UnityObjectPoolRoot.GetRootGameObject().gameObject;
        tempGO.SetActive(true);

        CameraManager.Instance.LoadTempCamera.GetComponent<AssetGPULoader>().PreLoadExtraShader(tempGO);
        CameraManager.Instance.LoadTempCamera.GetComponent<AssetGPULoader>().BeginPreLoadObject(tempGO);
        yield return null;
        CameraManager.Instance.LoadTempCamera.GetComponent<AssetGPULoader>().EndPreLoadObject();
        tempGO.SetActive(false);

        CameraManager.Instance.goScCamera.SetActive(true);

        UISystem.HideUI<LoadingUI>();
        UISystem.HideUI<PVPPlayerInfoUI>();

        // The scene bundle loader is released once the scene is active.
        ResourceManager.Instance.UnloadWWWLoader(wwwLoader, false);

        // 配置镜头
        go = GameObject.Find("Main Camera");
        if (go != null)
        {
            CameraManager.Instance.SetUpMainCamera(go);
        }

        // PvE and treasure-barrier levels take camera limits from the main UI's minimap; other
        // modes use fixed drag bounds.
        if (ClientMain.Instance.EGameState == GameState.GS_PVE ||
            ClientMain.Instance.EGameState == GameState.GS_TREASURE_BARRIER)
        {
            ClientMain.Instance.m_UIMain.SetCameraMinMap();

        }
        else
        {
            CameraManager.Instance.scDragArea[0] = 0.92f;
            CameraManager.Instance.scDragArea[1] = 6.14f;

            CameraManager.Instance.scDragArea[2] = 80.5f;
            CameraManager.Instance.scDragArea[3] = -10.27f;
        }
        // Listeners are told the level is ready before the drag rate and frame rate are reset and
        // the loading flag is cleared.
        DelegateM.FireLevelLoadOK();

        CameraControlMgr.Instance.FDragPercentage = 0.025f;
        FPSControl.SetFPSToNormal();
        m_bLevelLoading = false;
    }

    /// <summary>
    /// Prepares a freshly instantiated UI: it registers the UI with UISystem, applies its render
    /// order, initialises its effect layers and parents it.
    /// </summary>
    public void LoadUIInit(GameObject go, string uiName, params object[] arg)
    {
        UIBase uIBase = go.GetComponent<UIBase>();
        if (uIBase != null)
        {
            uIBase.CacheUIName(uiName);
            uIBase.InitLuaScript(arg);
            uIBase.AddUIToUISystem();
        }

        UIQueue deapth;
        if (UISystem.GetUIDeapth().TryGetValue(uiName, out deapth) == false)
        {
            Log.Warning("ui:" + uiName + ",couldn't find suit deep");
        }

        UIPanel uipanel = go.GetComponent<UIPanel>();
        if (uipanel != null)
        {
            // The root panel is reset to queue 3000 and depth 0. The loop below also visits the
            // root, since GetComponentsInChildren includes the object itself.
            uipanel.renderQueue = UIPanel.RenderQueue.StartAt;
            uipanel.startingRenderQueue = 3000;
            uipanel.depth = 0;
        }

        UIPanel[] uiPanel = go.GetComponentsInChildren<UIPanel>(true);
        foreach (UIPanel pane in uiPanel)
        {
            pane.renderQueue = UIPanel.RenderQueue.StartAt;
            // Each panel is offset by the UI's configured queue and depth. With Queue 100 and
            // Deepth 10, a child at depth 2 starting at 3000 becomes queue 3102 and depth 12,
            // while the root ends at 3100 and depth 10.
            pane.startingRenderQueue += (deapth.Queue + pane.depth);

            pane.depth += deapth.Deepth;
        }

        EffectLayer[] effectLayer = go.GetComponentsInChildren<EffectLayer>(true);
        foreach (EffectLayer layer in effectLayer)
        {
            layer.Init();
        }

        // A GameObject without a UIRect goes under the canvas. Otherwise, curtain effects go under
        // MuBuRoot and everything else goes under UIRoot.
        bool isSetParentWithCanvas = false;
        if (go.GetComponent<UIRect>() == null)
        {
            isSetParentWithCanvas = true;
        }

        if (isSetParentWithCanvas == true)
        {
            go.transform.SetParent(Main.Instance.UICanvas.transform);
        }
        else
        {
            CurtainEffect ce = go.GetComponent<CurtainEffect>();

            if (ce != null)
            {
                go.transform.parent = Main.Instance.MuBuRoot.transform;
            }
            else
            {
                go.transform.parent = Main.Instance.UIRoot.transform;
            }
        }

        // Position and scale are reset after parenting so the panel sits at its parent's origin at
        // unit scale.
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// 加载界面
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="bLoadInResource"></param>
    /// <returns></returns>
    public GameObject LoadUI(string uiName, bool bLoadInResource = false, params object[] arg)
    {
        // Sources are tried in order: the prefab cache, then Resources when bLoadInResource is
        // set, then the late-UI path. Any other name logs an error and returns null.
        Log.Debug("Load UI: " + uiName);
        GameObject goUi;
        if (dicSource.ContainsKey(uiName))
        {
            goUi = GameObject.Instantiate(dicSource[uiName]) as GameObject;
        }
        else if (bLoadInResource)
        {
            goUi = Instantiate(Resources.Load(uiName)) as GameObject;
        }
        else if (UISystem.LateUIList.Contains(uiName))
        {
            Log.Debug("Late Load UI : " + uiName);
            // A cached late loader is instantiated at once and its last-active time refreshed,
            // which holds off the idle unload in LateUpdate.
            if (m_LateLoadDic.ContainsKey(uiName) && (m_LateLoadDic[uiName] != null))
            {
                goUi = GameObject.Instantiate(m_LateLoadDic[uiName].MainAsset as GameObject) as GameObject;
                m_LateLoadDic[uiName].m_dLastActiveTime = System.DateTime.Now;
            }
            else
            {
                // Otherwise the call returns null. Either a download for this name is already
                // running, or one is started here behind a wait screen with a 60-second limit, and
                // Update later builds the panel with the same arguments.
                if (m_nowWWWloaderDic.ContainsKey(uiName))
                {
                    return null;
                }

                // The download is requested by file name without directory or extension, while the
                // pending entry is keyed by the full UI name.
                string preName = Path.GetFileNameWithoutExtension(uiName);

                UISystem.GetUI<WaitUI>().OpenWait(WaitUI.WaitType.WAIT_LOADUI, 60.0f);

                WWWLoader tmpWWWLoader = ResourceManager.Instance.AsyncLoadLateGUI(preName, null, null);
                m_nowWWWloaderDic[uiName] = tmpWWWLoader;
                tmpWWWLoader.LoadUIArg = arg;
                return null;
            }
        }
        else
        {
            Log.Error("ui not cache " + uiName);
            return null;
        }
        LoadUIInit(goUi, uiName, arg);

        return goUi;
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public GameObject ResourceLoad(string path, bool bShow = false)
    {
        // Only cached prefabs can be loaded here. The copy is parented under UIRoot at origin and
        // unit scale, and any exception during instantiation is logged and turns into null.
        try
        {
            GameObject goUi;
            if (dicSource.ContainsKey(path))
            {
                goUi = GameObject.Instantiate(dicSource[path]) as GameObject;
            }
            else
            {
                Log.Error("resource not cache " + path);
                return null;
            }

            goUi.transform.parent = Main.Instance.UIRoot.transform;
            goUi.transform.localPosition = new Vector3(0, 0, 0);
            goUi.transform.localScale = new Vector3(1, 1, 1);
            return goUi;
        }
        catch (Exception ex)
        {
            Log.Error("failes Instantiate " + ex.Message + " " + path);
        }
        return null;
    }

    /// <summary>
    /// 加载Effect资源
    /// </summary>
    /// <param name="praFile"></param>
    /// <returns></returns>
    public GameObject LoadEffectResNOSpawn(string praFile)
    {
        // Instantiates a fresh copy of the effect asset, bypassing the pool that LoadEffectRes
        // uses.
        GameObject btLoadedGO = ResManager.Instance.LoadRes(praFile, ResType.RT_EFFECT) as GameObject;
        if (btLoadedGO != null)
        {
            btLoadedGO = GameObject.Instantiate(btLoadedGO) as GameObject;
        }
        else
        {
            Log.Debug("Effect: " + praFile + "Load 失败！");
            return null;
        }
        return btLoadedGO;
    }

    public UnityObjectWrap LoadEffectRes(string praFile)
    {
        // Spawns from the effect pool instead of instantiating, so the returned wrapper is taken
        // from that pool.
        UnityObjectPool skillPool = ResManager.Instance.lowResMgr.LoadResUnityObjectPool(praFile, ResType.RT_EFFECT);
        UnityObjectWrap btLoadedGO = null;
        if (skillPool != null)
        {
            btLoadedGO = skillPool.Spawn();
        }
        else
        {
            Log.Debug("Effect: " + praFile + "Load 失败！");
            return null;
        }
        return btLoadedGO;
    }

    public Coroutine CoroutineLoadCharacterRes(string praFile, out UnityObjectOutWrap kUnityObjectOutWrap)
    {
        // The empty wrapper is handed to the loading coroutine; callers yield on the returned
        // Coroutine before reading it.
        kUnityObjectOutWrap = new UnityObjectOutWrap();
        return StartCoroutine(ResManager.Instance.hightResMgr.LoadResUnityObject(praFile, ResType.RT_CHARACTER, kUnityObjectOutWrap));
    }

    public Coroutine CoroutineLoadEffectRes(string praFile, out UnityObjectOutWrap kUnityObjectOutWrap)
    {
        kUnityObjectOutWrap = new UnityObjectOutWrap();
        return StartCoroutine(ResManager.Instance.hightResMgr.LoadResUnityObject(praFile, ResType.RT_EFFECT, kUnityObjectOutWrap));
    }

    public GameObject LoadCharacterRes(string praFile)
    {
        // Returns the wrapped GameObject from the high resource manager as it is, without
        // instantiating a copy.
        UnityObjectWrap chartacterPoolWrap = ResManager.Instance.hightResMgr.LoadResUnityObjectWrap(praFile, ResType.RT_CHARACTER);
        if (chartacterPoolWrap != null)
        {
            return chartacterPoolWrap.m_kGO;
        }
        return null;
    }

    /// <summary>
    /// 加载Effect资源
    /// </summary>
    /// <param name="praFile"></param>
    /// <returns></returns>
    public GameObject LoadEffect(string praFile)
    {
        // Same as LoadEffectResNOSpawn, except that it returns null without logging when the asset
        // is missing.
        GameObject btLoadedGO = ResManager.Instance.LoadRes(praFile, ResType.RT_EFFECT) as GameObject;
        if (btLoadedGO != null)
        {
            btLoadedGO = GameObject.Instantiate(btLoadedGO) as GameObject;
        }

        return btLoadedGO;
    }

    /// <summary>
    /// 加载玩家相关的prefab 和 Effect资源 ( 模型、武器、英雄光效之类的，这种特殊的游戏物体使用单例模式 )
    /// </summary>
    /// <param name="praFile"></param>
    /// <returns></returns>
    public static GameObject ResLoadHeroAbout(string praFile)
    {
        // Instantiates a copy of a character asset, or returns null if the asset is missing; being
        // static, it needs no LoadRealization instance.
        GameObject btLoadedGO = ResManager.Instance.LoadRes(praFile, ResType.RT_CHARACTER) as GameObject;
        if (btLoadedGO != null)
        {
            btLoadedGO = GameObject.Instantiate(btLoadedGO) as GameObject;
        }

        return btLoadedGO;
    }

    /// <summary>
    /// 读取Json
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T ReadJson<T>(string path)
    {
        // A missing file is not treated as an error here: empty text is handed to JsonMapper.
        string json = string.Empty;
        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists)
        {
            json = File.ReadAllText(path);
        }

        return JsonMapper.ToObject<T>(json);
    }

    /// <summary>
    /// 写出Json
    /// </summary>
    /// <param name="path"></param>
    /// <param name="data"></param>
    /// <typeparam name="T"></typeparam>
    public static void WriteJson<T>(string path, T data)
    {
        string json = JsonMapper.ToJson(data);
        // Overwrites any existing file at path.
        File.WriteAllText(path, json);
    }

    void PrepareGameRes()
    {
        // 1 准备的资源
        kResPreLoad.AddAllResourceIntoDic();
        // The preload list is rebuilt first. Each resource from it that is already loaded then
        // joins the keep set by full path, and null paths are skipped. This keeps preload
        // resources alive through the level-load release.
        ltDontRelease.Clear();
        foreach (KeyValuePair<string, Logic.ResType> item in ResPreLoad.ltAllResSource)
        {
            string fullPath = Logic.ResManager.Instance.GetLoadedResFullPath(item.Key);
            if (fullPath != null)
            {
                ltDontRelease.Add(fullPath);
            }
        }
    }

    void StartResouceLoad()
    {
        //开始加载资源
        foreach (KeyValuePair<string, Logic.ResType> item in ResPreLoad.ltAllResSource)
        {
            // Empty, null and literal two-quote keys are skipped.
            if (item.Key == string.Empty || item.Key == null || item.Key == "\"\"")
            {
                continue;
            }

            // Characters and effects are warmed into object pools through lowResMgr; other types
            // are loaded directly.
            if (item.Value == Logic.ResType.RT_CHARACTER || item.Value == Logic.ResType.RT_EFFECT)
            {
                Logic.ResManager.Instance.lowResMgr.LoadResUnityObjectPool(item.Key, item.Value);
            }
            else
            {
                Logic.ResManager.Instance.LoadRes(item.Key, item.Value);
            }
        }
    }
}
