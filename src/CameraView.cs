using UnityEngine;

public class CameraView : MonoBehaviour
{
	// This is the aspect ratio all UI should be designed around
	public int manualWidth = 1024;
	public int manualHeight = 768;

	void Start () 
	{
		// Setting then resetting aspect makes the camera return to the aspect derived from the
		// screen.
		camera.aspect = 1f;
		camera.ResetAspect();
	}
}
