/*
 * Runs the update check through UpdateManager and exposes endUpdate. endUpdate is false from the
 * start of a check until its completion callback runs. The first-launch completion only deletes
 * data files. The manual completion also clears cached game data and the loaded-source dictionary,
 * and destroys every UI root child other than Panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

#pragma warning disable 0168

// 	更新服务器入口类
public class UpdateMain : Singleton<UpdateMain>
{
    bool m_bEndUpdate;
    public bool endUpdate
    {
        get
        {
            return m_bEndUpdate;
        }
    }

    public void CheckAppUpdateFirst()
    {
        m_bEndUpdate = false;
        UpdateManager.instance.CheckAppUpdate(OnAppUpdateUICompleteFirst);
    }

    public void OnAppUpdateUICompleteFirst(UpdateError eUpdateError)
    {
        RemoveGameDataFiles();
        // Set whatever code arrives, so endUpdate means finished, not succeeded.
        m_bEndUpdate = true;
    }

    /// <summary>
    /// 资源加载完成的回调方法
    /// </summary>
    public void LoadCompleteHandler(WWWLoader kWWWLoader, object context)
    {
        // Instantiates the loader's main asset without keeping the clone.
        UnityEngine.Object.Instantiate(kWWWLoader.MainAsset);
    }

    public void CheckAppUpdateManual()
    {
        m_bEndUpdate = false;
        UpdateManager.instance.CheckAppUpdate(OnAppUpdateUICompleteManual);
    }

    // 下载操作是没有游戏数据读取的，仅仅是切换账号会读取一些数据内容
    public void OnAppUpdateUICompleteManual(UpdateError eUpdateError)
    {
        RemoveGameDataFiles();

        // 删除下游戏相关的数据
        DataManager.Instance.DataClear();
        DataManager.Instance = null;
        LoadRealization.Instance.DicSource.Clear();

        List<GameObject> uiChilds = new List<GameObject>();

        // Children are gathered first and destroyed afterwards, because destroying inside this
        // loop would shift child indices and skip entries.
        for (int i = 0; i < UISystem.UIRootGameObject.transform.childCount; ++i)
        {
            GameObject uiItem = UISystem.UIRootGameObject.transform.GetChild(i).gameObject;

            if (uiItem.name != "Panel")
            {
                uiChilds.Add(uiItem);
            }

        }

        foreach (GameObject item in uiChilds)
        {
            GameObject.DestroyImmediate(item);
        }

        m_bEndUpdate = true;
        
    }


    public void RemoveGameDataFiles()
    {
        // Runs only when the controller's bUpdateVersionPref is set. Deletes each file directly in
        // persistentDataPath, except those whose full path contains one of the two kept names.
        // Subdirectories and their contents are left alone.
        if (UpdateControllerEx.instance.bUpdateVersionPref)
        {
            string filepath = Application.persistentDataPath;
            DirectoryInfo dir = new DirectoryInfo(filepath);
            FileInfo[] fileArr = dir.GetFiles();

            foreach (FileInfo file in fileArr)
            {
                if (file.FullName.Contains("UserInfomation") || file.FullName.Contains("HouGonglog"))
                {
                    continue;
                }
                Log.Debug("Delete File " + file.FullName);
                System.IO.File.Delete(file.FullName);
            }
        }
    }

}
