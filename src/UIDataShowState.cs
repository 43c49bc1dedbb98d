/// <summary>
/// BS_NORMAL is 0 and BS_BALANCE_PVP is implicitly 1.
/// </summary>
public enum UIDataShowState
{
    BS_NORMAL = 0,
	BS_BALANCE_PVP 
}
