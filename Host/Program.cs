// The Unity player's part: the start scene's root objects, Main, and the frame loop fed by standard input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program
{
    // The objects the start scene holds before Main.Awake runs (Main.cs Awake, ClientMain.InitBaseData,
    // CameraManager.Init, UIModelMgr.Init look them up by name).
    public static Component CreateStartScene()
    {
        GameObject uiRoot = new GameObject("UI Root");
        Child(uiRoot, "LbNetMsg").AddComponent<UILabel>();
        uiRoot.AddComponent<UIMain>();
        new GameObject("MuBuRoot");
        new GameObject("Canvas");
        new GameObject("SceneRoot").AddComponent<AudioManager>();

        GameObject cameras = new GameObject("MCamera");
        CameraManager cameraManager = cameras.AddComponent<CameraManager>();
        cameraManager.goUICamera = Child(cameras, "UICamera");
        cameraManager.camUIcamera = cameraManager.goUICamera.AddComponent<Camera>();
        cameraManager.goUICamera.AddComponent<UICamera>();
        cameraManager.goUICamera.AddComponent<MobileBlur>();
        GameObject modelCamera = Child(cameras, "UIModCamera");
        cameraManager.camUIModCamera = modelCamera.AddComponent<Camera>();
        Child(modelCamera, "ModelRoot");
        Child(modelCamera, "RewardModelRoot");
        Child(modelCamera, "GuideModelRoot");
        cameraManager.goMinMapCamera = Child(cameras, "MinMapCamera");
        cameraManager.goMinMapCamera.AddComponent<Camera>();
        cameraManager.goLoadTempCamera = Child(cameras, "LoadTempCamera");
        cameraManager.goLoadTempCamera.AddComponent<Camera>();
        cameraManager.goLoadTempCamera.AddComponent<AssetGPULoader>();
        Child(cameras, "GuideCamera").AddComponent<Camera>();
        Child(cameras, "ModelRDTCamera").AddComponent<Camera>();
        Child(cameras, "ModelRDTPos");
        cameraManager.MainCameraObject = Child(cameras, "MainCamera");
        cameraManager.MainCameraObject.AddComponent<Camera>();
        cameraManager.MainCameraObject.AddComponent<RTSCamera>();

        // Main is internal to the game assembly, as Unity's scene would reference it by script.
        return new GameObject("Main").AddComponent(typeof(UIMain).Assembly.GetType("Main"));
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // The text of the active labels under an object (itself included), as the screen shows it.
    static string Labels(GameObject go)
    {
        return string.Join(" | ", go.GetComponentsInChildren<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text))
            .Select(l => l.name + " \"" + l.text.Replace("\n", "\\n") + "\""));
    }

    // The tips and notices (TextTip's Tips, MessageBoxUI, TopUpTips, ...: UI Root's children so named) printed
    // as each appears or its text changes.
    static readonly Dictionary<GameObject, string> notices = new Dictionary<GameObject, string>();

    static void PrintNotices()
    {
        GameObject uiRoot = UISystem.UIRootGameObject;
        foreach (GameObject go in notices.Keys.ToList())
        {
            if (go == null || !go.activeInHierarchy) notices.Remove(go);
        }
        if (uiRoot == null) return;
        foreach (Transform child in uiRoot.transform)
        {
            string name = child.name;
            if (!child.gameObject.activeInHierarchy || !(name.Contains("Tip") || name.Contains("MessageBox") || name.Contains("Notice"))) continue;
            string text = Labels(child.gameObject);
            if (text.Length > 0 && (!notices.TryGetValue(child.gameObject, out string old) || old != text))
            {
                Console.WriteLine("[Host] notice " + name + ": " + text);
            }
            notices[child.gameObject] = text;
        }
    }

    // `click <path>` sends NGUI's tap (OnPress(true), OnPress(false), OnClick) where a touch reaches: an active
    // object whose collider is enabled (UIButton.isEnabled = false turns its button's off); `type <path> <text>`
    // sets that UIInput's value; `show <path>` (or `dump`) prints the text of the active labels under that
    // object (paths may hold spaces).
    public static void Input(string line)
    {
        string[] words = line.TrimEnd('\r', '\n').Split(' ', 2);
        if (words.Length < 2)
        {
            return;
        }
        if (words[0] == "click")
        {
            GameObject go = GameObject.Find(words[1]);
            if (go == null) Console.WriteLine("[Host] not found: " + words[1]);
            else if (go.GetComponent<Collider>() == null || !go.GetComponent<Collider>().enabled) Console.WriteLine("[Host] refused, no enabled collider: " + words[1]);
            else
            {
                UICamera.Notify(go, "OnPress", true);
                UICamera.Notify(go, "OnPress", false);
                UICamera.Notify(go, "OnClick", null);
            }
        }
        else if (words[0] == "show" || words[0] == "dump")
        {
            GameObject go = GameObject.Find(words[1]);
            if (go == null) Console.WriteLine("[Host] not found: " + words[1]);
            else Console.WriteLine("[Host] show " + words[1] + ": " + Labels(go));
        }
        else if (words[0] == "type")
        {
            for (int i = words[1].IndexOf(' '); i > 0; i = words[1].IndexOf(' ', i + 1))
            {
                GameObject go = GameObject.Find(words[1].Substring(0, i));
                if (go != null && go.GetComponent<UIInput>() != null)
                {
                    go.GetComponent<UIInput>().value = words[1].Substring(i + 1);
                    return;
                }
            }
            Console.WriteLine("[Host] no input in: " + words[1]);
        }
    }

    public static void Main(string[] args)
    {
        int frames = -1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
        }
        CreateStartScene();
        Console.WriteLine("[Host] Main added, its Awake ran");

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        Thread reader = new Thread(() => { string l; while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l); });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        string status = string.Empty;
        for (int n = 0; (frames < 0 || n < frames) && !PlayerLoop.QuitRequested; n++)
        {
            while (lines.TryDequeue(out string line)) Input(line);
            PlayerLoop.RunFrame();
            string now = "state " + GameStateManager.Instance.GetCurrentStateType() + ", shown: "
                + string.Join(", ", UISystem.CurUIList.Where(kv => kv.Value != null && kv.Value.IsVisible()).Select(kv => kv.Key));
            if (now != status) Console.WriteLine("[Host] frame " + n + ": " + (status = now));
            PrintNotices();
            // Real time, as the player runs: the tables load on a thread of their own (StaticData.Init).
            int wait = (int)((n + 1) * PlayerLoop.FrameSeconds * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
    }
}
