/*
 * On start, loops Attack_A when the object has an Animation component.
 */
using UnityEngine;

public class ModelSkillLoop : MonoBehaviour
{
	private void Start()
	{
		if (transform.animation)
		{
			transform.animation.Play("Attack_A");
			transform.animation.wrapMode = WrapMode.Loop;
		}
	}

	private void Update()
	{
	}
}
