/*
 * Pairs one pooled GameObject instance with its pool and its optional UnityObjectRoot component.
 * The constructors instantiate the template, link the root component back to the wrapper and call
 * its Init. Despawn notifies that component and then hands the wrapper back to its pool, while
 * Reset and DestroyObject serve the pool's Spawn and Clear.
 */
using UnityEngine;

public class UnityObjectWrap
{
    public GameObject m_kGO;

    /// <summary>
    /// 这是为了提升效率跳过 gameobject.transform直接进行transform属性的访问。
    /// </summary>
    public Transform m_kTranform;

    /// <summary>
    /// objecter pool
    /// </summary>
    public UnityObjectPool m_kUnityObjectPool;

    /// <summary>
    /// root component
    /// </summary>
    public UnityObjectRoot m_kUnityObjectRoot;

    public UnityObjectWrap(UnityObjectPool kUnityObjectPool, GameObject kGO, Vector3 kPosition, Quaternion kQuaternion)
    {
        m_kGO = (GameObject)GameObject.Instantiate(kGO, kPosition, kQuaternion);
        // Copying the template name drops the "(Clone)" suffix that Instantiate adds.
        m_kGO.name = kGO.name;

        m_kTranform = m_kGO.transform;

        // Only the instance's own GameObject is searched, not its children.
        m_kUnityObjectRoot = m_kGO.GetComponent<UnityObjectRoot>();
        if (m_kUnityObjectRoot != null)
        {
            // The back-reference is set before Init, so Init can already use the wrapper.
            m_kUnityObjectRoot.m_kUnityObjectWrap = this;
            m_kUnityObjectRoot.Init();
        }

        m_kUnityObjectPool = kUnityObjectPool;
    }

    public UnityObjectWrap(UnityObjectPool kUnityObjectPool, GameObject kGO)
    {
        m_kGO = (GameObject)GameObject.Instantiate(kGO);
        m_kGO.name = kGO.name;

        m_kTranform = m_kGO.transform;

        m_kUnityObjectRoot = m_kGO.GetComponent<UnityObjectRoot>();
        if (m_kUnityObjectRoot != null)
        {
            m_kUnityObjectRoot.m_kUnityObjectWrap = this;
            m_kUnityObjectRoot.Init();
        }

        m_kUnityObjectPool = kUnityObjectPool;
    }

    public void Reset(Vector3 kPosition, Quaternion kQuaternion)
    {
        // These are set before detaching, so they are taken relative to the old parent, whose
        // world pose the object keeps once its parent is cleared.
        m_kTranform.transform.localPosition = kPosition;
        m_kTranform.transform.localRotation = kQuaternion;

        m_kTranform.parent = null;
    }

    public void Reset()
    {
        m_kTranform.parent = null;
    }

    public void Store()
    {

    }

    public void DestroyObject()
    {
        GameObject.DestroyObject(m_kGO);
    }

    public void Despawn(bool bChangeParent = true)
    {
        if (m_kUnityObjectRoot != null)
        {
            // OnDespawn runs before the pool reparents and stores the object.
            m_kUnityObjectRoot.OnDespawn();
        }

        m_kUnityObjectPool.Despawn(this, bChangeParent);
    }

    public void OnSpawn(GameObject kTempLate)
    {
        if (m_kUnityObjectRoot != null)
        {
            m_kUnityObjectRoot.OnSpawn(kTempLate);
        }
    }
}
