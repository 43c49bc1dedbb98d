/*
 * Moves the battle camera's center point each tick to follow units, whose positions are stored in
 * hundredths of a world unit. CameraFollowUpdate is the per-tick entry point. A scripted force
 * move runs first and ends the tick, a running guide coroutine pauses all following, and until
 * guide step 5 is done the guide unit is tracked. Otherwise a target is selected and the current
 * mode runs: FinalTurn tracks the local hero for a fixed time and then switches to Normal.
 * ClickOnSet and ReDragScreenSet suspend following after player input, and they only act once
 * InitCameraFollowData has set m_bStartUpdate.
 */
using UnityEngine;
using System.Collections;
using static Logic.BeMain;
using System.Collections.Generic;
using Logic;

public class LevelCameraFollow
{
    public enum ClickType
    {
        None,
        NoClick,
        Click_On,
    };

    public enum CameraFollowType
    {
        None,
        CameraFollow_FinalTurn,
        CameraFollow_Normal,
         
    };

    /// <summary>
    /// Durations in milliseconds, compared against sums of the delta passed to each update;
    /// InitForceMove converts seconds to the same unit.
    /// </summary>
    const int m_iToFollowTime = 3000;
    const int m_iFinalTurnFollowTime = 15000;
    const int m_iSelectUnitTime = 1000;
    const int m_iWaitTime = 500;

    bool m_bFollow = false;
    int m_iNoDragTime = 0;
    
    CameraFollowType m_eCameraFollowType = CameraFollowType.None;
    ClickType m_eClickType = ClickType.None;
    static LevelCameraFollow m_Inst = new LevelCameraFollow();    
    Vector3 CurrCameraVec = Vector3.zero;
    Vector3 TargetCameraVec = Vector3.zero;

    Logic.BeUnit m_kHero = null;
    Logic.BeUnit m_kOldHero = null;
    /// <summary>
    /// A fraction of the remaining gap applied on each CameraMove call, not per unit of time: a
    /// 10-unit gap closes by 2 on one call.
    /// </summary>
    float m_iMoveSpeed = 0.2f;
    /// <summary>
    /// Milliseconds elapsed since SetFinalTurnState reset it to zero.
    /// </summary>
    int iCamaraMoveTime = 0;
    /// <summary>
    /// Singleton.
    /// </summary>
    public static LevelCameraFollow Instance
    {
        get
        {
            return m_Inst;
        }
    }

    /// <summary>
    /// True while the camera is still easing toward a newly chosen target through CameraMove; false
    /// once it is close enough that FollowHero snaps to the target each tick.
    /// </summary>
    bool m_bFollowUnit = false;

    bool m_bStartUpdate = false;

    int m_iSelectUnitSpendTime = 0;
    int m_iWaitSpendTime = 0;
    bool m_bUnitDeadSelect = false;

    bool m_bParallelMove = false;
    public bool bParallelMove
    {
        get { return m_bParallelMove; }
    }
    /// <summary>
    /// Fixed z in hundredths used when parallel move is on; the default 1000 gives a world z of 10.
    /// </summary>
    int m_iRealZOnParallel = 1000;

    public int iRealZOnParallel
    {
        get { return m_iRealZOnParallel; }
    }

    /// <summary>
    /// Force move state: the center moves linearly from ForceMoveFromVec by the offset (m_fForceX,
    /// m_fForceZ) over m_iForceMoveTime milliseconds.
    /// </summary>
    bool m_bForceMove = false;
    int m_iForceMoveTime = 0;
    int m_iForceMoveSpendTime = 0;
    float m_fForceX = 0f;
    float m_fForceZ = 0f;
    Vector3 ForceMoveFromVec = Vector3.zero;
    Vector3 ForceMoveVec = Vector3.zero;

    public void SetUnitInGuide(Logic.BeUnit kTemp)
    {
        m_kUnitInGuide = kTemp;
    }

