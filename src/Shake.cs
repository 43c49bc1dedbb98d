/*
 * Shakes the main camera beginT seconds after SetStart, adding a CameraShake component to it if
 * one is missing.
 */
using UnityEngine;

public class Shake : BeEffectAction
{
	public float beginT;

	public float deltT = 2f;

	public float shakeRate = 10f;

	public float shakeStrength = 2f;

	public override void SetStart()
	{
		// Invoke calls the method by name, so renaming BeginShake breaks this call.
		base.Invoke("BeginShake", this.beginT);
	}

	private void BeginShake()
	{
		CameraShake cameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
		if (!cameraShake)
		{
			cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
		}
		cameraShake.ShakeCamera(this.deltT, this.shakeRate, this.shakeStrength);
	}
}
