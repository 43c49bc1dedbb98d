/// <summary>
/// Delegate for a load-finished callback that receives the loader and a context object chosen by
/// the caller.
/// </summary>
public delegate void AsyncLoadCompleteHandler(WWWLoader kWWWLoader, object context);
