/*
 * Walks this object straight toward a target while looping Walk, and cross-fades to a looping
 * Attack_A once its local x reaches distance. Start returns early when there is no Animation, so
 * no movement starts either.
 */
using System.Collections;
using UnityEngine;

public class Parabola_GOU : MonoBehaviour
{
	public GameObject target;

	public float distance;

	public float speed = 10f;

	private bool move = true;

	private float distanceToTarget;

	private void Start()
	{
		if (transform.animation)
		{
			transform.animation.Play("Walk");
			transform.animation.wrapMode = WrapMode.Loop;
		}
		else
		{
			return;
		}
		this.distanceToTarget = Vector3.Distance(transform.position, this.target.transform.position);
		base.StartCoroutine(this.Shoot());
	}

	private void Update()
	{
		if (transform.localPosition.x >= this.distance && transform.animation)
		{
			transform.animation.CrossFade("Attack_A");
			transform.animation.wrapMode = WrapMode.Loop;
		}
	}

	private IEnumerator Shoot()
	{
		while (this.move)
		{
			Vector3 targetPos = this.target.transform.position;
			transform.LookAt(targetPos);
			// The tilt factor is zero, so the heading stays aimed at the target and the path is
			// straight.
			float angle = 0f * Mathf.Min(1f, Vector3.Distance(transform.position, targetPos) / this.distanceToTarget);
			transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0f, 0f);
			float currentDist = Vector3.Distance(transform.position, this.target.transform.position);
			// Movement stops within 0.1 units, and the final step is capped at the remaining
			// distance.
			if (currentDist < 0.1f)
			{
				this.move = false;
			}
			transform.Translate(Vector3.forward * Mathf.Min(this.speed * Time.deltaTime, currentDist));
			yield return null;
		}
		yield break;
	}
}
