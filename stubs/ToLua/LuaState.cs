// Stand-in for ToLua/uLua's LuaState, LuaTable, LuaFunction: wrappers over an NLua interpreter; scripts come through LuaStatic.Load;
// the C# classes reach Lua by name, as ToLua's generated binder registers them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        internal NLua.Lua nlua = new NLua.Lua();
        public IntPtr L { get { return nlua.State.Handle; } }

        public LuaState()
        {
            // ToLua's strings are UTF-8, as the scripts are.
            nlua.State.Encoding = Encoding.UTF8;
            nlua.RegisterFunction("__tolua_search", this, GetType().GetMethod("Search"));
            nlua.RegisterFunction("print", typeof(LuaState).GetMethod("Print"));
            // Lua 5.4 names the loader list package.searchers, where the Lua 5.1 that ToLua runs
            // names it package.loaders; position 2 puts the script loader right after the preload
            // searcher.
            nlua.DoString("table.insert(package.searchers, 2, __tolua_search) __tolua_search = nil");
            nlua.RegisterFunction("__tolua_type", this, GetType().GetMethod("TypeName"));
            nlua.RegisterFunction("__tolua_table", this, GetType().GetMethod("Table"));
            nlua.RegisterFunction("__tolua_static", this, GetType().GetMethod("IsStatic"));
            statics = (NLua.LuaFunction)nlua.DoString(Binder)[0];
        }

        // ToLua's binder makes each class a global by its name, reaches static members through instances too and
        // hands a Lua table to C# as its LuaTable; here a global no script set looks the class up on first use.
        const string Binder = @"
local typeName, toTable, isStatic = __tolua_type, __tolua_table, __tolua_static
__tolua_type, __tolua_table, __tolua_static = nil, nil, nil
local load_assembly, import_type = luanet.load_assembly, luanet.import_type
local function class(assembly, full)
    load_assembly(assembly)
    return import_type(full)
end
setmetatable(_G, { __index = function(g, name)
    local found = type(name) == 'string' and typeName(name)
    if not found then return nil end
    local value = class(found:match('([^\t]*)\t(.*)'))
    rawset(g, name, value)
    return value
end })
local functionMeta = debug.getregistry().luaNet_function
local call = functionMeta.__call
functionMeta.__call = function(f, ...)
    if f == toTable then return call(f, ...) end
    local args = table.pack(...)
    for i = 1, args.n do
        if type(args[i]) == 'table' then args[i] = toTable(args[i]) end
    end
    return call(f, table.unpack(args, 1, args.n))
end
return function(object, assembly, full)
    local meta = getmetatable(object)
    if type(object) ~= 'userdata' or meta == nil or meta.__tolua then return end
    meta.__tolua = true
    local index = meta.__index
    meta.__index = function(o, key)
        if type(key) == 'string' and isStatic(o, key) then return class(assembly, full)[key] end
        return index(o, key)
    end
