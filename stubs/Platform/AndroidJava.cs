// Stand-in for Unity's Android bridges (AndroidJavaObject/Class/Proxy): no Java VM here, so calls do nothing and return defaults ("" for strings).
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
        public T GetStatic<T>(string fieldName) { return Default<T>(); }
        /// <summary>
        /// Unity gives null for a Java null string; here every string result is empty instead.
        /// </summary>
        static T Default<T>() { return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