    public void InitCameraFollowData()
    {
        m_bStartUpdate = true;
        m_kHero = null;
        ReDragScreenSet();

        // ReDragScreenSet has just cleared m_bFollow, so it is set again here to make following
        // start at once.
        m_bFollow = true;

        // The level id is mapped through the barrier table to a map id; if no barrier row exists,
        // the level id itself is used as the map id.
        Table.Barrier barrierData = Logic.StaticData.KBarrierTableInfo.Get((uint)Singleton<LevelDataMgr>.Instance.ICurLevelID);

        Table.Map mapData = null;

        if (barrierData != null)
        {
            mapData = Logic.StaticData.KMapTableInfo.Get((int)barrierData.uMapID);
        }
        else
        {
            mapData = Logic.StaticData.KMapTableInfo.Get(Singleton<LevelDataMgr>.Instance.ICurLevelID);
        }

        if (mapData != null)
        {
            // Zero disables parallel move; any other value turns it on and is stored as the fixed
            // z in hundredths.
            if (mapData.iParallelMove == 0)
            {
                m_bParallelMove = false;
            }
            else
            {
                m_bParallelMove = true;
                m_iRealZOnParallel = mapData.iParallelMove;
            }
        }
    }
    public void CloseCameraFollow()
    {
        m_bStartUpdate = false;
        m_eCameraFollowType = CameraFollowType.None;
    }

    //当进入到战斗的时候 优先镜头选择，木有的话任意找
    public void CameraFollowUpdate(int iDetlaTime)
    {
        // The force move overrides everything else, and while it runs the no-drag timer does not
        // advance.
        if (m_bForceMove)
        {
            ForceMove(iDetlaTime);
            return;
        }

        if (bGuideContine)
        {
            return;
        }

        if (!GuideManager.Instance.GetStepDone(5))
        {
            UpdateCameraGuide(iDetlaTime);
            return;
        }

        SelectFollowUnit(iDetlaTime);
        
        UpdateCamera(iDetlaTime);

        // The no-drag timer runs only while following is off and no click is held. Because the
        // check comes before the add, with 100 ms ticks the timer holds 3100 after 31 ticks, and
        // the 32nd tick turns following back on.
        if (m_bFollow || m_eClickType == ClickType.Click_On)
        {
            return;
        }
        if (m_iNoDragTime > m_iToFollowTime)
        {
            m_bFollow = true;
            m_iNoDragTime = 0;
            return;
        }

        m_iNoDragTime += iDetlaTime;
    }

    /// <summary>
    /// Takes the first unit in the list that is a hero and belongs to the local player index; if
    /// none is found it returns false and leaves m_kHero as it was.
    /// </summary>
    bool SelectHero()
    {
        int iPlayerCamp = KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex);

