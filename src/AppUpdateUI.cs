/*
 * Runs the app-update screen. Init caches child widgets by name and wires the three buttons.
 * ShowAndBeginUpdate then hands this component's handlers to UpdateControllerEx and starts the
 * update. The controller calls back with stage changes, progress, no-wifi prompts and a final
 * error code. Those handlers fill the labels and slider and open either the two-button prompt or
 * the restart panel. A button click sends the choice back to the controller through m_UpdateBtn,
 * which is set by whichever prompt opened last. HideAppUpdate detaches the handlers.
 */
using System;
using UnityEngine;

public class AppUpdateUI : MonoBehaviour 
{
    UISlider m_Slider;
    UILabel m_CountLabel;
    UILabel m_DesLabel;

    GameObject m_MianBan;
    GameObject m_ReStartMianBan;
    UIButton m_LeftBtn;
    UIButton m_RightBtn;
    UIButton m_ReStartBtn;
    UILabel m_ConnLabel;
    UILabel m_ReStartLabel;
    UILabel m_VersionLb;
    /// <summary>
    /// Records which prompt opened m_MianBan, so RightButton_OnClick knows whether to open the web
    /// page, approve a download or restart; reset to NoInit at the start of each run.
    /// </summary>
    UpdateBtn m_UpdateBtn;
    WWWLoader kWWWLoader;

    GameObject m_FollowObj;

    /// <summary>
    /// Set once the local version is known, so Update writes the version label only on the first
    /// frame it becomes available.
    /// </summary>
    bool bSetVersionLb = false;

    /// <summary>
    /// Caller's completion callback; SelfFNOnUpdateEnd invokes it only for UpdateError_OK, so the
    /// caller hears nothing for other results.
    /// </summary>
    UpdateControllerEx.FNOnUpdateEnd m_fnAppUpdateUIComplete;

    /// <summary>
    /// 错误类型
    /// </summary>
    UpdateError m_eUpdateError;

    /// <summary>
    /// Must run before ShowAndBeginUpdate. It resolves each widget by searching the whole child
    /// tree by name, hides both panels and attaches the click handlers. The follow marker starts
    /// hidden at x = -389, just left of the -380 origin used while tracking progress.
    /// </summary>
    public void Init()
    {
        m_ReStartMianBan = UP_FindChildInGameObject(this.gameObject, "Restart");
        m_ReStartLabel = UP_FindChildInGameObject<UILabel>(this.gameObject, "ReStartDes");
        m_ReStartBtn = UP_FindChildInGameObject<UIButton>(this.gameObject, "ReStart_Btn");
        m_CountLabel = UP_FindChildInGameObject<UILabel>(this.gameObject, "countLabel");
        m_DesLabel = UP_FindChildInGameObject<UILabel>(this.gameObject, "updateLabel");
        m_Slider = UP_FindChildInGameObject<UISlider>(this.gameObject, "Loading_bg");
        m_VersionLb = UP_FindChildInGameObject<UILabel>(this.gameObject, "VersionLb");
        m_VersionLb.text = String.Empty;
        if (m_Slider != null)
        {
            m_Slider.value = 0;
        }

        m_LeftBtn = UP_FindChildInGameObject<UIButton>(this.gameObject, "left_Btn");
        m_RightBtn = UP_FindChildInGameObject<UIButton>(this.gameObject, "right_Btn");
        m_ConnLabel = UP_FindChildInGameObject<UILabel>(this.gameObject, "connectDesLabel");
        m_MianBan = UP_FindChildInGameObject(this.gameObject, "mianban");

        m_FollowObj = UP_FindChildInGameObject(this.gameObject, "Loading_head");
        m_FollowObj.SetActive(false);
        if (m_FollowObj != null)
        {
            m_FollowObj.transform.localPosition = new Vector3(-389, m_FollowObj.transform.localPosition.y, 0);
        }

        m_MianBan.SetActive(false);
        m_ReStartMianBan.SetActive(false);

        UIEventListener.Get(m_LeftBtn.gameObject).onClick = this.LeftButton_OnClick;
        UIEventListener.Get(m_RightBtn.gameObject).onClick = this.RightButton_OnClick;
        UIEventListener.Get(m_ReStartBtn.gameObject).onClick = this.ReStartOnClick;
    }

    /// <summary>
    /// Clears the prompt kind and the last error before installing the four controller callbacks,
    /// so state from an earlier run cannot steer the buttons or the Escape check. BeginUpdate is
    /// called last, after the handlers are in place.
    /// </summary>
    public void ShowAndBeginUpdate(UpdateControllerEx.FNOnUpdateEnd fnAppUpdateUIComplete)
    {
        m_UpdateBtn = UpdateBtn.NoInit;
        m_eUpdateError = UpdateError.UpdateError_OK;
        UpdateControllerEx.instance.m_fnBeginUpdateEvent = SelfFNOnBeginUpdateEvent;
        UpdateControllerEx.instance.m_fnUpdateProgress = SelfFNOnUpdateProgress;
        UpdateControllerEx.instance.m_fnUpdateEnd = SelfFNOnUpdateEnd;
        UpdateControllerEx.instance.m_fnOnNoWifiUpdateEvent = SelfFNNoWifiUpdateEvent;

        m_fnAppUpdateUIComplete = fnAppUpdateUIComplete;
        this.gameObject.SetActive(true);
        UpdateControllerEx.instance.BeginUpdate();
    }

