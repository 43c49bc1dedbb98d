/*
 * Passes each render of this water tile, with the current camera, to a PlanarReflection and a
 * WaterBase found on the tile or its parent.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterTile : MonoBehaviour
{
	public PlanarReflection reflection;
	public WaterBase waterBase;
	
	public void Start () {
		AcquireComponents();
	}
	
	/// <summary>
	/// Fills only empty fields; when a parent exists it looks only on the parent and does not fall
	/// back to this object.
	/// </summary>
	void AcquireComponents () {
		if(!reflection) {
			if(transform.parent) {
				reflection = transform.parent.GetComponent<PlanarReflection>();
			} else {
				reflection = transform.GetComponent<PlanarReflection>();
			}
		}
		
		if(!waterBase) {
			if (transform.parent) {
				waterBase = transform.parent.GetComponent<WaterBase>();
			} else {
				waterBase = transform.GetComponent<WaterBase>();
			}
		}
	}

	public void OnWillRenderObject () {
		if(reflection) {
			reflection.WaterTileBeingRendered(transform, Camera.current);
		}
		if(waterBase) {
			waterBase.WaterTileBeingRendered(transform, Camera.current);
		}
	}
}
