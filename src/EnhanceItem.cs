using UnityEngine;

/// <summary>
/// Marks an object as an item of an EnhancelScrollView carousel.
/// </summary>
public class EnhanceItem : MonoBehaviour
{
}