    /// <summary>
    /// Nulls all four callbacks before hiding, so controller events that arrive later no longer
    /// reach these widgets.
    /// </summary>
    public void HideAppUpdate()
    {
        UpdateControllerEx.instance.m_fnBeginUpdateEvent = null;
        UpdateControllerEx.instance.m_fnUpdateProgress = null;
        UpdateControllerEx.instance.m_fnUpdateEnd = null;
        UpdateControllerEx.instance.m_fnOnNoWifiUpdateEvent = null;
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // Escape quits only when the controller is not updating and the last result was an error;
        // during an update or after success the key is ignored.
        if (UpdateControllerEx.instance.bUpdating == false
            && Input.GetKey(KeyCode.Escape)
            && m_eUpdateError != UpdateError.UpdateError_OK)
        {
            Application.Quit();
        }
        if (!bSetVersionLb && UpdateControllerEx.instance.kLocalGameVersion != null)
        {
            bSetVersionLb = true;
            m_VersionLb.text = "Version " + UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBaseTxt() + " Build " + UpdateControllerEx.instance.kLocalGameVersion.mAppVersion.GetBuildInt();
        }
    }

    public void SelfFNOnBeginUpdateEvent(UpdateEvent eUpdateEvent)
    {
        // Each new stage sets its caption and restarts the slider at zero, so the bar shows the
        // progress of the current stage only.
        m_DesLabel.text = UpdateEventDes.UpdateEventDic[eUpdateEvent];
        m_Slider.value = 0;
    }

    public void SelfFNOnUpdateProgress(float progress, float alrLoadCount, float Loadcount, UpdateEvent alupdateEvent)
    {
        if (m_Slider != null)
        {
            m_Slider.value = progress;
            if (m_FollowObj != null)
            {
                // Below 5 percent the marker is hidden; from there on it tracks the bar's fill.
                if (progress < 0.05)
                {
                    m_FollowObj.SetActive(false);
                }
                else
                {
                    m_FollowObj.SetActive(true);
                }

                // Marker x runs linearly from -380 at progress 0 to 327 at progress 1; for
                // example, progress 0.5 gives -380 + 353.5 = -26.5.
                m_FollowObj.transform.localPosition = new Vector3(-380 + 707 * progress, m_FollowObj.transform.localPosition.y, 0);
            }



            if (progress == 1 && m_FollowObj != null)
            {
                m_FollowObj.transform.localPosition = new Vector3(-380 + 707 * progress, m_FollowObj.transform.localPosition.y, 0);
            }
        }

        // A count of -1 in either value leaves the count label unchanged.
        if (m_CountLabel != null &&
            alrLoadCount != -1 &&
            Loadcount != -1)
        {
            // Download sizes show two decimals and an M suffix, so 3.5 of 12 becomes 3.50/12.00M.
            // Removal and copy counts are truncated to ints. LoadRes shows the progress as a whole
            // percentage, so 0.678 gives 67%.
            if (alupdateEvent == UpdateEvent.UpdateEvent_DownLoadResOnWifi
                || alupdateEvent == UpdateEvent.UpdateEvent_DownLoadRes)
            {
                m_CountLabel.text = "下载" + alrLoadCount.ToString("0.00") + "/" + Loadcount.ToString("0.00") + "M";
            }
            else if (alupdateEvent == UpdateEvent.UpdateEvent_RemoveRes)
            {
                m_CountLabel.text = "删除" + ((int)alrLoadCount) + "/" + ((int)Loadcount);
            }
            else if (alupdateEvent == UpdateEvent.UpdateEvent_CopyFile)
            {
                m_CountLabel.text = "拷贝" + ((int)alrLoadCount) + "/" + ((int)Loadcount);
            }
            else if (alupdateEvent == UpdateEvent.UpdateEvent_LoadRes)
            {
                m_CountLabel.text = ((int)(progress*100)) + "%";
            }
        }
    }

