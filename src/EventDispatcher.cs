/*
 * Routes events by method name through reflection. A listener is registered either as a Type,
 * whose static methods are searched, or as an instance, whose instance methods are searched.
 * DispatchEvent looks up the named method on each registered listener, invokes it with the given
 * arguments, and skips listeners that lack the method. The single instance returned by GetInstance
 * holds the listener list, while the static overload targets one object without registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

/// <summary>
/// 基于委托ventDispatcher 
/// 使用说明：
/// 1、添加监听，如果被监听的消息的对象为类的类型，那么绑定obj为Type类型，如果是实例对象，那么绑定实例对象
/// AddEventListener(this)或AddEventListener(typeof(来自于类对象))
/// 2、被监听对象中定义方法，方法名与之前注册对象传递的方法名相同
/// public void SomeOneFunction( ... parameters ... )
/// 3、触发委托：DispatchEvent( string funcName, object[] parameters )
/// </summary>
public class EventDispatcher
{

    #region 事件管理
    // 事件列表
    private ArrayList m_FuncList = new ArrayList();

    private EventDispatcher() { }
    private static readonly EventDispatcher instance = new EventDispatcher();

    /// <summary>
    /// Both flag sets include public and non-public members, so private handler methods are found
    /// as well.
    /// </summary>
    private static BindingFlags s_StaticBindingFlags = BindingFlags.InvokeMethod | BindingFlags.NonPublic
                                                  | BindingFlags.Static | BindingFlags.Public;

    private static BindingFlags s_InstanceBindingFlags = BindingFlags.InvokeMethod | BindingFlags.NonPublic
                                                    | BindingFlags.Instance | BindingFlags.Public;

    public static EventDispatcher GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// 增加事件侦听
    /// </summary>
    public void AddEventListener(object obj)
    {
        // There is no duplicate check, so an object registered twice has its method called twice
        // on each dispatch.
        m_FuncList.Add(obj);
    }

    /// <summary>
    /// 反注册侦听
    /// </summary>
    public void RemoveEventListener(object obj)
    {
        // ArrayList.Remove drops only the first matching entry, so one call undoes one
        // registration.
        m_FuncList.Remove(obj);
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    public void DispatchEvent(string funcName)
    {
        // This passes a null argument array, which Invoke accepts only for a parameterless
        // handler. For a handler with parameters, the resulting exception is caught and logged as
        // a warning.
        DispatchEvent(funcName, null);
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    public void DispatchEvent(string funcName, params object[] parameters)
    {
        // Iterating over a copy lets a handler add or remove listeners during dispatch without
        // breaking the loop.
        foreach (object obj in m_FuncList.ToArray())
        {
            try
            {
                if (obj is System.Type)
                {
                    Type tmptype = obj as Type;
                    // Overloads that share the name, wrong argument counts and exceptions thrown
                    // inside a handler all end up in the catch below as warnings, and the loop
                    // then continues with the next listener.
                    MethodInfo methodInfo = tmptype.GetMethod(funcName, s_StaticBindingFlags);
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(null, parameters);
                    }
                }
                else if (obj != null)
                {
                    MethodInfo methodInfo = obj.GetType().GetMethod(funcName, s_InstanceBindingFlags);
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(obj, parameters);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warning(e.ToString());
            }

        }
    }

    /// <summary>
    /// 触发对应对象的某个函数
    /// </summary>
    public static void DispatchEvent(object obj, string funcName, params object[] parameters)
    {
        try
        {
            if (obj is System.Type)
            {
                Type tmptype = obj as Type;
                MethodInfo methodInfo = tmptype.GetMethod(funcName, s_StaticBindingFlags);
                if (methodInfo != null)
                {
                    methodInfo.Invoke(null, parameters);
                }
            }
            else if (obj != null)
            {
                MethodInfo methodInfo = obj.GetType().GetMethod(funcName, s_InstanceBindingFlags);
                if (methodInfo != null)
                {
                    methodInfo.Invoke(obj, parameters);
                }
            }
        }
        catch (Exception e)
        {
            Log.Warning(e.ToString());
        }
    }
    #endregion
}
