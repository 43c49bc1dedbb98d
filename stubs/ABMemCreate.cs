// Stand-in for the ABMemCreate helper assembly that ResourceManager.Init loads from Resources/ABMemCreate (built alone into Assets/Resources/ABMemCreate.bytes); the bundles here are plain, so it leaves them as they are.
public static class ABMemCreate
{
    public static void MemCreateAB(byte[] kBytes)
    {
    }
}
