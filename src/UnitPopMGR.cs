/*
 * Keeps at most one UnitPop per unit ID. AddUnitPop creates a hidden pop and replaces any existing
 * one for that unit. Update initializes pending pops once their view unit exists, moves live pops
 * to follow their attach point and counts down their lifetime. It destroys a pop once its logic
 * unit is gone or its time has run out. ClearUnitPop destroys all of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitPopMGR
{
    /// <summary>
    /// Keyed by unit ID; each value's IUnitID equals its key.
    /// </summary>
    private Dictionary<long, UnitPop> dicUnitPop = new Dictionary<long, UnitPop>();

    #region 单例方法
    private static UnitPopMGR m_UnitPopMGR = null;
    public static UnitPopMGR Instance
    {
        get
        {
            if (m_UnitPopMGR == null)
            {
                m_UnitPopMGR = new UnitPopMGR();
            }
            return m_UnitPopMGR;
        }
    }
    #endregion


    public void ClearUnitPop()
    {
        // Keys are copied so that entries can be removed while looping.
        List<long> listKey = new List<long>(dicUnitPop.Keys);
        List<UnitPop> listValus = new List<UnitPop>(dicUnitPop.Values);
        foreach (long key in listKey)
        {
            if (dicUnitPop[key] != null)
            {
                GameObject.DestroyImmediate(dicUnitPop[key].gameObject);
            }

            dicUnitPop.Remove(key);
        }
    }

    public void AddUnitPop(long iUnitID,string text, string position, float yOff, int time)
    {
        GameObject goUnitPop = LoadRealization.Instance.LoadUI("Widgets/UnitPop", false);
        if (goUnitPop  == null)
        { return; }

        UnitPop unitPop = goUnitPop.GetComponent<UnitPop>();
        unitPop.gameObject.SetActive(false);
        // IUpdateT 0 marks the pop as not yet initialized; Update sets it to 1 when it calls
        // Initialization.
        unitPop.IUpdateT = 0;
        unitPop.IUnitID = iUnitID;
        unitPop.Text = text;
        unitPop.HPoint = position;
        unitPop.YOffSet = yOff;
        unitPop.ITime = time;

        // A second pop for the same unit destroys the first, so only the newest text shows.
        if (dicUnitPop.ContainsKey(iUnitID))
        {
            GameObject.DestroyImmediate(dicUnitPop[iUnitID].gameObject);
            dicUnitPop.Remove(iUnitID);
        }
        dicUnitPop.Add(iUnitID, unitPop);
    }

    private void DeleteUnitPop()
    { 
    
    }

    public void Update()
    {
        List<long> listKey = new List<long>(dicUnitPop.Keys);
        foreach (long iUnitID in listKey)
        {
            Logic.GeUnit geunit = Logic.GeUnitMgr.Instance.GetUnitByID(dicUnitPop[iUnitID].IUnitID);
            Logic.BeUnit beunit = Singleton<ClientMain>.Instance.m_mLogic.ActGetUnitByID(dicUnitPop[iUnitID].IUnitID);
            // Once the logic unit is gone its pop is destroyed. The return ends this pass, so the
            // remaining pops are handled on a later call.
            if (beunit == null)
            {
                if (dicUnitPop[iUnitID] != null && dicUnitPop[iUnitID].gameObject != null)
                {
                    GameObject.DestroyImmediate(dicUnitPop[iUnitID].gameObject);
                    dicUnitPop.Remove(iUnitID);
                }
                return;
            }

            // A missing view unit also ends the pass, leaving later pops untouched on this call.
            if (geunit == null)
            { return; }

            // Initialization runs at most once per pop; IUpdateT is set even if that attempt
            // returns early.
            if (geunit != null && dicUnitPop[iUnitID].IUpdateT == 0)
            {
                dicUnitPop[iUnitID].IUpdateT = 1;
                dicUnitPop[iUnitID].Initialization();
            }

            if (dicUnitPop[iUnitID].ITime <= 0)
            {
                if (dicUnitPop[iUnitID] != null && dicUnitPop[iUnitID].gameObject != null)
                {
                    GameObject.DestroyImmediate(dicUnitPop[iUnitID].gameObject);
                    dicUnitPop.Remove(iUnitID);
                }
            }
            else
            {
                // A destroyed parent object zeroes the timer, so the pop is removed on the next
                // call.
                if (dicUnitPop[iUnitID].GoParent == null)
                { dicUnitPop[iUnitID].ITime = 0; return; }
                if (dicUnitPop[iUnitID].TfPoint == null)
                { return; }

                // 屏幕位置
                Vector3 point = UIMain.Instance.WoldToScreenPoint(dicUnitPop[iUnitID].TfPoint.position);
                point.z = 0;
                point.y += dicUnitPop[iUnitID].YOffSet;
                dicUnitPop[iUnitID].gameObject.transform.position = point;
                // ITime is in milliseconds. At 60 frames per second each call subtracts (int)16.67
                // = 16, so a 3000 ms pop lasts about 188 calls.
                dicUnitPop[iUnitID].ITime -= (int)(Time.deltaTime * 1000);
            }

        }
    }


}
