/*
 * Declares the shared types of a Lua bridge: delegates that take a native Lua state pointer, Lua's
 * type, thread-status and garbage-collector codes, and structs that describe a class's return
 * types, how one method argument is extracted, and a chunk reader's progress.
 */
using System;
using System.Runtime.InteropServices;

namespace LuaInterface
{
    internal delegate object ExtractValue(IntPtr luaState, int stackPos);

    public interface ILuaGeneratedType
    {
        LuaTable __luaInterface_getLuaTable();
    }

    /// <summary>
    /// Cdecl matches how the Lua C library calls registered C functions, so a delegate marshaled to
    /// native code must keep this convention.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

    internal struct LuaClassType
    {
        public Type klass;
        public Type[][] returnTypes;
    }

    public delegate int LuaFunctionCallback(IntPtr luaState);

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    /// <summary>
    /// The members are listed out of numeric order; their numbers follow Lua's C type codes, with
    /// boolean at 1 and light userdata at 2.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
        LUA_TLIGHTUSERDATA = 2,
    }

    internal struct MethodArgs
    {
        public int index;
        public ExtractValue extractValue;
        public bool isParamsArray;
        public Type paramsArrayType;
    }

    public delegate byte[] ReadLuaFile(string name);

    public struct ReaderInfo
    {
        public string chunkData;
        public bool finished;
    }
}
