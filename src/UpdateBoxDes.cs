/// <summary>
/// Static text for the update prompt box: button labels, an app-too-old message, a non-wifi
/// download confirmation and a server resource error.
/// </summary>
public static class UpdateBoxDes
{
    public static string m_LeftBtn = "取消";
    public static string m_TopApp = "版本过低，请更新";

    public static string m_RightBtn = "更新";
    public static string m_TopResLeft = "不在wifi环境下，确认更新";
    public static string m_TopResRight = "M资源?";
    public static string m_TopAppDownloadRight = "M?";
    public static string m_AppMD5Error = "服务端App资源出错，请等待";               
}
