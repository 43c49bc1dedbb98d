// Stand-in for the Unity engine (UnityEngine): loads a view (a screen's prefab in the plain text form) as a GameObject template
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        static Dictionary<string, Type> s_types;
        static int s_assemblyCount;

        internal static Type FindComponentType(string name)
        {
            if (s_types == null || !s_types.ContainsKey(name))
            {
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                if (s_types == null || asms.Length != s_assemblyCount)
                {
                    s_assemblyCount = asms.Length;
                    var d = new Dictionary<string, Type>();
                    var engine = typeof(Component).Assembly;
                    foreach (var a in asms)
                    {
                        Type[] ts;
                        try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; } catch (Exception) { continue; }
                        foreach (var t in ts)
                            if (t != null && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(Component).IsAssignableFrom(t))
                                if (!d.TryGetValue(t.Name, out var old) || (old.Assembly == engine && a != engine)) d[t.Name] = t;
                    }
                    s_types = d;
                }
            }
            return s_types.TryGetValue(name, out var r) ? r : null;
        }

        internal static bool LooksLikeView(string text)
        {
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (line.StartsWith(" ") || line.StartsWith("<") || line.StartsWith("{") || line.StartsWith("--")) return false;
                int colon = line.IndexOf(':');
                if (colon <= 0) return false;
                foreach (var w in line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                    if (w != "inactive" && FindComponentType(w) == null) return false;
                return true;
            }
            return false;
        }

        internal static GameObject Load(string text, string assetName)
        {
            EngineState.buildingTemplates++;
            try { return Build(text, string.IsNullOrEmpty(assetName) ? text.TrimStart().Split(':', '\n')[0].Trim() : assetName); }
            finally { EngineState.buildingTemplates--; }
        }

        static GameObject Build(string text, string assetName)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            var refs = new List<string>();
            foreach (var raw in text.Split('\n'))
            {
                var line = raw.TrimEnd('\r', ' ', '\t');
                var trimmed = line.TrimStart(' ');
                if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
                if (trimmed.StartsWith("@")) { refs.Add(trimmed.Substring(1)); continue; }
                int depth = (line.Length - trimmed.Length) / 2;
                string name; string[] words;
                int colon = trimmed.IndexOf(':');
                if (colon >= 0) { name = trimmed.Substring(0, colon).Trim(); words = Words(trimmed.Substring(colon + 1)); }
                else { var w = Words(trimmed); name = w[0]; words = w.Length > 1 ? w[1..] : new string[0]; }
                var go = new GameObject(name);
                if (depth == 0 || root == null)
                {
                    if (root != null) { Debug.LogWarning("View " + assetName + ": second root '" + name + "' ignored"); Object.DestroyImmediate(go); continue; }
                    root = go; stack.Clear(); stack.Add(go);
                }
                else
                {
                    if (depth > stack.Count) depth = stack.Count;
                    stack.RemoveRange(depth, stack.Count - depth);
                    go.m_tr.SetParentRaw(stack[depth - 1].m_tr);
                    stack.Add(go);
                }
                foreach (var w in words)
                {
                    if (w == "inactive") { go.m_activeSelf = false; continue; }
                    var t = FindComponentType(w);
                    if (t == null) Debug.LogWarning("View " + assetName + ": no component type " + w);
                    else if (ReferenceEquals(go.GetComponent(t), null) || t == typeof(Transform)) go.AddComponent(t);
                }
            }
            if (root == null) return null;
            foreach (var r in refs) SetReference(root, r, assetName);
            return root;
        }

        static string[] Words(string s) => s.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

        static void SetReference(GameObject root, string line, string assetName)
        {
            int eq = line.IndexOf('=');
            if (eq < 0) { Debug.LogWarning("View " + assetName + ": bad line @" + line); return; }
            string left = line.Substring(0, eq).Trim(), right = line.Substring(eq + 1).Trim();
            var owner = root;
            int colon = left.IndexOf(':');
            if (colon >= 0)
            {
                var t = Find(root, left.Substring(0, colon).Trim());
                if (t == null) { Debug.LogWarning("View " + assetName + ": no object " + left.Substring(0, colon)); return; }
                owner = t; left = left.Substring(colon + 1).Trim();
            }
            int dot = left.LastIndexOf('.');
            if (dot < 0) { Debug.LogWarning("View " + assetName + ": bad member @" + line); return; }
            string compName = left.Substring(0, dot), member = left.Substring(dot + 1);
            Component comp = null;
            foreach (var c in owner.m_comps) for (var b = c.GetType(); b != null && comp == null; b = b.BaseType) if (b.Name == compName) comp = c;
            if (comp == null) { Debug.LogWarning("View " + assetName + ": no component " + compName + " on " + owner.name); return; }
            const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = null; PropertyInfo p = null;
            for (var t = comp.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                f = t.GetField(member, bf | BindingFlags.DeclaredOnly);
                if (f == null) p = t.GetProperty(member, bf | BindingFlags.DeclaredOnly);
            }
            var mtype = f != null ? f.FieldType : p?.PropertyType;
            if (mtype == null) { Debug.LogWarning("View " + assetName + ": no member " + compName + "." + member); return; }
            object value;
            Type elem = mtype.IsArray ? mtype.GetElementType() : mtype.IsGenericType && typeof(IList).IsAssignableFrom(mtype) ? mtype.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                var items = new List<object>();
                foreach (var path in right.Split(',')) items.Add(elem == typeof(EventDelegate) ? NewDelegate(root, owner, path.Trim(), assetName) : Resolve(root, owner, path.Trim(), elem, assetName));
                if (mtype.IsArray) { var a = Array.CreateInstance(elem, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); value = a; }
                else { var l = (IList)Activator.CreateInstance(mtype); foreach (var o in items) l.Add(o); value = l; }
            }
            else if (mtype.IsPrimitive || mtype == typeof(string)) value = Convert.ChangeType(right, mtype, System.Globalization.CultureInfo.InvariantCulture);
            else if (mtype.IsEnum) value = Enum.Parse(mtype, right);
            else value = Resolve(root, owner, right, mtype, assetName);
            if (f != null) f.SetValue(comp, value); else p.SetValue(comp, value);
        }

        static EventDelegate NewDelegate(GameObject root, GameObject owner, string text, string assetName)
        {
            int colon = text.LastIndexOf(':'), dot = text.LastIndexOf('.');
            if (colon < 0 || dot < colon) { Debug.LogWarning("View " + assetName + ": bad delegate " + text); return null; }
            var t = FindComponentType(text.Substring(colon + 1, dot - colon - 1));
            if (t == null) { Debug.LogWarning("View " + assetName + ": no component type in " + text); return null; }
            return new EventDelegate(Resolve(root, owner, text.Substring(0, colon), t, assetName) as MonoBehaviour, text.Substring(dot + 1));
        }

        static GameObject Find(GameObject root, string path)
        {
            if (path == "." || path.Length == 0) return root;
            var t = root.m_tr.Find(path);
            return ReferenceEquals(t, null) ? null : t.m_go;
        }

        static object Resolve(GameObject root, GameObject owner, string path, Type type, string assetName)
        {
            var go = Find(root, path) ?? (ReferenceEquals(owner, root) ? null : Find(owner, path));
            if (go == null) { Debug.LogWarning("View " + assetName + ": no object " + path); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return go;
            var c = go.GetComponent(type);
            if (c == null) Debug.LogWarning("View " + assetName + ": " + path + " has no " + type.Name);
            return c;
        }
    }
}
