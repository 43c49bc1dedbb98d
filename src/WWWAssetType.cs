/*
 * Three loader enums, for archive path kinds, asset kinds and copy modes; in each, the member at 0
 * is the default.
 */
using UnityEngine;

/// <summary>
/// Archive path values run from 0 to 9, ending with ArchivePath_URL.
/// </summary>
public enum ArchivePathType
{
	ArchivePath_Invalid = 0,
	ArchivePath_StreamingData,
	ArchivePath_StreamingAssets,
	ArchivePath_WriteLocal,
	ArchivePath_WriteLocalData,
	ArchivePath_Server,
	ArchivePath_ServerData,
	ArchivePath_WriteLocalNoWWW,
	ArchivePath_WriteLocalDataNoWWW,
	ArchivePath_URL,

};

/// <summary>
/// Asset kinds run from 0 to 8, with WWWAssetType_Shader last.
/// </summary>
public enum WWWAssetType
{
	WWWAssetType_Unknown = 0,
	WWWAssetType_Asset,
	WWWAssetType_Scene,
	WWWAssetType_Text,
	WWWAssetType_Lua,
	WWWAssetType_Texture,
	WWWAssetType_StreamAudio,
    WWWAssetType_Movie,
    WWWAssetType_Shader     ,
};


public enum CopyDataType
{
	CopyAlone = 0,
	CopyWithDownload = 1,
};
