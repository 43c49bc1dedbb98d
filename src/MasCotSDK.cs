/*
 * Declares an SDK interface for login, logout, relogin and quit, plus enums for SDK kind, login
 * type and mascot state.
 */
using UnityEngine;

public interface SDKBase
{
    void Login();

    void Logout();

    void ReLogin();

    bool OnQuit();
}

public enum SDKType
{
    raltafen,
    qihoo,
    uc,
}

public enum LoginType
{
    PlayerLogin,
    DHLoginCommon,
    DHGuestLogin,
    QH360Login,
    UCLogin,
}

internal enum MascotState
{
    MoveIn,
    MoveOut,
    StayIn,
    StayOut,
}
