/*
 * Implements a ring-aimed spell. A press while enabled calls DataSet(false), which blocks camera
 * drag and further presses, shows the cancel button and spawns a ring effect under the screen
 * centre. Each frame, UseMagic runs while the pointer is over the map: it moves the ring to the
 * pointer's ground hit, highlights enemy units inside the radius and scrolls the camera near
 * screen edges. Lifting the pointer away from the object named BtnMagic_T casts through
 * ReleaseMagic, which sends the ring's x and z and then calls DataSet() to restore drag, hide
 * cancel, reset highlights and despawn the ring.
 */
using UnityEngine;
using ClientUI;
using Logic;
using System.Collections.Generic;
using DG.Tweening;

public class MagicalID4 : MgicalRealization
{
    private GameObject goMagicRing;
    private UnityObjectWrap goMagicRingWrap;
    private GameObject goEffect;
    private bool bRingDrag = false;

    /// <summary>
    /// Reported through MagicUsingState; ReleaseMagic moves it from normal to in-use, and nothing
    /// here moves it back.
    /// </summary>
    private Enum_MagicState m_MagicState = Enum_MagicState.Enum_Normal;

    /// <summary>
    /// Press flow: CLICK after the button goes down, OUT once the pointer has left the button, WAIT
    /// after release on the button, NONE when idle.
    /// </summary>
    private ClientUI.MagicUseState m_MagicUS = ClientUI.MagicUseState.MS_NONE;
    /// <summary>
    /// Set only by SetMagicEnabled; while false, presses are ignored and UseMagic skips ring
    /// updates and casting.
    /// </summary>
    private bool bMagicCDEnabled = true;
    private bool bPressEnabled = true;
    private bool bScenceDrag = true;

    public override bool GetScenceDragEnabled
    {
        get { return bScenceDrag; }
        set { bScenceDrag = value; }
    }

    public override Enum_MagicState MagicUsingState
    {
        get { return m_MagicState; }
        set { m_MagicState = value; }
    }

    /// <summary>
    /// Does what DataSet(true) does, except that highlighted unit materials are left as they are.
    /// </summary>
    public override void CancelPress()
    {
        bPressEnabled = true;
        bScenceDrag = true;
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
        m_MagicUS = ClientUI.MagicUseState.MS_NONE;
        GoCancelButton.SetActive(false);
        DestroyRing();
    }

    public void DestroyRing()
    {
        // Clears the drag flag even when no ring exists; the reference is nulled after the despawn
        // so later null checks see no ring.
        bRingDrag = false;
        if (goMagicRing != null)
        {
            goMagicRingWrap.Despawn();
            goMagicRing = null;
        }
    }

