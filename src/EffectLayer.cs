/*
 * Sets the render queue of this object's renderers, and those of its children, to the starting
 * queue of the nearest ancestor UIPanel plus an offset. GetLastRenderQueueFromPanel finds the
 * value and Init applies it. Awake is empty, so Init has to be called explicitly.
 */
using UnityEngine;

public class EffectLayer : MonoBehaviour {

    public int renderQueue;
    public int offsetRenderQueueFromPanel = 1;



    public int GetLastRenderQueueFromPanel()
    {
        int tmpRender = renderQueue;
        Transform tmp = gameObject.transform;
        while (tmp != null)
        {

            if (tmp.GetComponent<UIPanel>() != null)
            {
                // For example, a panel starting at 3000 with the default offset of 1 gives 3001.
                // If no ancestor has a UIPanel, the renderQueue field is returned unchanged.
                tmpRender =  offsetRenderQueueFromPanel + tmp.GetComponent<UIPanel>().startingRenderQueue;
                break;
            }
            else
            {
                tmp = tmp.parent;
            }
        }

        return tmpRender;
    }





    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        int tmpRenderQueue = GetLastRenderQueueFromPanel();

        if (transform.renderer != null && transform.renderer.sharedMaterial != null)
        {
            // Writing through material instead of sharedMaterial gives this renderer its own
            // material instance, so other objects that share the asset keep their queue.
            transform.renderer.material.renderQueue = tmpRenderQueue;
        }

        Transform[] tmpTrans = transform.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < tmpTrans.Length; i++)
        {
            Transform trans = tmpTrans[i];
            if (trans != null && trans.renderer != null && trans.renderer.sharedMaterial != null)
            {
                trans.renderer.material.renderQueue = tmpRenderQueue;
            }
        }


    }

	void Awake () 
    {
	
	}
}
