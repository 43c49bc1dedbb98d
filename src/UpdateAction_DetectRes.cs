/*
 * Brings local asset bundles in line with the server. It reads the saved local file list and uses
 * the PlayerPrefs versions and a local check to decide whether the server list is needed. If so,
 * it downloads the server position table and file list and diffs them into download and remove
 * sets held on UpdateControllerEx. It then deletes, downloads and finally records the server
 * resource version. DoAction drives LoadFileListFromServer, which drives RealResUpdate, which
 * calls RemoveAB before RealDownLoadRes. Each stage checks m_bIEnumeratorEnd, so a stop halts the
 * later stages, and on success DoAction queues UpdateAction_LoadABDependInfo.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
class UpdateAction_DetectRes : UpdateAction
{
    /// <summary>
    /// Upper bound on downloads in flight at once; RealDownLoadRes also hands it to the loader
    /// manager.
    /// </summary>
    int m_nMaxDownLoadCount = 5;
    /// <summary>
    /// Downloads currently in progress in RealDownLoadRes.
    /// </summary>
    List<DownResResponse> m_kDownResResponseList = new List<DownResResponse>();
    /// <summary>
    /// Finished downloads are collected here during one pass and removed from
    /// m_kDownResResponseList afterwards, because removing from a List inside its own foreach
    /// throws InvalidOperationException.
    /// </summary>
    List<DownResResponse> m_kRemoveDownResResponseList = new List<DownResResponse>();
    public UpdateAction_DetectRes()
	{
	}
	protected override IEnumerator DoAction()
	{
        UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DetectRes);

        if (!m_bIEnumeratorEnd)
        {
            // Reads the list saved in the writable data folder; a null result forces a server
            // fetch below.
            UpdateControllerEx.instance.mLocalDataListInfo = JsonHelp.LoadFromJsonFile<ABDataInfoDict>(UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
            Log.Debug("FileList:" + ArchivePath.GetResFullPath(UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW));

            bool bReadOnlyNoFileList = false;
            // bReadOnlyNoFileList becomes true only when there is no usable streaming list but the
            // saved local list has at least one entry marked mStreamFile. It forces the server
            // fetch and is passed on to GetDiff.
            if (UpdateControllerEx.instance.mLocalStreamDataListInfo == null || UpdateControllerEx.instance.mLocalStreamDataListInfo.mkDictABDataInfo.Count == 0)
            {
                if (UpdateControllerEx.instance.mLocalDataListInfo != null)
                {
                    foreach (KeyValuePair<string, ABDataInfo> kv in UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo)
                    {
                        if (kv.Value.mStreamFile)
                        {
                            bReadOnlyNoFileList = true;
                            break;
                        }
                    }
                }
            }

            int nPrefBaseInt = PlayerPrefs.GetInt(UpdateControllerDefine.ResVersionKeyName);
            int nPrefBuildInt = PlayerPrefs.GetInt(UpdateControllerDefine.ResBuildVersionKeyName);

            int nResLocalBaseInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBaseInt();
            int nResLocalBuildInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBuildInt();

            Log.Debug("nPrefBaseIntResVersion:" + nPrefBaseInt + " " + nPrefBuildInt + " kServerGameVersion:" + nResLocalBaseInt + " " + nResLocalBuildInt);

            // If either component is lower than the server's, the saved resources are stale, for
            // example a saved 3/0 against a server 3/2.
            if (nPrefBaseInt < nResLocalBaseInt || nPrefBuildInt < nResLocalBuildInt)
            {
                Log.Debug("资源号不同");
                yield return StartCoroutine(LoadFileListFromServer(bReadOnlyNoFileList));
            }
            else
            {
                Log.Debug("开始检查");
                // Even with matching versions, the server list is fetched when there is no local
                // list, when bReadOnlyNoFileList is set, or when CheckAllRes rejects the local
                // files.
                if (UpdateControllerEx.instance.mLocalDataListInfo == null || bReadOnlyNoFileList)
                {
                    yield return StartCoroutine(LoadFileListFromServer(bReadOnlyNoFileList));
                }
                else
                {
                    if (!DataListInfo.CheckAllRes(UpdateControllerEx.instance.mLocalDataListInfo))
                    {
                        yield return StartCoroutine(LoadFileListFromServer(bReadOnlyNoFileList));
                    }
                }
            }
        }
        
        // The next action is queued only when nothing above ended the update.
        if (!m_bIEnumeratorEnd)
        {
            m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_LoadABDependInfo>(null);
        }
	}

    public IEnumerator LoadFileListFromServer(bool bReadOnlyNoFileList)
    {
        Log.Debug("开始检查需要资源更新");
        UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DetectRes);

        // The merged list maps bundle names to the position data DownResResponse needs; its
        // FileList entry is used right after to fetch the full server file list.
        LoadWWWFileHelp kLoadWWWFileHelp = LoadWWWFileHelp.LoadFile(UpdateFileName.MergeFileList, ArchivePathType.ArchivePath_ServerData);
        yield return kLoadWWWFileHelp.BeginLoad();
        if (kLoadWWWFileHelp.Error == null)
        {
            ABDataPositionDict kServerABDataPositionDict = JsonHelp.ReadFromJsonString<ABDataPositionDict>(kLoadWWWFileHelp.Text);
            if (kServerABDataPositionDict != null)
            {
                UpdateControllerEx.instance.mServerABDataPositionDict = kServerABDataPositionDict;
            }
            else
            {
                OnUpdateEnd(UpdateError.UpdateError_ReadServerFileList);
            }
        }
        else
        {
            OnUpdateEnd(UpdateError.UpdateError_ReadServerFileList);
        }

        //下载服务端列表
        //需要下载该资源的列表
        //需要删除该资源的列表
        Log.Debug("************");

        if (!m_bIEnumeratorEnd)
        {
            // mkDictABDataPosition must hold an entry for FileList, because the indexer throws
            // KeyNotFoundException otherwise.
            DownResResponse kDownResResponse = new DownResResponse(UpdateFileName.FileList, UpdateControllerEx.instance.mServerABDataPositionDict.mkDictABDataPosition[UpdateFileName.FileList]);

            Log.Debug("Time1 : " + Time.realtimeSinceStartup);

            // Polled once per frame. A Restart builds a fresh DownResResponse instead of reusing
            // the old one, and only Success leaves the loop, so any other state keeps waiting.
            while (true)
            {
                DownResResponse.ResponseState eState = kDownResResponse.CheckDown();

                if (eState == DownResResponse.ResponseState.Restart)
                {
                    kDownResResponse = new DownResResponse(UpdateFileName.FileList, UpdateControllerEx.instance.mServerABDataPositionDict.mkDictABDataPosition[UpdateFileName.FileList]);
                }
                else if (eState == DownResResponse.ResponseState.Success)
                {
                    break;
                }

                yield return 0;
            }

            Log.Debug("Time2 : " + Time.realtimeSinceStartup);

            // The downloaded bytes are parsed directly by LitJson through a stream reader over
            // memory.
            System.IO.MemoryStream kMemoryStream = new System.IO.MemoryStream(kDownResResponse.btyes);
            System.IO.StreamReader kStreamReader = new System.IO.StreamReader(kMemoryStream);

            ABDataInfoDict kServerABDataInfoDict = LitJson.JsonMapper.ToObject<ABDataInfoDict>(kStreamReader);
            if (kServerABDataInfoDict != null)
            {
                UpdateControllerEx.instance.mServerDataListInfo = kServerABDataInfoDict;
            }
            else
            {
                OnUpdateEnd(UpdateError.UpdateError_ReadServerFileList);
            }
        }

        //获取下载的类表
        if (!m_bIEnumeratorEnd)
        {
            // A null server list is only logged here, and GetDiff still receives it.
            if (UpdateControllerEx.instance.mServerDataListInfo == null)
            {
                Log.Debug("服务端的资源列表怎么可能是空的！！！");
            }

            // The three dictionaries are created if missing, so GetDiff, which takes the download
            // and remove sets by ref, gets non-null containers.
            if (UpdateControllerEx.instance.mLocalDataListInfo == null)
            {
                UpdateControllerEx.instance.mLocalDataListInfo = new ABDataInfoDict();
            }

            if (UpdateControllerEx.instance.mDownLocalDataListInfo == null)
            {
                UpdateControllerEx.instance.mDownLocalDataListInfo = new ABDataInfoDict();
            }
            if (UpdateControllerEx.instance.mRemoveLocalDataListInfo == null)
            {
                UpdateControllerEx.instance.mRemoveLocalDataListInfo = new ABDataInfoDict();
            }

            Log.Debug("begin diff : " + Time.realtimeSinceStartup);
            DataListInfo.GetDiff(ref UpdateControllerEx.instance.mDownLocalDataListInfo, ref UpdateControllerEx.instance.mRemoveLocalDataListInfo, UpdateControllerEx.instance.mLocalDataListInfo, UpdateControllerEx.instance.mServerDataListInfo, bReadOnlyNoFileList);
            Log.Debug("end diff : " + Time.realtimeSinceStartup);

            Log.Debug("需要下载的数量：" + UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo.Count);
            Log.Debug("需要删除的数量：" + UpdateControllerEx.instance.mRemoveLocalDataListInfo.mkDictABDataInfo.Count);

            uint downloadsize = 0;

            ///优化，没有就不更新，有马上更新
            foreach(string key in UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo.Keys)
            {
                if (UpdateControllerEx.instance.mServerABDataPositionDict.mkDictABDataPosition.ContainsKey(key))
                {
                    downloadsize += UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo[key].mSize;
                }
            }

            int Downloadnum = UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo.Count;
            int Removenum = UpdateControllerEx.instance.mRemoveLocalDataListInfo.mkDictABDataInfo.Count;
            //删除文件要在下载文件之前完成
            if (Downloadnum == 0&&Removenum == 0)
            {
                int nResLocalBaseInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBaseInt();
                int nResLocalBuildInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBuildInt();

                PlayerPrefs.SetInt(UpdateControllerDefine.ResVersionKeyName, nResLocalBaseInt);
                PlayerPrefs.SetInt(UpdateControllerDefine.ResBuildVersionKeyName, nResLocalBuildInt);
                PlayerPrefs.Save();
            }
            else if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && downloadsize > 0)
            {
                // Converts bytes to mebibytes, e.g. 3,145,728 / 1,048,576 = 3.0. The total comes
                // from GetDownloadFileSize, so it also includes keys without a server position.
                float nRealSize = (float)GetDownloadFileSize() / 1048576.0f;
                if (UpdateControllerEx.instance.OnNoWifiUpdateEvent(UpdateEvent.UpdateEvent_DownLoadRes, nRealSize)==false)
					{
                    yield return StartCoroutine(RealResUpdate(Removenum, Downloadnum));
	                    }
                else
                {
                    // Zero means undecided; any other value ends the wait.
                    while ((int)UpdateControllerEx.instance.m_DecideDownload == 0)
                    {
                        yield return null; //等待用户选择
                    }
                    if (UpdateControllerEx.instance.m_DecideDownload == DownloadResChoose.EXIT)
                    {
                        //MessageBox的关闭等操作都在这中间处理，也包括退出操作
                        Log.Debug("应该已经退出游戏了");
                        
                        UnityEngine.Application.Quit();
                    }
                    else
                    {
                        yield return StartCoroutine(RealResUpdate(Removenum, Downloadnum)); 
                    }
                    
                }
								}
								else
								{
									// Over Wi-Fi, or when no pending file has a server position,
									// the update runs without asking.
									yield return StartCoroutine(RealResUpdate(Removenum, Downloadnum));
								}
			}
    }
	/// <summary>
	/// The version is written only when m_bIEnumeratorEnd is still false after both stages. An
	/// interrupted run therefore keeps the old saved version and is detected as stale again at the
	/// next start.
	/// </summary>
	public IEnumerator RealResUpdate(int Removenum, int Downloadnum)
	 {
		//删除文件要在下载文件之前完成
		if (Removenum>0)
		{
			RemoveAB();
            }
		if (!m_bIEnumeratorEnd)
        {
				//需要忽略之前已经下载成功的资源，不然会导致报错，
				if (Downloadnum > 0)
				{
					yield return StartCoroutine(RealDownLoadRes());
				}
				//通过所有的下载后，记录版本号
				if (!m_bIEnumeratorEnd)
				{
					int nResLocalBaseInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBaseInt();
					int nResLocalBuildInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBuildInt();

					PlayerPrefs.SetInt(UpdateControllerDefine.ResVersionKeyName, nResLocalBaseInt);
					PlayerPrefs.SetInt(UpdateControllerDefine.ResBuildVersionKeyName, nResLocalBuildInt);
					PlayerPrefs.Save();
				}
			}
	 }

    /// <summary>
    /// Sums mSize over every pending download, including keys without a server position, and
    /// returns 0 when the download set or its dictionary is null.
    /// </summary>
    public uint GetDownloadFileSize()
    {
        uint nSize = 0;
        if (UpdateControllerEx.instance.mDownLocalDataListInfo != null)
        {
            if (UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo != null)
            {
                foreach (var kv in UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo)
                {
                    nSize += kv.Value.mSize;
                }
            }
        }

        return nSize;
    }
    public void RemoveAB()
    {
        UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_RemoveRes);

        int nIndex = 0;
        float fSliderCount = 0;
        // Every key to remove must exist in mLocalDataListInfo, because its indexer is read before
        // the entry is removed.
        foreach(string szDownKey in UpdateControllerEx.instance.mRemoveLocalDataListInfo.mkDictABDataInfo.Keys)
        {
            // Only entries not marked mStreamFile have their file deleted from the writable data
            // path; streamed entries lose just their list entry.
            if (!UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo[szDownKey].mStreamFile)
            {
                //File
                string szFileName = ArchivePath.GetResFullPath(szDownKey, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
                System.IO.File.Delete(szFileName);
            }
            UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo.Remove(szDownKey);

            nIndex++;
            // Progress is the fraction removed so far: with 4 keys it reports 0.25, 0.5, 0.75,
            // then 1.0.
            fSliderCount = (float)nIndex / (float)UpdateControllerEx.instance.mRemoveLocalDataListInfo.mkDictABDataInfo.Count;
            UpdateControllerEx.instance.m_fnUpdateProgress(fSliderCount, nIndex, UpdateControllerEx.instance.mRemoveLocalDataListInfo.mkDictABDataInfo.Count, UpdateEvent.UpdateEvent_RemoveRes);
        }

        //删除完成之后，保存文件列表
        bool bWriteJson = JsonHelp.SaveToJsonFile<ABDataInfoDict>(UpdateControllerEx.instance.mLocalDataListInfo, UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);

        if (bWriteJson == false)
        {
            OnUpdateEnd(UpdateError.UpdateError_JsonCanNotWrite);
        }
    }

    public IEnumerator RealDownLoadRes()
    {
        // The loader manager limit matches the in-flight cap used below.
        ResourceManager.Instance.kWWWLoaderManager.SetMaxLoadingCount(m_nMaxDownLoadCount);

        if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DownLoadRes);
        }
        else
        {
            UpdateControllerEx.instance.OnBeginUpdateEvent(UpdateEvent.UpdateEvent_DownLoadResOnWifi);
        }
        // Raises the System.Net per-endpoint connection limit so that many parallel HTTP requests
        // are not queued behind each other.
        System.Net.ServicePointManager.DefaultConnectionLimit = 512;

        Log.Debug("开始下载资源");


        // fTotalDownCount holds the bytes of finished files and fSumDowningCount the bytes of
        // files still in flight this pass. nDownLoadCount and nDownLoadBytes count only since the
        // last checkpoint save.
        float fTotalDownCount = 0.0f;
        float fSumDowningCount = 0.0f;
        float fRealDownCount = 0.0f;

        int nDownLoadCount = 0;
        int nDownLoadBytes = 0;

        float nRealSize = (float)GetDownloadFileSize() / 1048576.0f;

        UpdateControllerEx.instance.OnUpdateProgress(0.0f, 0, nRealSize, UpdateEvent.UpdateEvent_DownLoadResOnWifi);

        // A private copy of the pending set lets entries be removed as they are started, without
        // touching the shared download dictionary.
        Dictionary<string, ABDataInfo> kTmpDictABDataInfo = new Dictionary<string, ABDataInfo>();
        foreach (KeyValuePair<string, ABDataInfo> kv in UpdateControllerEx.instance.mDownLocalDataListInfo.mkDictABDataInfo)
        {
            kTmpDictABDataInfo.Add(kv.Key, kv.Value);
        }

        m_kDownResResponseList.Clear();
        // Runs once per frame while files remain to be started or are still in flight.
        while (kTmpDictABDataInfo.Count > 0 || m_kDownResResponseList.Count > 0)
        {
            //记录跟新每50个文件就记录下文件列表到json格式，以防中间断掉后重新开始，减少代码量
            if (nDownLoadCount >= 50 || nDownLoadBytes > 5 * 512 * 1024)
            {
                bool bWriteJson = JsonHelp.SaveToJsonFile<ABDataInfoDict>(UpdateControllerEx.instance.mLocalDataListInfo, UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);

                if (bWriteJson == false)
                {
                    OnUpdateEnd(UpdateError.UpdateError_JsonCanNotWrite);
                    break;
                }
                nDownLoadCount = 0;
                nDownLoadBytes = 0;
            }

            // Fills free slots up to m_nMaxDownLoadCount, starting one file per iteration.
            while(kTmpDictABDataInfo.Count > 0)
            {
                if (m_kDownResResponseList.Count < m_nMaxDownLoadCount)
                {
                    string szKey = null;

                    // szKey ends as the started key or, when no key has a server position, as the
                    // last key visited; either way that key leaves the copy. With a (no position)
                    // enumerated before b (with position), b starts first and a is later dropped
                    // without a download.
                    foreach (KeyValuePair<string, ABDataInfo> kv in kTmpDictABDataInfo)
                    {
                        szKey = kv.Key;

                        if (UpdateControllerEx.instance.mServerABDataPositionDict.mkDictABDataPosition.ContainsKey(kv.Key))
                        {
                            DownResResponse kTemp = new DownResResponse(kv.Key, UpdateControllerEx.instance.mServerABDataPositionDict.mkDictABDataPosition[kv.Key], kv.Value);
                            m_kDownResResponseList.Add(kTemp);
                            break;
                        }
                    }

                    if (szKey != null)
                    {
                        kTmpDictABDataInfo.Remove(szKey);
                    }
                }
                else
                {
                    break;
                }
            }

            m_kRemoveDownResResponseList.Clear();

            // Reset each pass so that only the bytes of files still downloading are added to the
            // finished total.
            fSumDowningCount = 0;
            foreach (DownResResponse v in m_kDownResResponseList)
            {
                switch (v.CheckDown())
                {
                    case DownResResponse.ResponseState.In:
                        fSumDowningCount += v.iAlreadyCount;
                        break;
                    // Unlike the file list fetch, a restart here reuses the same object through
                    // ReStart.
                    case DownResResponse.ResponseState.Restart:
                        v.ReStart();
                        break;
                    case DownResResponse.ResponseState.Success:
                        nDownLoadCount++;
                        nDownLoadBytes += v.iAlreadyCount;
                        fTotalDownCount += v.iAlreadyCount;
                        m_kRemoveDownResResponseList.Add(v);
                        break;
                }
                // A per-file error is reported through OnUpdateEnd and stops checking the
                // remaining downloads for this pass.
                if (v.m_eUpdateError != UpdateError.UpdateError_OK)
                {
                    OnUpdateEnd(v.m_eUpdateError);
                    break;
                }
            }

            foreach (DownResResponse v in m_kRemoveDownResResponseList)
            {
                m_kDownResResponseList.Remove(v);
            }

            fRealDownCount = fTotalDownCount + fSumDowningCount;
            // Progress is downloaded MiB over total MiB, e.g. 1.5 of 6.0 gives 0.25. If nRealSize
            // is 0, the float division gives NaN or infinity instead of throwing.
            float fSliderCount = fRealDownCount / 1048576.0f / nRealSize;
            UpdateControllerEx.instance.OnUpdateProgress(fSliderCount, fRealDownCount / 1048576.0f, nRealSize, UpdateEvent.UpdateEvent_DownLoadResOnWifi);

            // Stops once the update has ended, leaving any downloads still in flight unpolled.
            if (m_bIEnumeratorEnd)
            {
                break;
            }

            yield return null;
        }
        //保存json的下载文件列表
        bool bWriteJson1 = JsonHelp.SaveToJsonFile<ABDataInfoDict>(UpdateControllerEx.instance.mLocalDataListInfo, UpdateFileName.FileList, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);

        // The final save also runs after an early break, so the list on disk reflects whatever was
        // recorded before the stop.
        if (bWriteJson1 == false)
        {
            OnUpdateEnd(UpdateError.UpdateError_JsonCanNotWrite);
        }

        Log.Debug("exit resource download");
        Log.Debug("exit resource update");
    }
}
