using UnityEngine;





public class ARCameraTracker : MonoBehaviour {
	
	private float initialYAngle = 0f;
	private float appliedGyroYAngle = 0f;
	private float calibrationYAngle = 0f;
	
	private bool changeGyroHand = true;
	
	private float initialHeading;

	// Use this for initialization
	void Start () {
		Input.gyro.enabled = true;
		Application.targetFrameRate = 60;
        initialYAngle = transform.eulerAngles.y;
		if (SystemInfo.deviceName != null) {
			if (SystemInfo.deviceName.Contains("Nexus")) { // This is a workaround for Android Nexus devices
				changeGyroHand = false;
			}
		}
		//Our data collection occured in relation to the camera at this heading.
		initialHeading = PlayerPrefs.GetFloat("initialHeading");
        Input.compass.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		ApplyGyroRotation();
		ApplyCalibration();
	}
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Call while facing the reference direction; e.g. applied 130, initial 10 gives offset 120, so
	/// later 130 reads as 10.
	/// </summary>
	public void CalibrateYAngle() 
	{
		calibrationYAngle = appliedGyroYAngle - initialYAngle; // Offsets the y angle in case it wasn't 0 at edit time.
	}
	
	void ApplyGyroRotation()
	{
		transform.rotation = Input.gyro.attitude;
		
		// Weird fix needed on some devices for camera to be properl oriented. 
		if (changeGyroHand) {
			transform.Rotate(0f, 0f, 180f, Space.Self);
		}
		
		// Applied in world space, after the device attitude; the y turn adds magnetic declination
		// to a half turn.
		transform.Rotate(90f, 180f + LBARGlobalSettings.GetInstance.magneticDeclination, 0f, Space.World);
		// Read before calibration is applied so CalibrateYAngle measures the raw heading.
		appliedGyroYAngle = transform.eulerAngles.y;
		
		
	}
	
	static Quaternion GyroToUnityIOS(Quaternion q)
    {
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

	void ApplyCalibration() 
	{
		// Must follow ApplyGyroRotation every frame, since that call replaces the whole rotation.
		transform.Rotate(0f, -calibrationYAngle, 0f, Space.World);
	}
	
}
