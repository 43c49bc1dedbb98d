/*
 * Unity component whose only content is a four-element public float array, editable in the
 * inspector.
 */
using UnityEngine;

public class ScCameraDragArea : MonoBehaviour
{
    public float[] arrDragArea = new float[4];
}
