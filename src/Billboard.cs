using UnityEngine;

/// <summary>
/// cam must be assigned in the Inspector; Update reads it every frame without a null check.
/// </summary>
public class Billboard : MonoBehaviour {
	/// This is a simple script that will make the attached object always face the camera
	/// Use for labels, quest markers, floating weapons or to display images instead of using 3D textured models
	
	public Camera cam;
	
	// Every frame make sure that the object is facing the camera
	void Update () 
	{
		// We are aligning its forward vector with the camera forward so it stays parallel to the view plane
		transform.forward = cam.transform.forward;
	}
}
