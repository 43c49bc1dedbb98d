/*
 * Lazily created singleton that owns the persistent update screen. Its constructor loads and hides
 * the AppUpdateUI prefab, initializes it, keeps it across scene loads and decides whether checks
 * run. CheckAppUpdate either shows that screen and starts the online update, or skips it and loads
 * the dependency data directly with the same callback.
 */
using UnityEngine;

#pragma warning disable 0168

class UpdateManager
{

    protected static UpdateManager mInst = null;
    #region Fields
    public GameObject m_kHoldUpdateUI;
    public AppUpdateUI m_kAppUpdateUI;
    public bool m_bCheckUpdate = false;
    #endregion

    protected UpdateManager()
    {
        Log.Debug("UpdateManager");
        m_kHoldUpdateUI = (GameObject)GameObject.Instantiate(Resources.Load("UpdateUI/AppUpdateUI"));
        m_kAppUpdateUI = m_kHoldUpdateUI.GetComponent<AppUpdateUI>();
        m_kHoldUpdateUI.SetActive(false);
        m_kAppUpdateUI.Init();
        GameObject.DontDestroyOnLoad(m_kHoldUpdateUI);
        // Checks are on for Android and iPhone players only. A directory named NOT_CHECK_UPDATE
        // under persistentDataPath turns them off; a plain file with that name does not.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_bCheckUpdate = true;
        }
        else
        {
            m_bCheckUpdate = false;
        }

        if (System.IO.Directory.Exists(Application.persistentDataPath + "/NOT_CHECK_UPDATE"))
        {
            m_bCheckUpdate = false;
        }

    }
    #region Method
    public static UpdateManager instance
    {
        get
        {
            if (mInst == null)
            {

                mInst = new UpdateManager();

            }
            return mInst;
        }
    }

    /// <summary>
    /// 检测更新版本
    /// </summary>
    public void CheckAppUpdate(UpdateControllerEx.FNOnUpdateEnd fnAppUpdateUIComplete)
    {
        if (m_bCheckUpdate)
        {
            kAppUpdateUI.ShowAndBeginUpdate(fnAppUpdateUIComplete);
        }
        else
        {
            // With checks off, the local domain config is flagged for use and the callback goes
            // straight to LoadABDependDict.
            UpdateControllerEx.instance.bLoadLocalDomainConfig = true;
            UpdateControllerEx.instance.LoadABDependDict(fnAppUpdateUIComplete);
        }

    }
    #endregion
    #region Get Set
    public AppUpdateUI kAppUpdateUI
    {
        get
        {
            return m_kAppUpdateUI;
        }
    }

    #endregion
}
