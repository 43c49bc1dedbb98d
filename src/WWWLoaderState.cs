/// <summary>
/// No values are given, so WWWLoaderState_WaitLoad is 0 and WWWLoaderState_Done is 4.
/// </summary>
public enum WWWLoaderState
{
    
    WWWLoaderState_WaitLoad,
    WWWLoaderState_MainLoading,
    WWWLoaderState_AsyncLoadAssetBundle,
    WWWLoaderState_WaitDependLoad,
    WWWLoaderState_Done
}
