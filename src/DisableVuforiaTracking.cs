/*
 * Keeps Vuforia's positional and rotational device trackers stopped. Each tracker that exists is
 * stopped at Start and again every frame, and once targetLocked is set the object tracker is also
 * stopped every frame.
 */
using UnityEngine;
using Vuforia;

public class DisableVuforiaTracking : MonoBehaviour {
    public bool targetLocked = false;
	// Use this for initialization
	void Start () {
		if (TrackerManager.Instance != null) 
		{
            
            if (TrackerManager.Instance.GetTracker<PositionalDeviceTracker>() != null)
            {
                TrackerManager.Instance.GetTracker<PositionalDeviceTracker>().Stop();
            }
            if (TrackerManager.Instance.GetTracker<RotationalDeviceTracker>() != null)
            {
                TrackerManager.Instance.GetTracker<RotationalDeviceTracker>().Stop();
            }
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Repeating the stops every frame also turns off any device tracker that is started after
		// Start has run.
		if (TrackerManager.Instance != null) 
		{
            if (TrackerManager.Instance.GetTracker<PositionalDeviceTracker>() != null)
            {
                TrackerManager.Instance.GetTracker<PositionalDeviceTracker>().Stop();
            }
            if (TrackerManager.Instance.GetTracker<RotationalDeviceTracker>() != null)
            {
                TrackerManager.Instance.GetTracker<RotationalDeviceTracker>().Stop();
            }
            // HideAndShow sets targetLocked when its target is detected, and from then on the
            // object tracker is stopped on every frame.
            if (targetLocked)
            {
                if (TrackerManager.Instance.GetTracker<ObjectTracker>() != null)
                {
                    TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
                }
            }
            
            
		}
	}
}
