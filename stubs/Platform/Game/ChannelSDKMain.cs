// Stand-in for the Qihoo 360 and UC channel SDK components (built in Game: they implement the game's SDKBase): no SDK here, nobody logs in.
using UnityEngine;

public class QHSDKMain : MonoBehaviour, SDKBase
{
    public void Login() { Log.Debug("QHSDKMain.Login: no 360 SDK here, not logged in"); }
    public void Logout() { }
    public void ReLogin() { Login(); }
    public bool OnQuit() { return false; }
}

public class UCSDKMain : MonoBehaviour, SDKBase
{
    public void Login() { Log.Debug("UCSDKMain.Login: no UC SDK here, not logged in"); }
    public void Logout() { }
    public void ReLogin() { Login(); }
    public bool OnQuit() { return false; }
}
