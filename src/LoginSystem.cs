/*
 * Initializes the login manager first, then the login view, on Init.
 */
#region 命名空间

#region 系统命名空间


#endregion

#endregion

internal class LoginSystem : Singleton<LoginSystem>
{
    public void Init()
    {
        Singleton<LoginManager>.Instance.Init();
        Singleton<LoginView>.Instance.Init();
    }
}
