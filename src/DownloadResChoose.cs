/// <summary>
/// Choice values: NO_CHOICE is 0, DOWNLOAD is implicitly 1 and EXIT is 2.
/// </summary>
public enum DownloadResChoose
{
    NO_CHOICE = 0,
    DOWNLOAD,
    EXIT
}
