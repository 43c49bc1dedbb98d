/*
 * Downloads one resource through a WWWLoader that ResourceManager opens from the key, and is
 * polled through CheckDown. Each poll updates an estimated byte count. Once the loader finishes,
 * CheckDown writes the bytes to the writable data folder and checks their MD5 against the expected
 * ABDataInfo. It then registers the entry in the controller's local list as a non-stream file and
 * releases the loader.
 */
using UnityEngine;

//WWW下载文件
public class DownResWrap
{
    /// <summary>
    /// An estimate only: mSize times the loader's progress, so 2000 bytes at progress 0.25 gives
    /// 500.
    /// </summary>
    public float              m_fDownCount = 0;//当前下载的文件大小
    public UpdateError        m_eUpdateError;

    private string            m_szKey = string.Empty;
    private ABDataInfo        m_kABDataInfo = null;
    private WWWLoader         m_kWWWLoader = null;

    public DownResWrap(string szKey, ABDataInfo kABDataInfo)
    {
        m_szKey = szKey;
        m_kABDataInfo = kABDataInfo;

        string szServerPath = szKey;
        m_kWWWLoader = ResourceManager.Instance.OpenDataUrl(szServerPath);
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    /// <returns>是否完成.</returns>
    public bool CheckDown()
    {
        bool bIsDown = true;
        if (!m_kWWWLoader.isDone)
        {
            bIsDown = false;
        }

        m_fDownCount = (float)m_kABDataInfo.mSize * m_kWWWLoader.progress;
     
        if (m_kWWWLoader.isDone)
        {
            bool bErrorStatus = false;
            // A null Error marks success; any error text leads to UpdateError_DownLoadAB.
            if (m_kWWWLoader.Error == null)
            {
                bErrorStatus = true;
            }


            if (bErrorStatus == true)
            {
                JsonHelp.MakeDirectionByFileName(m_szKey, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
                string fullpath = ArchivePath.GetResFullPath(m_szKey, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);                
                Log.Debug("下载之后保存了文件：" + fullpath + " " + m_kABDataInfo.mDataMD5 + " " + m_kWWWLoader.Bytes.Length);
                if (JsonHelp.WriteAllBytes(fullpath, m_kWWWLoader.Bytes))
                {
                    //检查文件md5
                    string filemd5 = UpdateControllerEx.ClacHashCode(fullpath);
                    if (filemd5 == m_kABDataInfo.mDataMD5)
                    {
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
            else
            {
                m_eUpdateError = UpdateError.UpdateError_DownLoadAB;
                Log.Error("can not download file " + m_szKey + " error " + m_kWWWLoader.Error);
            }

            // The loader is released in both outcomes once it has finished.
            ResourceManager.Instance.UnloadWWWLoader(m_kWWWLoader);
        }
        // Returns true once the loader has finished, whether or not saving succeeded; failures are
        // reported only through m_eUpdateError.
        return bIsDown;
    }
}
