/*
 * When the object wakes, gives each material of its renderer the render queue stored at the same
 * index in kRenderQueue; materials beyond the list keep their queue.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 动态修改宠物贴图的渲染队列
/// </summary>
public class MaterialRenderQueue : MonoBehaviour
{
    public List<int> kRenderQueue = new List<int>();

    void Awake()
    {
        // renderer.materials gives this renderer its own material instances, and the edited array
        // is assigned back below.
        Material[] tmpArray = renderer.materials;

        for (int i = 0; i < tmpArray.Length; ++i)
        {
            if (i < kRenderQueue.Count)
            {
                tmpArray[i].renderQueue = kRenderQueue[i];
            }
        }
        renderer.materials = tmpArray;

    }
}
