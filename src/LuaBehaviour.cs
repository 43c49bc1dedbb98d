/*
 * Bridges a UIBase panel to a Lua class. InitLuaScript loads the script named by
 * m_kLuaScriptFileName through LuaMain, calls its New function and keeps the returned table as the
 * instance. Unity and UI callbacks are then forwarded to same-named Lua methods, with the instance
 * as the first argument, and Update and Breath call cached Lua functions on each call. Until
 * InitLuaScript succeeds, the instance and cached functions are null and every forwarded call
 * returns without reaching Lua.
 */
using System;
using UnityEngine;
using LuaInterface;

public class LuaBehaviour : UIBase
{
    private LuaTable m_kLuaClass;
    private LuaFunction m_kUpdate;
    private LuaFunction m_kBreath;
    public string m_kLuaScriptFileName = string.Empty;

    public override void InitLuaScript(params object[] arg)
    {
        LuaTable kLuaTableClass = LuaMain.Instance.LoadLuaPanelScript(m_kLuaScriptFileName);
        LuaFunction kNewFunction = LuaUtil.GetMethod(kLuaTableClass, "New");
        if (kNewFunction == null)
        {
            return;
        }

        // The first value New returns is cast to the instance table, so it must be a table or null
        // for the cast to succeed.
        object[] args = kNewFunction.Call(arg);
        m_kLuaClass = (LuaTable)args[0];
        if (m_kLuaClass == null)
        {
            return;
        }

        // transform and gameObject are set on the Lua table so Lua code can reach the panel's
        // Unity objects.
        m_kLuaClass["transform"] = this.transform;
        m_kLuaClass["gameObject"] = this.gameObject;
        // Update and Breath are looked up once here, so Lua functions added to the class later are
        // not picked up.
        m_kUpdate = LuaUtil.GetMethod( m_kLuaClass, "Update" );
        m_kBreath = LuaUtil.GetMethod( m_kLuaClass, "Breath");
    }

    public override void FirstInit(params object[] arg)
    {
        CallLuaMethod("FirstInit", arg);
    }

    public void OnClick()
    {
        CallLuaMethod("OnClick", gameObject);
    }

    public void OnClickEvent(GameObject go)
    {
        CallLuaMethod("OnClick", go);
    }

    public void OnDisable()
    {
        CallLuaMethod("OnDisable", this.gameObject);
    }

    public override void Breath()
    {
        base.Breath();
        if (m_kBreath != null)
        {
            // Calls Breath with the instance table and the gameObject as its two arguments,
            // between BeginPCall and EndPCall on the same stack top.
            int nTop = m_kBreath.BeginPCall();
            IntPtr kLuaState = m_kBreath.GetLuaState();
            LuaScriptMgr.Push(kLuaState, m_kLuaClass);
            LuaScriptMgr.Push(kLuaState, gameObject);
            m_kBreath.PCall(nTop, 2);
            m_kBreath.EndPCall(nTop);
        }
    }

    public void OnEnable()
    {
        this.CallLuaMethod("OnEnable", this.gameObject);
    }

    public void OnDestroy()
    {
        this.CallLuaMethod("OnDestroy", this.gameObject);
        // The table is disposed only after Lua's OnDestroy has run, since that call needs it; the
        // panel's blur entry is then popped from UISystem.
        if (m_kLuaClass != null)
            m_kLuaClass.Dispose();
        m_kLuaClass = null;
        Util.ClearMemory();
        UISystem.PopBlurPanel(this);
        Log.Debug("~" + name + " was destroy!");
    }

    public void Update()
    {
        if (m_kUpdate != null)
        {
            int nTop = m_kUpdate.BeginPCall();
            IntPtr kLuaState = m_kUpdate.GetLuaState();
            LuaScriptMgr.Push( kLuaState, m_kLuaClass );
            LuaScriptMgr.Push( kLuaState, gameObject );
            m_kUpdate.PCall( nTop, 2 );
            m_kUpdate.EndPCall( nTop );
        }
    }
    public object[] CallLuaMethod( string functionName, params object[] pArgs )
    {
        return LuaUtil.CallMethod(m_kLuaClass,functionName, pArgs);
    }

    public LuaTable GetLuaClass()
    {
        return m_kLuaClass;
    }
}
