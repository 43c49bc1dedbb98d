/*
 * Owns the Lua runtime. Init creates the script manager, installs LuaLoader, runs the startup
 * scripts, publishes core C# singletons as Lua globals and finally calls WJZB.OnInitOK. Update
 * ticks the manager once it exists. LoadLuaPanelScript runs each panel script once and caches the
 * table it returns by file name, and LuaBehaviour uses that table as the class for every panel
 * built from the file.
 */
using UnityEngine;
using System;
using LuaInterface;

public class LuaMain : Singleton<LuaMain>
{
    private LuaScriptMgr m_luaMgr = null;
    // 缓存从Lua中加载的LuaPanelClass
    private System.Collections.Generic.Dictionary<string, LuaTable> m_kLuaPanelClass = new System.Collections.Generic.Dictionary<string, LuaTable>();
    public void Init()
    {
        Log.Debug("LuaScriptMgr Init Begin");
        m_luaMgr = new LuaScriptMgr();
        // LuaLoader is installed before any script is run.
        LuaStatic.Load = LuaLoader;
        m_luaMgr.DoFile("Logic/helloworld.lua");
        m_luaMgr.Start();

        // These globals are set after Start and before the WJZB script runs, so they already exist
        // when WJZB.OnInitOK is called.
        LuaScriptMgr.Instance.lua["ClientMain"] = Singleton<ClientMain>.Instance;
        LuaScriptMgr.Instance.lua["LoadRealization"] = SingletonBehaviourGO<LoadRealization>.Instance;
        LuaScriptMgr.Instance.lua["ResourceManager"] = ResourceManager.Instance;
        LuaScriptMgr.Instance.lua["EventDispatcher"] = EventDispatcher.GetInstance();

        Log.Debug("LuaScriptMgr Init End");


        LuaScriptMgr.Instance.DoFile("Logic/WJZB");
        LuaUtil.CallMethod("WJZB.OnInitOK");
    }

    public void Update()
    {
        if (m_luaMgr != null)
        {
            m_luaMgr.Update();
        }
    }

    public LuaTable LoadLuaPanelScript(string kLuaScriptFileName)
    {
        LuaTable kLuaTableClass = null;
        // A file whose DoFile returns nothing is not cached, so it is run again on the next
        // request and null is returned each time.
        if (!m_kLuaPanelClass.TryGetValue(kLuaScriptFileName, out kLuaTableClass))
        {
            object[] kLuaTableArray = LuaScriptMgr.Instance.DoFile(kLuaScriptFileName);
            if (kLuaTableArray != null && kLuaTableArray.Length > 0)
            {
                kLuaTableClass = (LuaTable)kLuaTableArray[0];
                m_kLuaPanelClass[kLuaScriptFileName] = kLuaTableClass;
            }
        }
        return kLuaTableClass;
    }

    // lua的加载函数
    public static byte[] LuaLoader( string path )
    {
        LuaScriptMgr.Instance.fileList.Add(path);
        Log.Debug("Loader:" + path);
        byte[] str = null;
        // Converts a dotted module path: "ui.main.lua" loses its extension to become "ui.main",
        // then becomes "ui/main" before SyncLoadText is asked for the .lua text.
        if (path.ToLower().EndsWith(".lua"))
        {
            int index = path.LastIndexOf( '.' );
            path = path.Substring( 0, index );
        }
        path = path.Replace( '.', '/' );
        string strText = null;
        try
        {
            strText = ResourceManager.Instance.SyncLoadText( path, ResourceGroup.ResourceGroupLua, ".lua" );
            // Empty text and load exceptions both leave the result null; exceptions are logged
            // instead of thrown.
            if ( !string.IsNullOrEmpty(strText) )
            {
                str = System.Text.Encoding.UTF8.GetBytes(strText);
            }
        }
        catch (Exception e)
        {
            Log.Error(e.Message);
        }
        return str;
    }
}
