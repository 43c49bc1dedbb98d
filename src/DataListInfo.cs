/*
 * Compares a local and a server asset list, both ABDataInfoDict maps keyed by resource path, and
 * fills two maps the caller passes in: one of entries to download and one of entries to delete.
 * GetDiff clears both outputs, then checks every server key against every local key. It queues a
 * download when a key is new, when its MD5 differs, or when a non-stream local file is missing
 * from disk. A second pass queues local keys that the server no longer lists for removal.
 * CheckAllRes separately confirms that every non-stream local entry has a file in the writable
 * data folder, checking only that the file exists, not its content.
 */
using UnityEngine;
using System.IO;

//下载控制
public class DataListInfo
{
    public DataListInfo()
    {

    }

    //下载 删除

    public static void GetDiff(ref ABDataInfoDict downLoadDic, ref ABDataInfoDict removeDic, ABDataInfoDict localListInfo, ABDataInfoDict serverListInfo, bool bReadOnlyNoFileList)
    {
        Log.Debug("开始比较选出不同的：" + localListInfo.mkDictABDataInfo.Count + "  和 " + serverListInfo.mkDictABDataInfo.Count);
        // If any argument is null, the outputs are left untouched; otherwise both are cleared
        // first, so results never mix with those of an earlier call.
        if (downLoadDic == null || removeDic == null || localListInfo == null || serverListInfo == null)
        {
            return;
        }
        downLoadDic.mkDictABDataInfo.Clear();
        removeDic.mkDictABDataInfo.Clear();

        //下载逻辑
        bool bFirsRead = true;
        foreach (var item in serverListInfo.mkDictABDataInfo.Keys)//遍历服务端
        {
            // Skips server keys that the read-only scan below already queued during an earlier
            // outer pass.
            if (downLoadDic.mkDictABDataInfo.ContainsKey(item))
            {
                continue;
            }

            //客户端不存在 直接下载
            ABDataInfo abServerDataInfo = serverListInfo.mkDictABDataInfo[item];
            if (serverListInfo.mkDictABDataInfo[item] == null)
            {
                continue;
            }

            string minMd5key = null;
            ABDataInfo md5ABDataInfo = null;
            int notSameCount = 0;
            // The inner loop does two jobs at once: it queues local entries whose files must be
            // fetched, and it counts how many local keys differ from the current server key.
            foreach (var clitem in localListInfo.mkDictABDataInfo.Keys)//遍历客户端
            {
                //如果只读文件存在服务器上 但是本机不存在 而且不是流的 需要下载
                if (localListInfo.mkDictABDataInfo[clitem].mStreamFile)
                {
                    //只读上有.ab  读写没有 需要下载ab
                    if (bReadOnlyNoFileList)
                    {
                        // With bReadOnlyNoFileList set, every stream-flagged local entry that the
                        // server also lists is queued; the ContainsKey guard stops later outer
                        // passes from assigning it again.
                        if (serverListInfo.mkDictABDataInfo.ContainsKey(clitem))
                        {
                            if (!downLoadDic.mkDictABDataInfo.ContainsKey(clitem))
                            {
                                downLoadDic.mkDictABDataInfo[clitem] = serverListInfo.mkDictABDataInfo[clitem];                             
                            }
                        }
                    }
                }

                if (!localListInfo.mkDictABDataInfo[clitem].mStreamFile)
                {
                    // The disk check runs only during the pass for the first server key, because
                    // one full walk of the local list finds every missing file.
                    if (bFirsRead)
                    {
                        //查看文件是否存在
                        string fullpath = ArchivePath.GetResFullPath(clitem, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
                        if (!File.Exists(fullpath))
                        {
                            if (serverListInfo.mkDictABDataInfo.ContainsKey(clitem))
                            {

                                downLoadDic.mkDictABDataInfo[clitem] = serverListInfo.mkDictABDataInfo[clitem];
                            
                            }

                        }
                    }
                }

                ABDataInfo clientABDataInfo = localListInfo.mkDictABDataInfo[clitem];
                //找出相同的文件
                if (clitem == item)
                {
                    // Same name but a different MD5 means the server copy replaces the local one.
                    if (serverListInfo.mkDictABDataInfo[item].mDataMD5 != clientABDataInfo.mDataMD5)//服务端和客户端相同名字 md5不一致 下载
                    {
                        md5ABDataInfo = serverListInfo.mkDictABDataInfo[item];
                        minMd5key = item;
                    }
                }
                else//计算不相同的文件 查看是否有相同ab名 不同md5的
                {
                    notSameCount++;
                }
            }

            // Example: with local keys {a, b}, server key c gives notSameCount 2, equal to Count
            // 2, so c is new and queued; server key a with a matching MD5 gives 1, so nothing is
            // downloaded. An empty local list gives 0 == 0, so every server entry is queued.
            if (md5ABDataInfo != null || notSameCount == localListInfo.mkDictABDataInfo.Count)
            {
                // minMd5key is only ever null or the current server key, so the entry is always
                // stored under item.
                if (minMd5key == null)
                {
                    minMd5key = item;
                }
                downLoadDic.mkDictABDataInfo[minMd5key] = serverListInfo.mkDictABDataInfo[item];
            }


            bFirsRead = false;
        }

        //删除逻辑
        foreach (var item in localListInfo.mkDictABDataInfo.Keys)//遍历客户端
        {
            ABDataInfo clientABDataInfo = localListInfo.mkDictABDataInfo[item];
            if (clientABDataInfo == null)//客户端不存在
            {
                continue;
            }

            // All counts the server keys seen before a match; it reaches the server count only
            // when the local key is absent from the server list.
            int All = 0;
            foreach (string abitem in serverListInfo.mkDictABDataInfo.Keys)
            {
                if (abitem != item)
                {
                    ++All;
                }
                else
                {
                    break;
                }
            }

            if (All == serverListInfo.mkDictABDataInfo.Count)
            {
                removeDic.mkDictABDataInfo[item] = clientABDataInfo;
            }
        }
    }

    public static bool CheckAllRes(ABDataInfoDict localDicInfo)
    {
        // A null or empty list counts as incomplete.
        if (localDicInfo == null || localDicInfo.mkDictABDataInfo.Count == 0)
        {
            return false;
        }

        foreach (string item in localDicInfo.mkDictABDataInfo.Keys)
        {
            if (localDicInfo.mkDictABDataInfo[item] == null)
            {
                continue;
            }

            // Stream-flagged entries are skipped, so only files expected in the writable folder
            // must exist; the first missing one makes the result false.
            if (!localDicInfo.mkDictABDataInfo[item].mStreamFile)
            {
                string fullpath = ArchivePath.GetResFullPath(item, ArchivePathType.ArchivePath_WriteLocalDataNoWWW);
                if (!File.Exists(fullpath))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
