/*
 * Downloads an Android app package over HTTP in resumable chunks and then installs it. The byte
 * offset reached, the expected MD5 and a completion flag are kept in PlayerPrefs, so a later run
 * can reuse a finished file or continue a partial one through a range request from GetWebResponse.
 * While downloading, a resource copy from UpdateAction_ForceUpdate runs alongside, and the
 * progress shown is the slower of the two. Retries are counted in the controller's shared
 * HttpDownLoadCount. When the stream stops early, GetUrl is polled until the server answers, and
 * then a fresh instance of this action is queued to resume.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Net;


public class UpdateAction_HttpDownload : UpdateAction
{
    
    /// <summary>
    /// Runs as a coroutine. Setting bDone to true at any step skips every later step; errors, lost
    /// connections and a user exit all end the action this way.
    /// </summary>
    protected override System.Collections.IEnumerator DoAction() 
    {
        Log.Debug("开始下载app");

      	bool bDone = false;
        HttpWebResponse mWebResponse = null;
        byte[] szContentOut = null;//输出内容
        int iUpdateDataStart = 0;//服务端当前更新位置
        int iContentLength = 0;//服务端app内存总大小
        int iDownloadposition = 0;//本次下载的位置
        string szServerAppPath = UpdateControllerEx.instance.kAndroidUpdateConfig.mAndroidMiniAddr;
        string szServerAppPathMD5 = UpdateControllerEx.instance.kAndroidUpdateConfig.mAndroidMiniAddrMD5;
        Log.Debug("szServerAppPathMD5:" + szServerAppPathMD5+"szServerAppPath:"+szServerAppPath);
        // The temporary package uses a fixed name in the writable data folder, so a resumed run
        // finds the same file.
        string szLocalAppPath = ArchivePath.WriteLocalDataNoWWWPath + "/TempMini.apk";

        // Without an expected MD5 the finished file could not be verified, so the action ends with
        // UpdateError_SerAppNoMD5 before any network work.
        if (szServerAppPathMD5 == null || szServerAppPathMD5 == string.Empty)
        {
            bDone = true;
            Log.Debug("服务端没MD5值");
            OnUpdateEnd(UpdateError.UpdateError_SerAppNoMD5);
        }
        else
        {
            int AppDownLoadComplete = PlayerPrefs.GetInt(UpdateControllerDefine.DownloadAppCompleteKeyName);
            // A file finished earlier for the same server MD5 is reused. Resources are copied on
            // their own (CopyAlone), then the package is installed without downloading again.
            if (AppDownLoadComplete == 1 
                && File.Exists(szLocalAppPath) 
                && PlayerPrefs.GetString(UpdateControllerDefine.LastDownloadAppVerMD5KeyName) == szServerAppPathMD5)
            {
                bDone = true;
                UpdateAction_ForceUpdate CopyResAfterDownLoad = new UpdateAction_ForceUpdate();
                yield return StartCoroutine(CopyResAfterDownLoad.CopylocalData(CopyDataType.CopyAlone));
                StartInstallApp(szLocalAppPath);
            }
            else
            {
                // The completion flag is cleared before a new download starts, so a later run will
                // not treat the partial file as finished.
                PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppCompleteKeyName, 0);

                // This is the resume offset in bytes, saved after each written chunk. An offset of
                // zero with a file present means a leftover file, which is deleted so writing
                // starts on an empty file.
                iUpdateDataStart = PlayerPrefs.GetInt(UpdateControllerDefine.DownloadAppKeyName);
                if (iUpdateDataStart == 0 && File.Exists(szLocalAppPath))
                {
                    File.Delete(szLocalAppPath);
                }

                #region 判断本地文件和下载的布一致 
                // A partial file that belongs to a different server MD5 cannot be continued, so it
                // is deleted and the offset reset.
                if (iUpdateDataStart > 0 && File.Exists(szLocalAppPath) && PlayerPrefs.GetString(UpdateControllerDefine.LastDownloadAppVerMD5KeyName) != szServerAppPathMD5)
                {
                    File.Delete(szLocalAppPath);
                    PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppKeyName, 0);
                    iUpdateDataStart = 0;
                }
                #endregion

                // Stored now so the next run can tell whether a partial file belongs to this
                // version.
                PlayerPrefs.SetString(UpdateControllerDefine.LastDownloadAppVerMD5KeyName, szServerAppPathMD5);

                // An offset without a file restarts from byte 0. For example, a saved offset of
                // 3000000 after the file was removed.
                if (iUpdateDataStart > 0 && !File.Exists(szLocalAppPath))
                {
                    iUpdateDataStart = 0;
                }
            }
        }

        if (!bDone)                    
        {
         
			// GetWebResponse increments HttpDownLoadCount on each failure, so this loop gives up
			// once the shared counter reaches HttpDownLoadRepat. It yields a frame between
			// attempts.
			while (UpdateControllerEx.instance.HttpDownLoadCount < UpdateControllerEx.instance.HttpDownLoadRepat)//本地下载作为三次链接
            {
				mWebResponse = GetWebResponse (szServerAppPath, iUpdateDataStart);
				if (mWebResponse != null)
					break;
                yield return null;
            }
            
            if (mWebResponse == null) //无法链接服务器的情况
            {
                bDone = true;
            }
            else
            {
                // The range response reports only the remaining bytes, so adding the offset gives
                // the full size. Resuming at 3000000 with 7000000 bytes left gives 10000000.
                iContentLength = (int)mWebResponse.ContentLength + iUpdateDataStart;
            }
        }

        if (!bDone && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {  
            //的用户下载提示
            float FileSize = (float)(iContentLength - iUpdateDataStart)/1048576.0f;
	        // If the handler returns false, or none is set, the download goes ahead without
	        // waiting for a choice.
	        if (UpdateControllerEx.instance.OnNoWifiUpdateEvent(UpdateEvent.UpdateEvent_DownLoadHttpApp,FileSize))
            {
                // Waits a frame at a time while the choice still holds its zero value. Any value
                // other than EXIT lets the download continue.
                while(UpdateControllerEx.instance.m_HttpDecideDownload == 0)
                {
                    yield return null;
                }
                if(UpdateControllerEx.instance.m_HttpDecideDownload == DownloadResChoose.EXIT)
                {
                    Log.Trace("应该已经退出游戏了");
                    bDone = true;//点击退出游戏
                    Application.Quit();
                }
            }
        }
        
        if(!bDone)
        {
          	//优先级最高的是 资源复制 
			UpdateAction_ForceUpdate CopyResAfterDownLoad = new UpdateAction_ForceUpdate();
            // Not yielded on, so the copy runs alongside the download, and its counters feed the
            // progress calculation below.
            StartCoroutine(CopyResAfterDownLoad.CopylocalData(CopyDataType.CopyWithDownload));
            szContentOut = new byte[65536];
            Stream mMyResponseStream = mWebResponse.GetResponseStream();
            
          	// The counter is reset so the stream wait below gets its own set of tries.
          	UpdateControllerEx.instance.HttpDownLoadCount = 0;
			while(UpdateControllerEx.instance.HttpDownLoadCount <= UpdateControllerEx.instance.HttpDownLoadRepat)
			{
                if (mMyResponseStream != null)
                    break;
				UpdateControllerEx.instance.HttpDownLoadCount ++;
                yield return new WaitForSeconds(0.8f);
            }

            if (mMyResponseStream == null)
            {
                bDone = true;
            }
            else
            {
                bool GetStatus = false;
                // Reads one 65536-byte chunk per frame until the whole size is on disk or the
                // action hands over to a new instance.
                while (true)
                {
                    // After a read returned nothing before the end, the server is probed on a
                    // thread-pool thread so the main thread keeps running. The coroutine yields
                    // until the probe sets bUrlChecked.
                    if (GetStatus)
                    {
                        bool bUrlOk = false;
                        bool bUrlChecked = false;
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                            bUrlOk = GetUrl(szServerAppPath);
                            bUrlChecked = true;
                        });
                        while (!bUrlChecked)
                        {
                            yield return 0;
                        }
                        // If the server is reachable again, this instance stops and queues a new
                        // UpdateAction_HttpDownload as the next action, which resumes from the
                        // offset saved in PlayerPrefs. If it is unreachable, the probe repeats
                        // after a frame.
                        if(bUrlOk)
                        {
                            bDone = true;
                            mMyResponseStream.Close();
                            m_kNextUpdateAction = UpdateControllerEx.instance.AddUpdateAction<UpdateAction_HttpDownload>();
                            break;
                        }
                        yield return 0 ;
                        continue;
                    }

                    // A read exception is treated like an empty read, which leads to the
                    // reachability probe.
                    try
                    {
                        iDownloadposition = mMyResponseStream.Read(szContentOut, 0, 65536);
                    }
                    catch (Exception)
                    {
                        iDownloadposition = 0;
                    }
                    yield return 0 ;

                    Log.Debug("iDownloadposition:"+iDownloadposition);
                    // An empty read with the offset equal to the full size means the file is
                    // complete, and ends the loop.
                    if (iDownloadposition <= 0 && iUpdateDataStart == iContentLength)
                    {
                        break;
                    }

                    if (iDownloadposition <= 0)
                    {
                        GetStatus = true; 
                    }
                    else
                    {
                        string szDircPath = Path.GetDirectoryName(szLocalAppPath);
                        if (!Directory.Exists(szDircPath))
                        {
                            Directory.CreateDirectory(szDircPath);
                        }
                        // The file is opened for each chunk without truncation and positioned at
                        // the current offset, so bytes already written, including those from an
                        // earlier run, stay in place.
                        FileStream pStream = new FileStream(szLocalAppPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                        try
                        {
                            pStream.Position = iUpdateDataStart;
                            pStream.Write(szContentOut, 0, iDownloadposition);
                            pStream.Flush();
                            pStream.Close();
                            iUpdateDataStart += iDownloadposition;
                            // With no copy work counted, progress is the download fraction alone.
                            if (CopyResAfterDownLoad.bAlrCopyCount == 0 && CopyResAfterDownLoad.bCopyCount == 0)
                            {
                                UpdateControllerEx.instance.OnUpdateProgress((float)iUpdateDataStart / (float)iContentLength
                                    , (float)iUpdateDataStart / 1048576.0f
                                    , (float)iContentLength / 1048576.0f, UpdateEvent.UpdateEvent_DownLoadResOnWifi);
                            }
                            else
                            {
                                // Otherwise the lower of the copy and download fractions is shown.
                                // Copying 2 of 10 against a download at 0.5 shows 0.2, with the
                                // megabyte figure scaled to 0.2 of the full size.
                                if ((float)CopyResAfterDownLoad.bAlrCopyCount / (float)CopyResAfterDownLoad.bCopyCount < (float)iUpdateDataStart / (float)iContentLength)
                                {
                                    float fCopyDataProgress = (float)CopyResAfterDownLoad.bAlrCopyCount / (float)CopyResAfterDownLoad.bCopyCount;
                                    UpdateControllerEx.instance.OnUpdateProgress(fCopyDataProgress
                                        , (float)iContentLength * fCopyDataProgress / 1048576.0f
                                        , (float)iContentLength / 1048576.0f, UpdateEvent.UpdateEvent_DownLoadResOnWifi);
                                }
                                else
                                {
                                    UpdateControllerEx.instance.OnUpdateProgress((float)iUpdateDataStart / (float)iContentLength
                                        , (float)iUpdateDataStart / 1048576.0f
                                        , (float)iContentLength / 1048576.0f, UpdateEvent.UpdateEvent_DownLoadResOnWifi);
                                }
                            }

                            // Saved only after the chunk is flushed and closed, so the stored
                            // offset does not run ahead of the bytes in the file.
                            PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppKeyName, iUpdateDataStart);
                        }
                        finally
                        {
                            if (pStream != null)
                            {
                                pStream.Dispose();
                                pStream = null;
                            }
                        }
                    }
                    yield return 0 ;
                }
            }
            mMyResponseStream.Close();

            // The completion flag is set only when the size is reached and ClacHashCode of the
            // file equals the server MD5.
            if (!bDone && iContentLength <= iUpdateDataStart && szServerAppPathMD5 == UpdateControllerEx.ClacHashCode(szLocalAppPath))
            {
                PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppCompleteKeyName, 1);
            }

            // The download is done, but the copy may not be, so progress keeps showing the copy
            // fraction until the copy finishes.
            while (CopyResAfterDownLoad.bAlrCopyCount < CopyResAfterDownLoad.bCopyCount)
            {
                float fCopyDataProgress = (float)CopyResAfterDownLoad.bAlrCopyCount / (float)CopyResAfterDownLoad.bCopyCount;
                UpdateControllerEx.instance.OnUpdateProgress(fCopyDataProgress
                           , (float)iContentLength * fCopyDataProgress / 1048576.0f
                           , (float)iContentLength / 1048576.0f, UpdateEvent.UpdateEvent_DownLoadResOnWifi);
                yield return 0;
            }
        }
			
        // If the hash does not match, the file is deleted and the stored MD5 cleared, so the next
        // run downloads from scratch.
        if (!bDone && iContentLength <= iUpdateDataStart)
        {
            if (szServerAppPathMD5 == UpdateControllerEx.ClacHashCode(szLocalAppPath))
            {
                StartInstallApp(szLocalAppPath);
            }
            else
            {
                if (File.Exists(szLocalAppPath))
                {
                    File.Delete(szLocalAppPath);
                }
                PlayerPrefs.SetString(UpdateControllerDefine.LastDownloadAppVerMD5KeyName, string.Empty);
                OnUpdateEnd(UpdateError.UpdateError_AppDownloadMD5);
            }
            
        }
        Log.Debug("已经退出下载");
        yield return 0;
	}

    /// <summary>
    /// Resets the saved offset and sets the completion flag before handing the package to the
    /// native installer, then quits the game.
    /// </summary>
    void StartInstallApp(string szCacheAppPath)
    {
        PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppKeyName, 0);//清空下载进度
        PlayerPrefs.SetInt(UpdateControllerDefine.DownloadAppCompleteKeyName, 1);
        UpdateNativePlugin.InstallApp(szCacheAppPath);
        Application.Quit();
    }

    /// <summary>
    /// Reachability probe. Returns true if a request to the URL gets a response; any exception,
    /// including one for an HTTP error status, gives false.
    /// </summary>
    public static bool GetUrl(string szUrl)
    {
        HttpWebRequest mWebRequest = (HttpWebRequest)WebRequest.Create(new System.Uri(szUrl));
        try
        {
            HttpWebResponse mWebResponse = (HttpWebResponse)mWebRequest.GetResponse();
            mWebResponse.Close();
            return true;
        }
        catch
        { 
        }
        return false;
    }

    /// <summary>
    /// Requests the bytes from iupdateposition to the end through a Range header. On any failure it
    /// increments the controller's HttpDownLoadCount and returns null, which is how callers count
    /// retries.
    /// </summary>
    public static HttpWebResponse GetWebResponse(string szServerAppPath,int iupdateposition)
    {
		HttpWebRequest mWebRequest = null;
		HttpWebResponse mWebResponse = null;
		try{
			mWebRequest = (HttpWebRequest)WebRequest.Create (new System.Uri (System.Uri.EscapeUriString(szServerAppPath)));
			mWebRequest.AddRange(iupdateposition);
			if(mWebRequest!=null)
			{
				mWebResponse = (HttpWebResponse)mWebRequest.GetResponse();
			}
		}catch{
			UpdateControllerEx.instance.HttpDownLoadCount ++;
		}
		return mWebResponse;
    }

}
