/*
 * Flies this object toward a target on an arc whose tilt starts at 30 degrees and shrinks as it
 * closes in, stopping within 0.1 units.
 */
using System.Collections;
using UnityEngine;

public class Parabola_bird : MonoBehaviour
{
	public GameObject target;

	public float speed = 10f;

	private float distanceToTarget;

	private bool move = true;

	private void Start()
	{
		this.distanceToTarget = Vector3.Distance(transform.position, this.target.transform.position);
		base.StartCoroutine(this.Shoot());
	}

	private IEnumerator Shoot()
	{
		while (this.move)
		{
			Vector3 targetPos = this.target.transform.position;
			transform.LookAt(targetPos);
			// With a quarter of the starting distance left, the tilt is 30 × 0.25 = 7.5 degrees.
			float angle = 30f * Mathf.Min(1f, Vector3.Distance(transform.position, targetPos) / this.distanceToTarget);
			transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0f, 0f);
			float currentDist = Vector3.Distance(transform.position, this.target.transform.position);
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
