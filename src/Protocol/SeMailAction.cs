namespace Protocol
{
    /// <summary>
    /// Starts at 1.
    /// </summary>
    public enum SeMailAction
    {
        SMA_READ = 1,    // 只读取
        SMA_GET = 2,     // 读取附件
        SMA_DELETE = 3,   // 删除
    };

    /// <summary>
    /// Starts at 0, unlike SeMailAction.
    /// </summary>
    public enum SeMailState
    {
        SMS_READED = 0,   // 已读取
        SMS_GETTED = 1,   // 已读取附件
        SMS_DELETED = 2,   // 已删除
    };
}
