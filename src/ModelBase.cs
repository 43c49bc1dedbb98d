/*
 * Holds an inspector-assigned array of model objects, one slot by default.
 */
using UnityEngine;

public class ModelBase : MonoBehaviour
{
    public GameObject[] mModelBase = new GameObject[1];
}
