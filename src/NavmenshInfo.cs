/*
 * Serialized grid data for a scene. STloadLevel copies the origin, grid size, SizeX/SizeZ and
 * ArrayHasNavMensh from it into BeMapData; the count fields are not among those copied.
 */
using UnityEngine;

public class NavmenshInfo : MonoBehaviour
{
    [SerializeField]
    public int LeftBottomPositionX = 0;
    [SerializeField]
    public int LeftBottomPositionZ = 0;
    //单格尺寸
    [SerializeField]
    public int NavmenshGridSize = 32;
    //遍历Navmensh的尺寸
    [SerializeField]
    public int SizeX;
    [SerializeField]
    public int SizeZ;
    //遍历Navmensh所用到的格子数
    [SerializeField]
    public int GridCountInX = 0;
    [SerializeField]
    public int GridCountInZ = 0;

    [SerializeField]
    public int ArrayHasNavMenshCount = 0;
    [SerializeField]
    public int[] ArrayHasNavMensh = null;
}
