/*
 * Static registry and navigation layer for UI screens. Init finds the UI root and builds the list
 * of known screen names, the layer of each typed screen, a depth and render-queue pair per name,
 * and the list of screens to preload later. At run time screens are looked up by name in
 * m_CurUIList, loaded on demand through LoadRealization, and shown or closed through a stack of
 * full-screen menus whose top stays visible; mutex-layer screens also replace each other. A second
 * list tracks blurred screens, and Breath ticks each visible registered screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Immutable pair handed out per screen name: a depth and a render-queue value, fixed when Init
/// assigns them.
/// </summary>
public struct UIQueue
{
    private int deepth;
    private int queue;
    public UIQueue(int deep,int que)
    {
        this.deepth = deep;
        this.queue = que;
    }

    public int Deepth { get { return this.deepth; } }
    public int Queue { get { return this.queue; } }
}

public static class UISystem
{
    /// <summary>
    /// These properties return the live collections, so changes made by callers act on the registry
    /// itself.
    /// </summary>
    public static Dictionary<string, UIBase> CurUIList
    {
        get { return m_CurUIList; }
    }

    public static List<string> LateUIList
    {
        get { return m_LateUIList; }
    }

    public static List<string> AllUIList
    {
        get { return m_AllUIList; }
    }

    public static GameObject UIRootGameObject
    {
        get { return m_UIRootGameObject; }
    }

    public static List<UIBase> UIBlurPanel
    {
        get { return m_UIBlurPanel; }
    }

    public static void Init()
    {
        m_UIRootGameObject = GameObject.Find("UI Root");
        // Init is meant to run once: a second call would throw at the first typed registration,
        // because Dictionary.Add rejects a key already present in m_UILayers.
        GameObject.DontDestroyOnLoad(m_UIRootGameObject);
        AddAllUIDeep();
    }

    private static void AddAllUIDeep()
    {
        // m_CurLayer is read by AddUIName<T> at the moment of each call, so the group a type is
        // listed in decides its layer; name-only entries get no layer and are never treated as
        // mutex.
        m_CurLayer = UILayer.UILayer_UnMutex;
        //添加一级层UI
        AddUIName<NewGeneralBoard>();
        AddUIName<TreasureBloodBar>();
        AddUIName<UnitPop>();
        AddUIName<LevelChooseUI>();
        AddUIName<ExpeditionUI>();
        AddUIName<TownUI>();
        AddUIName<GameUI>();
        AddUIName<WorldBloodBar>();
        AddUIName("Widgets/Tips");
        AddUIName("Widgets/TipsSprite");
        AddUIName<PVPMatchUI>();
        AddUIName<PlayerDateUI>();
        AddUIName<ArmsIntoUI>();
        AddUIName<PVPBattleRank>();
        AddUIName<PvpRaceRecordUI>();
        AddUIName<CurtainEffect>();

        //添加二级层UI
        m_CurLayer = UILayer.UILayer_Mutex;


        AddUIName<ScienceSetting>();
        AddUIName<BarracksUI>();
        AddUIName<MagicPageUI>();
        AddUIName<HeroSystemUI>();
        AddUIName<AchievementUI>();
        AddUIName("ActivityUI");
        AddUIName("OnlineActivityUI");
        AddUIName<LuckDraw>();
        AddUIName<MailSystem>();
        AddUIName<UpgradeGoldPvp>();
        AddUIName<PvpShopSystem>();
        AddUIName<BuddySystemUI>();
        AddUIName<ShareArmsUI>();
        AddUIName<SystemSetUI>();
        AddUIName<ItemsSystemUI>();
        AddUIName<TreasureUI>();
        AddUIName<WorldBossUI>();
        AddUIName<WorldBossStopUI>();

        AddUIName<FirstBuyUI>();        //首充界面
        AddUIName<EatChickenUI>();      //吃鸡界面
        AddUIName<VIPUI>();
        AddUIName<TaskDescriptionUI>();
        AddUIName<UIChat>();
        AddUIName<UseDiamondConfirmationUI>();

        // This only adds to the preload list; it does not affect m_AllUIList or the depths
        // assigned below.
        AddLateUIName<PVPMatchUI>();
        AddUIName<PVPRewardHelpUI>();

        AddUIName<SuperUnitUI>();
        AddUIName<BattleResultUIPVE>();
        AddUIName<BattleResultUIPVP>();
        AddUIName<BattleResultUITreasure>();
        AddUIName<WorldBossBattleResultUI>();
        AddUIName<BattleResultActionUI>();
        AddUIName<UnitInfo>(); //兵种内容
        AddUIName<GameGuideSystemUI>();



        //添加三级层UI
        m_CurLayer = UILayer.UILayer_UnMutex;


        AddUIName<SystemSetChangeNameUI>();
        AddUIName<SystemSetChildUI>();
        AddUIName<SavingPotUI>();
        AddUIName<UISystemNotice>();
        AddUIName<TopUpTips>();
        AddUIName<ShopUI>();
        AddUIName<TaskRewardUI>();
        AddUIName<UINoticeMarquee>();
        AddUIName<LogInUI>();
        AddUIName("TownUI/ContinuousLoginSystem");
        AddUIName("TownUI/SignInSystem");
        AddUIName<SkipGuideUI>();
        AddUIName<ShowNewContentUI>();
        AddUIName<PVEResultUI>();
        AddUIName<ExpeditionStopUI>();
        AddUIName<SetUnitInfoUI>();
        AddUIName("GameUI/HitBlood");
        AddUIName("GameUI/HeroLevel");
        AddUIName("GameUI/HeroUpLevel");
        AddUIName("Widgets/TweenCard");
        AddUIName("Widgets/Tween");

        AddUIName("Widgets/NavMeshPoint");
        AddUIName("Widgets/UITweenCloseAction");
        AddUIName("Widgets/AltasGeneral");

        AddUIName("TownUI/ItemTips");
        AddUIName<LoadingUI>();
        AddUIName("PVPUI/PVPPlayerInfoUI");
        AddUIName<LevelUpRewardUI>();
        AddUIName<PVPRankHelp>();
        AddUIName<PVPStopUI>();
        AddUIName<PVPWaitingUI>();
        AddUIName<PVPChallgeInviteUI>();
        AddUIName<MopUpRewardUI>();
        AddUIName<PlayerLevelUp>();
        AddUIName<StartAnimationUI>();
        AddUIName<PlayerPowerInfoUI>();
        AddUIName("Widgets/TopTips");
        AddUIName<RewardUI>();
        AddUIName<UnitRankLevelUpgradeUI>();
        AddUIName<TreasureCheatUI>();
        AddUIName<ItemslotInfo>();
        AddUIName<UISpeak>();
        AddUIName<NewGuideUI>();
        AddUIName<WaitUI>();
        AddUIName<MessageBoxUI>();
        AddUIName<TopMessageUI>();
        AddUIName<UI_ItemTips>();
        AddUIName<UI_UnitTips>();

        //加入Deepth
        for (int i = 0; i < m_AllUIList.Count; i++)
        {
            // Depths step by 500 and queues by 200 in list order from -1000000 and 0: the first
            // name gets (-1000000, 0), the second (-999500, 200), the third (-999000, 400); the
            // error would need more than 4000 names, and a name listed twice would make Add throw.
            m_UIDeapth.Add(m_AllUIList[i], new UIQueue(m_nUIDeep, m_nUIQueue));
            m_nUIDeep += 500;
            m_nUIQueue += 200;
            if (m_nUIDeep > MAX_UIDEEP)
            {
                Log.Error("ui m_fUIDeep too big");
            }
        }

        //预加载
        AddLateUIName("ActivityUI");
        AddLateUIName("OnlineActivityUI");
        AddLateUIName<SystemSetChildUI>();
        AddLateUIName<MagicPageUI>();
        AddLateUIName<SystemSetUI>();
        AddLateUIName<ItemsSystemUI>();
        AddLateUIName<TaskDescriptionUI>();
        AddLateUIName<PVPRankHelp>();
        AddLateUIName<PvpRaceRecordUI>();
        AddLateUIName<PVPBattleRank>();
        AddLateUIName<FirstBuyUI>();        //首充界面
        AddLateUIName<EatChickenUI>();      //吃鸡界面
        AddLateUIName<VIPUI>();
        AddLateUIName<AchievementUI>();
        AddLateUIName<LuckDraw>();
        AddLateUIName<MailSystem>();
        AddLateUIName<PvpShopSystem>();
        AddLateUIName<SavingPotUI>();
        AddLateUIName<ArmsIntoUI>();
        AddLateUIName<SavingPotUI>();
        AddLateUIName<ShopUI>();
        AddLateUIName<SkipGuideUI>();
        AddLateUIName<LogInUI>();
        AddLateUIName<UpgradeGoldPvp>();
        AddLateUIName<StartAnimationUI>();
        AddLateUIName("TownUI/ContinuousLoginSystem");
        AddLateUIName("TownUI/SignInSystem");
        AddLateUIName<ExpeditionUI>();
        AddLateUIName<TreasureUI>();
        AddLateUIName<PVPRewardHelpUI>();
        AddLateUIName<SuperUnitUI>();
    }


    private static void AddUIName(string name)
    {
        // String entries get a depth but no layer, so ShowUI never applies mutex handling to them.
        m_AllUIList.Add(name);
    }

    private static void AddUIName<T>() where T : UIBase
    {
        // Add throws if the same type is registered twice; a type whose GetUIName_Impl yields null
        // still gets a layer but no name or depth.
        m_UILayers.Add(typeof(T), m_CurLayer);
        string name = UIBase.GetUIName<T>();
        if (null != name)
        {
            m_AllUIList.Add(name);
        }
    }

    private static void AddLateUIName(string name)
    {
        m_LateUIList.Add(name);
    }

    private static void AddLateUIName<T>() where T : UIBase
    {
        string name = UIBase.GetUIName<T>();
        if (null != name)
        {
            m_LateUIList.Add(name);
        }
    }

    /// <summary>
    /// Returns the live dictionary, filled by Init.
    /// </summary>
    public static Dictionary<string, UIQueue> GetUIDeapth()
    {
        return m_UIDeapth;
    }


    /// <summary>
    /// 打开一个菜单界面
    /// </summary>
    public static void OpenUI<T>(params object[] arg) where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        // ShowUI loads the screen if needed and shows it; the stack step that follows hides the
        // previous top and pushes this one, while a screen already on the stack is only logged.
        ShowUI(szName, arg);
        UIBase tui = GetUI(szName, arg);
        if (tui != null)
        {
            if (m_CurFullMutexList.Contains(tui))
            {
                Log.Debug(string.Format("ui {0} add to uisystem again", szName));
            }
            else
            {
                if (m_CurFullMutexList.Count > 0)
                    m_CurFullMutexList[m_CurFullMutexList.Count - 1].Hide();
                m_CurFullMutexList.Add(tui);
            }
        }
    }

    /// <summary>
    /// 关闭一个菜单界面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void CloseUI<T>(params object[] arg) where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        if (IsUIExist<T>())
        {
            UIBase ui = null;

            if (m_CurUIList.TryGetValue(szName, out ui))
            {
                if (ui != null)
                {
                    // The stack entry is removed even when DestroyUI leaves the object alive
                    // because m_bDestroy is false; the new top, if any, is shown again.
                    ui.DestroyUI();
                    if (m_CurFullMutexList.Contains(ui))
                    {
                        m_CurFullMutexList.Remove(ui);
                        if (m_CurFullMutexList.Count > 0)
                            m_CurFullMutexList[m_CurFullMutexList.Count - 1].Show();
                    }
                    else
                    {
                        Log.Debug(string.Format("ui {0} is not exist at m_CurMutexList", szName));
                    }
                }
            }
        }
    }

    //关闭栈顶的菜单
    public static void CloseUI()
    {
        if (m_CurFullMutexList.Count > 0)
        {
            UIBase ui = m_CurFullMutexList[m_CurFullMutexList.Count - 1];
            string szName = ui.GetUIName();
            // A screen already dropped from the registry is only removed from the stack.
            if (m_CurUIList.ContainsKey(szName))
            {
                ui.DestroyUI();
                m_CurFullMutexList.Remove(ui);
                if (m_CurFullMutexList.Count > 0)
                    m_CurFullMutexList[m_CurFullMutexList.Count - 1].Show();
            }
            else
            {
                m_CurFullMutexList.Remove(ui);
            }
        }
    }

    /// <summary>
    /// 显示tui,是界面是通过push来显示，而不是打开界面
    /// </summary>
    /// <param name="szName"></param>
    public static void ShowUI(string szName, params object[] arg)
    {
        UIBase tUI = GetUI(szName, arg);
        if (tUI == null) { return; }
        Type tType = tUI.GetType();
        // Only typed screens registered in the mutex layer replace the current mutex screen; for
        // example, showing BarracksUI while ScienceSetting is the mutex screen removes
        // ScienceSetting from the stack and destroys it before BarracksUI is shown.
        if (m_UILayers.ContainsKey(tType))
        {
            UILayer tLayer = m_UILayers[tType];
            if (tLayer == UILayer.UILayer_Mutex)
            {
                //把以前的Mutex界面关掉
                if (null != m_CurMutexUI && m_CurMutexUI != tUI)
                {
                    m_CurFullMutexList.Remove(m_CurMutexUI);
                    m_CurMutexUI.DestroyUI();
                    m_CurMutexUI = null;
                }
                m_CurMutexUI = tUI;

            }
        }
        tUI.Show();
    }

    /// <summary>
    /// 显示UI，泛型方法，通过界面的类型来获得界面名并打开界面
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void ShowUI<T>(params object[] arg) where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        ShowUI(szName, arg);
    }

    /// <summary>
    /// 销毁UI
    /// </summary>
    public static void DestroyUI<T>() where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        if (IsUIExist<T>())
        {
            UIBase ui = null;
            if (m_CurUIList.TryGetValue(szName, out ui))
            {
                // Hide takes the screen out of CurFullMutexUIMar and, by deactivating it, fires
                // OnDisable, which pops it from the blur stack, so DestroyUI then finds nothing
                // left there.
                if (ui != null)
                {
                    //必须先Hide，再DestroyUI
                    ui.Hide();
                    ui.DestroyUI();
                }
            }
        }
    }

    /// <summary>
    /// Same steps as DestroyUI&lt;T&gt;, keyed by the name directly.
    /// </summary>
    public static void DestroyUI(string UIname)
    {
        if (IsUIExist(UIname))
        {
            UIBase ui = null;
            if (m_CurUIList.TryGetValue(UIname, out ui))
            {
                if (ui != null)
                {
                    //必须先Hide，再DestroyUI
                    ui.Hide();
                    ui.DestroyUI();
                }
            }
        }
    }

    public static void HideUI<T>() where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        if (IsUIExist<T>())
        {
            // The indexer throws KeyNotFoundException for a missing key, which IsUIExist<T> rules
            // out first.
            if (m_CurUIList[szName] != null)
            {
                m_CurUIList[szName].Hide();
            }
        }
    }

    public static void ClearAllUI()
    {
        // DestroyUI removes entries from m_CurUIList through DeleteUI, which would break an
        // enumeration of the dictionary itself, so the pairs are copied first; screens with
        // m_bDestroy false stay registered.
        Dictionary<string, UIBase> tList = new Dictionary<string, UIBase>();
        foreach (KeyValuePair<string, UIBase> kv in m_CurUIList)
        {
            tList.Add(kv.Key, kv.Value);
        }

        foreach (KeyValuePair<string, UIBase> kv in tList)
        {
            if (kv.Value != null)
            {
                kv.Value.DestroyUI();
            }
        }
    }

    //处理UI模态背景
    public static void PushBlurPanel(UIBase kUI)
    {
        //先移除仍保留在BlurPanel里的界面，非常规关闭的界面
        UIBlurPanel.Remove(kUI);

        // Only the first live entry has its blur switched off; destroyed entries compare equal to
        // null and are skipped.
        if (UIBlurPanel.Count != 0)
        {
            UIBase preUI = null;
            int count = UIBlurPanel.Count;
            for (int i = 0; i < count; i++)
            {
                preUI = UIBlurPanel[i];
                if (preUI)
                {
                    preUI.HideBlur();
                    break;
                }
            }
        }
        UIBlurPanel.Insert(0, kUI);
    }

    public static void PopBlurPanel(UIBase kUI)
    {
        // OnDisable and DeleteUI both call this for the same screen; the second call finds nothing
        // to remove and returns before touching anything.
        bool ret = UIBlurPanel.Remove(kUI);
        if (ret == false)
        {
            return;
        }
        kUI.HideBlur();

        if (UIBlurPanel.Count != 0)
        {
            // Showing the new top re-runs ShowBlur for a blur-flagged screen, which moves it back
            // to index 0 without duplicating it, because PushBlurPanel removes it first.
            UIBlurPanel[0].Show();
        }
    }
    
    public static void DeleteUI(UIBase kUI)
    {
        // Unity's null check treats a destroyed screen as null; the registry entry is removed by
        // name, then the screen leaves the blur stack.
        if (kUI != null && kUI.GetUIName() != null)
        {
            Log.Debug("Destroy UI " + kUI.gameObject.name);
            if (m_CurUIList.ContainsKey(kUI.GetUIName()))
            {
                m_CurUIList.Remove(kUI.GetUIName());
            }
            
            PopBlurPanel(kUI);
        }
    }

    /// <summary>
    /// 卸载UI
    /// </summary>
    /// <param name="name"></param>
    public static void UnLoadUI(string name)
    {
        if (m_CurUIList.ContainsKey(name))
        {
            // Destroys the object without going through DestroyUI, so m_bDestroy is ignored; the
            // registry entry is removed here directly instead of through DeleteUI.
            UnityEngine.Object.DestroyImmediate(m_CurUIList[name].gameObject);
            m_CurUIList.Remove(name);
        }
    }

    /// <summary>
    /// 加载UI
    /// </summary>
    /// <param name="name">UI名字</param>
    public static UIBase LoadUI(string name,params object[] arg)
    {
        // The false and arg are passed straight to LoadRealization; the result is null when
        // nothing loads or the root has no UIBase.
        GameObject tPrefabObj = SingletonBehaviourGO<LoadRealization>.Instance.LoadUI(name, false, arg);
        if (tPrefabObj == null)
        {
            return null;
        }
        UIBase ui = tPrefabObj.GetComponent<UIBase>();

        return ui;
    }

    /// <summary>
    /// 加载UI
    /// </summary>
    /// <param name="ui">UI</param>
    public static void AddUI(UIBase ui)
    {
        string szName = ui.GetUIName();
        if (szName != null)
        {
            // The first screen registered under a name wins; a later one with the same name is
            // only logged.
            if (m_CurUIList.ContainsKey(szName))
            {
                Log.Debug(string.Format("ui {0} add to uisystem again", szName));
            }
            else
            {
                m_CurUIList.Add(szName, ui);
            }
        }
    }


    public static Transform FindChild(GameObject gb, string name)
    {
        if (gb != null)
        {
            // Transform.FindChild looks only at direct children, or follows a slash-separated
            // path, unlike the recursive FindChildInGameObject.
            return gb.transform.FindChild(name);
        }
        return null;
    }

    public static T FindChild<T>(GameObject gb, string name) where T : UnityEngine.Component
    {
        if (gb != null)
        {
            Transform child = gb.transform.FindChild(name);
            if (child != null)
            {
                return child.GetComponent<T>();
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    public static GameObject FindChildInGameObject(GameObject gb, string szName)
    {
        if (gb == null)
        {
            return null;

        }
        else
        {
            //遍历当前物体子物体
            int childCount = gb.transform.childCount;
            // The search is depth first: each child's name is compared, then its whole subtree is
            // searched before the next sibling, so with children A (holding X) and X, the X under
            // A is returned; gb itself is never compared.
            for (int i = 0; i < childCount; ++i)
            {
                Transform childTran = gb.transform.GetChild(i);
                if (childTran.name == szName)
                {
                    return childTran.gameObject;
                }
                else
                {
                    GameObject childGameObject = FindChildInGameObject(childTran.gameObject, szName);
                    if (childGameObject != null)
                    {
                        return childGameObject;
                    }
                }
            }
            return null;
        }
    }
    public static T FindChildInGameObject<T>(GameObject gb, string szName) where T : UnityEngine.Component
    {
        if (gb == null)
        {
            return null;

        }
        else
        {
            GameObject childObj = FindChildInGameObject(gb, szName);
            if (childObj != null)
            {
                return childObj.GetComponent<T>();
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// 帧辉，每帧调用一次
    /// </summary>
	public static void Breath()
    {
        // Copied as in ClearAllUI, so that if a screen's Breath closes screens and changes
        // m_CurUIList the loop still runs over a fixed set.
        Dictionary<string, UIBase> tList = new Dictionary<string, UIBase>();
        foreach (KeyValuePair<string, UIBase> kv in m_CurUIList)
        {
            tList.Add(kv.Key, kv.Value);
        }
        foreach (KeyValuePair<string, UIBase> kv in tList)
        {
            // Each screen is ticked inside its own try, so one screen's exception is logged and
            // the rest still tick.
            try
            {
                if (kv.Value != null)
                {
                    if (kv.Value.IsVisible())
                        kv.Value.Breath();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
    //查找还没有实例化的UI界面
    public static UIBase GetUIByName(string name)
    {
        if (m_CurUIList.ContainsKey(name))
        {
            // A key with a null value means the screen was destroyed without DeleteUI; it is
            // reloaded, given FirstInit with a null argument array, and stored back, even if the
            // load failed and the value is still null.
            if (m_CurUIList[name] == null)
            {
                Log.Warning(string.Format("销毁UI {0} 方法没有走统一的接口", name));
                UIBase newui = LoadUI(name);
                if (newui != null)
                {
                    newui.FirstInit(null);
                }
                m_CurUIList[name] = newui;
            }
            return m_CurUIList[name];
        }
        else
        {
            // A name not in the registry is loaded, initialised and hidden, but not stored in
            // m_CurUIList here.
            UIBase newui = LoadUI(name);
            if (newui != null)
            {
                newui.FirstInit(null);
                newui.Hide(); //默认Hide掉
            }
            return newui;
        }
    }

    private static UIBase GetUI(string name, params object[] arg)
    {
        // Same lookup as GetUIByName, except the caller's arguments reach LoadUI and FirstInit.
        if (m_CurUIList.ContainsKey(name))
        {
            if (m_CurUIList[name] == null)
            {
                Log.Warning(string.Format("销毁UI {0} 方法没有走统一的接口", name));
                UIBase newui = LoadUI(name, arg);
                if (newui != null)
                {
                    newui.FirstInit(arg);
                }
                m_CurUIList[name] = newui;
            }

            return m_CurUIList[name];
        }
        else
        {
            UIBase newui = LoadUI(name, arg);
            if (newui != null)
            {
                newui.FirstInit(arg);
                newui.Hide(); //默认Hide掉
            }
            return newui;
        }
    }

    public static bool IsUIExist(string name)
    {
        // True only for a key whose screen is still alive; a destroyed screen compares equal to
        // null.
        if (m_CurUIList.ContainsKey(name))
        {
            if (m_CurUIList[name] != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public static bool IsUIExist<T>() where T : UIBase
    {

        string szName = UIBase.GetUIName<T>();
        // Checked before ContainsKey, which throws ArgumentNullException on a null key.
        if (szName == null)
        {
            return false;
        }

        if (m_CurUIList.ContainsKey(szName))
        {
            if (m_CurUIList[szName] != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public static T GetUI<T>(params object[] arg) where T : UIBase
    {
        string szName = UIBase.GetUIName<T>();
        UIBase tUI = GetUI(szName, arg);
        if (tUI == null)
        {
            return null;
        }
        // ToType is a plain cast, so a registered screen of another type under T's name throws.
        return tUI.ToType<T>();
    }



    /// <summary>
    /// Only read while Init registers names.
    /// </summary>
    private static UILayer m_CurLayer = UILayer.UILayer_UnMutex;
    /// <summary>
    /// Maps a screen type to the layer it was listed under; ShowUI reads it by the runtime type of
    /// the loaded screen.
    /// </summary>
    private static Dictionary<System.Type, UILayer> m_UILayers = new Dictionary<Type, UILayer>();
    private static Dictionary<string, UIQueue> m_UIDeapth = new Dictionary<string, UIQueue>();       //预加载的UI以及基于Deepth层级容器
    /// <summary>
    /// The live registry keyed by each screen's cached name.
    /// </summary>
    private static Dictionary<string, UIBase> m_CurUIList = new Dictionary<string, UIBase>();
    /// <summary>
    /// Stack of full-screen menus; the last element is the top, and OpenUI hides the previous top
    /// when pushing.
    /// </summary>
    private static List<UIBase> m_CurFullMutexList = new List<UIBase>();
    private static List<string> m_AllUIList = new List<string>();
    private static List<string> m_LateUIList = new List<string>();
    private static GameObject m_UIRootGameObject = null;
    /// <summary>
    /// Blur stack; index 0 is the screen whose blur is active.
    /// </summary>
    private static List<UIBase> m_UIBlurPanel = new List<UIBase>();

    /// <summary>
    /// Running counters advanced by Init as it assigns each name's depth and queue.
    /// </summary>
    private static int m_nUIDeep = -1000000;                               //层级
    private static int MAX_UIDEEP = 1000000;
    private static int m_nUIQueue = 0;
    private static int MAX_QUEUE = 30000;
    /// <summary>
    /// The mutex-layer screen last shown; ShowUI destroys it when a different mutex screen is
    /// shown.
    /// </summary>
    private static UIBase m_CurMutexUI = null; //当前互斥的界面
}
