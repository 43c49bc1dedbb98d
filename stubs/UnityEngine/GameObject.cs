// Stand-in for the Unity engine (UnityEngine): GameObject and Transform tree (find, activation, components, messages)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal Transform m_tr;
        internal bool m_activeSelf = true, m_inScene, m_dontDestroy;
        internal string m_tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, EngineState.buildingTemplates == 0)
        {
            m_tr = new Transform { m_go = this };
            m_comps.Add(m_tr);
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            m_name = name ?? "";
            m_inScene = inScene;
            if (inScene) EngineState.roots.Add(this);
        }

        public GameObject gameObject => this;
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Transform transform => m_tr;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool activeSelf => m_activeSelf;
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_tr; !ReferenceEquals(t, null); t = t.m_parent) if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }
        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call here, while Unity throws a
            // MissingReferenceException when a destroyed object is used.
            if (m_activeSelf == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now && m_inScene) { if (now) ActivateTree(); else DeactivateTree(); }
        }

        internal void ActivateTree()
        {
            foreach (var c in m_comps.ToArray())
            {
                if (!activeInHierarchy || m_destroyed) return;
                if (c is MonoBehaviour mb && !mb.m_destroyed) mb.Activate();
            }
            foreach (var ch in m_tr.m_children.ToArray())
                if (!ch.m_destroyed && ch.m_go.m_activeSelf && activeInHierarchy) ch.m_go.ActivateTree();
        }
        internal void DeactivateTree()
        {
            foreach (var c in m_comps.ToArray()) if (c is MonoBehaviour mb && !mb.m_destroyed) mb.Deactivate();
            foreach (var ch in m_tr.m_children.ToArray()) if (!ch.m_destroyed && ch.m_go.m_activeSelf) ch.m_go.DeactivateTree();
        }
        internal void EnterScene()
        {
            foreach (var g in m_tr.Walk(true)) g.m_inScene = true;
            if (ReferenceEquals(m_tr.m_parent, null) && !EngineState.roots.Contains(this)) EngineState.roots.Add(this);
            if (activeInHierarchy) ActivateTree();
        }

        internal void DestroyNow()
        {
            if (m_destroyed) return;
            if (m_inScene && activeInHierarchy) DeactivateTree();
            DestroyTree();
            var p = m_tr.m_parent;
            if (!ReferenceEquals(p, null)) p.m_children.Remove(m_tr);
            m_tr.m_parent = null;
            EngineState.roots.Remove(this);
        }
        void DestroyTree()
        {
            foreach (var c in m_comps.ToArray()) if (c is MonoBehaviour mb) mb.Teardown();
            foreach (var ch in m_tr.m_children.ToArray()) ch.m_go.DestroyTree();
            foreach (var c in m_comps) c.m_destroyed = true;
            m_destroyed = true;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.StartsWith("/"))
            {
                var parts = name.Substring(1).Split(new[] { '/' }, 2);
                foreach (var r in EngineState.roots.ToArray())
                    if (r.m_name == parts[0] && r.m_activeSelf)
                    {
                        var t = parts.Length > 1 ? r.m_tr.Find(parts[1]) : r.m_tr;
                        if (!ReferenceEquals(t, null) && t.m_go.activeInHierarchy) return t.m_go;
                    }
                return null;
            }
            var seg = name.Split(new[] { '/' }, 2);
            foreach (var r in EngineState.roots.ToArray())
                foreach (var g in r.m_tr.Walk(false))
                    if (g.m_name == seg[0])
                    {
                        var t = seg.Length > 1 ? g.m_tr.Find(seg[1]) : g.m_tr;
                        if (!ReferenceEquals(t, null) && t.m_go.activeInHierarchy) return t.m_go;
                    }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in rc.m_Types)
                    if (rt != null && !rt.IsAbstract && ReferenceEquals(GetComponent(rt), null)) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_comps.Add(c);
            if (c is MonoBehaviour mb && m_inScene && activeInHierarchy) mb.Activate();
            return c;
        }
        public Component AddComponent(string className) { var t = ViewLoader.FindComponentType(className); return t == null ? null : AddComponent(t); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in m_comps) if (!c.m_destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_comps) if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public Component[] GetComponents(Type type) => Collect(type, false, false, false).ToArray();
        public T[] GetComponents<T>() => Cast<T>(Collect(typeof(T), false, false, false));
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Cast<T>(Collect(typeof(T), false, false, false))); }
        public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
        public Component GetComponentInChildren(Type t, bool includeInactive) { var l = Collect(t, true, false, includeInactive, true); return l.Count > 0 ? l[0] : null; }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) { var l = Collect(typeof(T), true, false, includeInactive, true); return l.Count > 0 ? (T)(object)l[0] : default(T); }
        public Component[] GetComponentsInChildren(Type t) => Collect(t, true, false, false).ToArray();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => Collect(t, true, false, includeInactive).ToArray();
        public T[] GetComponentsInChildren<T>() => Cast<T>(Collect(typeof(T), true, false, false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Cast<T>(Collect(typeof(T), true, false, includeInactive));
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(Cast<T>(Collect(typeof(T), true, false, includeInactive))); }
        public void GetComponentsInChildren<T>(List<T> result) => GetComponentsInChildren(false, result);
        public Component GetComponentInParent(Type t) { var l = Collect(t, false, true, false, true); return l.Count > 0 ? l[0] : null; }
        public T GetComponentInParent<T>() { var l = Collect(typeof(T), false, true, false, true); return l.Count > 0 ? (T)(object)l[0] : default(T); }
        public T[] GetComponentsInParent<T>() => Cast<T>(Collect(typeof(T), false, true, false));
        public T[] GetComponentsInParent<T>(bool includeInactive) => Cast<T>(Collect(typeof(T), false, true, includeInactive));
        public Component[] GetComponentsInParent(Type t) => Collect(t, false, true, false).ToArray();
        public Component[] GetComponentsInParent(Type t, bool includeInactive) => Collect(t, false, true, includeInactive).ToArray();

        static T[] Cast<T>(List<Component> l) { var r = new T[l.Count]; for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i]; return r; }
        List<Component> Collect(Type type, bool children, bool parents, bool includeInactive, bool first = false)
        {
            var l = new List<Component>();
            IEnumerable<GameObject> gos = children ? m_tr.Walk(includeInactive) : parents ? m_tr.Ancestors() : new[] { this };
            foreach (var g in gos)
            {
                if ((children || parents) && !includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.m_comps)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) { l.Add(c); if (first) return l; }
            }
            return l;
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_msgCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (s_msgCache.TryGetValue((t, name), out var m)) return m;
            for (var b = t; b != null && b != typeof(MonoBehaviour) && m == null; b = b.BaseType)
                foreach (var mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
            return s_msgCache[(t, name)] = m;
        }
        internal bool Deliver(string method, object value)
        {
            bool any = false;
            if (!activeInHierarchy) return true;
            foreach (var c in m_comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                var m = FindMethod(c.GetType(), method);
                if (m == null) continue;
                any = true;
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    var v = value;
                    if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
                    args = new[] { v };
                }
                EngineState.Call(m, c, args);
            }
            return any;
        }
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in new List<GameObject>(m_tr.Walk(false))) any |= g.Deliver(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        Vector3 m_pos, m_scale = Vector3.one;
        Quaternion m_rot = Quaternion.identity;

        internal override void OnCloned() { m_children = new List<Transform>(); m_parent = null; }

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (m_destroyed || (!includeInactive && !m_go.m_activeSelf)) yield break;
            yield return m_go;
            foreach (var c in m_children.ToArray()) foreach (var g in c.Walk(includeInactive)) yield return g;
        }
        internal IEnumerable<GameObject> Ancestors() { for (var t = this; !ReferenceEquals(t, null); t = t.m_parent) yield return t.m_go; }

        public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
        public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
        public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_pos : m_parent.TransformPoint(m_pos); }
            set { localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_rot : m_parent.rotation * m_rot; }
            set { localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => ReferenceEquals(m_parent, null) ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_pos + m_rot * Vector3.Scale(m_scale, p);
            return ReferenceEquals(m_parent, null) ? v : m_parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!ReferenceEquals(m_parent, null)) p = m_parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_rot) * (p - m_pos);
            return new Vector3(Div(v.x, m_scale.x), Div(v.y, m_scale.y), Div(v.z, m_scale.z));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 t) => Translate(t, Space.Self);
        public void Translate(Vector3 t, Space space) { if (space == Space.World) position += t; else position += TransformDirection(t); }
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Translate(float x, float y, float z, Space s) => Translate(new Vector3(x, y, z), s);
        public void Translate(Vector3 t, Transform relativeTo) { position += ReferenceEquals(relativeTo, null) ? t : relativeTo.TransformDirection(t); }
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space) { var q = Quaternion.Euler(euler); if (space == Space.Self) localRotation = m_rot * q; else rotation = q * rotation; }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z, Space s) => Rotate(new Vector3(x, y, z), s);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space) { var q = Quaternion.AngleAxis(angle, axis); if (space == Space.Self) localRotation = m_rot * q; else rotation = q * rotation; }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp); }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent) || m_destroyed) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = m_go.activeInHierarchy, wasInScene = m_go.m_inScene;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (!ReferenceEquals(p, null)) { var s = p.lossyScale; m_scale = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z)); } else m_scale = ws;
            }
            if (!wasInScene) { if (ReferenceEquals(p, null) || p.m_go.m_inScene) m_go.EnterScene(); return; }
            bool nowActive = m_go.activeInHierarchy;
            if (wasActive != nowActive) { if (nowActive) m_go.ActivateTree(); else m_go.DeactivateTree(); }
        }
        internal void SetParentRaw(Transform p)
        {
            if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
            else EngineState.roots.Remove(m_go);
            m_parent = p;
            if (!ReferenceEquals(p, null)) p.m_children.Add(this);
            else if (m_go.m_inScene) EngineState.roots.Add(m_go);
           
        }
        public Transform root { get { var t = this; while (!ReferenceEquals(t.m_parent, null)) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        /// <summary>
        /// An index out of range raises the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];
        public Transform Find(string path)
        {
            var t = this;
            foreach (var seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                if (seg == "..") next = t.m_parent;
                else foreach (var c in t.m_children) if (c.m_go.m_name == seg && !c.m_destroyed) { next = c; break; }
                if (ReferenceEquals(next, null)) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
    }

}
