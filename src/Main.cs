/*
 * Bootstraps the game. Awake registers this component as the static instance, finds the scene's
 * root objects by name, keeps the canvas and MuBuRoot alive across scene loads, initializes helper
 * components and singletons, then starts the game state manager in its update state. Every Unity
 * frame callback is forwarded to the game state manager. Update also advances the static next-day
 * event processor.
 */
using UnityEngine;

class Main : MonoBehaviour
{
    GameObject m_UIRoot;
    GameObject m_MuBuRoot;
    GameObject m_Canvas;
    public static EventProcessor m_NextDayNetUpdate;

    /// <summary>
    /// Set only in Awake, so Instance is null before then.
    /// </summary>
    static Main m_Main = null;
    public static Main Instance
    {
        get { return m_Main; }
    }

    public GameObject UIRoot
    {
        get { return m_UIRoot; }
    }

	public GameObject MuBuRoot
	{
		get { return m_MuBuRoot; }
	}

    public GameObject UICanvas
    {
        get { return m_Canvas; }
    }

    void Awake()
    {
        m_Main = this;

        m_UIRoot = GameObject.Find("UI Root");
		m_MuBuRoot = GameObject.Find("MuBuRoot");
        m_Canvas = GameObject.Find("Canvas");

        // UI Root is not marked, so it can still be destroyed when a scene loads.
        GameObject.DontDestroyOnLoad(m_Canvas);
        GameObject.DontDestroyOnLoad(m_MuBuRoot);

        //加入赛车轨迹预测
        gameObject.AddComponent<RaceCmdDelay>();
        //Bugsnag
        gameObject.AddComponent<Bugsnag>();
        //Debug
        Singleton<DebugCfg>.Instance.Init();
        //init sdk
        Singleton<SDKManager>.Instance.Init();

        InitFirst();

        // Created last in Awake. InitNextDayNetUpdate and Update both use it, so they rely on
        // Awake having finished.
        m_NextDayNetUpdate = new EventProcessor();
    }

    public void InitNextDayNetUpdate()
    {
        // Both events use the same arguments and run once.
        ExpeditionNetUpdate expeditionNetUpdate = new ExpeditionNetUpdate(6, 0, EventBase.LoopType.ONCE);
        m_NextDayNetUpdate.Add(expeditionNetUpdate);

        ActivityDataUpdate activityDataUpdate = new ActivityDataUpdate(6, 0, EventBase.LoopType.ONCE);
        m_NextDayNetUpdate.Add(activityDataUpdate);
    }

    public void InitFirst()
    {
        //屏幕常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        FPSControl.SetFPSToNormal();

        Singleton<GameStateManager>.Instance.Init();
        Singleton<GameStateManager>.Instance.SetActiveState(GameStateType.GST_Update);
    }

    void OnGUI()
    {
        Color okColor = Color.white;
        okColor.a = 0.0f;
        GUI.color = okColor;
        GUI.backgroundColor = okColor;
        // With alpha zero, this 1x1 button in the top-left corner draws fully transparent.
        GUI.Button(new Rect(0f, 0f, 1f, 1f), string.Empty);
    }

    void Update()
    {
        Singleton<GameStateManager>.Instance.OnUpdate();
        m_NextDayNetUpdate.Breath();
    }

    void FixedUpdate()
    {
        Singleton<GameStateManager>.Instance.OnFixedUpdate();
    }

    void LateUpdate()
    {
        Singleton<GameStateManager>.Instance.OnLateUpdate();
    }
}
