/*
 * A lazily created singleton that, for a limited time after a PvP start, keeps the scene camera
 * centred on the local player's hero. SetPvPMoveCamara resets the timer, enables following and
 * picks the hero. UpdateCamara is called with the elapsed time each tick. It picks the hero again
 * if none was found, turns scene dragging on after 1000 units of time, follows the hero until
 * 15000, and then stops. CancelMoveCamara stops following early.
 */
using Logic;
using UnityEngine;
class PVPCamara
{
    int iCamaraMoveTime = 0;
    bool bCanMove = false;
    int iStartTime = 0;
    BeUnit kHero;
    float iMoveSpeed = 0.06f;

    int iHeroPosX;
    int iHeroPosY;

	float fZZ = 22.0f;

	int iCameraY = 33;
	int iCameraZ = -28;

    Vector3 CurrCameraVec = Vector3.zero;
    private static PVPCamara kPvpCamara = null;

    static public PVPCamara Instance
    {
        get {
            if (null == kPvpCamara)
            {
                kPvpCamara = new PVPCamara();
            }
            return kPvpCamara;
        }
    }

    /// <summary>
    /// Elapsed time is summed into iCamaraMoveTime and compared with 1000 and 3 × 5 × 1000 = 15000.
    /// The timer does not advance while no hero can be found, because the method returns before
    /// adding.
    /// </summary>
    public void UpdateCamara(int iDeltaTime)
    {
        if (!bCanMove)
        {
            return;
        }
        if (null == kHero)
        {
            SelectHero();
        }

        if (null == kHero)
        {
            return;
        }

        iCamaraMoveTime += iDeltaTime;
        if (iCamaraMoveTime > 1000)
        {
            CameraControlMgr.Instance.SetScenceDragEnabled(true);
        }

        if(iCamaraMoveTime < (3 * 5 * 1000))
        {
            // Logic positions are divided by 100 to get scene coordinates, for example iPosX 2500
            // gives x 25. Logic Y maps to scene Z, and the vector's y stays at its initial 0.
            CurrCameraVec.x = kHero.KAttr.iPosX/100f;
            CurrCameraVec.z = kHero.KAttr.iPosY/100f;
            CameraManager.Instance.goScCamera.GetComponent<CameraBase>().RayCenterPos = CurrCameraVec;
        }
        else
        {
            bCanMove = false;
        }
    }

    public void SetPvPMoveCamara()
    {
        iCamaraMoveTime = 0;
        iStartTime = 0;
        bCanMove = true;
        kHero = null ;
        SelectHero();
    }

    /// <summary>
    /// Gets the local player's camp from iPvPLocalIndex and takes the first hero-race unit in that
    /// camp from the full unit list, skipping null entries. If there is no match, kHero stays null.
    /// </summary>
    void SelectHero()
    {
        int camp = Logic.BeMain.KLogicMain.GetPlayerCamp(Logic.GeMain.Instance.iPvPLocalIndex );
        FreeList l = BeMain.KLogicMain.GetAllUnitList();
        int iCnt = l.Count;
        for (int i = 0; i < iCnt; i++)
        {
            BeUnit pUnit = (BeUnit)l[i].v;
            if (null == pUnit)
            {
                continue;
            }

            if (pUnit.KAttr.uUnitRace == Logic.UnitRaceType.U_Hero && camp == pUnit.KAttr.ICamp)
            {
                kHero = pUnit;
                break;
            }
        } 

    }

    public void CancelMoveCamara()
    {
        bCanMove = false;
    }
}
