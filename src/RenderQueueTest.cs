/*
 * Sets the render queue of each direct child's material to 30000, leaving grandchildren untouched.
 */
using UnityEngine;

public class RenderQueueTest : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject && gameObject.renderer != null && gameObject.renderer.material != null)
			{
				gameObject.renderer.material.renderQueue = 30000;
			}
		}
	}
}
