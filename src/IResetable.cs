/// <summary>
/// Init and Reset take params object[], so a caller may pass no arguments and the method gets an
/// empty array.
/// </summary>
public interface IResetable
{
    void Init(params object[] ctorArgs);     // 初始化数据
    void Reset(params object[] ctorArgs);    // 重新设置数据
    void Store();                            // 清空所有数据
}
