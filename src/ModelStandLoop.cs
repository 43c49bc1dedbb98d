/*
 * On start, loops Stand when the object has an Animation component.
 */
using UnityEngine;

public class ModelStandLoop : MonoBehaviour
{
	private void Start()
	{
		if (transform.animation)
		{
			transform.animation.Play("Stand");
			transform.animation.wrapMode = WrapMode.Loop;
		}
	}

	private void Update()
	{
	}
}
