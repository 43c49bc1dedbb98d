/*
 * Bit flags for UI; UIFlag_Blur is bit 0, and UIFlag_None clears every flag.
 */
using UnityEngine;

[System.Flags]
public enum UIFlag
{
    UIFlag_None  = 0x0,
    UIFlag_Blur  = 0x1, 
}
