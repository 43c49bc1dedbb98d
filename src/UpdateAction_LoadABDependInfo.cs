/*
 * Prepares what loading needs once the update checks are done. If no local file list is loaded
 * yet, it reads one from the streaming folder, falling back to the writable folder. It then
 * fetches the domain config, the late-load and dependency tables through ResourceManager, and the
 * local game version. Results are stored on UpdateControllerEx or ResourceManager. Each stage runs
 * only while m_bIEnumeratorEnd is false, and OK is reported only when none of them ended the
 * update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UpdateAction_LoadABDependInfo : UpdateAction
{
    public UpdateAction_LoadABDependInfo()
	{
	}
    protected override IEnumerator DoAction()
	{
        Log.Debug("UpdateAction_LoadABDependInfo 1 " + UpdateControllerEx.instance.mLocalDataListInfo + " " + ResourceManager.Instance.IsLoadFromEditorLocalData(ResourceGroup.ResourceGroupInvalid));
        
        // Skipped when a list is already set or when ResourceManager reports editor-local loading.
        if(UpdateControllerEx.instance.mLocalDataListInfo==null && !ResourceManager.Instance.IsLoadFromEditorLocalData(ResourceGroup.ResourceGroupInvalid))
        {
            bool bHaveStreamFileList = true;
            LoadWWWFileHelp kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.FileList, ArchivePathType.ArchivePath_StreamingData);
            yield return kLoadWWWFileHelp.BeginLoad();
            if (kLoadWWWFileHelp.Error == null)
            {
                UpdateControllerEx.instance.mLocalDataListInfo = JsonHelp.ReadFromJsonString<ABDataInfoDict>(kLoadWWWFileHelp.Text);
                // A null parse and an empty dictionary both count as having no streaming list and
                // trigger the writable-folder fallback.
                if (UpdateControllerEx.instance.mLocalDataListInfo == null)
                {
                    bHaveStreamFileList = false;
                }
                else if (UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo.Count == 0)
                {
                    bHaveStreamFileList = false;
                }
            }
            else
            {
                bHaveStreamFileList = false;
            }

            Log.Debug("UpdateAction_LoadABDependInfo 2 " + UpdateControllerEx.instance.mLocalDataListInfo);
            // Marking every entry mStreamFile lets later stages tell these bundles apart;
            // RemoveAB, for example, deletes no file for such entries.
            if (bHaveStreamFileList)
            {
                //读取StreamingAssets文件夹，json文件列表
                if (UpdateControllerEx.instance.mLocalDataListInfo != null)
                {
                    //记录需要从SteamingAsset文件夹里读取的数据已经被缓存到json中
                    foreach (KeyValuePair<string, ABDataInfo> kv in UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo)
                    {
                        //只有json存在的资源才是这样子获取
                        kv.Value.mStreamFile = true;
                    }
                }
            }
            else
            {
                // If this fallback also fails, mLocalDataListInfo keeps the null or empty result
                // of the first read.
                kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalData);
                yield return kLoadWWWFileHelp.BeginLoad();
                if (kLoadWWWFileHelp.Error == null)
                {
                    UpdateControllerEx.instance.mLocalDataListInfo = JsonHelp.ReadFromJsonString<ABDataInfoDict>(kLoadWWWFileHelp.Text);
                }
            }
        }

		LoadWWWFileHelp kLoadWWWFileHelp2 = null;
        if (!m_bIEnumeratorEnd)
        {
            // bLoadLocalDomainConfig chooses the bundled config over the address listed in the
            // server game version.
            if (UpdateControllerEx.instance.bLoadLocalDomainConfig)
            {
                kLoadWWWFileHelp2 = LoadWWWFileHelp.LoadFile(UpdateFileName.Domain_Config, ArchivePathType.ArchivePath_StreamingAssets);
            }
            else
            {
                kLoadWWWFileHelp2 = LoadWWWFileHelp.LoadFile(UpdateControllerEx.instance.kServerGameVersion.mLastDomainConfigAddr, ArchivePathType.ArchivePath_URL);
            }

            yield return kLoadWWWFileHelp2.BeginLoad();


            if (kLoadWWWFileHelp2.Error == null)
            {
                UpdateControllerEx.instance.kDomainConfig = JsonHelp.ReadFromJsonString<DomainConfig>(kLoadWWWFileHelp2.Text);
                Log.Debug("DomainConfig " + UpdateControllerEx.instance.kDomainConfig);
            }
            else
            {
                OnUpdateEnd(UpdateError.UpdateError_ReadDomainConfig);
            }
			
        }
		
		if (!m_bIEnumeratorEnd && !ResourceManager.Instance.IsLoadFromEditorLocalData(ResourceGroup.ResourceGroupInvalid))
        {
            // The local file list is handed to ResourceManager before the two asset loads below.
            ResourceManager.Instance.kLocalDataListInfo = UpdateControllerEx.instance.mLocalDataListInfo;

            WWWLoader kLoader = ResourceManager.Instance.AsyncLoad(UpdateFileName.LateLoadResName, false, ResourceGroup.ResourceGroupInvalid);
            // isDone is polled once per frame; a load error leaves m_kLateLoadResList unchanged.
            while (!kLoader.isDone)
            {
                yield return null;
            }

            if (kLoader.Error == null)
            {
                // The parsed table must contain LateLoadResTitle, because the dictionary indexer
                // is used directly.
                ResourceManager.Instance.m_kLateLoadResList = JsonHelp.ReadFromJsonString<ABDependInfoDict>(kLoader.www.text).mkABDependInfoDict[UpdateFileName.LateLoadResTitle];
                Log.Debug("!!!!!!!!!!!!!!!!set up ABDependInfoDict");
            }

            kLoader = ResourceManager.Instance.AsyncLoad(UpdateFileName.DependName, false, ResourceGroup.ResourceGroupInvalid);
            while (!kLoader.isDone)
            {
                yield return null;
            }

            if (kLoader.Error == null)
            {
                ResourceManager.Instance.kLocalDependInfoDict = JsonHelp.ReadFromJsonString<ABDependInfoDict>(kLoader.www.text);
                Log.Debug("!!!!!!!!!!!!!!!!set up ABDependInfoDict");
            }
            ResourceManager.Instance.UnloadWWWLoader(kLoader, false);
        }

		//读取本地的游戏版本
		if (!m_bIEnumeratorEnd)
		{
            // The local game version is read only when none is cached yet, so repeated runs keep
            // the first result.
            if (UpdateControllerEx.instance.kLocalGameVersion == null)
            {

                LoadWWWFileHelp kLoadWWWLocalGameVersion = LoadWWWFileHelp.LoadFile(UpdateFileName.GameVersion, ArchivePathType.ArchivePath_StreamingAssets);
                Coroutine kCoLoadWWWLocalGameVersion = kLoadWWWLocalGameVersion.BeginLoad();

                if (!m_bIEnumeratorEnd)
                {
                    yield return kCoLoadWWWLocalGameVersion;

                    //没有文件意味着一定是网页游戏，
                    if (kLoadWWWLocalGameVersion.Error == null)
                    {
                        GameVersion kGameVersion = JsonHelp.ReadFromJsonString<GameVersion>(kLoadWWWLocalGameVersion.Text);

                        if (kGameVersion == null || kGameVersion.mAppVersion == null)
                        {
                            OnUpdateEnd(UpdateError.UpdateError_ReadStreamingGameVersion);
                        }
                        else
                        {
                            Log.Debug("得到自己的AppVersion:" + kGameVersion.mAppVersion.GetTxt());
                            UpdateControllerEx.instance.kLocalGameVersion = kGameVersion;
                        }
                    }
                    else
                    {
                        // A missing or unreadable bundled version file ends the update with the
                        // streaming-version error.
                        OnUpdateEnd(UpdateError.UpdateError_ReadStreamingGameVersion);
                    }
                }
            }
		}

        //成功加载
        if (!m_bIEnumeratorEnd)
        {
            // OK is reported only when no earlier stage ended the update.
            OnUpdateEnd(UpdateError.UpdateError_OK);
        }
	}
}
