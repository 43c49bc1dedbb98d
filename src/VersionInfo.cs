/*
 * Plain data holders for versions, server shards, update addresses and asset-bundle manifest
 * entries. VersionInfo keeps four version numbers, packs the first three into one integer for
 * comparison and formats them as dotted text. GameVersion pairs an app and a resource VersionInfo
 * with publish addresses, and the Dict classes wrap string-keyed maps of bundle data, positions
 * and dependencies. The other classes are public fields with no behaviour.
 */
using System.Collections.Generic;


public class VersionInfo
{
	public int Major=1;
	public int Minor;
	public int Revision;
    public int Build;

    public int GetBaseInt()
    {
        // Gives Minor and Revision three decimal digits each, so 1.2.3 gives 1002003; ordering
        // holds only while both stay below 1000. A new instance is 1.0.0, which gives 1000000.
        return Major * 1000 * 1000 + Minor * 1000 + Revision;
    }
    public int GetBuildInt()
    {
        return Build;
    }

    public string GetBaseTxt()
    {
        object[] obs = new object[] {Major, Minor, Revision };

        return string.Format("{0}.{1}.{2}", obs);
    }
    public string GetTxt()
    {
        object[] obs = new object[] { Major, Minor, Revision, Build };

        return string.Format("{0}.{1}.{2}.{3}", obs);
    }
  
}

public class ShardInfo
{
    public string mLoginAddr;
    public string mShardName;
    public int mShardState;
}
public class GameConfig
{
    public string mDataSvrAddr;
    public bool bExternal = false;
    public string mChannelName;
    
}
public class AndroidUpdateConfig
{
    public string mAndroidMiniAddr;
    public string mAndroidMiniAddrMD5;
}
public class IOSUpdateConfig
{
    public string mIosMiniAddr;
}
public class DomainConfig
{
    public List<ShardInfo> mShardInfos = new List<ShardInfo>();
}

/// <summary>
/// IOS和Android的完整包路径，用于第一次下载整包
/// </summary>
public class FullAppOrIpaPath
{
    public string FullAppPath;
    public string FullIpaPath;
}
public class GameVersion
{
    public VersionInfo mAppVersion = new VersionInfo();
    public VersionInfo mResVersion = new VersionInfo();

    public bool mNotEqualUpdate = false;
    public string mLastPublishAddr;
    public string mResPublishAddr;
    public string mLastDomainConfigAddr;
}


public class ABDataVer
{
    public string mResVer;
}
public class ABDataInfo
{
    public ResourceGroup mResourceGroup;

    public WWWAssetType mAssetType = WWWAssetType.WWWAssetType_Asset;
    public string mDataMD5;
    public uint mSize;
    public bool mStreamFile = false;
}
public class ABDataPosition
{
    public int iStartPosition;
    public int iEndPosition;
}
public class ABDependInfoDict
{
    public Dictionary<string, List<string>> mkABDependInfoDict = new Dictionary<string, List<string>>();
}
public class ABDataInfoDict
{
    public Dictionary<string, ABDataInfo> mkDictABDataInfo = new Dictionary<string, ABDataInfo>();
}
public class ABDataPositionDict
{
    public Dictionary<string, ABDataPosition> mkDictABDataPosition = new Dictionary<string, ABDataPosition>();
}
public class PublishInfo
{
    public string mProductName;
    public string mBundleIdentifier;
    public string mDataSvrAddr;
    public string mIosWebBaseAddr;
    public string mMiniBaseName;
    public string mFullBaseName;
    public string mPublishDirFirstName;
    public string mLoginAddr;
    public string mChannelName;
    public string mICONPath;
};
