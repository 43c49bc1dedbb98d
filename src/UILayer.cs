/*
 * UI layer kinds: UILayer_UnMutex is 0 and UILayer_Mutex is 1.
 */
using UnityEngine;

public enum UILayer
{
    UILayer_UnMutex = 0,
    UILayer_Mutex = 1,
}
