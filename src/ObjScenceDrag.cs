/*
 * Holds private fields for a drag offset, a start position, flags and raycast state, with no
 * methods.
 */
using UnityEngine;
public class ObjScenceDrag : MonoBehaviour {
    Vector3 vcOffset = new Vector3();

    private float fStartX;
    private float fStartZ;

    bool bDrag = true;
    bool bScenceDrag = false;
    RaycastHit hit = new RaycastHit();
    Ray ray;
    float iDragPercentage;
}
