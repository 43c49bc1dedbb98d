/*
 * Stores a prefab reference on an object, with edit-mode execution enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabInstance : MonoBehaviour
{
    public GameObject prefab;
}