    private void AddMaigcRing()
    {
        if (Camera.main == null)
        {
            return;
        }
        // Rays from the screen centre, so the ring first appears there, 1 unit above the hit,
        // before UpdateMagicRing moves it to the pointer.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            UnityObjectWrap SkillWrap = LoadRealization.Instance.LoadEffectRes("MA02_missile02");

            if (SkillWrap == null)
            {
                return;
            }

            goMagicRingWrap = SkillWrap;
            goMagicRing = SkillWrap.m_kGO;

            if (null == goMagicRing)
            {
                return;
            }

            goMagicRing.transform.position = new Vector3(hit.point.x, hit.point.y + 1.0F, hit.point.z);
            bRingDrag = true;
        }
    }

    /*
     * 按魔法按钮出现一个魔法图，之后可以拖动到想释放魔法的位置，魔法图随鼠标移动
     * 如果释放在游戏界面内，则发送释放魔法命令，否则释放魔法取消
     * */
    public override void OnPress(bool bPress)
    {
        if (bPress)
        {
            if (bMagicCDEnabled && bPressEnabled)
            {
                DataSet(false);
                GuideEventMgr.UseMagic();
            }
        }
        else
        {
            // From CLICK the ring stays and the flow waits for another touch; from WAIT (the
            // button was tapped again while aiming) aiming is cancelled; from OUT, a release over
            // the button cancels and a release elsewhere casts.
            switch (m_MagicUS)
            {
                case MagicUseState.MS_CLICK:
                    {
                        m_MagicUS = ClientUI.MagicUseState.MS_WAIT;
                    }
                    break;
                case MagicUseState.MS_WAIT:
                    {
                        DataSet();
                    }
                    break;
                case MagicUseState.MS_OUT:
                    {
                        if (GetOnGameObect())
                        {
                            DataSet();
                            break;
                        }
                        else
                        {
                            ReleaseMagic();
                            break;
                        }
                    }
            }
        }
    }

    /// <summary>
    /// true leaves aiming: clears highlights and releases the ring; false enters aiming: disables
    /// camera drag, shows cancel and creates the ring.
    /// </summary>
    public void DataSet(bool bState = true)
    {
        bScenceDrag = bState;
        bPressEnabled = bState;
        GoCancelButton.SetActive(!bState);
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, bState);

        if (bState)
        {
            m_MagicUS = ClientUI.MagicUseState.MS_NONE;
            ResetUnitMaterial();
            DestroyRing();
        }
        else
        {
            // Set before AddMaigcRing so dragging is on even if no ring could be spawned; the ring
            // code then checks for a null ring.
            bRingDrag = true;
            m_MagicUS = ClientUI.MagicUseState.MS_CLICK;
            AddMaigcRing();
        }
    }

    // 释放魔法判断，法术状态，发送命令，显示
    public void ReleaseMagic()
    {
        // With no ring to read a target from, the call only resets aiming.
        if (goMagicRing == null)
        {
            DataSet();
            return;
        }
        if (m_MagicState == Enum_MagicState.Enum_Normal)
        {
            m_MagicState = Enum_MagicState.Enum_InUsed;
        }
        Logic.GeMain.Instance.SendUseMagic(Logic.GeMain.Instance.iPvpLocalID, goMagicRing.transform.localPosition.x, goMagicRing.transform.localPosition.z, -1);
        // Reset must come after the send, since it releases the ring whose position is read.
        DataSet();
        GuideEventMgr.FinishUseMagic();
    }

    public override void SetMagicEnabled(bool bEnabled)
    {
        // Disabling also drops any ring but leaves the cancel button and the press flow as they
        // are; enabling resets only the two flags.
        bMagicCDEnabled = bEnabled;
        bPressEnabled = bEnabled;

        if (!bEnabled)
        {
            DestroyRing();
        }
    }

    /// <summary>
    /// 技能使用逻辑状态
    /// </summary>
    public override void UseMagic()
    {
        // Nothing runs while the pointer is off the navigation mesh, so the ring and the
        // highlights stay where they were.
        if (Camera.main == null || !InMap())
        {
            return;
        }

        // Leaving the button while still in CLICK marks the drag as OUT, which makes a later
        // release cast instead of wait.
        if (!GetOnGameObect() && (m_MagicUS == ClientUI.MagicUseState.MS_CLICK))
        {
            m_MagicUS = ClientUI.MagicUseState.MS_OUT;
        }

        if (bMagicCDEnabled)
        {
            if (bRingDrag)
            {
                UpdateMagicRing();
            }

            /*手指释放屏幕 && bRingDrag==true ==> 圈中只存在魔法图*/
            if (Input.GetMouseButtonUp(0) && bRingDrag && goMagicRing && !GetOnGameObect())
            {
                ReleaseMagic();
            }
        }
    }

    /// <summary>
    /// 更新魔法光环位置和改变敌方单位材质
    /// </summary>
    public void UpdateMagicRing()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit) && (goMagicRing != null))
        {
            // Follows the pointer's ground hit, 0.1 above it; a miss leaves the ring in place.
            goMagicRing.transform.position = new Vector3(hit.point.x, hit.point.y + 0.1F, hit.point.z);
        }

        UnitInDamageArea();

        // Edge scrolling happens only while dragging (CLICK or OUT) with scene drag turned off,
        // not while waiting for a tap.
        if ((m_MagicUS != MagicUseState.MS_WAIT) && (m_MagicUS != MagicUseState.MS_NONE) && (!bScenceDrag))
        {
            ScCameraDrag();
        }

    }

    /// <summary>
    /// 改变敌方单位的材质
    /// </summary>
    private void UnitInDamageArea()
    {
        if (goMagicRing == null)
        {
            return;
        }

        int iCamp = Logic.BeMain.KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex);
        // Scaled by 100 and truncated to match unit positions; for example, a ring at x = 3.456
        // gives 345.
        int iMagicPosX = (int)(goMagicRing.transform.localPosition.x * 100);
        int iMagicPosY = (int)(goMagicRing.transform.localPosition.z * 100);
        FreeList freeList = Logic.BeMain.KLogicMain.GetAllUnitList();
        int iCount = freeList.Count;
        for (int i = 0; i < iCount; ++i)
        {
            BeUnit unit = (BeUnit)freeList[i].v;
            if (unit == null)
            {
                continue;
            }
            // 中队敌方
            if (unit.KAttr.ICamp != iCamp)
            {
                // Comparing squared distances avoids a square root. With IDis 300 and collision 50
                // the limit is 350, so a unit 200 and 250 away gives 102500 < 122500 and is
                // highlighted.
                int iCollisionDis = IDis + unit.KAttr.kUnitRes.iCollision;
                int deltaX = unit.KAttr.iPosX - iMagicPosX;
                int deltaY = unit.KAttr.iPosY - iMagicPosY;
                int iDisSquare = deltaX * deltaX + deltaY * deltaY;
                if (iDisSquare < (iCollisionDis * iCollisionDis))
                {
                    ChangeMaterial(unit, true);

                }
                else
                {
                    ChangeMaterial(unit, false);
                }
            }
        }
    }

    private List<BattleMaterialUnit> BattleUnitMatList = new List<BattleMaterialUnit>();

    /// <summary>
    /// Units with no wrap or no character root are skipped. Each in-range call appends the unit's
    /// materials to BattleUnitMatList, so entries repeat frame after frame until ResetUnitMaterial
    /// clears the list.
    /// </summary>
    private void ChangeMaterial(BeUnit bUnit, bool bIn)
    {
        UnityObjectWrap Obj = GeUnitMgr.Instance.GetUnitObjectWrapByID(bUnit.KAttr.iUnitID);
        if (null == Obj)
        {
            return;
        }
        CharacterGORootWrap kInfoGO = Obj.m_kUnityObjectRoot as CharacterGORootWrap;
        if (kInfoGO == null)
        {
            return;
        }

        BattleMaterialUnit[] BmuArray = kInfoGO.BmuArray;

        for (int i = 0; i < BmuArray.Length; i++)
        {
            if (bIn)
            {
                BmuArray[i].ChangeMagicalMat(BattleMaterialUnit.BattleMatType.IN_MAGICAL);
                BattleUnitMatList.Add(BmuArray[i]);
            }
            else
            {
                BmuArray[i].ChangeMagicalMat(BattleMaterialUnit.BattleMatType.NOIN_MAGICAL);
            }
        }
    }

    /// <summary>
    /// Sets every recorded material back to normal, once per entry, then empties the list; it is
    /// called only from DataSet(true).
    /// </summary>
    private void ResetUnitMaterial()
    {
        for (int i = 0; i < BattleUnitMatList.Count; i++)
        {
            BattleUnitMatList[i].ChangeMagicalMat(BattleMaterialUnit.BattleMatType.NOIN_MAGICAL);
        }
        BattleUnitMatList.Clear();
    }

    /// <summary>
    /// True when the pointer hits the BtnMagic_T collider as seen by any NGUI camera of the 3D UI
    /// event type. Each such camera uses its own culling and event masks and its range distance, or
    /// the clip-plane span when the range is not positive.
    /// </summary>
    private bool GetOnGameObect()
    {
        if (UICamera.Raycast(Input.mousePosition))
        {
            for (int i = 0; i < UICamera.list.size; ++i)
            {
                UICamera cam = UICamera.list.buffer[i];

                if (cam.eventType != UICamera.EventType.UI_3D)
                {
                    continue;
                }

                Camera uiCam = cam.cachedCamera;
                Ray mouseRay = cam.camera.ScreenPointToRay(Input.mousePosition);
                int mask = uiCam.cullingMask & (int)cam.eventReceiverMask;
                float dist = (cam.rangeDistance <= 0) ? uiCam.farClipPlane - uiCam.nearClipPlane : cam.rangeDistance;

                RaycastHit[] hits = Physics.RaycastAll(mouseRay, dist, mask);

                foreach (RaycastHit hit in hits)
                {
                    if ("BtnMagic_T" == hit.collider.gameObject.name)
                    {
                        Log.Debug("hits.name:" + hit.collider.gameObject.name);
                        return true;
                    }
                }
            }
        }

        return false;
    }


}
