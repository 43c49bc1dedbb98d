// Stand-in for ToLua/uLua's LuaStatic, LuaDLL, LuaMethod/LuaField, attributes and Util: script loader hook, raw C API as signatures only.
using System;
using System.IO;

namespace LuaInterface
{
    public static class LuaStatic
    {
        public static ReadLuaFile Load = DefaultLoader;

        static byte[] DefaultLoader(string name)
        {
            if (name.EndsWith(".lua")) name = name.Substring(0, name.Length - 4);
            string path = UnityEngine.Application.dataPath + "/uLua/lua/" + name.Replace('.', '/') + ".lua";
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }

    public static class LuaDLL
    {
        /// <summary>
        /// Each LuaDLL call here returns a fixed value without touching a Lua state; luaL_error
        /// raises nothing, where the native one raises a Lua error and never returns.
        /// </summary>
        public static int luaL_error(IntPtr luaState, string message) { return 0; }
        public static LuaTypes lua_type(IntPtr luaState, int index) { return LuaTypes.LUA_TNONE; }
        public static int lua_gettop(IntPtr luaState) { return 0; }
        public static double lua_tonumber(IntPtr luaState, int index) { return 0; }
    }

    public struct LuaMethod
    {
        public string name;
        public LuaCSFunction func;
        public LuaMethod(string str, LuaCSFunction f) { name = str; func = f; }
    }

    public struct LuaField
    {
        public string name;
        public LuaCSFunction getter;
        public LuaCSFunction setter;
        public LuaField(string str, LuaCSFunction g, LuaCSFunction s) { name = str; getter = g; setter = s; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public sealed class NoToLuaAttribute : Attribute { }

    public static class Util
    {
        public static void ClearMemory()
        {
            GC.Collect();
            if (LuaScriptMgr.Instance != null) LuaScriptMgr.Instance.LuaGC();
        }
    }
}
