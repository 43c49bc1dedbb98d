/*
 * Gives the login view singleton an Init that does nothing.
 */
#region 命名空间

#region 系统命名空间

using UnityEngine;

#endregion

#endregion

internal class LoginView : Singleton<LoginView>
{
    public void Init()
    {
    }
}
