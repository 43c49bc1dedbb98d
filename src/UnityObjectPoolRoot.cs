/*
 * Lazily creates one shared, inactive, scene-persistent transform for parking despawned pooled
 * objects, and recreates it if it has been destroyed.
 */
using UnityEngine;

public class UnityObjectPoolRoot
{
    static Transform m_kTransformRoot;

    public static Transform GetRootGameObject()
    {
        if (m_kTransformRoot == null)
        {
            GameObject go = new GameObject();
            go.name = "UnityObjectPoolRoot";

            GameObject.DontDestroyOnLoad(go);
            m_kTransformRoot = go.transform;
            // Because the root is inactive, all of its children are inactive in the hierarchy.
            m_kTransformRoot.gameObject.SetActive(false);
        }

        return m_kTransformRoot;
    }
}
