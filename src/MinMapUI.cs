/*
 * Draws the minimap: one dot per live unit, kept in dicBloodMap by unit ID. Dots are cloned from a
 * hidden blue template for camp 0 and from a red one for any other camp. SetMapSize turns the
 * world bounds into a scale and an offset, and must run before Update. Every frame, Update moves
 * or creates the dot of each live unit and destroys the dots of dead units.
 */
using UnityEngine;
using ClientUI;
using static Logic.BeMain;
using System.Collections.Generic;

public class MinMapUI : UIBase
{
    GameObject goRed;
    GameObject goBlue;
    float fMapS;
    float fMinMapWidth = 120f;
    float fMinMapHeight =120f;
    Vector2 vcOffset;
    float fMapWidth;
    float fMapHeight;

    public float FMinMapWidth { get { return fMinMapWidth; }}
    public float FMinMapHeight { get { return fMinMapHeight; } }
    public float FMapHeight { get { return fMapHeight; } }
    public float FMapWidth { get { return fMapWidth; } }

     Dictionary<long, GameObject> dicBloodMap = new Dictionary<long, GameObject>();

     public override void Initialization()
     {
         goRed = this.FindChild("Min_Red_SP");
         goBlue = this.FindChild("Min_Blue_SP");
         goRed.SetActive(false);
         goBlue.SetActive(false);

     }

     /// <summary>
     /// vcPoint holds min x, min y, max x, max y. For (-6000, -3000, 6000, 3000): fMapS = 120 /
     /// 12000 = 0.01, fMinMapHeight becomes 60, the offset is (-60, -30), and a unit at (6000,
     /// 3000) lands at (120, 60), the top-right corner.
     /// </summary>
     public void SetMapSize(Vector4 vcPoint)
     {
         float fHeight = vcPoint.w - vcPoint.y;
         float fWidth = vcPoint.z - vcPoint.x;
         fMapHeight = fHeight / 100;
         fMapWidth = fWidth / 100;

         fMinMapHeight = (fMinMapHeight * fHeight) / fWidth;

         fMapS = fMinMapWidth / fWidth;

         float fOffY = fMinMapHeight - fHeight * fMapS;
         vcOffset = new Vector2(vcPoint.x * fMapS, vcPoint.y * fMapS + fOffY/2);
     }

     void Update()
     {
         FreeList freeList = Logic.BeMain.KLogicMain.GetAllUnitList();
         int iCount = freeList.Count;
         for (int i = 0; i < iCount; ++i)
         {
             Logic.BeUnit unit = (Logic.BeUnit)freeList[i].v;
             if (unit == null)
             {
                 continue;
             }

             if (unit.IsDead())
             {
                 DestroyPoint(unit.KAttr.iUnitID);
             }
             else
             {
                 SetPosition(unit.KAttr.iUnitID, unit.KAttr.iPosX, unit.KAttr.iPosY, unit.KAttr.ICamp);
             }
         }
     }

     /// <summary>
     /// DestroyImmediate removes the dot at once; unknown IDs are ignored.
     /// </summary>
     void DestroyPoint(long iID)
     {
         if (dicBloodMap.ContainsKey(iID))
         {
             GameObject.DestroyImmediate(dicBloodMap[iID]);
             dicBloodMap.Remove(iID);
         }
     }

     void SetPosition(long iID, int xPos, int yPos, int iCamp)
     {
         // The first sighting creates the dot under this object at unit scale; later frames only
         // move it.
         if (!dicBloodMap.ContainsKey(iID))
         {
             GameObject go = null;
             if (iCamp == 0)
             {
                 go = GameObject.Instantiate(goBlue) as GameObject;
             }
             else
             {
                 go = GameObject.Instantiate(goRed) as GameObject;
             }
             go.transform.parent = this.gameObject.transform;
             go.transform.localPosition = new Vector3(xPos * fMapS - vcOffset.x, yPos * fMapS - vcOffset.y, 0);
             go.SetActive(true);
             go.transform.localScale = new Vector3(1f, 1f, 1f);
             dicBloodMap.Add(iID, go);

         }
         else
         {
             dicBloodMap[iID].transform.localPosition = new Vector3(xPos * fMapS - vcOffset.x, yPos * fMapS - vcOffset.y, 0);
         }
     }
}
