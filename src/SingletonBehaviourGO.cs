/*
 * Works like SingletonBehaviour, except that each T gets its own persistent GameObject named after
 * the component. Destroying the instance removes that whole object.
 */
using UnityEngine;

/// <summary>
/// Singleton for MonoBehaviour.
/// </summary>
public class SingletonBehaviourGO<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;

    public static void CreateInstance()
    {
        if (_Instance == null)
        {
            GameObject kGo = new GameObject();
            // The name stays empty while T is added, so the name built from _Instance.ToString()
            // comes mainly from the component's type text.
            kGo.name = string.Empty;
            DontDestroyOnLoad(kGo);

            _Instance = kGo.AddComponent<T>();

            kGo.name = _Instance.ToString() + "_singleton";
        }
    }

    public static void DestroyInstance()
    {
        if (_Instance != null)
        {
            // Destroying the GameObject removes the component along with everything else on it.
            DestroyObject(_Instance.gameObject);
            _Instance = null;
        }
    }

    public static T GetInstance()
    {
        CreateInstance();
        return _Instance;
    }

    public static T GetInstance(int i)
    {
        // Index 0 returns the instance without creating it; any other index returns null.
        if (i >= 0 && i < 1)
        {
            return _Instance;
        }

        return null;
    }
    public static T Instance
    {
        get
        {
            CreateInstance();
            return _Instance;
        }
    }
}
