using UnityEngine;

public class casMovement : MonoBehaviour {

    public float speed = 10f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Force along the body's local x axis, scaled by frame time.
        GetComponent<Rigidbody>().AddRelativeForce(speed * Time.deltaTime, 0.0f, 0.0f);
	}
}
