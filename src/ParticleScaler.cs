/*
 * Multiplies the size and motion settings of effects under this object by one factor. It covers
 * Shuriken particle systems, legacy emitters and animators, and trail widths, though only the
 * Shuriken method is public.
 */
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
	public void ScaleShurikenSystems(float scaleFactor)
	{
		// This lookup includes inactive children, while the legacy and trail lookups below pass no
		// flag and so cover only active ones.
		ParticleSystem[] componentsInChildren = base.gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			// Factors compound, so calling with 2 and then 0.5 returns the values to where they
			// started.
			particleSystem.startSpeed *= scaleFactor;
			particleSystem.startSize *= scaleFactor;
			particleSystem.gravityModifier *= scaleFactor;
		}
	}

	private void ScaleLegacySystems(float scaleFactor)
	{
		ParticleEmitter[] componentsInChildren = base.GetComponentsInChildren<ParticleEmitter>();
		ParticleAnimator[] componentsInChildren2 = base.GetComponentsInChildren<ParticleAnimator>();
		foreach (ParticleEmitter particleEmitter in componentsInChildren)
		{
			particleEmitter.minSize *= scaleFactor;
			particleEmitter.maxSize *= scaleFactor;
			particleEmitter.worldVelocity *= scaleFactor;
			particleEmitter.localVelocity *= scaleFactor;
			particleEmitter.rndVelocity *= scaleFactor;
		}
		foreach (ParticleAnimator particleAnimator in componentsInChildren2)
		{
			particleAnimator.force *= scaleFactor;
			particleAnimator.rndForce *= scaleFactor;
		}
	}

	private void ScaleTrailRenderers(float scaleFactor)
	{
		TrailRenderer[] componentsInChildren = base.GetComponentsInChildren<TrailRenderer>();
		foreach (TrailRenderer trailRenderer in componentsInChildren)
		{
			trailRenderer.startWidth *= scaleFactor;
			trailRenderer.endWidth *= scaleFactor;
		}
	}
}
