/*
 * Downloads one byte range of the server's merged data file over HTTP and, once it is complete,
 * saves that range as a single resource file. The constructor builds the URL and immediately calls
 * ReStart, which allocates a buffer for the inclusive range and sends an asynchronous range
 * request. ResponseCallback opens the body stream, and ReadDataCallback chains reads into the
 * buffer until the range is filled; both set m_eResponseState from network callback threads. The
 * owner polls CheckDown, which on Success writes the bytes, verifies their MD5 and records the
 * entry in the controller's local list. A Restart state is cleared only by calling ReStart.
 */
using UnityEngine;
using System.Net;
using System;
using System.IO;

//HTTP分段下载文件
public class DownResResponse
{
    /// <summary>
    /// Updated on callback threads, and also used as the write offset into m_btyes.
    /// </summary>
    public int                iAlreadyCount = 0;//当前下载的文件大小
    /// <summary>
    /// Counts consecutive reads that returned zero bytes before the range was complete; any read
    /// that returns data resets it.
    /// </summary>
    private int               iDownloaZeroTimes = 0;
    /// <summary>
    /// Set by CheckDown when the write or the MD5 check fails; in that case the returned state
    /// still stays Success.
    /// </summary>
    public UpdateError        m_eUpdateError;

    private string            m_szKey = string.Empty;
    private string szServerPath;
    private byte[] m_btyes;
    private ResponseState     m_eResponseState = ResponseState.In;
    private ABDataInfo        m_kABDataInfo = null;
    private ABDataPosition    m_kABDataPosition = null;

    public DownResResponse(string szKey, ABDataPosition kABDataPosition, ABDataInfo kABDataInfo = null)
    {
        m_szKey = szKey;
        m_kABDataPosition = kABDataPosition;
        m_kABDataInfo = kABDataInfo;
        szServerPath = ArchivePath.GetWWWNoCacheUrl(UpdateFileName.MergeDataFile, ArchivePathType.ArchivePath_ServerData);

        ReStart();
    }

    public byte[] btyes
    {
        get { return m_btyes; }
    }

    public void ReStart()
    {
        m_eResponseState = ResponseState.In;
        iAlreadyCount = 0;
        iDownloaZeroTimes = 0;
        // Range ends are inclusive: start 100 and end 199 give a 100-byte buffer, matching the
        // bytes AddRange requests.
        m_btyes = new byte[m_kABDataPosition.iEndPosition - m_kABDataPosition.iStartPosition + 1];    

        AsyDownLoad(szServerPath, m_kABDataPosition.iStartPosition, m_kABDataPosition.iEndPosition);
    }

    public void AsyDownLoad(string url, int iupdateposition, int iToposition)
    {
       HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
        // Asks the server for only this slice of the merged file, using a Range header.
        req.AddRange(iupdateposition, iToposition);
        req.Timeout = 5000;
        req.BeginGetResponse(new AsyncCallback(ResponseCallback), req);
    }

    private void ResponseCallback(IAsyncResult ar)
    {
        HttpWebRequest req = ar.AsyncState as HttpWebRequest;
        if (req == null)
        {
            return;
        }

        HttpWebResponse resp = null;
        try
        {
            // Any failure to get the response switches the state to Restart instead of throwing on
            // the callback thread.
            resp = req.EndGetResponse(ar) as HttpWebResponse;
        }
        catch
        {
            Log.Debug("Restart");
            m_eResponseState = ResponseState.Restart;
            return;
        }
        // 206 PartialContent is the normal reply to a range request; 200 OK is accepted as well.
        if ((resp.StatusCode != HttpStatusCode.OK) && (resp.StatusCode != HttpStatusCode.PartialContent))
        {
            Log.Debug("Restart");
            resp.Close();
            m_eResponseState = ResponseState.Restart;
            return;
        }

        // ResWebState owns the response stream and a 64 KiB read buffer, and its Close releases
        // both.
        ResWebState rwstate = new ResWebState(resp);
        rwstate.OrginalStream.BeginRead(rwstate.Buffer, 0, rwstate.Buffer.Length, new AsyncCallback(ReadDataCallback), rwstate);
    }

    private void ReadDataCallback(IAsyncResult ar)
    {
        // The expected byte total for the range, compared with iAlreadyCount to decide whether the
        // download succeeded.
        int count = m_kABDataPosition.iEndPosition - m_kABDataPosition.iStartPosition + 1;

        ResWebState rwstate = ar.AsyncState as ResWebState;
        int n = 0; 
        try
        {
            n  = rwstate.OrginalStream.EndRead(ar);
        }
        catch
        {
			
            Log.Debug("read Error!!");
            m_eResponseState = ResponseState.Restart;
            rwstate.Close();
            return;
        }
        for (int i = 0; i < n; i++)
        {
            // Bytes are placed at iAlreadyCount, so consecutive reads append in order.
            this.m_btyes[iAlreadyCount + i] = rwstate.Buffer[i];
        }
        iAlreadyCount += n;


        // Any read that returns data resets the zero counter and queues the next read on the same
        // state object.
        if (n > 0)
        {
            iDownloaZeroTimes = 0;
            rwstate.OrginalStream.BeginRead(rwstate.Buffer, 0, rwstate.Buffer.Length, new AsyncCallback(ReadDataCallback), rwstate);
        }
        else if (n <= 0 && count == iAlreadyCount)
        {
            //下载成功了
            Log.Debug("DownloadSuccess");
            m_eResponseState = ResponseState.Success;
            rwstate.Close();
        }
        else if (n <= 0)
        {
            // More than 20 zero-byte reads in a row without reaching the full count abandons this
            // attempt with Restart.
            iDownloaZeroTimes++;
            if (iDownloaZeroTimes > 20)
            {
                m_eResponseState = ResponseState.Restart;
                rwstate.Close();
            }
            else
            {
                rwstate.OrginalStream.BeginRead(rwstate.Buffer, 0, rwstate.Buffer.Length, new AsyncCallback(ReadDataCallback), rwstate);
            }
        }
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <returns>是否完成.</returns>
    public ResponseState CheckDown()
    {
        // Writes and verifies the file only when the download succeeded and an ABDataInfo was
        // supplied; otherwise it just reports the state.
        if (m_eResponseState == ResponseState.Success && m_kABDataInfo != null)
        {
            JsonHelp.MakeDirectionByFileName(m_szKey, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
            string fullpath = ArchivePath.GetResFullPath(m_szKey, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);   
            if (JsonHelp.WriteAllBytes(fullpath, m_btyes))
            {
                //检查文件md5
                string filemd5 = UpdateControllerEx.ClacHashCode(fullpath);
                if (filemd5 == m_kABDataInfo.mDataMD5)
                {
                    // Clearing mStreamFile registers the entry as a writable-folder file, which
                    // GetDiff and CheckAllRes then expect to find on disk.
                    UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo[m_szKey] = m_kABDataInfo;
                    UpdateControllerEx.instance.mLocalDataListInfo.mkDictABDataInfo[m_szKey].mStreamFile = false;
                }
                else
                {
                    m_eUpdateError = UpdateError.UpdateError_DownLoadABMD5;
                    Log.Error("download file md5 is not right " + m_szKey + " " + filemd5 + " " + m_kABDataInfo.mDataMD5);
                }
            }
            else
            {
                m_eUpdateError = UpdateError.UpdateError_ABCanNotWrite;
            }
        }

        return m_eResponseState;
    }

    /// <summary>
    /// In means still downloading, Success means the full range arrived, and Restart means this
    /// attempt failed.
    /// </summary>
    public enum ResponseState
    {
        In,
        Success,
        Restart,
    }
}
