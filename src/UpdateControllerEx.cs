/*
 * Drives the update process from a single persistent controller. Each public entry point sets a
 * mode and starts one DoUpdate coroutine, which walks a chain of UpdateAction components on the
 * same GameObject. The chain begins with UpdateAction_Begin and follows each action's next action
 * until one reports an error. The controller also holds state the actions share: version data,
 * data lists, the HTTP retry counter and the user's download choices. It forwards progress,
 * no-Wi-Fi prompts and the final result to optional delegates, and provides MD5 hashing and app
 * version comparison as helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.IO;

public class UpdateControllerEx : MonoBehaviour
{
    #region 动态静态全局数据

    static private UpdateControllerEx mInst = null;

    public string kLocalDataSvrAddr = string.Empty;//StartConnectSvrIP

    public string kLastPublishAddr = string.Empty;

	protected bool m_bOpenWeb = true;

    protected bool m_bUpdateRes = true;

    public bool m_bUpdateApp = true; 

    public GameConfig m_kGameConfig;

    public ABDataInfoDict mLocalStreamDataListInfo;//本地streamData读取的list

    public ABDataInfoDict mLocalDataListInfo;//本地readOnlyData数据的list

    public ABDataInfoDict mServerDataListInfo;//服务端list

    public ABDataPositionDict mServerABDataPositionDict;//服务端ab打包的positionDict

    public ABDataInfoDict mDownLocalDataListInfo;//本地创建downData数据的list

    public ABDataInfoDict mRemoveLocalDataListInfo;//本地创建downData数据的list

    /// <summary>
    /// Shared retry counter. GetWebResponse in UpdateAction_HttpDownload increments it on each
    /// failed request, and the download loops compare it with m_HttpDownLoadRepat.
    /// </summary>
    private int m_HttpDownLoadCount = 0;

    /// <summary>
    /// Retry limit, exposed read-only through HttpDownLoadRepat.
    /// </summary>
    private int m_HttpDownLoadRepat = 3;

    public GameVersion kServerGameVersion;//CurServerVersion

    public GameVersion kLocalGameVersion;//CurLocalVersion

    public DomainConfig kDomainConfig;

    public bool bLoadLocalDomainConfig;//是否需要读取本地数据

    public AndroidUpdateConfig kAndroidUpdateConfig;
    public IOSUpdateConfig kIOSUpdateConfig;

    public bool bUpdateVersionPref;

    public FNOnBeginUpdateEvent m_fnBeginUpdateEvent = null;

    public FNOnUpdateProgress m_fnUpdateProgress = null;

    public FNOnUpdateEnd m_fnUpdateEnd = null;

    public FNOnNoWifiUpdateEvent m_fnOnNoWifiUpdateEvent = null;

    /// <summary>
    /// True from UpdateImpl until DoUpdate finishes. While it is set, a second update is refused.
    /// </summary>
    protected bool m_bUpdating = false;

    private UpdateMode m_eUpdateMode;//更新的模式 

    private bool m_bNeedUpdate = false;

    public DownloadResChoose m_DecideDownload;

    /// <summary>
    /// After the no-Wi-Fi prompt, UpdateAction_HttpDownload waits while this holds its zero value,
    /// and quits the game when it becomes EXIT.
    /// </summary>
    public DownloadResChoose m_HttpDecideDownload;

    public UpdateError m_eUpdateError = UpdateError.UpdateError_OK;

    public int HttpDownLoadCount {
		get{ return m_HttpDownLoadCount;}
		set{ m_HttpDownLoadCount = value;}
	}

	public int HttpDownLoadRepat {
		get{ return m_HttpDownLoadRepat;}
	}

    public UpdateMode eUpdateMode
    {
        get { return m_eUpdateMode; }
        set { m_eUpdateMode = value; }
    }

    public bool bNeedUpdate
    {
        get { return m_bNeedUpdate; }
        set { m_bNeedUpdate = value; }
    }

    public bool bOpenWeb
    {
        get { return m_bOpenWeb; }
        set { m_bOpenWeb = value; }
    }

    public bool bUpdateRes
    {
        get { return m_bUpdateRes; }
        set { m_bUpdateRes = value; }
    }

    public bool bUpdating { get { return m_bUpdating; } }

    #endregion

    #region 委托call
    public delegate void FNOnBeginUpdateEvent(UpdateEvent eUpdateEvent);
    public void OnBeginUpdateEvent(UpdateEvent eUpdateEvent)
    {
        if (m_fnBeginUpdateEvent != null) m_fnBeginUpdateEvent(eUpdateEvent);
    }

    public delegate void FNOnUpdateProgress(float progress, float alrLoadCount = -1f, float Loadcount = -1f, UpdateEvent alupdateEvent = UpdateEvent.UpdateEvent_SetupUpdateInfo);
    public void OnUpdateProgress(float progress, float alrLoadCount = -1f, float Loadcount = -1f, UpdateEvent alupdateEvent = UpdateEvent.UpdateEvent_SetupUpdateInfo)
    {
        if (m_fnUpdateProgress != null) m_fnUpdateProgress(progress, alrLoadCount, Loadcount, alupdateEvent);
    }

    public delegate void FNOnUpdateEnd(UpdateError eError);
    public void OnUpdateEnd(UpdateError eError)
    {
        if (m_fnUpdateEnd != null) m_fnUpdateEnd(eError);
    }

    public delegate bool FNOnNoWifiUpdateEvent(UpdateEvent eUpdateEvent,float FileSize);
    /// <summary>
    /// Returns false when no handler is set, so the caller goes ahead without waiting for a choice.
    /// </summary>
    public bool OnNoWifiUpdateEvent(UpdateEvent eUpdateEvent,float FileSize)
    {
        bool bContinue = false;
        if (m_fnOnNoWifiUpdateEvent != null) bContinue = m_fnOnNoWifiUpdateEvent(eUpdateEvent, FileSize);
        return bContinue;
    }

    #endregion


    #region mono call
    /// <summary>
    /// Created on first access as a component on a new GameObject that survives scene loads. Later
    /// accesses return the same component.
    /// </summary>
    public static UpdateControllerEx instance
    {
        get
        {
            if (mInst == null)
            {
                GameObject go = new GameObject("UpdateCon");
                DontDestroyOnLoad(go);
                mInst = go.AddComponent<UpdateControllerEx>();

            }
            return mInst;
        }
    }

    /// <summary>
    /// Fills the error and event description dictionaries before any update can run.
    /// </summary>
    void Awake()
    {
        UpdateErrorDes.UpdateErrorDicInit();
        UpdateEventDes.UpdateEventDicInit();
    }

    #endregion

    #region 数据体

    /// <summary>
    /// Each action is yielded on until its BeginAction finishes. The chain ends when an action's
    /// updateError is not OK, or when GetNextUpdateAction returns null.
    /// </summary>
    protected IEnumerator DoUpdate()
    {
        m_eUpdateError = UpdateError.UpdateError_OK;

        UpdateAction kUpdateAction = AddUpdateAction<UpdateAction_Begin>();
        while (kUpdateAction != null)
        {
            yield return kUpdateAction.BeginAction();
            if (kUpdateAction.updateError == UpdateError.UpdateError_OK)
            {
                kUpdateAction = kUpdateAction.GetNextUpdateAction();
            }
            else
            {
                break;
            }
        }
       
        // Runs however the chain ended, leaving the WWW loader limited to one load at a time.
        ResourceManager.Instance.kWWWLoaderManager.SetMaxLoadingCount(1);

        m_bUpdating = false;
        if (m_eUpdateError != UpdateError.UpdateError_OK)
        {
            Log.Error("DoUpdate End " + m_eUpdateError);
        }
        else
        {
            Log.Debug("DoUpdate End " + m_eUpdateError);
        }

        // Reports the controller's own m_eUpdateError, reset to OK at the start of the run. It is
        // called after m_bUpdating is cleared, so a handler that starts another update is not
        // refused.
        OnUpdateEnd(m_eUpdateError);

    }
    #endregion

    #region API-interface

    /// <summary>
    /// Attaches the action to the singleton's GameObject through mInst rather than this, and runs
    /// Init with param before returning it. mInst must already be set by the instance property.
    /// </summary>
    public T AddUpdateAction<T>(object param = null) where T : UpdateAction
    {
        T updateAction = mInst.gameObject.AddComponent<T>();
        updateAction.Init(param);
        return updateAction;
    }

    /// <summary>
    /// Clears all pending loader requests before a normal update starts.
    /// </summary>
    public void BeginUpdate()
    {
        ResourceManager.Instance.kWWWLoaderManager.ClearAll(true);//先清空所有LoadList
        m_eUpdateMode = UpdateMode.UpdateMode_Normal;
        UpdateImpl();
    }

    /// <summary>
    /// Replaces any previous end handler; the version check then runs through the same action
    /// chain.
    /// </summary>
    public void CheckVersion(FNOnUpdateEnd fnUpdateEnd)
    {
        m_fnUpdateEnd = fnUpdateEnd;
        m_eUpdateMode = UpdateMode.UpdateMode_CheckVersionOnly;
        UpdateImpl();
    }

    public void LoadABDependDict(FNOnUpdateEnd fnUpdateEnd)
    {
        m_fnUpdateEnd = fnUpdateEnd;
        m_eUpdateMode = UpdateMode.UpdateMode_LoadABDependDictOnly;
        UpdateImpl();
    }

    public void BeginDownloadAndroidApp()
    {
        m_eUpdateMode = UpdateMode.UpdateMode_DownloadAndroidApp;
        UpdateImpl();
    }

    #endregion

    #region update private

    /// <summary>
    /// Ignored with a warning while an update is running. Otherwise it marks the update as running
    /// and needed, then starts the chain.
    /// </summary>
    protected void UpdateImpl()
    {
        if (m_bUpdating)
        {
            Log.Warning("already in Update");
            return;
        }

        m_bUpdating = true;

        this.m_bNeedUpdate = true;

        StartCoroutine(DoUpdate());
    }

    public void CheckVersionEnd(UpdateError eError)
    {
        if (eError == UpdateError.UpdateError_OK)
        {
            if (instance.bNeedUpdate)
            {
                Log.Debug("need update");
            }
            else
            {
                Log.Debug("not need update");
            }
        }
    }

    public void OpenWeb()
    {
        BeginDownloadAndroidApp();
    }

    /// <summary>
    /// Computes the MD5 of the whole file but keeps only 8 of the 16 digest bytes, starting at byte
    /// 4. The result is 16 lowercase hex digits without dashes. UpdateAction_HttpDownload compares
    /// this to the server's MD5 string.
    /// </summary>
    public static string ClacHashCode(string FileName)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        FileStream file = new System.IO.FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 8192);//FileMode.Open
        string szHashCode = System.BitConverter.ToString(md5.ComputeHash(file), 4, 8).Replace("-", "").ToLower();
        file.Close();
        return szHashCode;
    }
    #endregion

    #region tool
   
    
    /// <summary>
    /// 通过服务器版本与本地版本比较判断是否需要更新app
    /// </summary>
    /// <returns></returns>
    public bool NeedUpdateApp()
    {
        GameVersion mLocalVersion = UpdateControllerEx.instance.kLocalGameVersion;
        GameVersion mServerVersion = UpdateControllerEx.instance.kServerGameVersion;

        // With mNotEqualUpdate set, any difference in base or build version triggers an update,
        // even when the server version is the lower one.
        bool bMandatoryAppUpdate = mServerVersion.mNotEqualUpdate;

        int LocalAppBaseVersion = mLocalVersion.mAppVersion.GetBaseInt();
        int ServerAppBaseVersion = mServerVersion.mAppVersion.GetBaseInt();
        int LocalAppBuildVersion = mLocalVersion.mAppVersion.GetBuildInt();
        int ServerAppBuildVersion = mServerVersion.mAppVersion.GetBuildInt();

        bool bNeedUpdateApp = false;
        Log.Debug("NeedUpdateApp kLocalGameVersion " + mLocalVersion.mAppVersion.GetTxt() + " kServerGameVersion " + mServerVersion.mAppVersion.GetTxt());
        if (bMandatoryAppUpdate)
        {
            if (LocalAppBaseVersion != ServerAppBaseVersion || LocalAppBuildVersion != ServerAppBuildVersion)
            {
                bNeedUpdateApp = true;
            }
        }else
        {
            // Otherwise only a newer server version counts. Local base 3 build 5 against server
            // base 3 build 7 needs an update. Local base 4 against server base 3 does not, though
            // it would when mNotEqualUpdate is set.
            if (LocalAppBaseVersion < ServerAppBaseVersion)
            {
                bNeedUpdateApp = true;
            }
            else if (LocalAppBaseVersion == ServerAppBaseVersion && LocalAppBuildVersion < ServerAppBuildVersion)
            {
                bNeedUpdateApp = true;
            }
        }

        return bNeedUpdateApp;

    }
    #endregion

}
