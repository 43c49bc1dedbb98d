/*
 * Static helpers that convert radians to degrees and search a GameObject's descendants by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Utils
{

    public Utils()
        : base()
    {

    }
    public static float RadianToAngle( float fRadian)
    {
        // 0.017453292 is π/180, so dividing converts radians to degrees; π gives about 180.
        float fAngle = fRadian/0.017453292f;
        return fAngle;
    }

    /// <summary>
    /// Depth-first: child i and then its whole subtree are checked before child i+1, and the first
    /// match wins. gb itself is never compared, and null comes back for a null gb or when nothing
    /// matches.
    /// </summary>
    public static GameObject FindChildInGameObject(GameObject gb, string szName)
    {
        if (gb == null)
            return null;

        int nChildCount = gb.transform.childCount;
        for (int i = 0; i < nChildCount; ++i)
        {
            Transform tfmChild = gb.transform.GetChild(i);
            if (tfmChild.name == szName)
            {
                return tfmChild.gameObject;
            }
            GameObject gbFindChild = FindChildInGameObject(tfmChild.gameObject, szName);
            if (null != gbFindChild)
                return gbFindChild;
        }

        return null;
    }
}
