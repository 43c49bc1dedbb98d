/*
 * Holds the unit model shown in the barracks and lets the player turn it by NGUI drag events or by
 * a single moving touch while pressed. SetModel takes a new model, collects its show-only
 * children, hides them and starts the Show action at once. Update watches for Show to end, then
 * switches back to a looping Stand and hides those children again. bPlayFinish links the two:
 * PlayModleShow sets it and Update clears it.
 */
using UnityEngine;

/// <summary>
/// Rotates a barracks unit model by touch and plays its Show action on tap, showing
/// "ShowEffect"/"ShowModel" children only while that action runs.
/// </summary>
public class RotationModel : MonoBehaviour
{
    private GameObject goModel;
    private bool bPlayFinish = false;
    private System.Collections.Generic.List<Transform> m_showTransform = new System.Collections.Generic.List<Transform>();
    private int m_iModelID;
    public GameObject GoModel
    {
        get { return goModel; }
    }

    /// <summary>
    /// Each drag event turns the model a fixed 12 degrees, however far the pointer moved. Events
    /// with |delta.x| of 0.5 or less are ignored. A rightward drag turns it by -12 about the up
    /// axis.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if(null != goModel)
        {
            if (delta.x > 0.5)
            {
                goModel.transform.Rotate(Vector3.up * -12);
            }
            else if(delta.x < -0.5)
            {
                goModel.transform.Rotate(Vector3.up * 12);
            }
        }
    }

    void PlayModleShow()
    {
        // A tap during Show does nothing, so the show sound and effects cannot restart
        // mid-animation.
        if (null != goModel && null != goModel.GetComponent<Animation>() && goModel.GetComponent<Animation>().IsPlaying(Logic.UnitActionType.Show.ToString()))
        {
            return;
        }

        if (null != goModel && null != goModel.GetComponent<AnimationControl>())
        {
            Logic.UnitActionType actionType = Logic.UnitActionType.Show;
            goModel.GetComponent<AnimationControl>().PlayAction(actionType, false);
            PlayModelShowSound();
            // Effects are turned on only for the first show of a cycle; bPlayFinish stays true
            // until Update sees Show end.
            if (!bPlayFinish)
            {
                HideOrShowEffect(true);
            }
        }
        else if(null != goModel)
        {
            Log.Error(string.Format("模型{0}缺少脚本AnimationControl", goModel.name));
        }
        // Set even when AnimationControl is missing, so Update may later hit the missing component
        // when switching back to Stand.
        bPlayFinish = true;
    }

    //模型放出声音
    void PlayModelShowSound()
    {
        // Plays a random show clip for the unit set by the second SetModel overload. Any missing
        // table row, clip count of zero or less, or null clip prefix means no sound.
        Table.Unit kUnitObj = Logic.StaticData.KUnitTableInfo.Get(m_iModelID);
        if (kUnitObj == null)
        {
            return;
        }

        if (kUnitObj.iShowSound <= 0)
        {
            return;
        }

        if (kUnitObj.sShowSound == null)
        {
            return;
        }

        // The clip name is the prefix with a 1-based number appended, so a draw of 0 plays prefix
        // + "1".
        int soundIndex = Logic.BeMain.KLogicMain.ActGetRandNum(0, kUnitObj.iShowSound) + 1;
        GameAssistSound.PlayAssistSoundbreak(kUnitObj.sShowSound + soundIndex);
    }
    
    void OnClick()
    {
        PlayModleShow();
    }

    /// <summary>
    /// Only records whether the model is held down; Update does the touch rotation while bIsPress
    /// is true.
    /// </summary>
    void OnPress(bool pressed)
    {
        if(null != current)
        {
            return;
        }
        current = this;
        if (pressed)
        {
            bIsPress = true;
        }
        else
        {
            bIsPress = false;
        }
        current = null;
    }

    private RotationModel current;
    private bool bIsPress = false;
    void Update()
    {
        if (null != goModel)
        {
            if (bIsPress)
            {
                // Touch turning applies 0.1 degree per pixel of horizontal movement, sign
                // inverted: a 50-pixel move right turns the model -5 degrees.
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        Vector2 delta = Input.GetTouch(0).deltaPosition;

                        if (delta.x >= 0)
                        {
                            goModel.transform.Rotate(Vector3.up * -0.1f * delta.x);
                        }
                        else
                        {
                            goModel.transform.Rotate(Vector3.up * -0.1f * delta.x);
                        }
                    }
                }
            }

            // Once Show stops after a show, the model goes back to looping Stand and the show
            // children are hidden again.
            if (bPlayFinish && null != goModel && null != goModel.GetComponent<Animation>() && (!goModel.GetComponent<Animation>().IsPlaying(Logic.UnitActionType.Show.ToString())))
            {
                Logic.UnitActionType actionType = Logic.UnitActionType.Stand;
                goModel.GetComponent<AnimationControl>().PlayAction(actionType, true);
                bPlayFinish = false;

                HideOrShowEffect(false);
            }
        }

    }

    /// <summary>
    /// Collects every transform in the model, including its root, whose name starts with
    /// "ShowEffect" or "ShowModel". GetComponentsInChildren without includeInactive skips inactive
    /// objects, so this must run while they are active. SetModel therefore calls it before hiding
    /// them.
    /// </summary>
    void SetShowTransform()
    {
        if(null == goModel)
        {
            return;
        }
        m_showTransform.Clear();
        Transform[] trans = goModel.GetComponentsInChildren<Transform>();
        foreach(Transform tran in trans)
        {
            if(tran.name.StartsWith("ShowEffect"))
            {
                m_showTransform.Add(tran);
            }
            if(tran.name.StartsWith("ShowModel"))
            {
                m_showTransform.Add(tran);
            }
        }
    }

    void HideOrShowEffect(bool show)
    {
        if (null == goModel)
        {
            return;
        }

        // Entries that were destroyed compare equal to null in Unity and are skipped.
        foreach(Transform tran in m_showTransform)
        {
            if(null != tran)
            {
                tran.gameObject.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Removes the model at once. m_showTransform keeps its old entries until the next SetModel
    /// clears them.
    /// </summary>
    public void DestroyModel()
    {
        if(null != goModel)
        {
            DestroyImmediate(goModel);
            goModel = null;
        }
    }

    /// <summary>
    /// Uses model ID 0 for the show sound lookup. Resetting bPlayFinish first lets PlayModleShow
    /// turn the show children on for this new model.
    /// </summary>
    public void SetModel(GameObject go)
    {
        goModel = go;
        bPlayFinish = false;
        SetShowTransform();
        HideOrShowEffect(false);
        m_iModelID = 0;
        PlayModleShow();
    }

    public void SetModel(GameObject go, int szUnitName)
    {
        goModel = go;
        bPlayFinish = false;
        SetShowTransform();
        HideOrShowEffect(false);
        // The ID must be set before PlayModleShow, because that call reads it to pick the show
        // sound.
        m_iModelID = szUnitName;
        PlayModleShow();
    }
}
