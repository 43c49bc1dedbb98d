// Stand-in for the Unity engine (UnityEngine): assets (TextAsset, Resources, AssetBundle, AsyncOperation) read from Assets/
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { m_name = name; m_bytes = bytes; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public byte[] bytes => m_bytes;
        public override string ToString() => text;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Done at once, since the work happens in the call that creates the operation, where Unity
        /// finishes it over later frames.
        /// </summary>
        public virtual bool isDone => true;
        public virtual float progress => isDone ? 1f : 0f;
    }
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset => m_asset;
    }
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_bundle;
        public AssetBundle assetBundle => m_bundle;
    }
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset => m_asset;
    }

    internal static class AssetFiles
    {
        static readonly string[] s_textExt = { ".txt", ".bytes", ".xml", ".json", ".lua", ".csv", ".html", ".htm", ".yaml" };
        internal static bool IsText(string ext) => Array.IndexOf(s_textExt, ext.ToLowerInvariant()) >= 0;

        internal static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".prefab") return ViewLoader.Load(File.ReadAllText(file, Encoding.UTF8), name);
            if (IsText(ext)) return new TextAsset(name, File.ReadAllBytes(file));
            if (type != null && type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                try { var o = (Object)Activator.CreateInstance(type, true); o.m_name = name; return o; } catch (Exception) { }
            }
            return new TextAsset(name, File.ReadAllBytes(file));
        }
        internal static bool Fits(string file, Type type)
        {
            if (type == null || type == typeof(Object)) return true;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".prefab") return type.IsAssignableFrom(typeof(GameObject));
            if (IsText(ext)) return type.IsAssignableFrom(typeof(TextAsset));
            return type != typeof(GameObject);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static string Dir => Path.Combine(Application.dataPath, "Resources");
        static string FindFile(string path, Type type)
        {
            var full = Path.Combine(Dir, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var fname = Path.GetFileName(full);
            foreach (var f in Directory.GetFiles(dir, fname + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == fname && !f.EndsWith(".meta") && AssetFiles.Fits(f, type)) return f;
            return null;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var file = FindFile(path, systemTypeInstance);
            if (file == null) return null;
            if (s_cache.TryGetValue(file, out var o) && o) return o;
            return s_cache[file] = AssetFiles.LoadFile(file, systemTypeInstance);
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { m_asset = Load(path) };
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { m_asset = Load(path, type) };
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            var file = Path.Combine(Application.Root, assetPath ?? "");
            return File.Exists(file) && AssetFiles.Fits(file, type) ? AssetFiles.LoadFile(file, type) : null;
        }
        /// <summary>
        /// Does nothing, where Unity frees the asset's memory; UnloadUnusedAssets below also frees
        /// nothing.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
        internal static void ResetState() { s_cache.Clear(); }
    }

    public class AssetBundle : Object
    {
        readonly string m_path;
        readonly byte[] m_bytes;
        Object m_loaded;

        AssetBundle(string path, byte[] bytes) { m_path = path; m_bytes = bytes; m_name = path == null ? "" : Path.GetFileName(path); }
        internal static AssetBundle FromBytes(string path, byte[] bytes) => bytes == null ? null : new AssetBundle(path, bytes);
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle(path, File.ReadAllBytes(path)) : null;
        public static AssetBundle CreateFromFile(string path) => LoadFromFile(path);
        /// <summary>
        /// Any bytes make a bundle here; Unity fails on data that is not an asset bundle.
        /// </summary>
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) => new AssetBundleCreateRequest { m_bundle = FromBytes(null, binary) };
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => FromBytes(null, binary);

        bool IsView
        {
            get
            {
                if (m_path != null) { var ext = Path.GetExtension(m_path).ToLowerInvariant(); if (ext == ".prefab") return true; if (AssetFiles.IsText(ext)) return false; }
                return ViewLoader.LooksLikeView(Text);
            }
        }
        string Text => new TextAsset("", m_bytes).text;
        string AssetName => m_path == null ? "" : Path.GetFileNameWithoutExtension(m_path);

        Object Asset(Type type)
        {
            if (m_destroyed) return null;
            bool wantView = type != null && type != typeof(Object) && type.IsAssignableFrom(typeof(GameObject)) && !type.IsAssignableFrom(typeof(TextAsset));
            bool wantText = type == typeof(TextAsset);
            // A text asset is built anew on each load, so two loads give different objects, unlike
            // Unity, which returns the same loaded asset.
            if (wantText || (!wantView && !IsView)) return new TextAsset(AssetName, m_bytes);
            if (!m_loaded) m_loaded = ViewLoader.Load(Text, AssetName);
            return m_loaded;
        }
        public Object mainAsset => Asset(null);
        /// <summary>
        /// Every load ignores name and gives the bundle's single asset, where Unity looks the asset
        /// up by name among the bundle's assets.
        /// </summary>
        public Object LoadAsset(string name) => Asset(null);
        public Object LoadAsset(string name, Type type) => Asset(type);
        public T LoadAsset<T>(string name) where T : Object => Asset(typeof(T)) as T;
        public Object Load(string name) => Asset(null);
        public Object[] LoadAll() { var a = Asset(null); return a == null ? new Object[0] : new[] { a }; }
        public Object Load(string name, Type type) => Asset(type);
        public AssetBundleRequest LoadAsync(string name, Type type) => new AssetBundleRequest { m_asset = Asset(type) };
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_loaded) DestroyImmediate(m_loaded);
            m_destroyed = true;
        }
    }
}
