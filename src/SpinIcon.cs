using UnityEngine;

public class SpinIcon : MonoBehaviour {
	public float rotationSpeed = 10.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 angles = transform.eulerAngles;
		// Decreasing z spins the icon at rotationSpeed degrees per second, whatever the frame
		// rate.
		angles.z -= rotationSpeed * Time.deltaTime;
		transform.rotation = Quaternion.Euler(angles);
	}
}
