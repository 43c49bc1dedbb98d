/// <summary>
/// ILuaWrap declares a single Register call. Each MetaOp member is one bit, and ALL, 63, sets all
/// six.
/// </summary>
public interface ILuaWrap
{
    void Register();
}

public enum MetaOp
{
    None = 0,
    Add = 1,
    Sub = 2,
    Mul = 4,
    Div = 8,
    Eq = 16,
    Neg = 32,
    ALL = 63,
}

public enum ObjAmbig
{
    None = 0,
    U3dObj = 1,
    NetObj = 2,
    All = 3,
}
