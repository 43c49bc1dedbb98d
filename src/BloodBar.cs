/*
 * Holds a blood bar's texture, width and injured flag.
 */
using UnityEngine;
public class BloodBar : MonoBehaviour
{
    public UITexture ttBloodBar;
    public int iWidth;
    public bool bInjured = false;
}
