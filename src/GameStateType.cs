/// <summary>
/// Lists the top-level game states, loading backgrounds, update-button actions, login errors and
/// login ways. GST_Update is the default 0, and GST_NoType comes last at 5.
/// </summary>
public enum GameStateType
{
    GST_Update,
    GST_LoadGameRes,
    GST_Login,
    GST_Name,
    GST_MainGame,
    GST_NoType,
}

public enum LoadBGType
{
    LoadBGCommon,
    LoadBGHero,
    LoadBInvalid,
}

public enum UpdateBtn
{
    NoInit,
    ResUpdate,
    AppUpdate,
    AppDownload,
    MD5Diff,
    ReStart,
}

public enum LoginErr
{
    LoginErr_SpeChar,
    LoginErr_BannedChar,
    LoginErr_Length,
    LoginErr_Normal,
    LoginErr_Short,
}

public enum LoginWay
{
    LoginWay_Normal,
    LoginWay_ReLogin,
}