end";

        readonly NLua.LuaFunction statics;
        readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // "assembly<tab>full name" of the class a script names (global namespace first, then UnityEngine's), or null.
        public string TypeName(string name)
        {
            Type found;
            if (!types.TryGetValue(name, out found))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    string assemblyName = assembly.GetName().Name;
                    if (assembly.IsDynamic || assemblyName.StartsWith("System") || assemblyName.StartsWith("Microsoft") || assemblyName.StartsWith("NLua") || assemblyName.StartsWith("KeraLua")
                        || assemblyName.StartsWith("xunit") || assemblyName.StartsWith("testhost") || assemblyName == "mscorlib" || assemblyName == "netstandard") continue;
                    Type[] all;
                    try { all = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                    foreach (Type t in all)
                        if (t != null && t.Name == name && t.DeclaringType == null && Rank(t) < Rank(found)) found = t;
                }
                types[name] = found;
            }
            return found == null ? null : found.Assembly.GetName().Name + "\t" + found.FullName;
        }

        // Whether o.key names only static members of o's class: NLua's own instance lookup would hand back such a
        // method bound to the instance, whose call NLua refuses by raising a Lua error through C#.
        public bool IsStatic(object o, string key)
        {
            MemberInfo[] members = o.GetType().GetMember(key, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            return members.Length > 0 && Array.TrueForAll(members, m => m is MethodInfo ? ((MethodInfo)m).IsStatic
                : m is FieldInfo ? ((FieldInfo)m).IsStatic : m is PropertyInfo && ((PropertyInfo)m).GetAccessors()[0].IsStatic);
        }

        static int Rank(Type t) { return t == null ? 3 : string.IsNullOrEmpty(t.Namespace) ? 0 : t.Namespace == "UnityEngine" ? 1 : 2; }

        public LuaTable Table(NLua.LuaTable t) { return new LuaTable(t, this); }

        public object Search(string name)
        {
            byte[] bt = LuaStatic.Load(name);
            if (bt == null) return "\n\tno file '" + name + "' through LuaStatic.Load";
            return nlua.LoadString(bt, name);
        }

        public static void Print(params object[] args)
        {
            StringBuilder sb = new StringBuilder("LUA: ");
            for (int i = 0; i < args.Length; i++) sb.Append(i > 0 ? "\t" : "").Append(args[i] ?? "nil");
            UnityEngine.Debug.Log(sb.ToString());
        }

        // Walks "a.b.c" table by table: a missing table on the way reads as nil (NLua's own path lookup aborts there).
        public object this[string fullPath]
        {
            get
            {
                string[] path = fullPath.Split('.');
                object o = nlua[path[0]];
                for (int i = 1; i < path.Length && o != null; i++) o = o is NLua.LuaTable ? ((NLua.LuaTable)o)[path[i]] : null;
                return FromLua(o, this);
            }
            set
            {
                int dot = fullPath.LastIndexOf('.');
                if (dot < 0)
                {
                    nlua[fullPath] = ToLua(value);
                    if (value != null && !(value is string) && !value.GetType().IsPrimitive && !(value is LuaTable) && !(value is LuaFunction))
                        statics.Call(value, value.GetType().Assembly.GetName().Name, value.GetType().FullName);
                    return;
                }
                LuaTable parent = this[fullPath.Substring(0, dot)] as LuaTable;
                if (parent == null) throw new LuaException("no table to set " + fullPath + " in");
                parent[fullPath.Substring(dot + 1)] = value;
            }
        }

        public object[] DoFile(string fileName)
        {
            byte[] bt = LuaStatic.Load(fileName);
            if (bt == null)
            {
                UnityEngine.Debug.LogError("Loader lua file failed: " + fileName);
                return null;
            }
            return FromLua(nlua.DoString(bt, fileName), this);
        }

        public object[] DoString(string chunk) { return FromLua(nlua.DoString(chunk), this); }
        public void Dispose() { nlua.Dispose(); }

        // Lua 5.1 as ToLua runs it has only double numbers; NLua hands back Lua tables/functions as its own types.
        internal static object FromLua(object o, LuaState owner)
        {
            if (o is long) return (double)(long)o;
            if (o is NLua.LuaTable) return new LuaTable((NLua.LuaTable)o, owner);
            if (o is NLua.LuaFunction) return new LuaFunction((NLua.LuaFunction)o, owner);
            return o;
        }

        internal static object[] FromLua(object[] values, LuaState owner)
        {
            if (values == null || values.Length == 0) return null;
            for (int i = 0; i < values.Length; i++) values[i] = FromLua(values[i], owner);
            return values;
        }

        internal static object ToLua(object o)
        {
            if (o is LuaTable) return ((LuaTable)o).table;
            if (o is LuaFunction) return ((LuaFunction)o).func;
            return o;
        }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    public class LuaTable : IDisposable
    {
        internal NLua.LuaTable table;
        readonly LuaState owner;
        internal LuaTable(NLua.LuaTable t, LuaState o) { table = t; owner = o; }

        public object this[string field]
        {
            get { return LuaState.FromLua(table[field], owner); }
            set { table[field] = LuaState.ToLua(value); }
        }

        public object this[object field]
        {
            get { return LuaState.FromLua(table[field], owner); }
            set { table[field] = LuaState.ToLua(value); }
        }

        public int Count
        {
            get
            {
                owner.nlua.Push(table);
                int n = owner.nlua.State.RawLen(-1);
                owner.nlua.State.Pop(1);
                return n;
            }
        }

        public void Dispose() { table.Dispose(); }
        public override string ToString() { return "table"; }
    }

    public class LuaFunction : IDisposable
    {
        internal NLua.LuaFunction func;
        readonly LuaState owner;
        internal LuaFunction(NLua.LuaFunction f, LuaState o) { func = f; owner = o; }

        public object[] Call(params object[] args)
        {
            object[] luaArgs = new object[args == null ? 0 : args.Length];
            for (int i = 0; i < luaArgs.Length; i++) luaArgs[i] = LuaState.ToLua(args[i]);
            return LuaState.FromLua(func.Call(luaArgs), owner);
        }

        /// <summary>
        /// Returns the index of a new argument frame, not the Lua stack top that uLua returns; pass
        /// it unchanged to PCall and EndPCall, which drops this frame and any opened after it.
        /// </summary>
        public int BeginPCall() { return LuaScriptMgr.BeginCall(); }
        public IntPtr GetLuaState() { return owner.L; }
        /// <summary>
        /// Ignores args, which uLua hands to lua_pcall, and calls with the values pushed into the
        /// frame at oldTop; the results are dropped, not left on a stack for the caller to read.
        /// </summary>
        public bool PCall(int oldTop, int args) { Call(LuaScriptMgr.CallArgs(oldTop)); return true; }
        public void EndPCall(int oldTop) { LuaScriptMgr.EndCall(oldTop); }
        public void Dispose() { func.Dispose(); }
        public override string ToString() { return "function"; }
    }
}
