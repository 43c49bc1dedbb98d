// Stand-in for the Unity engine (UnityEngine): Application (paths, platform, quit, levels), PlayerPrefs, Screen, SystemInfo
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback s_logCallback;
        public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
        internal static void Report(string cond, string stack, LogType type)
        {
            try { s_logCallback?.Invoke(cond, stack, type); }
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
        /// <summary>
        /// Unity uses a per-user folder outside the project; here it is the root's .persistent
        /// folder or GAME_PERSISTENT_DATA_PATH, created on each read.
        /// </summary>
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
        /// <summary>
        /// Fixed values, where Unity reports the platform and state it actually runs in.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
        public static bool isEditor => true;
        public static bool isPlaying => true;
        public static bool isLoadingLevel => false;
        public static string version => "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName { get; private set; } = "";

        /// <summary>
        /// Only flags the request for PlayerLoop, though Unity ignores Quit in the editor.
        /// </summary>
        public static void Quit() { PlayerLoop.QuitRequested = true; }
        /// <summary>
        /// Only records the name; Unity loads the scene and destroys the current scene's objects.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevelName = name; }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }

        internal static void ResetState()
        {
            s_root = null; loadedLevelName = ""; targetFrameRate = -1; runInBackground = false; s_logCallback = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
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
        /// <summary>
        /// Writes the whole file on every set, where Unity writes only on Save or quit.
        /// </summary>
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
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        internal static void ResetState() { s_data = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, not the real window's.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static bool supportsImageEffects => true;
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }
}
