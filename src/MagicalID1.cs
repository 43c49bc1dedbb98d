/*
 * Drives a targeted magic that is armed by pressing and releasing its button, then fired by
 * tapping the map. OnPress moves through click and wait states, locking camera drag and showing a
 * cancel button and a preview model. UseMagic, called repeatedly, keeps the preview under the
 * pointer through ModelChuiZi. On a tap it raycasts the ground, spawns the effect there and sends
 * its position through GeMain. CancelPress and SetMagicEnabled(false) restore dragging and remove
 * the preview, and SetMagicEnabled(false) also despawns the fired effects through UseSkillEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class MagicalID1 : ClientUI.MgicalRealization
{

    /// <summary>
    /// Set once a release completes arming; UseMagic does nothing until it is true.
    /// </summary>
    bool bMagicPressEnabled;
    Enum_MagicState m_MagicState;
    UnityObjectWrap goEffect;
    /// <summary>
    /// While false, OnPress ignores all input.
    /// </summary>
    bool bMagicCDEnabled = true;
    UnityObjectWrap goChuiZi;
    bool bShowChuiZi;
    /// <summary>
    /// Collects every fired effect so UseSkillEnd can despawn them together.
    /// </summary>
    List<UnityObjectWrap> ltGoEfect = new List<UnityObjectWrap>();
    ClientUI.MagicUseState m_eUseState;
    Vector3 vcPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Whether camera drag is allowed for this magic, exposed through GetScenceDragEnabled.
    /// </summary>
    bool bScenceDrag=true;
    public override bool GetScenceDragEnabled
    {
        get
        {
            return bScenceDrag;
        }
        set
        {
            bScenceDrag = value;
        }
    }
    public override void CancelPress()
    {
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
        bScenceDrag = true;
        bMagicPressEnabled = false;
        bShowChuiZi = false;

		GoCancelButton.SetActive( false );

        if (goChuiZi != null)
        {
            goChuiZi.Despawn();
            goChuiZi = null;
        }

    }
    public override void OnPress(bool bPress)
    {
        if (!bMagicCDEnabled)
        {
            return;
        }

        // A press while waiting with the cancel button shown disarms the magic and returns to
        // MS_NONE instead of starting a new click.
        if (m_eUseState == ClientUI.MagicUseState.MS_WAIT && GoCancelButton.activeSelf)
        {
            CancelPress();
            m_eUseState = ClientUI.MagicUseState.MS_NONE;
            return;
        }

        if (bPress)
        {
            bScenceDrag = false;
            m_eUseState = ClientUI.MagicUseState.MS_CLICK;
            CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, false);
        }
        else
        {
            // Only a release that follows a press handled here arms the magic. The cancel button
            // and preview appear only in the Enum_Normal state.
            if (m_eUseState == ClientUI.MagicUseState.MS_CLICK)
            {
                m_eUseState = ClientUI.MagicUseState.MS_WAIT;
                bMagicPressEnabled = true;
                vcPoint = GetCenterPos();

                if (MagicUsingState == Enum_MagicState.Enum_Normal)
                {
                    bShowChuiZi = true;
					GoCancelButton.SetActive( true );
                }
            }
        }

    }
    public override Enum_MagicState MagicUsingState 
    { 
        get{ return m_MagicState;}
        set { m_MagicState = value; } 
    }

    private Vector3 GetHitPos()
    {
        if (Camera.main == null)
        {
            return Vector3.zero;
        }
        RaycastHit mr;
        
        Vector3 hitPos = new Vector3(0, 0, 0);
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] arrHit = Physics.RaycastAll(r, 100f, 1);


        for (int i = 0; i < arrHit.Length; i++)
        {
            AnimationControl con = arrHit[i].transform.GetComponent<AnimationControl>();
            if (con == null)
            {
                mr = arrHit[i];
                hitPos = new Vector3(r.GetPoint(mr.distance).x, 0.5f, r.GetPoint(mr.distance).z);
                break;
            }
            else
            {
                if (i == arrHit.Length - 1)
                {
                    return hitPos;
                }
            }

        }

        return hitPos;
    }
    /// <summary>
    /// Casts through the screen centre against the Default layer (mask 1) and takes the first hit
    /// without an AnimationControl, with height pinned to 0.5. Returns zero when nothing is hit or
    /// every hit carries an AnimationControl.
    /// </summary>
    private Vector3 GetCenterPos()
    {
        RaycastHit mr;
        Vector3 hitPos = new Vector3(0, 0, 0);
        Ray r = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit[] arrHit = Physics.RaycastAll(r, 100f, 1);
        for (int i = 0; i < arrHit.Length; i++)
        {
            AnimationControl con = arrHit[i].transform.GetComponent<AnimationControl>();
            if (con == null)
            {
                mr = arrHit[i];
                hitPos = new Vector3(r.GetPoint(mr.distance).x, 0.5f, r.GetPoint(mr.distance).z);
                break;
            }
            else
            {
                if (i == arrHit.Length - 1)
                {
                    return hitPos;
                }
            }

        }

        return hitPos;
    }

    /// <summary>
    /// Each call handles one case: load the preview if it is wanted and missing, move it to the
    /// pointer hit if it exists and the pointer is in the map, or despawn it once it is no longer
    /// wanted. Loading and first positioning happen on separate calls.
    /// </summary>
    public void ModelChuiZi()
    {
        if (goChuiZi == null && bShowChuiZi)
        {

            goChuiZi = SingletonBehaviourGO<LoadRealization>.Instance.LoadEffectRes("Chuizi_sca");
        }
        else if (bShowChuiZi)
        {
            if (InMap())
            {
                goChuiZi.m_kTranform.position = GetRayHitPoint();
            }
        }
        else if (!bShowChuiZi  && goChuiZi != null)
        {
            goChuiZi.Despawn();
            goChuiZi = null;
        }
    }
    /// <summary>
    /// Same ground pick as GetCenterPos, but from the mouse position, and it returns zero when
    /// there is no main camera.
    /// </summary>
    private Vector3 GetRayHitPoint()
    {
        if (Camera.main == null)
        {
            return Vector3.zero;
        }
        RaycastHit mr;
        Vector3 hitPos = new Vector3(0, 0, 0);
        Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] arrHit = Physics.RaycastAll(r, 100f, 1);

        for (int i = 0; i < arrHit.Length; i++)
        {
            AnimationControl con = arrHit[i].transform.GetComponent<AnimationControl>();
            if (con == null)
            {
                mr = arrHit[i];
                hitPos = new Vector3(r.GetPoint(mr.distance).x,0.5f, r.GetPoint(mr.distance).z);
                break;
            }
            else
            {
                if (i == arrHit.Length - 1)
                {
                    return hitPos;
                }
            }
        }

        return hitPos;
    }

    /// <summary>
    /// Disabling resets the state to Enum_Normal, restores dragging, and removes the preview and
    /// every fired effect; enabling only sets the flag.
    /// </summary>
    public override void SetMagicEnabled(bool bEnabled)
    {
        bMagicCDEnabled = bEnabled;
        if (!bEnabled)
        {
            bScenceDrag = true;
            CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
            bMagicPressEnabled = false;
            MagicUsingState = Enum_MagicState.Enum_Normal;
            if (goChuiZi != null)
            {
                goChuiZi.Despawn();
                goChuiZi = null;
            }
            UseSkillEnd();
        }
    }

    public override void UseMagic()
    {
        if (Camera.main == null)
        {
            return;
        }
        // Nothing happens until OnPress has armed the magic.
        if (!bMagicPressEnabled)
        {
            return;
        }

        if (!InMap())
        {
            return;
        }

        ModelChuiZi();

        // A click on the skill button while the cancel button is visible is left for OnPress to
        // handle.
        if (Input.GetMouseButtonDown(0))
        {
            if (GetOnCancelButton() && GoCancelButton.activeSelf)
            {
                return;
            }

            // Hiding the preview here lets the next ModelChuiZi call despawn it.
            bShowChuiZi = false;
            RaycastHit mr;
            Vector3 hitPos = new Vector3(0, 0, 0);
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] arrHit = Physics.RaycastAll(r, 100f, 1);
            for (int i = 0; i < arrHit.Length; i++)
            {
                AnimationControl con = arrHit[i].transform.GetComponent<AnimationControl>();
                if (con == null)
                {
                    mr = arrHit[i];
                    hitPos = new Vector3(r.GetPoint(mr.distance).x, 0.5f, r.GetPoint(mr.distance).z);
                    break;
                }
                else
                {
                    // If every hit carries an AnimationControl, no ground point exists and nothing
                    // is fired.
                    if (i == arrHit.Length - 1)
                    {
                        return;
                    }
                }

            }

            goEffect = SingletonBehaviourGO<LoadRealization>.Instance.LoadEffectRes("MA03_missile03");
            if (goEffect == null)
            {
                return;
            }

            goEffect.m_kTranform.position = hitPos;

            if (MagicUsingState == Enum_MagicState.Enum_Normal)
            {
                MagicUsingState = Enum_MagicState.Enum_Useing;
            }

            // Sends the effect's local x and z, read after placing it at the world hit point.
            GeMain.Instance.SendUseMagic(GeMain.Instance.iPvpLocalID, goEffect.m_kTranform.localPosition.x, goEffect.m_kTranform.localPosition.z, -1);


            if (GoCancelButton.gameObject.activeSelf)
            {
                GoCancelButton.gameObject.SetActive(false);
            }

            ltGoEfect.Add(goEffect);
        }
        ScCameraDrag();
    }
    /// <summary>
    /// True when the first entry of UICamera.GetMouseORTOuch, or the hovered object, is the game
    /// UI's skill button.
    /// </summary>
    private bool GetOnCancelButton()
    {
        GameObject go = FighterView.Instance.GameUIInstance.kBtnSkill.gameObject;
        if (UICamera.GetMouseORTOuch[0].current == go || UICamera.hoveredObject == go)
        {
            return true;
        }
        return false;
    }
    public void UseSkillEnd()
    {
        foreach (UnityObjectWrap go in ltGoEfect)
        {
            // Only effects still active are despawned, but the list is cleared either way.
            if (go.m_kGO != null && go.m_kGO.activeSelf)
            {
                go.Despawn();
            }
        }
        ltGoEfect.Clear();
    }
}
