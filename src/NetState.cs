/// <summary>
/// Connection states: NS_DISCONNECT is 0, NS_CONNECT is 1 and NS_WAITNET is implicitly 2.
/// </summary>
public enum NetState 
{
    NS_DISCONNECT = 0, 
    NS_CONNECT = 1,
    NS_WAITNET
}
