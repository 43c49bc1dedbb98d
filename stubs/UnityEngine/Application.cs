// Stand-in for the Unity engine (UnityEngine): Application (paths, platform, quit, levels), PlayerPrefs, Screen, SystemInfo, Input
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7,
        IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WP8Player = 26
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        static LogCallback s_legacy;
        public static void RegisterLogCallback(LogCallback handler) { s_legacy = handler; }
        public static void RegisterLogCallbackThreaded(LogCallback handler) { s_legacy = handler; }
        internal static void Report(string cond, string stack, LogType type)
        {
            try { s_legacy?.Invoke(cond, stack, type); logMessageReceived?.Invoke(cond, stack, type); logMessageReceivedThreaded?.Invoke(cond, stack, type); }
            catch (Exception e) { Console.Out.WriteLine("Error in log callback: " + e.Message); }
        }

        static string s_root;
        internal static string Root
        {
            get
            {
                if (s_root != null) return s_root;
                var env = Environment.GetEnvironmentVariable("GAME_ROOT");
                if (!string.IsNullOrEmpty(env)) return s_root = Path.GetFullPath(env);
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return s_root = d.FullName;
                return s_root = Directory.GetCurrentDirectory();
            }
        }
        public static string dataPath => Path.Combine(Root, "Assets");
        public static string streamingAssetsPath => Path.Combine(Root, "Assets", "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                var p = string.IsNullOrEmpty(env) ? Path.Combine(Root, ".persistent") : Path.GetFullPath(env);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
        public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
        public static bool isEditor => true;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static bool isWebPlayer => false;
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion => "5.6.0f3";
        public static string productName => "Game";
        public static string companyName => "Game";
        public static string bundleIdentifier => "com.game.client";
        public static string identifier => bundleIdentifier;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static int backgroundLoadingPriority { get; set; }
        public static ThreadPriority backgroundLoadingPriorityLevel { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static bool isLoadingLevel => false;
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; } = "";
        public static int levelCount => 1;
        public static string lastOpenedURL { get; private set; }

        public static void Quit() { PlayerLoop.QuitRequested = true; }
        public static void OpenURL(string url) { lastOpenedURL = url; }
        public static void LoadLevel(string name) { loadedLevelName = name; Time.LevelLoaded(); }
        public static void LoadLevel(int index) { loadedLevel = index; Time.LevelLoaded(); }
        public static void LoadLevelAdditive(string name) { loadedLevelName = name; }
        public static void LoadLevelAdditive(int index) { loadedLevel = index; }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { LoadLevelAdditive(name); return new AsyncOperation(); }
        public static bool CanStreamedLevelBeLoaded(string name) => true;
        public static void ExternalCall(string functionName, params object[] args) { }

        internal static void ResetState()
        {
            s_root = null; loadedLevel = 0; loadedLevelName = ""; targetFrameRate = -1; runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; lastOpenedURL = null; s_legacy = null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (s_data != null) return s_data;
                try { if (File.Exists(FilePath)) s_data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs unreadable: " + e.Message); }
                return s_data ??= new Dictionary<string, JsonElement>();
            }
        }
        static void Set(string key, object v) { Data[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        internal static void ResetState() { s_data = null; }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool showCursor { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, bool full, int refresh) => SetResolution(w, h, full);
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static string deviceModel => "Desktop";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static string graphicsDeviceVersion => "None";
        public static int graphicsDeviceID => 0;
        public static int graphicsShaderLevel => 30;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "CPU";
        public static int processorFrequency => 2000;
        public static int maxTextureSize => 4096;
        public static bool supportsGyroscope => false;
        public static bool supportsAccelerometer => false;
        public static bool supportsVibration => false;
        public static bool supportsShadows => false;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }
}
