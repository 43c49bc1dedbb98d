// Stand-in for the Bugsnag Unity notifier: reports nothing; device tags are kept in memory only.
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
    public static void OnHandleLog(string logString, string stackTrace, LogType type) { }

    public static class NativeBugsnag
    {
        public static string model, deviceInfo;
        public static void setmodel(string value) { model = value; }
        public static void setdeviceInfo(string value) { deviceInfo = value; }
    }
}
