using UnityEngine;

// This script is used for effects like muzzleflashes to get rid of them when they are
// no longer visible (i.e. when the particles are no longer visible).
public class DestroyWhenInvisible : MonoBehaviour
{
	
	void OnBecameInvisible()
	{
		// Fires once the object is no longer rendered by any camera, including the scene view
		// camera in the editor.
		Destroy(gameObject);
	}
}
