/// <summary>
/// 部队编辑界面需要用到的全局数据
/// </summary>
public class ArmsIntoUIData
{
    /// <summary>
    /// Single shared instance; code anywhere can read the handler it holds through
    /// ChooseListHandler.
    /// </summary>
    public static ArmsIntoUIData Instance = new ArmsIntoUIData();

    #region 属性
    private IChooseListHandler m_kIChooseListHandler;
    public IChooseListHandler ChooseListHandler
    {
        get { return m_kIChooseListHandler; }
    }
    #endregion

    #region 函数
    /// <summary>
    /// 设置类型
    /// </summary>
    /// <param name="kIChooseListHandler"></param>
    public void SetChooseListHandler(IChooseListHandler kIChooseListHandler)
    {
        // Replaces any earlier handler, and passing null clears it.
        m_kIChooseListHandler = kIChooseListHandler;
    }
    #endregion
}
