/*
 * Shows a hidden object when its Vuforia target is found. Start registers this component as the
 * handler for the trackable on the same GameObject and hides the object. On DETECTED or TRACKED,
 * OnTrackableStateChanged activates the object, locks the camera's DisableVuforiaTracking and
 * sends "StartARAnimation" with the camera-to-target distance. Update hides the object again only
 * while trackinglost is true and timeout is zero or less.
 */
using UnityEngine;
using Vuforia;

public class HideAndShow : MonoBehaviour, ITrackableEventHandler {
    private int timercounter = 0;
	private TrackableBehaviour mTrackableBehaviour;
    public Camera cam;
	public GameObject objectToSwitchOn;
	private int timeout = 0;
	private bool trackinglost = false;
    public int timeoutUpdates = 60; //30 = 1sec
	
	private Rect mButtonRect = new Rect(50, 50, 120, 60);
	// Use this for initialization
	void Start () {
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        objectToSwitchOn.SetActive(false);
    }
	
	
	void Update () {
        timercounter++;
        if (trackinglost==true)
        {

            if (timeout <= 0)
            {
                objectToSwitchOn.SetActive(false);
                
            }
        }
	}
	
	
	public void OnTrackableStateChanged(
                                TrackableBehaviour.Status previousStatus,
                                TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
        {
            objectToSwitchOn.SetActive(true);
            timeout = timeoutUpdates;
            trackinglost = false;
            cam.GetComponent<DisableVuforiaTracking>().targetLocked = true;
            Vector3 totravel = Camera.main.transform.position - mTrackableBehaviour.transform.position;
            float dist = totravel.magnitude;
            // The distance is truncated to an int, so 2.7 is sent as 2.
            objectToSwitchOn.SendMessage("StartARAnimation", (int)dist);
            Debug.Log("target FOUND :)");
        }
	}
}
