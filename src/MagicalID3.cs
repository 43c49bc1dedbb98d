/*
 * Casts the spell as soon as the button is pressed while MagicUsingState is Normal, sending the
 * local player's use command with no target point; releasing the button does nothing. CancelPress,
 * CancelOnClick and SetMagicEnabled(false) each despawn any ring through its wrap and then null
 * goMagicRing, so later null checks treat the ring as gone. The range helpers read the ring's
 * local x and z and scale them into unit coordinates. They then switch every material on each
 * enemy unit's model to the in-range or out-of-range look, and record the in-range ones so
 * ResetUnitMaterial can switch them back.
 */
using UnityEngine;
using ClientUI;
using Logic;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Spell that casts at once on press while its state is normal; the ring and range-highlight
/// helpers are kept alongside.
/// </summary>
public class MagicalID3 : MgicalRealization
{
    /// <summary>
    /// goMagicRing is the wrap's m_kGO, and despawning goes through goMagicRingWrap; goMagicRing ==
    /// null is what every other member reads as "no ring".
    /// </summary>
    private GameObject goMagicRing;
    private UnityObjectWrap goMagicRingWrap;
    private GameObject goEffect;
    private bool bRingDrag = false;
    private bool bRingCreate = false;

    /// <summary>
    /// OnPress casts only in Enum_Normal; this class changes the value only through the
    /// MagicUsingState setter.
    /// </summary>
    private Enum_MagicState m_MagicState = Enum_MagicState.Enum_Normal;

    private ClientUI.MagicUseState m_MagicUS = ClientUI.MagicUseState.MS_NONE;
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
    /// Restores press and camera drag and drops any ring so the next press starts from a clean
    /// state.
    /// </summary>
    public override void CancelPress()
    {
        bPressEnabled = true;
        bScenceDrag = true;
        // Turns the camera's DRAG_MAGIC drag back on together with bScenceDrag, so both report
        // scene drag as allowed.
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
        bRingDrag = false;
        bRingCreate = false;
        m_MagicUS = ClientUI.MagicUseState.MS_NONE;
        GoCancelButton.SetActive(false);
        // Nulling after Despawn stops a second cancel from despawning the same wrap again.
        if (goMagicRing != null)
        {
            goMagicRingWrap.Despawn();
            goMagicRing = null;
        }
    }

    public override void OnPress(bool bPress)
    {
        // Presses in any state other than Normal, and every release, fall through without sending
        // anything.
        if (bPress && m_MagicState == Enum_MagicState.Enum_Normal)
        {
            GuideEventMgr.UseFireMagic();
            // Sends no target: both coordinates are 0.
            Logic.GeMain.Instance.SendUseMagic(Logic.GeMain.Instance.iPvpLocalID, 0, 0, -1);
        }
    }

    /// <summary>
    /// Unlike CancelPress, leaves bRingDrag, bRingCreate and m_MagicUS as they were.
    /// </summary>
    public void CancelOnClick()
    {
        if (goMagicRing != null)
        {
            goMagicRingWrap.Despawn();
            goMagicRing = null;
        }
        bScenceDrag = true;
        CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
        bPressEnabled = true;
        GoCancelButton.SetActive(false);
    }

    public override void SetMagicEnabled(bool bEnabled)
    {
        bMagicCDEnabled = bEnabled;

        // Enabling only restores press; disabling also clears both ring flags and despawns any
        // ring.
        if (bEnabled)
        {
            bPressEnabled = true;
        }
        else
        {
            bPressEnabled = false;
            bRingDrag = false;
            bRingCreate = false;
            if (goMagicRing != null)
            {
                goMagicRingWrap.Despawn();
                goMagicRing = null;
            }
        }
    }

    /// <summary>
    /// 技能使用逻辑状态
    /// </summary>
    public override void UseMagic()
    {
    }

    /// <summary>
    /// Skips null entries and units in the local player's camp. Every other unit is set in or out
    /// on each call, so a unit that leaves the ring is switched back on the next call.
    /// </summary>
    private void UnitInDamageArea()
    {
        int iCamp = Logic.BeMain.KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex);

        if (goMagicRing == null)
        {
            return;
        }

        // Positions are scaled by 100 into the integer units unit positions use, e.g. 1.25 becomes
        // 125.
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
            if (unit.KAttr.ICamp == iCamp)
            {
                continue;
            }

            // Radius grows by the unit's collision size so units touching the edge count as
            // inside.
            int iCollisionDis = IDis + unit.KAttr.kUnitRes.iCollision;
            int deltaX = unit.KAttr.iPosX - iMagicPosX;
            int deltaY = unit.KAttr.iPosY - iMagicPosY;
            // Compares squared distances so no square root is needed.
            int iDisSquare = deltaX * deltaX + deltaY * deltaY;

            // Strictly less than: with IDis 300 and collision 50 the limit is 350, so deltas of
            // 200 and 250 give 102500 < 122500 and count as inside, while a unit exactly 350 away
            // does not.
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

    private List<BattleMaterialUnit> BattleUnitMatList = new List<BattleMaterialUnit>();

    /// <summary>
    /// Returns silently when the unit has no object wrap or its root is not a CharacterGORootWrap,
    /// so such units are neither highlighted nor recorded.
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
                // Added once per frame a unit is in range, so duplicates can build up until
                // ResetUnitMaterial clears them.
                BattleUnitMatList.Add(BmuArray[i]);
            }
            else
            {
                // Out-of-range entries are not removed from BattleUnitMatList; only
                // ResetUnitMaterial empties it.
                BmuArray[i].ChangeMagicalMat(BattleMaterialUnit.BattleMatType.NOIN_MAGICAL);
            }
        }
    }

    /// <summary>
    /// Sets every recorded entry back to the out-of-range look, duplicates included, and then
    /// empties the list so the next aiming pass starts fresh.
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
    /// True when the first pointer's current object or NGUI's hovered object is the kBtnSkill
    /// button.
    /// </summary>
    private bool GetOnCancelButton()
    {
        GameObject CancelButton = FighterView.Instance.GameUIInstance.kBtnSkill.gameObject;
        if (UICamera.GetMouseORTOuch[0].current == CancelButton || UICamera.hoveredObject == CancelButton)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test as GetOnCancelButton, but against GoGameObject.
    /// </summary>
    private bool GetOnGameObect()
    {
        if (UICamera.GetMouseORTOuch[0].current == GoGameObject || UICamera.hoveredObject == GoGameObject)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Leaves no ring when there is no main camera, the ray hits nothing or the effect fails to
    /// load. bRingCreate becomes true only after the ring has been positioned.
    /// </summary>
    private void AddMaigcRing()
    {
        if (Camera.main == null)
        {
            return;
        }
        // Ray goes through the screen centre, so the ring first appears on whatever lies there.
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

            // Placed 1.0 above the hit point.
            goMagicRing.transform.position = new Vector3(hit.point.x, hit.point.y + 1.0F, hit.point.z);
            bRingCreate = true;
        }
    }
}
