/*
 * Switches Vuforia to rotation-only device tracking. Awake registers a callback, and only once the
 * runtime reports it is initialized does that callback set the tracking mode and start the
 * rotational tracker.
 */
using UnityEngine;
using Vuforia;

public class ButterflySetup : MonoBehaviour
{
     //---------------------------------------------------------------------------
    // Use this for initialization
    void Awake()
    {
        VuforiaARController.Instance.RegisterVuforiaInitializedCallback(OnVuforiaInitialized);
    }
    //---------------------------------------------------------------------------
    void OnVuforiaInitialized()
    {
        // Set correct tracking mode
        VuforiaConfiguration.Instance.DeviceTracker.TrackingMode = Vuforia.DeviceTracker.TRACKING_MODE.ROTATIONAL;
        // Start device tracker after runtime initialization
        RotationalDeviceTracker t = TrackerManager.Instance.InitTracker<RotationalDeviceTracker>();
        // Initializing the tracker does not run it, so Start is needed before it supplies poses.
        t.Start();
    }  
	//---------------------------------------------------------------------------
}
