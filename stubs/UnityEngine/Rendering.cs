// Stand-in for the Unity engine (UnityEngine): rendering objects (camera, renderers, materials, textures, sprites, lights); state only, nothing is drawn
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, ETC_RGB4 = 34 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        public Camera() { s_all.Add(this); }
        internal override void OnCloned() { s_all.Add(this); }
        public static Camera main { get { s_all.RemoveAll(c => c.m_destroyed); foreach (var c in s_all) if (!c.m_destroyed && c.m_go != null && c.m_go.m_inScene && c.m_enabled && c.m_go.activeInHierarchy && c.m_go.m_tag == "MainCamera") return c; return null; } }
        public static Camera current => main;
        public static Camera[] allCameras { get { var l = new List<Camera>(); foreach (var c in s_all) if (!c.m_destroyed && c.m_go != null && c.m_go.m_inScene && c.isActiveAndEnabled) l.Add(c); return l.ToArray(); } }
        public static int allCamerasCount => allCameras.Length;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public float aspect { get; set; } = 16f / 9f;
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set { } }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; }
        public bool hdr { get; set; }
        public Matrix4x4 worldToCameraMatrix => Matrix4x4.identity;
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public void Render() { }
        public void ResetAspect() { }

        float UnitsPerPixel => (orthographic ? orthographicSize * 2 : 2 * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2)) / pixelHeight;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p); var pr = pixelRect;
            float s = orthographic ? 1 : (l.z == 0 ? 1e-6f : l.z);
            return new Vector3(pr.x + pr.width / 2 + l.x / s / UnitsPerPixel, pr.y + pr.height / 2 + l.y / s / UnitsPerPixel, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var pr = pixelRect; float s = orthographic ? 1 : p.z;
            return transform.TransformPoint(new Vector3((p.x - pr.x - pr.width / 2) * UnitsPerPixel * s, (p.y - pr.y - pr.height / 2) * UnitsPerPixel * s, p.z));
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); var pr = pixelRect; return new Vector3((s.x - pr.x) / pr.width, (s.y - pr.y) / pr.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { var pr = pixelRect; return ScreenToWorldPoint(new Vector3(pr.x + p.x * pr.width, pr.y + p.y * pr.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var pr = pixelRect; return new Vector3((p.x - pr.x) / pr.width, (p.y - pr.y) / pr.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { var pr = pixelRect; return new Vector3(pr.x + p.x * pr.width, pr.y + p.y * pr.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { var o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)); return new Ray(o, orthographic ? transform.forward : o - transform.position); }
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { m_name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public int maximumLOD { get; set; }
        public bool isSupported => true;
        public static void WarmupAllShaders() { }
        public static void SetGlobalFloat(string name, float v) { }
        public static void SetGlobalColor(string name, Color v) { }
        public static void SetGlobalVector(string name, Vector4 v) { }
        public static void SetGlobalTexture(string name, Texture v) { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; m_name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; m_name = source.m_name; m_props = new Dictionary<string, object>(source.m_props); renderQueue = source.renderQueue; }
        public Material(string contents) { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public string[] shaderKeywords { get; set; } = new string[0];
        T Get<T>(string n, T d) => m_props.TryGetValue(n, out var v) && v is T t ? t : d;
        public bool HasProperty(string n) => true;
        public void SetColor(string n, Color v) => m_props[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float v) => m_props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => m_props[n] = v;
        public int GetInt(string n) => Get(n, 0);
        public void SetVector(string n, Vector4 v) => m_props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => m_props[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTextureOffset(string n, Vector2 v) => m_props[n + "_ST_o"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_o", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => m_props[n + "_ST_s"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_s", Vector2.one);
        public void SetMatrix(string n, Matrix4x4 v) => m_props[n] = v;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_props) m_props[kv.Key] = kv.Value; }
        internal override Object CloneAsset() => new Material(this);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[Math.Max(0, width * height)]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear;
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(u * width), (int)(v * height));
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])m_pixels.Clone();
        public void SetPixels(Color[] c) { m_pixels = (Color[])c.Clone(); }
        public Color32[] GetPixels32() { var r = new Color32[m_pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_pixels[i]; return r; }
        public void SetPixels32(Color32[] c) { m_pixels = new Color[c.Length]; for (int i = 0; i < c.Length; i++) m_pixels[i] = c[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; return true; }
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]; height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                m_pixels = new Color[width * height];
            }
            return true;
        }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public static RenderTexture GetTemporary(int w, int h) => new RenderTexture(w, h, 0);
        public static RenderTexture GetTemporary(int w, int h, int d) => new RenderTexture(w, h, d);
        public static RenderTexture GetTemporary(int w, int h, int d, RenderTextureFormat format) => new RenderTexture(w, h, d, format);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public Vector4 border { get; private set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height));
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public int[] GetTriangles(int submesh) => triangles;
    }

    public class Renderer : Component
    {
        Material[] m_mats = new Material[0];
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && m_go.activeInHierarchy;
        public Material material { get { return m_mats.Length > 0 ? m_mats[0] : null; } set { if (m_mats.Length == 0) m_mats = new Material[1]; m_mats[0] = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_mats; } set { m_mats = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_mats; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class LineRenderer : Renderer
    {
        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }
    public class TrailRenderer : Renderer { public float time { get; set; } public float startWidth { get; set; } public float endWidth { get; set; } }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
        public int cullingMask { get; set; } = -1;
        public LightShadows shadows { get; set; }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.Linear;
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
        public static Material skybox { get; set; }
    }
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; }
        public static int masterTextureLimit { get; set; }
        public static float shadowDistance { get; set; }
        public static int GetQualityLevel() => s_level;
        public static void SetQualityLevel(int index) { s_level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
        static int s_level;
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    }
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
        public static void Blit(Texture source, Material mat) { }
        public static void Blit(Texture source, Material mat, int pass) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
    public static class Handheld
    {
        public static string lastMoviePlayed { get; private set; }
        public static bool PlayFullScreenMovie(string path) { lastMoviePlayed = path; return true; }
        public static bool PlayFullScreenMovie(string path, Color bgColor) => PlayFullScreenMovie(path);
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => PlayFullScreenMovie(path);
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) => PlayFullScreenMovie(path);
        public static void Vibrate() { }
        public static void SetActivityIndicatorStyle(int style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
    }
}
