// Stand-in for the Unity engine (UnityEngine): rendering objects (camera, renderers, materials, textures, sprites, meshes); state only, nothing is drawn
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_all = new List<Camera>();
        public Camera() { s_all.Add(this); }
        internal override void OnCloned() { s_all.Add(this); }
        static bool Live(Camera c) => !c.m_destroyed && c.m_go.m_inScene && c.isActiveAndEnabled;
        public static Camera main { get { s_all.RemoveAll(c => c.m_destroyed); return s_all.Find(c => Live(c) && c.m_go.m_tag == "MainCamera"); } }
        /// <summary>
        /// Unity gives the camera that is rendering at that moment, which can differ from the main
        /// camera; this stub always returns main.
        /// </summary>
        public static Camera current => main;
        public static Camera[] allCameras { get { s_all.RemoveAll(c => c.m_destroyed); return s_all.FindAll(Live).ToArray(); } }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public float aspect { get; set; } = 16f / 9f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public void Render() { }
        public void ResetAspect() { }

        Rect PixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
        float UnitsPerPixel => (orthographic ? orthographicSize * 2 : 2 * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2)) / PixelRect.height;
        /// <summary>
        /// Unity projects through the projection matrix, but this stub ignores projectionMatrix and
        /// aspect. At depth 10, fieldOfView 60 and 1080 pixel rows, a point 1 unit right lands
        /// about 94 pixels right of centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = transform.InverseTransformPoint(p); var pr = PixelRect;
            float s = orthographic ? 1 : (l.z == 0 ? 1e-6f : l.z);
            return new Vector3(pr.x + pr.width / 2 + l.x / s / UnitsPerPixel, pr.y + pr.height / 2 + l.y / s / UnitsPerPixel, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var pr = PixelRect; float s = orthographic ? 1 : p.z;
            return transform.TransformPoint(new Vector3((p.x - pr.x - pr.width / 2) * UnitsPerPixel * s, (p.y - pr.y - pr.height / 2) * UnitsPerPixel * s, p.z));
        }
        public Ray ScreenPointToRay(Vector3 p) { var o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)); return new Ray(o, orthographic ? transform.forward : o - transform.position); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        /// <summary>
        /// Unity returns null for a shader name it can't find; this stub always returns a new
        /// shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { m_name = name };
        public static int PropertyToID(string name) { lock (s_ids) { if (!s_ids.TryGetValue(name ?? "", out var id)) s_ids[name ?? ""] = id = s_ids.Count + 1; return id; } }
        public static void WarmupAllShaders() { }
        public bool isSupported => true;
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> m_props = new Dictionary<int, object>();
        public Material(Shader shader) { this.shader = shader; m_name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; m_name = source.m_name; m_props = new Dictionary<int, object>(source.m_props); renderQueue = source.renderQueue; }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor(Id("_Color")); } set { SetColor(Id("_Color"), value); } }
        public Texture mainTexture { get { return Get<Texture>(Id("_MainTex"), null); } set { SetTexture("_MainTex", value); } }
        T Get<T>(int id, T d) => m_props.TryGetValue(id, out var v) && v is T t ? t : d;
        static int Id(string n) => Shader.PropertyToID(n);
        public void SetColor(string n, Color v) => m_props[Id(n)] = v;
        public void SetColor(int id, Color v) => m_props[id] = v;
        public Color GetColor(string n) => Get(Id(n), Color.white);
        public Color GetColor(int id) => Get(id, Color.white);
        public void SetFloat(string n, float v) => m_props[Id(n)] = v;
        public void SetFloat(int id, float v) => m_props[id] = v;
        public float GetFloat(string n) => Get(Id(n), 0f);
        public float GetFloat(int id) => Get(id, 0f);
        public void SetInt(string n, int v) => m_props[Id(n)] = v;
        public int GetInt(string n) => Get(Id(n), 0);
        public void SetVector(string n, Vector4 v) => m_props[Id(n)] = v;
        public void SetVector(int id, Vector4 v) => m_props[id] = v;
        public void SetTexture(string n, Texture v) => m_props[Id(n)] = v;
        public void SetTexture(int id, Texture v) => m_props[id] = v;
        internal override Object CloneAsset() => new Material(this);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void Apply() { }
        public bool Resize(int w, int h) { width = w; height = h; return true; }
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
        /// <summary>
        /// Unity's GetTemporary can reuse a pooled texture; this stub creates a new one on each
        /// call.
        /// </summary>
        public static RenderTexture GetTemporary(int w, int h, int d, RenderTextureFormat format) => new RenderTexture(w, h, d, format);
        public static void ReleaseTemporary(RenderTexture t) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Vector4 border { get; private set; }
        /// <summary>
        /// Unity's bounds are in world units (pixels divided by pixels per unit, 100 by default)
        /// and offset by the pivot; this stub gives the pixel size around the origin.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
    }

    public class Renderer : Component
    {
        Material[] m_mats = new Material[0];
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity's material getter returns a renderer-owned copy of the shared material; this stub
        /// returns the shared instance itself.
        /// </summary>
        public Material material { get { if (m_mats.Length == 0) m_mats = new[] { new Material((Shader)null) }; return m_mats[0]; } set { if (m_mats.Length == 0) m_mats = new Material[1]; m_mats[0] = value; } }
        public Material sharedMaterial { get { return m_mats.Length > 0 ? m_mats[0] : null; } set { material = value; } }
        public Material[] materials { get { return m_mats; } set { m_mats = value ?? new Material[0]; } }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }
    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
    }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
    }
}
