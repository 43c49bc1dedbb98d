/*
 * Five guide kinds, from GUIDE_STORY at 0 to GUIDE_SYSTEM at 4.
 */
using UnityEngine;



public enum GuideType
{
    GUIDE_STORY,
    GUIDE_LEAD,
    GUIDE_FRAME,
    GUIDE_SCREEN,
    GUIDE_SYSTEM,
}
