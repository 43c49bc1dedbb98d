/*
 * Runs the update check as a chain of coroutine steps. Each step's DoAction does one stage and, on
 * success, creates the following step through UpdateControllerEx.instance.AddUpdateAction<T>() and
 * stores it for GetNextUpdateAction. All steps share state on UpdateControllerEx.instance: the
 * game config, the local and server versions, the file lists and a single error value. Order
 * matters: Begin picks the first step from the update mode, SetupUpdateInfo fills the config and
 * both versions, and DetectApp reads them. A failing stage calls OnUpdateEnd, which stops the
 * chain and makes the rest of that coroutine skip its work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpdateAction : MonoBehaviour
{
	/// <summary>
	/// Step to run after this one; it stays null when DoAction chooses none or after OnUpdateEnd
	/// has ended the chain.
	/// </summary>
	protected UpdateAction m_kNextUpdateAction;

	protected object m_param;

	/// <summary>
	/// Set once the step has stopped early; DoAction bodies test it between stages to skip the
	/// remaining work.
	/// </summary>
	public bool m_bIEnumeratorEnd;

	public UpdateAction()
	{

	}

	/// <summary>
	/// Stores the argument for subclasses; none of the steps shown here read m_param.
	/// </summary>
	public virtual void Init(object param)
	{
		m_param = param;
	}

	/// <summary>
	/// Starts DoAction on this component and returns the Coroutine, so a caller can yield on it and
	/// resume only after the whole step has run.
	/// </summary>
	public Coroutine BeginAction()
	{
		return StartCoroutine(DoAction());
	}

	/// <summary>
	/// Ends the chain with an error: the next step is dropped, the error is written to the
	/// controller, where every step's updateError reads it, and the end flag is set. The return
	/// value is always true.
	/// </summary>
	protected bool OnUpdateEnd(UpdateError eUpdateError)
	{
		m_kNextUpdateAction = null;
		UpdateControllerEx.instance.m_eUpdateError = eUpdateError;
		m_bIEnumeratorEnd = true;
		return m_bIEnumeratorEnd;
	}

	/// <summary>
	/// The base step waits one frame and chooses no next step.
	/// </summary>
	protected virtual IEnumerator DoAction()
	{
		yield return 0;
	}

	public float progress
	{
		get
		{
			// Always 0; no step shown here reports progress through this property.
			return 0.0f;
		}
	}

	/// <summary>
	/// Reads the controller's shared error, so it returns whatever step wrote last, not only this
	/// step's own error.
	/// </summary>
	public UpdateError updateError
	{
		get
		{
			return UpdateControllerEx.instance.m_eUpdateError;
		}
	}

	public UpdateAction GetNextUpdateAction()
	{
		return m_kNextUpdateAction;
	}
}

class UpdateAction_Begin : UpdateAction
{
	public UpdateAction_Begin()
	{

	}

	protected override IEnumerator DoAction()
	{
		// Picks the first real step from the controller's update mode; an unknown mode falls back
		// to the same step as UpdateMode_Normal.
		switch (UpdateControllerEx.instance.eUpdateMode)
		{
			case UpdateMode.UpdateMode_Normal:
				{
					m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_SetupUpdateInfo>();
				}
				break;
			case UpdateMode.UpdateMode_CheckVersionOnly:
				{
					m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_CheckVersionOnly>();
				}
				break;
			case UpdateMode.UpdateMode_LoadABDependDictOnly:
				{
					m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_LoadABDependInfo>();
				}
				break;
			case UpdateMode.UpdateMode_DownloadAndroidApp:
				{
					m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_HttpDownload>();
				}
				break;
			default:
				{
					m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_SetupUpdateInfo>();
				}
				break;
		}
		yield return 0;
	}
}

class UpdateAction_SetupUpdateInfo : UpdateAction
{
	public UpdateAction_SetupUpdateInfo()
	{

	}

	protected override IEnumerator DoAction()
	{
		UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_SetupUpdateInfo);

		// The packaged game config must load first, because its mDataSvrAddr becomes
		// kLocalDataSvrAddr, which GetGameVersionURL prefixes to the version file path.
		LoadWWWFileHelp kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.Game_Config, ArchivePathType.ArchivePath_StreamingAssets);
		yield return kLoadWWWFileHelp.BeginLoad();
		if (kLoadWWWFileHelp.Error == null)
		{
			UpdateControllerEx.instance.m_kGameConfig = JsonHelp.ReadFromJsonString<GameConfig>(kLoadWWWFileHelp.Text);
			// A config without mDataSvrAddr is treated like an unreadable one, since no server
			// version URL could be built from it.
			if (UpdateControllerEx.instance.m_kGameConfig == null
				|| UpdateControllerEx.instance.m_kGameConfig.mDataSvrAddr == null)
			{
				OnUpdateEnd(UpdateError.UpdateError_ReadGameConfigFail1);
			}
			else
			{
				Log.Debug(UpdateControllerEx.instance.m_kGameConfig.mDataSvrAddr);
				UpdateControllerEx.instance.kLocalDataSvrAddr = UpdateControllerEx.instance.m_kGameConfig.mDataSvrAddr;
			}
		}
		else
		{
			OnUpdateEnd(UpdateError.UpdateError_ReadGameConfigFail2);
		}

		if (!m_bIEnumeratorEnd)
		{
			LoadWWWFileHelp kLoadWWWServerGameVersion = LoadWWWFileHelp.LoadFile(UpdateFileName.GetGameVersionURL(),
				ArchivePathType.ArchivePath_URL);
			LoadWWWFileHelp kLoadWWWLocalGameVersion = LoadWWWFileHelp.LoadFile(UpdateFileName.GameVersion,
				ArchivePathType.ArchivePath_StreamingAssets);

			// Both loads start before either is awaited, so reading the local version overlaps the
			// server request.
			Coroutine kCoLoadWWWServerGameVersion = kLoadWWWServerGameVersion.BeginLoad();
			Coroutine kCoLoadWWWLocalGameVersion = kLoadWWWLocalGameVersion.BeginLoad();

			yield return kCoLoadWWWServerGameVersion;

			if (kLoadWWWServerGameVersion.Error == null)
			{

				GameVersion kLastGameVersion = JsonHelp.ReadFromJsonString<GameVersion>(kLoadWWWServerGameVersion.Text);
				if (kLastGameVersion == null
					|| kLastGameVersion.mAppVersion == null
					|| kLastGameVersion.mResVersion == null)
				{
					OnUpdateEnd(UpdateError.UpdateError_ReadServerGameVersion);
				}
				else
				{
					Log.Debug("得到服务端的Appversion：" + kLastGameVersion.mAppVersion.GetTxt());

					UpdateControllerEx.instance.kServerGameVersion = kLastGameVersion;
				}
			}
			else
			{
				OnUpdateEnd(UpdateError.UpdateError_ReadServerGameVersion);
			}


			// If the server version failed, the local load is never awaited and its result is
			// discarded.
			if (!m_bIEnumeratorEnd)
			{
				yield return kCoLoadWWWLocalGameVersion;

				if (kLoadWWWLocalGameVersion.Error == null)
				{
					GameVersion kGameVersion = JsonHelp.ReadFromJsonString<GameVersion>(kLoadWWWLocalGameVersion.Text);
					if (kGameVersion == null
						|| kGameVersion.mAppVersion == null
						|| kGameVersion.mResVersion == null)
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
					OnUpdateEnd(UpdateError.UpdateError_ReadStreamingGameVersion);
				}
			}
		}

		// Reached only when the config, the server version and the local version were all read.
		// The server's mResPublishAddr becomes the resource download base before app detection
		// runs.
		if (!m_bIEnumeratorEnd)
		{
			Log.Debug("得到自己UpdateControllerEx.instance.kServerGameVersion.mResPublishAddr:" + UpdateControllerEx.instance.kServerGameVersion.mResPublishAddr);

			ResourceManager.Instance.SetWebBasePath(UpdateControllerEx.instance.kServerGameVersion.mResPublishAddr);
			m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_DetectApp>();
		}

	}
}

class UpdateAction_DetectApp : UpdateAction
{
	public UpdateAction_DetectApp()
	{

	}

	protected override IEnumerator DoAction()
	{
		UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DetectApp);

		// Only the local base and build numbers are used below, where they are compared with the
		// values stored in PlayerPrefs.
		int nLocalBaseInt = UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBaseInt();
		int nServerBaseInt = UpdateControllerEx.instance.kServerGameVersion.mAppVersion.GetBaseInt();
		int nLocalBuildInt = UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBuildInt();
		int nServerBuildInt = UpdateControllerEx.instance.kServerGameVersion.mAppVersion.GetBuildInt();

		// The flag is set directly instead of through OnUpdateEnd, which would clear
		// m_kNextUpdateAction and overwrite the shared error; setting it this way keeps
		// UpdateAction_ForceUpdate as the next step.
		if (UpdateControllerEx.instance.NeedUpdateApp())
		{
			m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_ForceUpdate>();
			m_bIEnumeratorEnd = true;
		}

		if (!m_bIEnumeratorEnd)
		{
			// True unless the packaged list parses to null or to an empty dictionary; a failed
			// load leaves it true but ends the step.
			bool bHaveStreamFileList = true;
			LoadWWWFileHelp kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.FileList, ArchivePathType.ArchivePath_StreamingData);
			yield return kLoadWWWFileHelp.BeginLoad();
			if (kLoadWWWFileHelp.Error == null)
			{
				UpdateControllerEx.instance.mLocalDataListInfo = JsonHelp.ReadFromJsonString<ABDataInfoDict>(kLoadWWWFileHelp.Text);
				// Both fields refer to the same object, so marking entries below changes both.
				UpdateControllerEx.instance.mLocalStreamDataListInfo = UpdateControllerEx.instance.mLocalDataListInfo;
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
				OnUpdateEnd(UpdateError.UpdateError_ReadStreamingFileList);
			}

			Log.Debug("自己内存上的版本"
					 + PlayerPrefs.GetInt(UpdateControllerDefine.AppVersionKeyName)
					 + " Build "
					 + PlayerPrefs.GetInt(UpdateControllerDefine.BuildVersionKeyName)
					 + " HaveStreamFileList:"
					 + bHaveStreamFileList);
			Log.Debug("手机app的版本" + UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetTxt());

			// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run any non-zero
			// packaged version counts as changed.
			int nPrefBaseInt = PlayerPrefs.GetInt(UpdateControllerDefine.AppVersionKeyName);
			int nPrefBuildInt = PlayerPrefs.GetInt(UpdateControllerDefine.BuildVersionKeyName);

			// The file list in the writable folder; if it is missing, the reset below runs even
			// when the stored version matches.
			string szFilepath = ArchivePath.GetResFullPath(UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
            bool bFlag = System.IO.File.Exists(szFilepath);

			// Skips the reset when the packaged file list failed to load.
			if (!m_bIEnumeratorEnd)
			{
                // Example: a stored version of 1 build 5 and a packaged version of 1 build 6 give
                // a build mismatch, so the stored app version is replaced and the packaged file
                // list is written to the writable folder.
                if (nPrefBaseInt != nLocalBaseInt || nPrefBuildInt != nLocalBuildInt || (!bFlag))
				{
					Log.Debug("开始SetInt Res和App");

					PlayerPrefs.SetInt(UpdateControllerDefine.AppVersionKeyName, nLocalBaseInt);
					PlayerPrefs.SetInt(UpdateControllerDefine.BuildVersionKeyName, nLocalBuildInt);
					UpdateControllerEx.instance.bUpdateVersionPref = true;

					if (bHaveStreamFileList)
					{
						if (UpdateControllerEx.instance.mLocalDataListInfo != null)
						{
							// Marks every entry as still inside the package; CopylocalData copies
							// entries with this flag and clears it once the file is written.
							foreach (KeyValuePair<string, ABDataInfo> i in UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo)
							{
								i.Value.mStreamFile = true;
							}

							Log.Debug("在更新版本之后的复制1");
							Log.Debug("ArchivePathType.ArchivePath_WriteLocalDataNoWWW:" + ArchivePath.GetResFullPath(""
								, ArchivePathType.ArchivePath_WriteLocalData) + "  " + ArchivePath.GetResFullPath("", ArchivePathType.ArchivePath_WriteLocalDataNoWWW));
                            bool bWriteJson = JsonHelp.SaveToJsonFile<ABDataInfoDict>(
								UpdateControllerEx.instance.mLocalDataListInfo
								, UpdateFileName.FileList
								, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
							if (!bWriteJson)
							{
								OnUpdateEnd(UpdateError.UpdateError_JsonCanNotWrite);
							}
						}

                        Log.Debug("在更新版本之后的复制2");

                        if (!m_bIEnumeratorEnd)
						{
							// The stored resource version is reset to the packaged one only after
							// the file list was saved.
							int nResLocalBaseInt = UpdateControllerEx.instance.kLocalGameVersion.mResVersion.GetBaseInt();
							int nResLocalBuildInt = UpdateControllerEx.instance.kLocalGameVersion.mResVersion.GetBuildInt();
							PlayerPrefs.SetInt(UpdateControllerDefine.ResVersionKeyName, nResLocalBaseInt);
							PlayerPrefs.SetInt(UpdateControllerDefine.ResBuildVersionKeyName, nResLocalBuildInt);
						}
					}
					else
					{
						// Without a packaged file list, the stored resource version becomes 0 and
						// 0 and nothing is written to the writable folder.
						PlayerPrefs.SetInt(UpdateControllerDefine.ResVersionKeyName, 0);
						PlayerPrefs.SetInt(UpdateControllerDefine.ResBuildVersionKeyName, 0);

                        Log.Debug("在代码更新版本之后的复制");
                    }
					// Persists the PlayerPrefs changes made above.
					PlayerPrefs.Save();
                    Log.Debug("exit update after update version:copy filelist.json And save plarerprefs");
                }
            }

			if (!m_bIEnumeratorEnd)
			{
				// Resource detection follows only when no forced app update was chosen and every
				// stage above succeeded.
				m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_DetectRes>();
			}
		}
	}
}

/// <summary>
/// Ends the chain with UpdateError_AppNeedUpdate. It also holds CopylocalData, which copies
/// packaged bundles into the writable folder and keeps counts for progress.
/// </summary>
public class UpdateAction_ForceUpdate : UpdateAction
{
	/// <summary>
	/// 要拷贝多少个文件
	/// </summary>
	public int bCopyCount = 0;

	/// <summary>
	/// 已经拷贝多少个
	/// </summary>
	public int bAlrCopyCount = 0;

	/// <summary>
	/// 下载的类型
	/// </summary>
	public CopyDataType eCopyDataType;

    public UpdateAction_ForceUpdate()
    {
        
    }

    protected override IEnumerator DoAction()
    {
        if (!m_bIEnumeratorEnd)
        {
            // On iOS and Android, the platform's update config is fetched from the server's
            // mLastPublishAddr before the step ends; on other platforms nothing is fetched.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                LoadWWWFileHelp kLoaGameConfig = LoadWWWFileHelp.LoadFile(UpdateFileName.GetIOSUpdateURL(), ArchivePathType.ArchivePath_URL);
                yield return kLoaGameConfig.BeginLoad();
                if (kLoaGameConfig.Error == null)
                {
                    UpdateControllerEx.instance.kIOSUpdateConfig = JsonHelp.ReadFromJsonString<IOSUpdateConfig>(kLoaGameConfig.Text);
                }
                else
                {
                    OnUpdateEnd(UpdateError.UpdateError_ReadServerStreamingGameConfigFail);
                }
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                LoadWWWFileHelp kLoaGameConfig = LoadWWWFileHelp.LoadFile(UpdateFileName.GetAndroidUpdateURL(), ArchivePathType.ArchivePath_URL);
                yield return kLoaGameConfig.BeginLoad();
                if (kLoaGameConfig.Error == null)
                {
                    UpdateControllerEx.instance.kAndroidUpdateConfig = JsonHelp.ReadFromJsonString<AndroidUpdateConfig>(kLoaGameConfig.Text);
                }
                else
                {
                    OnUpdateEnd(UpdateError.UpdateError_ReadServerStreamingGameConfigFail);
                }
            }

            if (!m_bIEnumeratorEnd)
            {
                UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DownLoadApp);
                // Reports full progress with -1 counts, then ends the chain with
                // UpdateError_AppNeedUpdate, so no step follows.
                UpdateControllerEx.instance.OnUpdateProgress(1.0f, -1, -1, UpdateEvent.UpdateEvent_SetupUpdateInfo);
                OnUpdateEnd(UpdateError.UpdateError_AppNeedUpdate);
            }
        }
    }

    /// <summary>
    /// Copies the packaged bundles named in the file list into the writable folder. With CopyAlone
    /// it raises the CopyFile event and reports progress for each file; other values copy without
    /// reporting. The frame rate is raised for the copy and restored afterwards.
    /// </summary>
    public IEnumerator CopylocalData(CopyDataType eTemp = CopyDataType.CopyAlone)
	{
		FPSControl.SetFPSToMax();

		eCopyDataType = eTemp;
		if (eCopyDataType == CopyDataType.CopyAlone)
		{
			UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_CopyFile);
		}

		WWWLoader kWWWLoader = null;
		Log.Debug("Start copy .ab to localwrite");

		// The writable list is preferred because its mStreamFile flags record which files were
		// already copied.
		ABDataInfoDict kLocalFileListJson = JsonHelp.LoadFromJsonFile<ABDataInfoDict>(UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
		//新包的话可能不存在filelist.json,从包中读
		if (kLocalFileListJson == null)
		{
			Log.Warning("can not find WriteLocalDataNoWWW filelist");
			LoadWWWFileHelp kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.FileList, ArchivePathType.ArchivePath_StreamingData);
			yield return kLoadWWWFileHelp.BeginLoad();
			if (kLoadWWWFileHelp.Error == null)
			{
				kLocalFileListJson = JsonHelp.ReadFromJsonString<ABDataInfoDict>(kLoadWWWFileHelp.Text);
				if (kLocalFileListJson == null)
				{
					// An unreadable or missing packaged list gives an empty dictionary, so nothing
					// is copied and an empty list is saved at the end.
					kLocalFileListJson = new ABDataInfoDict();
				}
			}
			else
			{
				kLocalFileListJson = new ABDataInfoDict();
			}
			foreach (KeyValuePair<string, ABDataInfo> i in kLocalFileListJson.mkDictABDataInfo)
			{
				i.Value.mStreamFile = true;
			}
		}

		bool bCopy = true;
		bool bResetResVer = false;
		bCopyCount = 0;
		#region
		// This first pass only counts files, for the progress total. An entry qualifies when it is
		// still marked as packaged or when its writable file is missing.
		foreach (string i in kLocalFileListJson.mkDictABDataInfo.Keys)
		{
			string Filepath = ArchivePath.GetResFullPath(i, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
			if (kLocalFileListJson.mkDictABDataInfo[i].mStreamFile
				|| (!kLocalFileListJson.mkDictABDataInfo[i].mStreamFile && !System.IO.File.Exists(Filepath)))
			{
				bCopyCount++;
			}
		}
		bAlrCopyCount = 0;
		foreach (string j in kLocalFileListJson.mkDictABDataInfo.Keys)
		{
			string filepath = ArchivePath.GetResFullPath(j, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
			if (kLocalFileListJson.mkDictABDataInfo[j].mStreamFile
				|| (!kLocalFileListJson.mkDictABDataInfo[j].mStreamFile && !System.IO.File.Exists(filepath)))
			{
				// Loads the bundle bytes from the packaged data and polls each frame until the
				// load is done.
				kWWWLoader = ResourceManager.Instance.AsyncLoadFile(j, ArchivePathType.ArchivePath_StreamingData);
				while (!kWWWLoader.isDone)
				{
					yield return null;
				}

				// A failed load skips the write and keeps mStreamFile true, so the file is tried
				// again on the next copy; bResetResVer records that the copy was incomplete.
				if (kWWWLoader.Error != null)
				{
					Log.Debug(kWWWLoader.Error);
					bCopy = false;
					bResetResVer = true;
				}
				else
				{
					bCopy = true;
				}

				if (bCopy)
				{
					JsonHelp.MakeDirectionByFileName(j, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);

					Log.Debug("开始拷贝文件：" + filepath);
					if (JsonHelp.WriteAllBytes(filepath, kWWWLoader.Bytes))
					{
						// The flag is cleared only after a successful write. If writing fails, the
						// chain ends and the loop stops after reporting progress.
						kLocalFileListJson.mkDictABDataInfo[j].mStreamFile = false;
					}
					else
					{
						OnUpdateEnd(UpdateError.UpdateError_ABCanNotWrite);
					}
					Log.Debug("拷贝成功");
				}

				ResourceManager.Instance.UnloadWWWLoader(kWWWLoader, false);

				bAlrCopyCount++;
				// Example: the third file of four gives 3 / 4 = 0.75.
				float SliderCount = (float)bAlrCopyCount / bCopyCount;
				if (eCopyDataType == CopyDataType.CopyAlone)
				{
					UpdateControllerEx.instance.OnUpdateProgress(SliderCount, bAlrCopyCount, bCopyCount
						, UpdateEvent.UpdateEvent_CopyFile);
				}

				if (m_bIEnumeratorEnd)
				{
					break;
				}
			}
		}
		#endregion
		FPSControl.SetFPSToNormal();

		// After a write failure this block is skipped, so the flags changed in this run are not
		// saved.
		if (!m_bIEnumeratorEnd)
		{
			if (bResetResVer)
			{
				// Clears the stored resource version when any bundle failed to load.
				PlayerPrefs.SetString(UpdateControllerDefine.ResVersionKeyName, string.Empty);
				PlayerPrefs.Save();
			}
            bool bWriteJson = JsonHelp.SaveToJsonFile<ABDataInfoDict>(kLocalFileListJson
				, UpdateFileName.FileList
				, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
			if (!bWriteJson)
			{
				OnUpdateEnd(UpdateError.UpdateError_JsonCanNotWrite);
			}
		}

		Log.Debug("exit copy .ab to localwrite");
	}
}
