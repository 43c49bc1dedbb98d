/// <summary>
/// Logger contract with an Init step and an OutPut method that takes one string.
/// </summary>
public interface ILogger
{
    void Init();
    void OutPut(string s);
}
