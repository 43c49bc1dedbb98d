using UnityEngine;

/// <summary>
/// Unity Object Pool
/// Custom logic
/// </summary>
public class UnityObjectRoot : MonoBehaviour
{
    public UnityObjectWrap m_kUnityObjectWrap;

    /// <summary>
    /// Override these for per-object pool logic. The base versions do nothing.
    /// </summary>
    virtual public void Init()
    {

    }

    virtual public void OnDespawn()
    {

    }

    virtual public void OnSpawn(GameObject kTempLate)
    {

    }
}
