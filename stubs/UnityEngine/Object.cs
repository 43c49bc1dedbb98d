// Stand-in for the Unity engine (UnityEngine): Object (identity, fake null, Instantiate deep copy, Destroy), Component
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal string m_name = "";
        internal bool m_destroyed;
        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.m_go, null) ? c.m_go.m_name : m_name; }
            set { if (this is Component c && !ReferenceEquals(c.m_go, null)) c.m_go.m_name = value; else m_name = value; }
        }
        public override int GetHashCode() => m_id;
        public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && m_destroyed);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return !Alive(b);
            if (ReferenceEquals(b, null)) return !Alive(a);
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; o.m_destroyed = false; return o; }

        public static Object Instantiate(Object original) => Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Instantiate(original, parent, true, position, rotation);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldSpace) where T : Object => (T)Instantiate((Object)original, parent, worldSpace);

        static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_go;
            if (ReferenceEquals(srcGo, null)) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(srcGo, map);
            foreach (var kv in map) if (kv.Value is Component c) RemapFields(c, map, 0);
            copy.m_name = srcGo.m_name + "(Clone)";
            var t = copy.m_tr; var st = srcGo.m_tr;
            if (!ReferenceEquals(parent, null))
            {
                t.SetParentRaw(parent);
                if (worldSpace) { t.position = st.position; t.rotation = st.rotation; }
            }
            else { t.localPosition = st.position; t.localRotation = st.rotation; }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            if (ReferenceEquals(parent, null) || parent.m_go.m_inScene) copy.EnterScene();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_name, false);
            go.m_activeSelf = src.m_activeSelf; go.m_tag = src.m_tag; go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.m_comps)
            {
                if (c.m_destroyed) continue;
                var cc = (Component)c.MemberwiseClone();
                cc.m_id = ++s_nextId; cc.m_go = go; cc.m_destroyed = false;
                cc.OnCloned();
                go.m_comps.Add(cc);
                if (cc is Transform tr) go.m_tr = tr;
                map[c] = cc;
            }
            foreach (var ch in src.m_tr.m_children)
            {
                if (ch.m_destroyed) continue;
                var cg = CloneTree(ch.m_go, map);
                cg.m_tr.m_parent = go.m_tr; go.m_tr.m_children.Add(cg.m_tr);
            }
            return go;
        }

        static readonly HashSet<Type> s_engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] FieldsOf(Type t)
        {
            if (s_fields.TryGetValue(t, out var fs)) return fs;
            var l = new List<FieldInfo>();
            // Every instance field below the engine base types is reached here, private ones
            // included, while primitive, enum and string fields keep what MemberwiseClone gave
            // them. Unity's Instantiate copies only public or [SerializeField] fields that are not
            // [NonSerialized], and leaves other fields at their initializers.
            for (var b = t; b != null && !s_engineBases.Contains(b); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string)) l.Add(f);
            return s_fields[t] = l.ToArray();
        }

        static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static void RemapFields(object c, Dictionary<Object, Object> map, int depth)
        {
            object fresh = null;
            foreach (var f in FieldsOf(c.GetType()))
            {
                var v = f.GetValue(c);
                if (v == null) continue;
                // A component's value of a type Unity does not serialize is not copied: the copy holds what its own
                // field initializer gives.
                if (depth == 0 && c is Component && Unserialized(v)) f.SetValue(c, f.GetValue(fresh ??= Activator.CreateInstance(c.GetType(), true)));
                else f.SetValue(c, CopyValue(v, map, depth));
            }
        }
        static bool Unserialized(object v)
        {
            var t = v.GetType();
            return !t.IsValueType && !t.IsSerializable && !(v is Object) && !(v is Delegate) && !(v is IEnumerable);
        }
        // What Unity's serialization does to a copied field: references into the copied tree go to the copies,
        // delegates are not kept, arrays, lists and [Serializable] class values are copied.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (v is Delegate) return null;
            // Past this depth a reference value is shared with the original instead of copied.
            // Unity's serializer copies nested serializable classes down to a depth limit of 10.
            if (depth > 4) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType && a.Rank == 1) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map, depth + 1), i);
                return na;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && v is IEnumerable && vt.Namespace == "System.Collections.Generic")
            {
                try
                {
                    if (v is IList list)
                    {
                        var nl = (IList)Activator.CreateInstance(vt);
                        foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                        return nl;
                    }
                    // Dictionaries and the other generic collections handled below are copied
                    // here. Unity's serializer keeps List<T> but not Dictionary or other generic
                    // collections, so on a Unity clone such a field keeps its field initializer.
                    if (v is IDictionary dict)
                    {
                        var nd = (IDictionary)Activator.CreateInstance(vt);
                        foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                        return nd;
                    }
                    return Activator.CreateInstance(vt, v);
                }
                catch (Exception) { return v; }
            }
            if (vt.IsSerializable && vt.Assembly != typeof(object).Assembly)
            {
                var copy = s_memberwise.Invoke(v, null);
                RemapFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            EngineState.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub. Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!Alive(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.DestroyNow();
            else obj.m_destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_go;
            if (!ReferenceEquals(go, null)) go.m_tr.root.m_go.m_dontDestroy = true;
        }

        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// This method is private in this stub, while Unity's FindObjectsOfType(Type) is public.
        /// </summary>
        static Object[] FindObjectsOfType(Type type)
        {
            var l = new List<Object>();
            foreach (var r in EngineState.roots.ToArray())
                foreach (var go in r.m_tr.Walk(false))
                {
                    if (type.IsInstanceOfType(go)) l.Add(go);
                    foreach (var c in go.m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
                }
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => ReferenceEquals(m_go, null) ? null : m_go.m_tr;
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public Renderer renderer => m_go.GetComponent<Renderer>();
        public Camera camera => m_go.GetComponent<Camera>();
        public Animation animation => m_go.GetComponent<Animation>();
        public Collider collider => m_go.GetComponent<Collider>();
        public AudioSource audio => m_go.GetComponent<AudioSource>();
        public Rigidbody rigidbody => m_go.GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => m_go.GetComponent<ParticleSystem>();

        internal virtual void OnCloned() { }
        internal virtual void DestroyNow()
        {
            if (m_destroyed) return;
            // Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
            // a Transform component, logs an error and leaves the object in place.
            if (this is Transform) { m_go.DestroyNow(); return; }
            if (this is MonoBehaviour mb) mb.Teardown();
            m_go.m_comps.Remove(this);
            m_destroyed = true;
        }

        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(string type) => m_go.GetComponent(type);
        public Component GetComponentInChildren(Type t) => m_go.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => m_go.GetComponentInChildren(t, includeInactive);
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInParent(Type t) => m_go.GetComponentInParent(t);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
        public Component[] GetComponents(Type t) => m_go.GetComponents(t);
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_go.GetComponents(results);
        public Component[] GetComponentsInChildren(Type t) => m_go.GetComponentsInChildren(t);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => m_go.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => m_go.GetComponentsInChildren(includeInactive, result);
        public void GetComponentsInChildren<T>(List<T> result) => m_go.GetComponentsInChildren(false, result);
        public T[] GetComponentsInParent<T>() => m_go.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_go.GetComponentsInParent<T>(includeInactive);
        public Component[] GetComponentsInParent(Type t) => m_go.GetComponentsInParent(t);
        public Component[] GetComponentsInParent(Type t, bool includeInactive) => m_go.GetComponentsInParent(t, includeInactive);
        public void SendMessage(string m) => m_go.SendMessage(m);
        public void SendMessage(string m, object v) => m_go.SendMessage(m, v);
        public void SendMessage(string m, SendMessageOptions o) => m_go.SendMessage(m, o);
        public void SendMessage(string m, object v, SendMessageOptions o) => m_go.SendMessage(m, v, o);
        public void BroadcastMessage(string m) => m_go.BroadcastMessage(m);
        public void BroadcastMessage(string m, object v) => m_go.BroadcastMessage(m, v);
        public void BroadcastMessage(string m, SendMessageOptions o) => m_go.BroadcastMessage(m, o);
        public void BroadcastMessage(string m, object v, SendMessageOptions o) => m_go.BroadcastMessage(m, v, o);
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; EnabledChanged(); }
        }
        public bool isActiveAndEnabled => m_enabled && !ReferenceEquals(m_go, null) && m_go.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }
}
