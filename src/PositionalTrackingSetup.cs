/*
 * Switches Vuforia to positional device tracking once Vuforia finishes initializing. Awake
 * registers the callback, which sets the tracking and fusion modes and then creates and starts the
 * positional tracker.
 */
using UnityEngine;
using Vuforia;

public class PositionalTrackingSetup : MonoBehaviour
{

	void Awake()
	{
		VuforiaARController.Instance.RegisterVuforiaInitializedCallback(OnVuforiaInitialized);
	}

	void OnVuforiaInitialized()
	{
		VuforiaConfiguration.Instance.DeviceTracker.TrackingMode = DeviceTracker.TRACKING_MODE.POSITIONAL;
		VuforiaConfiguration.Instance.DeviceTracker.FusionMode = FusionProviderType.VUFORIA_VISION_ONLY | FusionProviderType.PLATFORM_SENSOR_FUSION;
		PositionalDeviceTracker deviceTracker = TrackerManager.Instance.InitTracker<PositionalDeviceTracker>();
		deviceTracker.Start();
	}
}
