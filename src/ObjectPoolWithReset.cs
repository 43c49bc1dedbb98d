/*
 * Pools IResetable objects on a stack. New reuses the most recently stored object and calls its
 * Reset, or creates a new one and calls its Init. Both calls receive the argument array given to
 * the constructor.
 */
using System;
using System.Collections.Generic;


public interface IResetable
{
    void  Init(params object[] ctorArgs);

    void  Reset(params object[] ctorArgs);

    void Store();
}
public class ObjectPoolWithReset<T> where T : class, IResetable, new()
{
    Stack<T> m_objectStack;
    object[] m_ctorArgs;



    public ObjectPoolWithReset(int initialBufferSize, params object[] ctorArgs)
    {
        m_objectStack = new Stack<T>(initialBufferSize);
        m_ctorArgs = ctorArgs;
    }
    /// <summary>
    /// Changes the shared array in place, so every later New call sees the new value.
    /// </summary>
    public void SetCtorArgs(int nIndex, object value)
    {
        m_ctorArgs[nIndex] = value;
    }

    public T New()
    {

        if (m_objectStack.Count > 0)
        {
            T obj = m_objectStack.Pop();
            obj.Reset(m_ctorArgs);
            return obj;
        }
        else
        {
            T obj  = (T)Activator.CreateInstance(typeof(T));
            obj.Init(m_ctorArgs);
            return obj;

        }

    }

    public void Store(T obj)
    {
        obj.Store();
        m_objectStack.Push(obj);
    }
}
