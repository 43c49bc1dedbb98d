/// <summary>
/// Result of checking a file name; only NAME_CORRECT, 3, means the check passed.
/// </summary>
public enum FileInspectRes
{
    /// <summary>
    /// 错误名称：不含数据
    /// </summary>
    NAME_NOVALUE = 0,


    /// <summary>
    /// 错误名称：存在错误
    /// </summary>
    NAME_ERROR = 1,


    /// <summary>
    /// 错误名称：存在未知
    /// </summary>
    NAME_INSPECT = 2,


    /// <summary>
    /// 正确
    /// </summary>
    NAME_CORRECT = 3
}
