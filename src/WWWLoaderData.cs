/*
 * Describes one resource to load: its relative and full path, asset type, group, dependencies, and
 * try-count, size and timeout settings. Instances are built through the two CreateWWWLoader
 * factories.
 */
using System.Collections.Generic;

public class WWWLoaderData
{
    // 资源相对路径
    public string szRelativePath;
    // 资源绝对路径
    public string szFullPath;
    //文件类型
    public WWWAssetType eWWWAssetType;
    public ResourceGroup eResourceGroup;
    // 存储此资源依赖的资源：  依赖关系
    public List<WWWLoaderData> kDependWWWLoaderDatas;
    // 依赖资源的加载器
    public List<WWWLoader> kDependWWWLoaders;
    //存储的地方
    public ArchivePathType eArchivePathType;
    public bool bIsLoadFromEditorLocalData;
    /// <summary>
    /// These are the defaults used whenever a factory does not set them: three tries, size 1 and
    /// timeout 60.
    /// </summary>
    public int nMaxTryCount = 3;
    public uint uFileSize = 1;
    public float fTimeOut = 60.0f;
    public bool bAudioStream = false;

    // 构造出WWWLoaderData用于加载一个WWWLoader
    public static WWWLoaderData CreateWWWLoader(string szRelativePath,
        string szFullPath,
        WWWAssetType eWWWAssetType = WWWAssetType.WWWAssetType_Unknown,
        ResourceGroup eResourceGroup = ResourceGroup.ResourceGroupInvalid,
        int nMaxTryCount = 3,
        uint uFileSize = 1,
        float fTimeOut = 60.0f,
        List<WWWLoaderData> kDependWWWLoaderDatas = null)
    {
        // Fields without a parameter here (kDependWWWLoaders, eArchivePathType,
        // bIsLoadFromEditorLocalData, bAudioStream) keep their initial values.
        WWWLoaderData kWWWLoaderData = new WWWLoaderData();
        kWWWLoaderData.szRelativePath = szRelativePath;
        kWWWLoaderData.szFullPath = szFullPath;
        kWWWLoaderData.eWWWAssetType = eWWWAssetType;
        kWWWLoaderData.eResourceGroup = eResourceGroup;
        kWWWLoaderData.nMaxTryCount = nMaxTryCount;
        kWWWLoaderData.uFileSize = uFileSize;
        kWWWLoaderData.kDependWWWLoaderDatas = kDependWWWLoaderDatas;
        kWWWLoaderData.fTimeOut = fTimeOut;
        return kWWWLoaderData;
    }

    public static WWWLoaderData CreateWWWLoader(string szRelativePath)
    {
        // Only the relative path is set. szFullPath and kDependWWWLoaderDatas stay null, and the
        // other fields keep their initializers.
        WWWLoaderData kWWWLoaderData = new WWWLoaderData();
        kWWWLoaderData.szRelativePath = szRelativePath;
        return kWWWLoaderData;
    }
}
