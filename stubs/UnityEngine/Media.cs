// Stand-in for the Unity engine (UnityEngine): audio, animation, particles, physics, navigation; state only (nothing plays, Raycast hits nothing)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }
        /// <summary>
        /// Time never advances and isPlaying stays true after the clip's length has passed, whereas
        /// in Unity a non-looping source stops playing when its clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0; }
        /// <summary>
        /// The delay is ignored and the source counts as playing at once; Unity waits the given
        /// seconds before starting.
        /// </summary>
        public void PlayDelayed(float delay) => Play();
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
    public class AudioListener : Behaviour { }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }
    public class AnimationState
    {
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float length => clip != null ? clip.length : 0;
        public int layer { get; set; }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        internal float startTime;
    }
    public class Animation : Behaviour
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { foreach (var s in m_states) if (Running(s)) return true; return false; } }
        public AnimationState this[string name] => m_states.Find(s => s.name == name);
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip c, string newName) { m_states.RemoveAll(s => s.name == newName); m_states.Add(new AnimationState { clip = c, name = newName, wrapMode = c?.wrapMode ?? WrapMode.Default }); }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && Running(s); }
        // A clip plays for its length unless it repeats; a clip the view can't hold is blank (zero length).
        bool Running(AnimationState s) => s.enabled && ((s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) is WrapMode.Loop or WrapMode.PingPong or WrapMode.ClampForever || Time.time - s.startTime <= s.length / s.speed);
        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// An unknown name gets a new state with no clip and the call returns true, while Unity's
        /// Play returns false when no animation of that name can be played.
        /// </summary>
        public bool Play(string name) { if (this[name] == null) AddClip(null, name); var s = this[name]; foreach (var o in m_states) o.enabled = false; s.enabled = true; s.time = 0; s.startTime = Time.time; return true; }
        public void CrossFade(string name) => Play(name);
        /// <summary>
        /// The fade length is ignored and every other state is switched off at once; Unity blends
        /// the weights over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void Stop() { foreach (var s in m_states) s.enabled = false; }
        public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
        public void Sample() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5;
        public float startLifetime { get; set; } = 5;
        public float startSpeed { get; set; } = 5;
        public float startSize { get; set; } = 1;
        public float gravityModifier { get; set; }
        public float time { get; set; }
        /// <summary>
        /// Always 0 in this stub, even while isPlaying is true; Unity reports the live particle
        /// count.
        /// </summary>
        public int particleCount => 0;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) => Play();
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) => Stop();
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
    }
    public class ParticleEmitter : Component
    {
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force { get; set; }
        public Vector3 rndForce { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => Array.IndexOf(s_names, name);
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
    }
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A zero-size box at the transform position, unlike Unity, where bounds is the collider's
        /// world-space bounding box.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) => new RaycastHit[0];
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = default(RaycastHit); return false; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = default(NavMeshHit); return false; }
    }
    public class NavMeshAgent : Behaviour
    {
        public float radius { get; set; } = 0.5f;
    }

    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int AddKey(float time, float value)
        {
            var l = new List<Keyframe>(keys) { new Keyframe(time, value) };
            l.Sort((a, b) => a.time.CompareTo(b.time)); keys = l.ToArray();
            return l.FindIndex(k => k.time == time);
        }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i]; float dt = b.time - a.time, s = dt == 0 ? 0 : (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
