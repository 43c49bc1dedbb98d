/// <summary>
/// Base for network connection phases. Its tick, TCP connect, failure, timeout, disconnect and
/// close hooks are all empty virtual methods that subclasses may override.
/// </summary>
class NetControlPhase
{
    public NetControlPhase()
    {
    }

    public virtual void Breath()
    {
    }

    public virtual void OnTcpConnected()
    {
    }

    public virtual void OnTcpConnectedFaild()
    {
    }

    public virtual void OnTcpConnectedTimeOut()
    {
    }

    public virtual void OnTcpDisconnected()
    {
    }

    public virtual void Close()
    {
    }
}
