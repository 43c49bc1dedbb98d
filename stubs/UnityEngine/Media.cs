// Stand-in for the Unity engine (UnityEngine): audio, animation, particles, physics; state only (nothing plays, Raycast hits nothing)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool isReadyToPlay => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { m_name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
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
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public float panStereo { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend, Additive }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
        public float frameRate { get; set; } = 30;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public void AddEvent(AnimationEvent e) { }
    }
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }
    public class AnimationState
    {
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1;
        public float normalizedSpeed { get; set; } = 1;
        public float length => clip != null ? clip.length : 0;
        public int layer { get; set; }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool isPlaying { get { foreach (var s in m_states) if (s.enabled) return true; return false; } }
        public AnimationState this[string name] => m_states.Find(s => s.name == name);
        public int GetClipCount() => m_states.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip c, string newName) { m_states.RemoveAll(s => s.name == newName); m_states.Add(new AnimationState { clip = c, name = newName, wrapMode = c?.wrapMode ?? WrapMode.Default }); }
        public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame) => AddClip(c, newName);
        public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame, bool addLoopFrame) => AddClip(c, newName);
        public void RemoveClip(string name) => m_states.RemoveAll(s => s.name == name);
        public void RemoveClip(AnimationClip c) => m_states.RemoveAll(s => s.clip == c);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public bool Play() => clip != null ? Play(clip.name) : false;
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name) { var s = this[name]; if (s == null) return false; foreach (var o in m_states) o.enabled = false; s.enabled = true; s.time = 0; return true; }
        public bool Play(string name, PlayMode mode) => Play(name);
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public void CrossFade(string name, float fadeLength, PlayMode mode) => Play(name);
        public AnimationState CrossFadeQueued(string name) { Play(name); return this[name]; }
        public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { Play(name); return this[name]; }
        public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
        public AnimationState PlayQueued(string name, QueueMode queue) { Play(name); return this[name]; }
        public void Blend(string name) { }
        public void Blend(string name, float targetWeight) { }
        public void Blend(string name, float targetWeight, float fadeLength) { }
        public void Stop() { foreach (var s in m_states) s.enabled = false; }
        public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
        public void Rewind() { foreach (var s in m_states) s.time = 0; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; set; }
        public int shortNameHash { get; set; }
        public float normalizedTime { get; set; }
        public float length { get; set; }
        public bool loop { get; set; }
        public bool IsName(string name) => shortNameHash == Animator.StringToHash(name);
        public bool IsTag(string tag) => false;
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public int layerCount => 1;
        int m_state;
        public static int StringToHash(string name) => name?.GetHashCode() ?? 0;
        public void SetBool(string n, bool v) => m_params[n] = v;
        public bool GetBool(string n) => m_params.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => m_params[n] = v;
        public float GetFloat(string n) => m_params.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) => m_params[n] = v;
        public int GetInteger(string n) => m_params.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetTrigger(string n) => m_params[n] = true;
        public void ResetTrigger(string n) => m_params.Remove(n);
        public void Play(string stateName) => m_state = StringToHash(stateName);
        public void Play(string stateName, int layer) => Play(stateName);
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);
        public void Play(int hash) => m_state = hash;
        public void CrossFade(string stateName, float t) => Play(stateName);
        public void CrossFade(string stateName, float t, int layer) => Play(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { shortNameHash = m_state, fullPathHash = m_state, normalizedTime = 1, length = 1 };
        public void Update(float dt) { }
        public void Rebind() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isPaused { get; private set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float duration { get; set; } = 5;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5;
        public float startSpeed { get; set; } = 5;
        public float startSize { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public float startRotation { get; set; }
        public float gravityModifier { get; set; }
        public float playbackSpeed { get; set; } = 1;
        public float emissionRate { get; set; } = 10;
        public bool enableEmission { get; set; } = true;
        public float time { get; set; }
        public int particleCount => 0;
        public int maxParticles { get; set; } = 1000;
        public float simulationSpeed { get { return playbackSpeed; } set { playbackSpeed = value; } }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) => Play();
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) => Stop();
        public void Pause() { isPlaying = false; isPaused = true; }
        public void Pause(bool withChildren) => Pause();
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { time = t; }
        public void Simulate(float t, bool withChildren) => Simulate(t);
        public void Simulate(float t, bool withChildren, bool restart) => Simulate(t);
        public void Emit(int count) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
    }
    public class ParticleSystemRenderer : Renderer { }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) { int i = Array.IndexOf(s_names, name); return i; }
        public static string LayerToName(int layer) => layer >= 0 && layer < s_names.Length ? s_names[layer] : "";
        public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.GetComponent<Rigidbody>();
        public Vector2 textureCoord => Vector2.zero;
        public int triangleIndex => -1;
    }
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public Vector3 ClosestPointOnBounds(Vector3 p) => transform.position;
    }
    public class PhysicMaterial : Object { }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public int direction { get; set; } = 1;
    }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public bool isGrounded => true;
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
        public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion q) => rotation = q;
        public void AddForce(Vector3 f) { }
        public void AddForce(Vector3 f, ForceMode mode) { }
        public void AddTorque(Vector3 t) { }
        public void Sleep() { }
        public void WakeUp() { }
    }
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Vector3 relativeVelocity { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Vector3 origin, Vector3 direction) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray) => false;
        public static bool Raycast(Ray ray, float maxDistance) => false;
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => false;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => new RaycastHit[0];
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) => new RaycastHit[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];
        public static bool Linecast(Vector3 start, Vector3 end) => false;
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
    }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default(RaycastHit2D);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default(RaycastHit2D);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
        public static Collider2D OverlapPoint(Vector2 point) => null;
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => null;
    }
}

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }
    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int AddKey(float time, float value) { var l = new System.Collections.Generic.List<Keyframe>(keys) { new Keyframe(time, value) }; l.Sort((a, b) => a.time.CompareTo(b.time)); keys = l.ToArray(); return l.FindIndex(k => k.time == time); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i]; float dt = b.time - a.time, s = dt == 0 ? 0 : (t - a.time) / dt;
                    float s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.m_name = ""; return o; }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3;
        public float maxEnergy { get; set; } = 3;
        public float minEmission { get; set; } = 50;
        public float maxEmission { get; set; } = 50;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public int particleCount => 0;
        public void Emit() { }
        public void ClearParticles() { }
    }
    public class ParticleAnimator : Component
    {
        public Vector3 force { get; set; }
        public Vector3 rndForce { get; set; }
        public bool autodestruct { get; set; }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
        public int mask { get; set; }
    }
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = default(NavMeshHit); return false; }
    }
    public class NavMeshAgent : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120;
        public float acceleration { get; set; } = 8;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 destination { get; set; }
        public Vector3 velocity { get; set; }
        public bool hasPath => false;
        public bool pathPending => false;
        public float remainingDistance => 0;
        public bool SetDestination(Vector3 target) { destination = target; return false; }
        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public void ResetPath() { }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
    }
}
