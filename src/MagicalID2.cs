/*
 * Drives a swipe magic. Pressing the button loads a hidden trail effect, moves to the using state
 * and locks camera drag. While the pointer is then held down, each UseMagic call sphere-casts from
 * the pointer, moves the effect to the first hit and passes the hits to IDJudge. IDJudge keeps a
 * map of units under the swipe. It reports a unit through GeMain when the unit enters the cast,
 * and again only if it leaves and returns. SetMagicEnabled(true) rearms the button; false resets
 * state and despawns the effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

public class MagicalID2 : ClientUI.MgicalRealization
{
    GameObject goEffect;
    UnityObjectWrap goEffectWrap;
    
    Enum_MagicState m_MagicState;

    /// <summary>
    /// True while the pointer is held after arming; casting and effect movement happen only while
    /// it is set.
    /// </summary>
    bool bQieXiGua = false;
    
    /// <summary>
    /// C#避免内存回收出现卡顿，把dictionary里的数进行复用
    /// </summary>
    Dictionary<Int64, Int64> dicPID = new Dictionary<Int64, Int64>();

    /// <summary>
    /// 技能按下，点击事件开始时为true，拿起为false，持续点，用于连续伤害
    /// </summary>
    private bool bPressEnabled = true;

    bool bMagicCDEnabled = true;
    /// <summary>
    /// Marker values stored in dicPID in place of a unit ID: HIT_NONE means not yet seen in this
    /// cast, and HIT_HIT_SCEND means already reported.
    /// </summary>
    enum UnitHit
    {
        HIT_NONE = -5,
        HIT_HIT_FIRST = -4,
        HIT_HIT_SCEND = -3,
    }

    bool bScenceDrag = true;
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
    public override void OnPress(bool bPress)
    {
        if (bPress && bPressEnabled)
        {
            // The effect is loaded hidden and first shown when a swipe runs.
            UnityObjectWrap a = SingletonBehaviourGO<LoadRealization>.Instance.LoadEffectRes("MA01_missile01");
            if (a == null)
            {
                return;
            }
            goEffectWrap = a;
            goEffect = a.m_kGO;
            if (goEffect == null)
            {
                return;
            }
            goEffect.transform.localScale = new Vector3(1,1,1);

            goEffect.SetActive(false);
            if (goEffect == null)
            {
                return;
            }
            // Arming from the normal state sends one use message with -1 coordinates and 0 as the
            // last argument.
            if (MagicUsingState == Enum_MagicState.Enum_Normal)
            {
                MagicUsingState = Enum_MagicState.Enum_Useing;
                GeMain.Instance.SendUseMagic(GeMain.Instance.iPvpLocalID, -1, -1, 0);
            }
            
            // Clearing this blocks further arming until SetMagicEnabled(true) is called.
            bPressEnabled = false;
            bScenceDrag = false;
            CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, false);
        }
    }
    public override Enum_MagicState MagicUsingState
    {
        get { return m_MagicState; }
        set { m_MagicState = value; }
    }
    
    public override void SetMagicEnabled(bool bEnabled)
    {
        bMagicCDEnabled = bEnabled;
        if (bEnabled)
        {
            bPressEnabled = true;
        }
        else
        {
            MagicUsingState = Enum_MagicState.Enum_Normal;
            bQieXiGua = false;
            if (goEffectWrap != null)
            {
                goEffectWrap.Despawn();
                goEffectWrap = null;
            }
        }
    }

    private void IDJudge(RaycastHit[] hits)
    {
        // Keys are copied because the loop changes values in the dictionary.
        List<Int64> ltKeys = new List<Int64>(dicPID.Keys);
        
        foreach (Int64 um in ltKeys)
        {
            if (dicPID[um] != 0)
            {
                dicPID[um] = (int)UnitHit.HIT_NONE;  //先变成-5，接下来的for表示在本次射线照射区中存在的unit，下个for则表示不在该射线区内但在dic中存在的unit，它们的状态改变是持续点击时情况一的不同反应
            }
        }

        int jFlag = 0;
        for (int j = 0; j < hits.Length; j++)
        {
            AnimationControl con = hits[j].transform.GetComponent<AnimationControl>();
            if (con == null)
            {
                continue;
            }

            GeUnit unit = con.Unit;
            if (unit == null)
            {
                continue;
            }
            jFlag++;
            Int64 PID = unit.UnitID;
            if (dicPID.ContainsKey(PID))
            {
                if (dicPID[PID] == (Int64)UnitHit.HIT_NONE)
                {
                    dicPID[PID] = (Int64)UnitHit.HIT_HIT_SCEND;  //上一次已在dic中且本次仍被射到的unit设置为-3，不再重复发送
                }
            }
            else
            {
                // A new unit stores its own ID as the value, which the last loop then sends.
                dicPID.Add(PID, PID);
            }
            
        }

        // Example for unit 7 over three casts. First cast: it is added as 7 and 7 is sent. Second
        // cast: it is reset to -5, hit again and becomes -3, so nothing is sent. Third cast: it is
        // missed, stays -5 and is removed, so a later hit sends it again.
        List<Int64> ltKeysDic = new List<Int64>(dicPID.Keys);
        int i = 0;
        foreach (Int64 um in ltKeysDic)
        {
            if (dicPID[um] == (int)UnitHit.HIT_NONE)  //本次没有射到的unit
            {
                dicPID.Remove(um);
                continue;
            }

            if (dicPID[um] != (int)UnitHit.HIT_HIT_SCEND)
            {
                GeMain.Instance.SendUseMagic(GeMain.Instance.iPvpLocalID,-1, -1, dicPID[um]);
                i++;
            }
        }
    }
    public override void UseMagic()
    {
        if (Camera.main == null)
        {
            return;
        }

        if (!bMagicCDEnabled)
        {
            // 跳出了摇杆CD时，我们前面锁定了场景移动，玩家一直没停下，所以必须得重置为true，否则玩家一直点击技能，场景不能移动
            if (!bScenceDrag && Input.touchCount == 0)
            {
                bScenceDrag = true;
                CameraControlMgr.Instance.SetDragState(CameraControlMgr.MapDragType.DRAG_MAGIC, true);
            }
            return;
        }

        //这两句判断是为让技能第一生效，否则第一进入的伤害判定机制会不准
        if (Input.GetMouseButtonDown(0))
        {
            // A down press starts a swipe only after the button has armed the magic.
            if (!bPressEnabled)
            {
                bQieXiGua = true;
            }
                
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!bPressEnabled)
            {
                // Releasing hides the effect and stops casting but keeps dicPID. A unit still
                // under the cast when the next swipe starts is not reported again.
                goEffect.SetActive(false);
                bQieXiGua = false;
            }
            
        }
        if (bQieXiGua)
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Sphere of radius 1.57 cast up to 100 units against the Default layer (mask 1).
            RaycastHit[] arrHit = Physics.SphereCastAll(r, 1.57f, 100f, 1);
            IDJudge(arrHit);
            

            if (arrHit.Length > 0)
            {
                // The effect sits at the first hit point, raised 0.5 and shifted 0.5 back on z.
                goEffect.transform.localPosition = new Vector3(arrHit[0].point.x, arrHit[0].point.y + 0.5f, arrHit[0].point.z - 0.5f);
            }
           
            if (!goEffect.activeSelf)
            {
                goEffect.SetActive(true);
            }

            ScCameraDrag();
        }
    }


}
