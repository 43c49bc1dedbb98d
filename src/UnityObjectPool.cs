/*
 * Recycles instances of one template GameObject. Spawn pops a stored wrapper or instantiates a new
 * one, and Despawn parks the wrapper under the inactive shared pool root and pushes it back.
 * Wrappers return themselves through UnityObjectWrap.Despawn, which runs the root component's
 * OnDespawn first. OnSpawn runs only for new instances created by the first two Spawn overloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unit object pool.
/// </summary>
public class UnityObjectPool
{
    Stack<UnityObjectWrap> m_objectStack;

    GameObject m_kTempLate;

    Vector3 m_kOrginScale;

    /// <summary>
    /// Set only when requested, together with m_kOrginScale.
    /// </summary>
    bool m_bReetScale;

    public UnityObjectPool(int initialBufferSize, GameObject kTempLate, bool bReetScale = false)
    {
        m_objectStack = new Stack<UnityObjectWrap>(initialBufferSize);

        m_kTempLate = kTempLate;

        if (bReetScale)
        {
            // The template scale is captured once here, so later changes to the template are not
            // picked up.
            m_kOrginScale = m_kTempLate.transform.localScale;
            m_bReetScale = bReetScale;
        }
    }

    public UnityObjectWrap Spawn(Vector3 kPosition, Quaternion kQuaternion)
    {
        UnityObjectWrap kObject = null;

        if (m_objectStack.Count > 0)
        {
            kObject = m_objectStack.Pop();
            // Reset detaches the object from the inactive pool root, which is what makes a stored
            // object active in the hierarchy again.
            kObject.Reset(kPosition, kQuaternion);

            return kObject;
        }

        UnityObjectWrap kNewObject = new UnityObjectWrap(this, m_kTempLate, kPosition, kQuaternion);
        kNewObject.OnSpawn(m_kTempLate);
        return kNewObject;
    }

    public UnityObjectWrap Spawn()
    {
        UnityObjectWrap kObject = null;

        if (m_objectStack.Count > 0)
        {
            kObject = m_objectStack.Pop();
            kObject.Reset();

            return kObject;
        }

        UnityObjectWrap kNewObject = new UnityObjectWrap(this, m_kTempLate);
        kNewObject.OnSpawn(m_kTempLate);

        return kNewObject;
    }

    public UnityObjectWrap Spawn(bool bReset)
    {
        UnityObjectWrap kObject = null;

        if (m_objectStack.Count > 0)
        {
            kObject = m_objectStack.Pop();

            // Without a reset, the object stays under its stored parent and remains inactive if
            // that parent is the pool root.
            if (bReset)
            {
                kObject.Reset();
            }

            return kObject;
        }

        // This overload does not call OnSpawn for new instances.
        UnityObjectWrap kNewObject = new UnityObjectWrap(this, m_kTempLate);
        return kNewObject;
    }

    public void Despawn(UnityObjectWrap obj, bool bChangeParent = true)
    {
        // Wrappers whose GameObject was already destroyed are dropped instead of stored.
        if (obj.m_kGO == null)
        {
            return;
        }

        if (bChangeParent)
        {
            // Parenting under the inactive pool root hides the object without calling SetActive on
            // it.
            obj.m_kTranform.parent = UnityObjectPoolRoot.GetRootGameObject();
        }

        if (m_bReetScale)
        {
            obj.m_kTranform.localScale = m_kOrginScale;
            // Rotation is reset to identity along with the scale.
            obj.m_kTranform.localRotation = Quaternion.identity;
        }

        obj.Store();

        // Nothing checks for duplicates, so despawning the same wrapper twice stores it twice.
        m_objectStack.Push(obj);
    }

    public GameObject tempLate
    {
        get { return m_kTempLate; }
    }

    public void Clear()
    {
        // Only stored objects are destroyed; the pool does not track objects that are currently
        // spawned.
        foreach (UnityObjectWrap kObject in m_objectStack)
        {
            kObject.DestroyObject();
        }

        m_kTempLate = null;
    }
}
