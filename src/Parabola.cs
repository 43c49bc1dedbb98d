/*
 * Flies this object toward a moving target on a curved path, then runs a callback and despawns the
 * object. StartPlay sets the starting distance, tilt and speed that Shoot reads each frame, and
 * EndPlay waits for Shoot to finish before the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parabola : MonoBehaviour
{
	public GameObject target;

	public float speed;

	private bool move = true;

	private float distanceToTarget;

	private int iRandom;

	public UnityObjectWrap m_ObjWrap;

	public Parabola.TweenPalyOK kTweenPalyOK;

	private void Start()
	{
	}

	public void StartPlay()
	{
		this.distanceToTarget = Vector3.Distance(transform.position, this.target.transform.position);
		// The integer Range excludes its upper bound, so the tilt is -30 to 29 degrees and the
		// speed is 4 to 8 units per second.
		this.iRandom = UnityEngine.Random.Range(-30, 30);
		this.speed = (float)UnityEngine.Random.Range(4, 9);
		this.move = true;
		base.StartCoroutine(this.EndPlay());
	}

	private IEnumerator EndPlay()
	{
		yield return base.StartCoroutine(this.Shoot());
		if (!this.move)
		{
			this.PlayAfterTween();
			// Clearing the delegate means a later flight fires no callback unless a new one is
			// assigned.
			this.kTweenPalyOK = null;
			yield return new WaitForSeconds(0.7f);
			this.m_ObjWrap.m_kGO.SetActive(false);
			this.m_ObjWrap.Despawn(true);
		}
		yield break;
	}

	private IEnumerator Shoot()
	{
		while (this.move)
		{
			Vector3 targetPos = this.target.transform.position;
			transform.LookAt(targetPos);
			// The tilt shrinks with the share of the starting distance left, capped at 1. For
			// example, iRandom 20 at half the distance gives 10 degrees, so the path straightens
			// near the target.
			float angle = (float)this.iRandom * Mathf.Min(1f, Vector3.Distance(transform.position, targetPos) / this.distanceToTarget);
			transform.rotation *= Quaternion.Euler(Mathf.Clamp(-angle, -42f, 42f), 0f, 0f);
			float currentDist = Vector3.Distance(transform.position, this.target.transform.position);
			if (currentDist < 0.05f)
			{
				this.move = false;
			}
			transform.Translate(Vector3.forward * Mathf.Min(this.speed * Time.deltaTime, currentDist));
			yield return null;
		}
		yield break;
	}

	public void PlayAfterTween()
	{
		if (this.kTweenPalyOK != null)
		{
			this.kTweenPalyOK();
		}
	}

	public delegate void TweenPalyOK();
}