    public void SelfFNOnUpdateEnd(UpdateError eError)
    {
        // Storing the result turns on the Escape-to-quit check in Update for any code other than
        // OK.
        m_eUpdateError = eError;
        m_DesLabel.text = UpdateErrorDes.UpdateErrorDic[eError];
        switch (eError)
        {
            // Fills the bar and reports success to the caller; this is the only branch that calls
            // the completion callback.
            case UpdateError.UpdateError_OK:
                if (m_Slider != null)
                {
                    m_Slider.value = 1;
                }
                if (m_fnAppUpdateUIComplete != null)
                {
                    m_fnAppUpdateUIComplete(eError);
                }
                break;
            // The app itself must be replaced: opens the two-button prompt tagged AppUpdate, so
            // the right button opens the web page.
            case UpdateError.UpdateError_AppNeedUpdate:
                m_UpdateBtn = UpdateBtn.AppUpdate;
                m_ConnLabel.text = UpdateBoxDes.m_TopApp;
                m_MianBan.SetActive(true);
                break;
            // Any other error opens the restart panel, whose button reruns BeginUpdate.
            default:
                m_ReStartMianBan.SetActive(true);
                m_ReStartLabel.text = UpdateErrorDes.UpdateErrorDic[eError];
                break;
        }
    }

    /// <summary>
    /// The controller calls this for a download without wifi. It opens the prompt with the size in
    /// two decimals (3.5 becomes 3.50) and tags it so the right button sets the matching download
    /// choice. For other events the panel opens with its previous text and button kind. Returns
    /// true in every case.
    /// </summary>
    public bool SelfFNNoWifiUpdateEvent(UpdateEvent eUpdateEvent, float FileSize)
    {
        m_MianBan.SetActive(true);
        if (eUpdateEvent == UpdateEvent.UpdateEvent_DownLoadRes)
        {
            m_UpdateBtn = UpdateBtn.ResUpdate;
            m_ConnLabel.text = UpdateBoxDes.m_TopResLeft + FileSize.ToString("0.00") + UpdateBoxDes.m_TopResRight;
        }
        if (eUpdateEvent == UpdateEvent.UpdateEvent_DownLoadHttpApp)
        {
            m_UpdateBtn = UpdateBtn.AppDownload;
            m_ConnLabel.text = UpdateBoxDes.m_TopResLeft + FileSize.ToString("0.00") + UpdateBoxDes.m_TopAppDownloadRight;
        }
        return true;
    }

    public void ReStartOnClick(GameObject go)
    {
        UpdateControllerEx.instance.BeginUpdate();
        m_ReStartMianBan.SetActive(false);
    }

    /// <summary>
    /// The left button quits the application, whatever the prompt was.
    /// </summary>
    public void LeftButton_OnClick(GameObject go)
    {
        m_MianBan.SetActive(false);
        Application.Quit();
    }

    /// <summary>
    /// Acts on the prompt kind. AppUpdate opens the web page, ResUpdate and AppDownload set the
    /// controller's matching download choice, and MD5Diff restarts the update. NoInit only hides
    /// the panel.
    /// </summary>
    public void RightButton_OnClick(GameObject go)
    {
        m_MianBan.SetActive(false);
        if (m_UpdateBtn == UpdateBtn.AppUpdate)
        {
            UpdateControllerEx.instance.OpenWeb();
        }
        else if (m_UpdateBtn == UpdateBtn.ResUpdate)
        {
            UpdateControllerEx.instance.m_DecideDownload = DownloadResChoose.DOWNLOAD;
        }
        else if (m_UpdateBtn == UpdateBtn.AppDownload)
        {
            UpdateControllerEx.instance.m_HttpDecideDownload = DownloadResChoose.DOWNLOAD;
        }
        else if (m_UpdateBtn == UpdateBtn.MD5Diff)
        {
            UpdateControllerEx.instance.BeginUpdate();
        }
    }

    /// <summary>
    /// Depth-first name search. Each child is compared before its own subtree is searched, and that
    /// subtree is searched before the next sibling. So a deep match under an earlier child wins
    /// over a later direct child. The root itself is never compared; a null root or no match
    /// returns null.
    /// </summary>
    public static GameObject UP_FindChildInGameObject(GameObject gb, string szName)
    {
        if (gb == null)
        {
            return null;
        }
        int count = gb.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            Transform t = gb.transform.GetChild(i);
            if (t.name == szName)
            {
                return t.gameObject;
            }
            GameObject _go = UP_FindChildInGameObject(t.gameObject, szName);
            if (_go != null)
            {
                return _go;
            }
            
        }
        return null;
    }

    /// <summary>
    /// Takes T from the first object with the name, or returns null; it does not keep searching
    /// when that object lacks a T.
    /// </summary>
    public static T UP_FindChildInGameObject<T>(GameObject gb, string szName) where T : Component
    {
        if (gb == null)
        {
            return null;
        }
        GameObject _go = UP_FindChildInGameObject(gb, szName);
        if (_go != null)
        {
            return _go.GetComponent<T>();
        }
        else
        {
            return null;
        }
    }
    
    void OnEnable()
    {
        Log.Debug("AppUpdateUI OnEnable");
    }

    void OnDisable()
    {
        Log.Debug("AppUpdateUI OnDisable");
    }
}
