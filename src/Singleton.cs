/// <summary>
/// T must be a reference type
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> where T : class,new()
{
    /// <summary>
    /// Each closed type has its own static field, so each T gets its own instance.
    /// </summary>
    private static T _Instance;

    /// <summary>
    /// Does nothing when an instance already exists.
    /// </summary>
    public static void CreateInstance()
    {
        if (Singleton<T>._Instance == null)
        {
            Singleton<T>._Instance = new T();
        }
    }

    /// <summary>
    /// After this call, the next Instance or GetInstance call builds a fresh T.
    /// </summary>
    public static void DestroyInstance()
    {
        if (Singleton<T>._Instance != null)
        {
            Singleton<T>._Instance = default(T);
        }
    }

    public static T GetInstance()
    {
        if (Singleton<T>._Instance == null)
        {
            Singleton<T>._Instance = new T();
        }
        return Singleton<T>._Instance;
    }

    /// <summary>
    /// Never creates the instance. It returns null before the instance exists and for any index
    /// other than 0.
    /// </summary>
    public static T GetInstance(int i)
    {
        if (i >= 0 && i < 1)
        {
            return Singleton<T>._Instance;
        }
        else
        {
            return default(T);
        }
    }

    public static T Instance
    {
        get
        {
            if (Singleton<T>._Instance == null)
            {
                Singleton<T>._Instance = new T();
            }
            return Singleton<T>._Instance;
        }
    }
}
