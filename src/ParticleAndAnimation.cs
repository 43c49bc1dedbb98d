/*
 * Restarts every particle system and Animation under this object, inactive ones included, either
 * once or looping. Start plays them once, and both modes are on the component's context menu.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour
{
	private void Start()
	{
		this.PlayOnce();
	}

	[ContextMenu("Play Loop")]
	public void PlayLoop()
	{
		ParticleSystem[] componentsInChildren = base.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			particleSystem.loop = true;
			particleSystem.Play();
		}
		Animation[] componentsInChildren2 = base.GetComponentsInChildren<Animation>(true);
		foreach (Animation v in componentsInChildren2)
		{
			v.wrapMode = WrapMode.Loop;
			v.Play();
		}
	}

	[ContextMenu("Play Once")]
	public void PlayOnce()
	{
		ParticleSystem[] componentsInChildren = base.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			// Clearing loop before Play makes each system emit one cycle and then stop.
			particleSystem.loop = false;
			particleSystem.Play();
		}
		Animation[] componentsInChildren2 = base.GetComponentsInChildren<Animation>(true);
		foreach (Animation v in componentsInChildren2)
		{
			// WrapMode.Once stops each clip at its end instead of repeating it.
			v.wrapMode = WrapMode.Once;
			v.Play();
		}
	}
}