        FreeList unit_list_ = KLogicMain.GetAllUnitList();
        for (int i = 0, s_ = unit_list_.Count; i < s_; ++i)
        {
            Logic.BeUnit unit = (Logic.BeUnit)unit_list_[i].v;
            if (unit == null) continue;
            if (unit.KAttr.uUnitRace == UnitRaceType.U_Hero && unit.KAttr.iPlayerIndex == GeMain.Instance.iPvPLocalIndex)
            {
                m_kHero = unit;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the forefront unit of the local player's camp; when there is none, kFollowUnit is left
    /// unchanged and false is returned.
    /// </summary>
    bool SelectUnit(ref Logic.BeUnit kFollowUnit)
    {
        Logic.BeUnit pcForefontUnit = KLogicMain.GetForefrontUnit(KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex));

        if (pcForefontUnit == null)
        {
            return false;
        }

        kFollowUnit = pcForefontUnit;
        return true;
    }

    void SelectFollowUnit(int iDetlaTime)
    {
        //选择英雄要尽量靠前
        if (m_bFollow)
        {
            if (m_kHero == null)
            {
                // The forefront unit may also be null, in which case this branch runs again on the
                // next tick.
                SelectUnit(ref m_kHero);
                m_iSelectUnitSpendTime = 0;
                return;
            }
            // When the target dies, the wait counter builds up to more than 500 ms and then sets
            // the flag; the next call reselects. While waiting, control falls through to the camp
            // check below.
            if (m_kHero.IsDead())
            {
                //目标死亡选择等待需要一段时间，这样体验好点
                if (m_bUnitDeadSelect)
                {
                    SelectUnit(ref m_kHero);
                    m_bUnitDeadSelect = false;
                    m_iSelectUnitSpendTime = 0;
                    return;
                }
                else
                {
                    m_iWaitSpendTime += iDetlaTime;

                    //等待
                    if (m_iWaitSpendTime > m_iWaitTime)
                    {
                        m_bUnitDeadSelect = true;
                        m_iWaitSpendTime = 0;
                    }
                }

            }

            //每隔1秒选择一个新的距离敌人基地最近的目标
            if (m_kHero.KAttr.ICamp != KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
            {
                // This reselection timer advances only while the target's camp differs from the
                // local player's camp, and it triggers after more than 1000 ms.
                m_iSelectUnitSpendTime += iDetlaTime;

                if (m_iSelectUnitSpendTime > m_iSelectUnitTime
                    && m_kHero.KAttr.ICamp != KLogicMain.GetPlayerCamp(GeMain.Instance.iPvPLocalIndex))
                {
                    SelectUnit(ref m_kHero);
                    m_iSelectUnitSpendTime = 0;
                }

            }
        }
    }

    public void UpdateCamera(int iDeltaTime)
    {
        switch (m_eCameraFollowType)
        {
            case CameraFollowType.CameraFollow_Normal:
                UpdateCameraNormal(iDeltaTime);
                break;
            case CameraFollowType.CameraFollow_FinalTurn:
                UpdateCameraFinalTurn(iDeltaTime);
                break;
            default:
                break;
        }
    }

    public void UpdateCameraNormal(int iDeltaTime)
    {
        if (!m_bFollow || m_kHero == null)
        {
            return;
        }

        if (m_kHero.IsDead())
        {
            return;
        }

        // A changed target restarts easing, so the camera glides to it instead of jumping.
        if (m_kOldHero != m_kHero)
        {
            m_bFollowUnit = true;
            m_kOldHero = m_kHero;
        }

        if (m_bFollowUnit)
        {
            CameraMove(m_kHero);
        }
        else
        {
            FollowHero(m_kHero);
        }
    }

    //战斗启动初始用，开局十五秒自动跟随本方英雄
    public void UpdateCameraFinalTurn(int iDeltaTime)
    {
        // SetFinalTurnState clears m_kHero, so a fresh hero is picked here; if none exists yet,
        // the tick does nothing.
        if (m_kHero == null)
        {
            SelectHero();
        }

        if (m_kHero == null)
        {
            return;
        }

        iCamaraMoveTime += iDeltaTime;

        #region 镜头释放权限
        //除去初始一秒时间镜头不动以外，之后镜头移动均可操作
        if (iCamaraMoveTime > m_iSelectUnitTime)
        {
            CameraControlMgr.Instance.SetScenceDragEnabled(true);
        }
        #endregion

        // After 15000 ms the mode switches to Normal and m_kHero is kept, so Normal mode continues
        // with the same unit.
        if (iCamaraMoveTime < m_iFinalTurnFollowTime)
        {
            FollowHero(m_kHero);
        }
        else
        {
            m_eCameraFollowType = CameraFollowType.CameraFollow_Normal;
        }
    }

    public void UpdateCameraGuide(int iDeltaTime)
    {
        if (m_kUnitInGuide == null)
        {
            return;
        }
        
        //攻击目标消失的时候重新选
        if (m_kUnitInGuide.IsDead())
        {
            // A dead guide unit is replaced by the forefront unit; if there is none, the camera
            // stays put this tick.
            if (!SelectUnit(ref m_kUnitInGuide))
            {
                return;
            }
        }
        
        if (m_kOldHero != m_kUnitInGuide)
        {
            m_bFollowUnit = true;
            m_kOldHero = m_kUnitInGuide;
        }

        if (m_bFollowUnit)
        {
            CameraMove(m_kUnitInGuide);
        }
        else
        {
            FollowHero(m_kUnitInGuide);
        }
    }

    public void FollowHero(Logic.BeUnit kBeUnit)
    {
        // The position is snapped directly with no easing: iPosX 1250 becomes x 12.5. The y of
        // CurrCameraVec keeps whatever value it last held.
        CurrCameraVec.x = (kBeUnit.KAttr.iPosX) / 100f;

        if (!m_bParallelMove)
        {
            CurrCameraVec.z = (float)(kBeUnit.KAttr.iPosY) / 100f;
        }
        else
        {
            CurrCameraVec.z = (float)(m_iRealZOnParallel) / 100f;
        }
        CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = CurrCameraVec;
    }

    public void CameraMove(Logic.BeUnit kBeUnit)
    {
        // The camera's current center is read first, so a drag made between ticks becomes the
        // starting point of the easing.
        CurrCameraVec = CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos;

        TargetCameraVec.x = (kBeUnit.KAttr.iPosX) / 100f;

        float DisX = (kBeUnit.KAttr.iPosX / 100f) - CurrCameraVec.x;
        float DisZ = 0f;

        if (!m_bParallelMove)
        {
            TargetCameraVec.z = (kBeUnit.KAttr.iPosY) / 100f;
            DisZ = ((kBeUnit.KAttr.iPosY) / 100f) - CurrCameraVec.z;
        }
        else
        {
            TargetCameraVec.z = (m_iRealZOnParallel) / 100f;
            DisZ = (m_iRealZOnParallel) / 100f - CurrCameraVec.z;
        }

        // Only the x gap decides whether to snap. Within 0.7 both axes jump to the target and
        // easing ends; otherwise both gaps close by 20%, so gaps of x 5 and z 1 move by 1 and 0.2.
        if (Mathf.Abs(DisX) <= 0.7f)
        {
            CurrCameraVec.x += DisX;
            CurrCameraVec.z += DisZ;

            m_bFollowUnit = false;
        }
        else
        {
            CurrCameraVec.x += DisX * m_iMoveSpeed;
            CurrCameraVec.z += DisZ * m_iMoveSpeed;
        }
        
        CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = CurrCameraVec;
    }

    /// <summary>
    /// 镜头跟随设置到最后时刻，未开局前。
    /// </summary>
    public void SetFinalTurnState()
    {
        // Dragging stays off until UpdateCameraFinalTurn turns it back on after more than 1000 ms.
        m_eCameraFollowType = CameraFollowType.CameraFollow_FinalTurn;

        //开局前镜头不可以拖拽
        CameraControlMgr.Instance.SetScenceDragEnabled(false);

        //cd计数
        iCamaraMoveTime = 0;   
        
        m_kHero = null;
    }

    /// <summary>
    /// Click_On keeps the no-drag timer stopped until ReDragScreenSet runs. Clearing m_kOldHero
    /// makes the next followed target ease in from wherever the camera is.
    /// </summary>
    public void ClickOnSet()
    {
        if (m_bStartUpdate)
        {
            m_eClickType = ClickType.Click_On;
            m_iNoDragTime = 0;
            m_bFollow = false;
            m_kOldHero = null;
        }
    }

    /// <summary>
    /// This also forces Normal mode, which ends a FinalTurn phase early.
    /// </summary>
    public void ReDragScreenSet()
    {
        if (m_bStartUpdate)
        {
            m_eCameraFollowType = CameraFollowType.CameraFollow_Normal;
            m_eClickType = ClickType.NoClick;
            m_iNoDragTime = 0;
            m_bFollow = false;
            m_kOldHero = null;
        }
    }

    public void ForceMove(int iDeltaTime)
    {
        // The position is the spent fraction times the offset: 500 ms into a 2000 ms move places
        // the center 25% of the way along.
        m_iForceMoveSpendTime += iDeltaTime;

        ForceMoveVec.x = (m_fForceX * ((float)m_iForceMoveSpendTime / (float)m_iForceMoveTime)) + ForceMoveFromVec.x;
        ForceMoveVec.z = (m_fForceZ * ((float)m_iForceMoveSpendTime / (float)m_iForceMoveTime)) + ForceMoveFromVec.z;

        CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = ForceMoveVec;

        // At the end dragging is enabled again and the camera stays where the last step left it.
        if (m_iForceMoveSpendTime >= m_iForceMoveTime)
        {
            Log.Debug("m_iForceMoveSpendTime:" + m_iForceMoveSpendTime);
            CameraControlMgr.Instance.SetScenceDragEnabled(true);
            m_bForceMove = false;
        }
    }

    public void InitForceMove(float fForceMoveTime, Vector3 MoveFromVec, Vector3 MoveToVec)
    {
        m_bForceMove = true;
        // Seconds become milliseconds, so 1.5 becomes 1500. Only x and z are copied, which keeps
        // the y of the force move vectors at zero.
        m_iForceMoveTime = (int)(fForceMoveTime * 1000f);
        m_iForceMoveSpendTime = 0;
        ForceMoveFromVec.x = MoveFromVec.x;
        ForceMoveFromVec.z = MoveFromVec.z;

        CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = ForceMoveFromVec;

        m_fForceX = MoveToVec.x - MoveFromVec.x;
        m_fForceZ = MoveToVec.z - MoveFromVec.z;

        CameraControlMgr.Instance.SetScenceDragEnabled(false);
    }

    /// <summary>
    /// True while CameraMoveOnGuideStart runs; CameraFollowUpdate returns early while it is set,
    /// after handling any force move.
    /// </summary>
    bool bGuideContine = false;
    Logic.BeUnit m_kUnitInGuide;

    /// <summary>
    /// Each list needs at least three entries. The path is: stay, move 0 to 1, stay, move 1 to 2,
    /// stay, move 2 back to 0, and then the time scale is set to 1. With parallel move on, the
    /// caller's list entries are rewritten in place to the fixed z.
    /// </summary>
    public IEnumerator CameraMoveOnGuideStart(List<Vector3> VecLt, List<float> MoveTime, List<float> StayTime)
    {
        bGuideContine = true;

        if (m_bParallelMove)
        {
            for (int i = 0; i < VecLt.Count; i++)
            {
                VecLt[i] = new Vector3(VecLt[i].x, 0, m_iRealZOnParallel / 100f);
            }
        }
        yield return new WaitForSeconds(StayTime[0]);
        InitForceMove(MoveTime[0], VecLt[0], VecLt[1]);

        // InitForceMove returns at once while the move itself runs in CameraFollowUpdate, so each
        // wait adds the previous move's time. With StayTime[1] 1 and MoveTime[0] 2, the next move
        // starts 3 s later, one second after the camera arrives.
        yield return new WaitForSeconds((StayTime[1]) + MoveTime[0]);
        InitForceMove(MoveTime[1], VecLt[1], VecLt[2]);

        yield return new WaitForSeconds((StayTime[2]) + MoveTime[1]);
        InitForceMove(MoveTime[2], VecLt[2], VecLt[0]);

        yield return new WaitForSeconds(MoveTime[2]);
        //开始投送产兵，停止引导镜头
        GeMain.Instance.SendSetTimeScale(GeMain.Instance.iPvpLocalID, 1f);
        bGuideContine = false;
    }      
}
