/*
 * Lazily creates a single component of type T on a persistent root object, and the accessors
 * create it on demand. Static fields exist once per closed generic type, so each T gets its own
 * instance and its own root.
 */
using UnityEngine;

/// <summary>
/// Singleton for MonoBehaviour.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;
    private static GameObject _InstanceRoot;
    public static void CreateInstance()
    {
        if ((_Instance == null) && (_Instance == null))
        {
            //create a root
            if (_InstanceRoot == null)
            {
                _InstanceRoot = new GameObject();
                _InstanceRoot.name = "_singleton_root";
                // Keeps the root, and the component on it, alive across scene loads.
                DontDestroyOnLoad(_InstanceRoot);
            }

            _Instance = _InstanceRoot.AddComponent<T>();
        }
    }

    public static void DestroyInstance()
    {
        if (_Instance != null)
        {
            // Destroys only the component, so the root object remains and the next CreateInstance
            // reuses it.
            DestroyObject(_Instance);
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
        // Index 0 returns the current instance without creating it, which may be null; any other
        // index returns null.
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
