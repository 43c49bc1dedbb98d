/*
 * Gives each splash box the shared pre-generated mesh from the RainsplashManager on its parent,
 * and keeps the component enabled only while its renderer is visible.
 */
using UnityEngine;

internal class RainsplashBox : MonoBehaviour
{
	private MeshFilter mf;

	private RainsplashManager manager;

	public void Start()
	{
		this.transform.localRotation = Quaternion.identity;
		this.manager = this.transform.parent.GetComponent<RainsplashManager>();
		this.mf = base.GetComponent<MeshFilter>();
		this.mf.sharedMesh = this.manager.GetPreGennedMesh();
		// The component starts disabled, and OnBecameVisible turns it on once a camera sees the
		// renderer.
		base.enabled = false;
	}

	private void OnBecameVisible()
	{
		base.enabled = true;
	}

	private void OnBecameInvisible()
	{
		base.enabled = false;
	}

	private void OnDrawGizmos()
	{
		if (this.transform.parent)
		{
			this.manager = this.transform.parent.GetComponent<RainsplashManager>();
			Gizmos.color = new Color(0.5f, 0.5f, 0.65f, 0.5f);
			if (this.manager)
			{
				// The box is lifted by half its height so its base sits at the object's position.
				Gizmos.DrawWireCube(this.transform.position + this.transform.up * this.manager.areaHeight * 0.5f, new Vector3(this.manager.areaSize, this.manager.areaHeight, this.manager.areaSize));
			}
		}
	}
}
