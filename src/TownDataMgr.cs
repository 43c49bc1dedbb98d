/*
 * Singleton holding two town values with plain get/set access: the town map's Euler rotation (zero
 * by default) and whether the level-up confirm button was clicked (false by default).
 */
using UnityEngine;
using Protocol;

public class TownDataMgr : Singleton<TownDataMgr>
{

    public Vector3 FTownMapEulerAngles
    {
      get { return this.m_fTownMapEulerAngles; }
      set{this.m_fTownMapEulerAngles = value;}
    }
    Vector3 m_fTownMapEulerAngles = Vector3.zero;

    public bool BClickPlayerLevelUpSureBtn
    {
        get { return this.bClickPlayerLevelUpSureBtn; }
        set { this.bClickPlayerLevelUpSureBtn = value; }
    }
   bool bClickPlayerLevelUpSureBtn = false;


}
