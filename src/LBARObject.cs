/*
 * Places a GameObject in AR by turning the GPS distance and bearing from the device to a target
 * latitude/longitude into a local position. It loads a stop scene when location or time limits are
 * broken. Start takes settings from the transform and inspector and stores them once as JSON
 * defaults in PlayerPrefs under a uid-based key. It then applies any saved override params and
 * polls GPS every half second. Each poll runs HandleGPSLocationChanged, which sets targetPosition
 * and a changed flag that Update uses to ease the object toward it. LBARObjectParameters is the
 * serialized form of those settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using LBARConstants;
using System;
using UnityEngine.Events;
using Vuforia;

/// <summary>
/// Controlls the behaviour of a single AR. It makes the GameObject look at the direction of a geographical location, assuming you are standing in another location
/// </summary>
public class LBARObject : MonoBehaviour
{
	// Geographicle Location of Target Position
	public string uid = "set_me";
	/// <summary>
	/// Target coordinates in degrees; Start may replace these with values stored in PlayerPrefs.
	/// </summary>
	public double targetLatitude = -38.165166;
	public double targetLongitude = 145.133023;
	/// <summary>
	/// Fixed height written into targetPosition.y on every recompute, so GPS never moves the object
	/// vertically.
	/// </summary>
	float coordinateY = 0.0f;
	/// <summary>
	/// Read from the "initialHeading" preference and subtracted from both the Y rotation and the
	/// bearing; stays 0 if the key is absent.
	/// </summary>
	float initialHeading;
	float initialRotationX = 0.0f;
	float initialRotationY = 0.0f;
	float initialRotationZ = 0.0f;
	float scaleX = 1.0f;
	float scaleY = 1.0f;
	float scaleZ = 1.0f;
	/// <summary>
	/// Compared with the change in scaled distance (Unity units), so 0 makes every poll recompute
	/// the target.
	/// </summary>
	public float minnimumDistanceChange = 0.0f;


	// Viewing Location Restrictions
	public bool viewingLocationRestrictionEnabled = false;
	public double viewingLocationLatitude = -38.165166;
	public double viewingLocationLongitude = 145.133023;
	/// <summary>
	/// Checked against ComputeDistance in meters, which is not multiplied by unityDistanceFactor.
	/// </summary>
	float viewingLocationRadius = 20; //in meters

	// Viewing Time Restrictions
	public bool viewingTimeRestrictionEnabled = false;
	/// <summary>
	/// Compared with whole seconds elapsed since startTime.
	/// </summary>
	public float viewingTimeSeconds = 60; // in seconds

	// Interval in seconds for GPS refresh
	WaitForSeconds intervalGPS = new WaitForSeconds(0.5f);

	// Factor to map real distance to Unity distance
	public float unityDistanceFactor = 1.0f;

	GameObject distanceTextObject;
    private bool mTrackerON = false;

	// Smooth movement speed
	public float speed = 0.1f;

	// Target position
	Vector3 targetPosition;

	// Aux variables for computing target position and rotation;
	float targetBearing = 0;
	float previousBearing = 0;
	/// <summary>
	/// Distance at the last recompute; it is only updated then, so slow drift builds up until it
	/// passes minnimumDistanceChange.
	/// </summary>
	float previousDistance = 0;
	/// <summary>
	/// Forces the first poll to compute a target whatever the distance change, and marks when
	/// initialTargetPosition is recorded.
	/// </summary>
	bool firstPass = true;
	/// <summary>
	/// Whole seconds (DateTime ticks divided by TicksPerSecond) at which the viewing time window
	/// opened.
	/// </summary>
	long startTime;

	UnityAction locationChangedListener;

	/// <summary>
	/// When true, a broken restriction no longer loads the stop scene.
	/// </summary>
	bool unlockRestrictions = false;
	/// <summary>
	/// Starts true, so the first Update runs the tracker-stop block once and then clears it.
	/// </summary>
	bool mWasPaused = true;

	GameObject arCamera;
	/// <summary>
	/// Gates the Lerp in Update; it is false after a poll whose change stayed under the threshold.
	/// </summary>
	bool targetPositionChanged;

	public Vector3 initialTargetPosition;

	void Awake() {
	}

	/// <summary>
	/// For uid "tree" this gives "tree_initDefaultParams".
	/// </summary>
	public string InitDeafaultParamsKey() {
		return uid + "_initDefaultParams";
	}

	public string InitParamsKey() {
		return  uid + "_initParams";
	}

	/// <summary>
	/// Copies every setting except uid but leaves the transform alone, so Start and ResetValues
	/// reapply rotation and scale afterwards.
	/// </summary>
	public void InitWithParams(LBARObjectParameters initParams) {
		targetLatitude = initParams.targetLatitude;
		targetLongitude = initParams.targetLongitude;
		coordinateY = initParams.coordinateY;
		initialRotationX = initParams.initialRotationX;
		initialRotationY = initParams.initialRotationY;
		initialRotationZ = initParams.initialRotationZ;
		scaleX = initParams.scaleX;
		scaleY = initParams.scaleY;
		scaleZ = initParams.scaleZ;
		minnimumDistanceChange = initParams.minnimumDistanceChange;
		viewingLocationLatitude = initParams.viewingLocationLatitude;
		viewingLocationLongitude = initParams.viewingLocationLongitude;
		viewingLocationRadius = initParams.viewingLocationRadius;
		viewingLocationRestrictionEnabled = initParams.viewingLocationsRestrictionEnabled;
		viewingTimeSeconds = initParams.viewingTimeSeconds;
		viewingTimeRestrictionEnabled = initParams.viewingTimeRestrictionEnabled;
	}

	IEnumerator Start(){
		if (LBARGlobalSettings.GetInstance.debugMode) {
		}

		arCamera = GameObject.Find("ARCamera");

		// The current transform supplies the defaults before any stored params override them.
		coordinateY = transform.position.y;
		initialRotationX = transform.eulerAngles.x;
		initialRotationY = transform.eulerAngles.y;
		initialRotationZ = transform.eulerAngles.z;
		scaleX = transform.localScale.x;
		scaleY = transform.localScale.y;
		scaleZ = transform.localScale.z;

		LBARObjectParameters initDefaultParams = new LBARObjectParameters (uid);
		initDefaultParams.targetLatitude = targetLatitude;
		initDefaultParams.targetLongitude = targetLongitude;
		initDefaultParams.coordinateY = coordinateY;
		initDefaultParams.initialRotationX = initialRotationX;
		initDefaultParams.initialRotationY = initialRotationY;
		initDefaultParams.initialRotationZ = initialRotationZ;
		initDefaultParams.scaleX = scaleX;
		initDefaultParams.scaleY = scaleY;
		initDefaultParams.scaleZ = scaleZ;
		initDefaultParams.minnimumDistanceChange = minnimumDistanceChange;
		initDefaultParams.viewingLocationLatitude = viewingLocationLatitude;
		initDefaultParams.viewingLocationLongitude = viewingLocationLongitude;
		initDefaultParams.viewingLocationRadius = viewingLocationRadius;
		initDefaultParams.viewingLocationsRestrictionEnabled = viewingLocationRestrictionEnabled;
		initDefaultParams.viewingTimeSeconds = viewingTimeSeconds;
		initDefaultParams.viewingTimeRestrictionEnabled = viewingTimeRestrictionEnabled;


		// Written only when the key is absent, so later inspector or transform edits do not
		// replace defaults stored on an earlier run.
		if (!PlayerPrefs.HasKey (InitDeafaultParamsKey())) {
			PlayerPrefs.SetString (InitDeafaultParamsKey(), JsonUtility.ToJson (initDefaultParams));
		}

		// Stored defaults are applied first, then any InitParamsKey overrides, so the overrides
		// win.
		if (PlayerPrefs.HasKey (InitDeafaultParamsKey())) {
			LBARObjectParameters initParams = JsonUtility.FromJson<LBARObjectParameters> (PlayerPrefs.GetString (InitDeafaultParamsKey()));
			if (initParams != null) {
				InitWithParams (initParams);
			}
		}

		if (PlayerPrefs.HasKey (InitParamsKey())) {
			LBARObjectParameters initParams = JsonUtility.FromJson<LBARObjectParameters> (PlayerPrefs.GetString (InitParamsKey()));
			if (initParams != null) {
				InitWithParams (initParams);
			}
		}


		if (PlayerPrefs.HasKey ("initialHeading")) {
			initialHeading = PlayerPrefs.GetFloat ("initialHeading");
		}

		// Heading is subtracted from Y: initialRotationY 90 with heading 30 gives 60.
		transform.eulerAngles = new Vector3 (initialRotationX, initialRotationY - initialHeading, initialRotationZ);
		transform.localScale = new Vector3 (scaleX, scaleY, scaleZ);

		previousDistance = 0;
		startTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;

		// Here the unlock flag is only honoured in debug mode; ResetValues reads it
		// unconditionally.
		if (LBARGlobalSettings.GetInstance.debugMode) {
			if (PlayerPrefs.HasKey ("unlock-stopped")) {
				unlockRestrictions = (PlayerPrefs.GetInt ("unlock-stopped") == 1);
			}
		}

		// Clears the stop flags left by an earlier stop so they describe only this run.
		PlayerPrefs.DeleteKey ("stopped-ar-location");
		PlayerPrefs.DeleteKey ("stopped-ar-time");

		while (true) {
			// Polls are skipped while the reported latitude is exactly 0, so nothing is placed
			// until a non-zero latitude arrives.
			if (AccuraGPS.GPS.Latitude != 0) {
				HandleGPSLocationChanged ();
			}
			yield return intervalGPS;
		}
	}


	/// <summary>
	/// Returns |360 − a|: 90 gives 270, 370 gives 10.
	/// </summary>
	private float normalizedAngle(float a) {
		float n = 360 - a;
		return Mathf.Abs(n);
	}

	void HandleGPSLocationChanged(){


		float distance = ComputeDistanceUnity (targetLatitude, targetLongitude);
		// Positive when the device has moved closer since the last recompute.
		float changeDistance = (previousDistance - distance);

		bool insideViewingLocation = CheckLocationRestrictions();
		bool insideViewingTime = CheckTimeRestrictions ();

		// Either failed check loads the stop scene. Each flag is 1 if that check passed and 0 if
		// it failed. The rest of this method still runs in this call.
		if (!insideViewingLocation || !insideViewingTime) {

			if (!unlockRestrictions) {

				PlayerPrefs.SetInt ("stopped-ar-location", insideViewingLocation ? 1 : 0);
				PlayerPrefs.SetInt ("stopped-ar-time", insideViewingTime ? 1 : 0);
				SceneManager.LoadScene ("StopLBARScene");
			}
		}

		// Recomputes on the first pass or when the absolute change reaches the threshold.
		if (firstPass || Mathf.Abs (changeDistance) >= minnimumDistanceChange) {
			targetPositionChanged = true;
			targetBearing = (float)ComputeBearing (targetLatitude, targetLongitude);
			float rotationAngle = -initialHeading + targetBearing;
			// Rotates +Z about the up axis by bearing minus heading, then scales it by distance.
			// Bearing 90, heading 0 and distance 10 give roughly (10, 0, 0).
			targetPosition = (Quaternion.AngleAxis (rotationAngle, Vector3.up) * Vector3.forward) * distance;
			targetPosition.y = coordinateY;
			previousDistance = distance;
			previousBearing = targetBearing;

			if (firstPass) {
				initialTargetPosition = targetPosition;
			}
		} else {
			targetPositionChanged = false;
		}
		if (firstPass) {
			firstPass = false;
			//set rotation only if animation is set to the default value... Default animation type is messed up if alse set specifically on the editor
			if (initialRotationY == 360.0f) {
				transform.Rotate (0, targetBearing, 0, Space.Self);
			} 
		}
	}

	/// <summary>
	/// Reapplies the override params (not the defaults), the transform and the unlock flag, then
	/// recomputes at once. firstPass is already false, so the distance threshold applies.
	/// </summary>
	public void ResetValues() {
		if (PlayerPrefs.HasKey (InitParamsKey())) {
			LBARObjectParameters initParams = JsonUtility.FromJson<LBARObjectParameters> (PlayerPrefs.GetString (InitParamsKey()));
			if (initParams != null) {
				InitWithParams (initParams);
			}
		}
		transform.eulerAngles = new Vector3 (initialRotationX, initialRotationY - initialHeading, initialRotationZ);
		transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
		if (PlayerPrefs.HasKey ("unlock-stopped")) {
			unlockRestrictions = (PlayerPrefs.GetInt ("unlock-stopped") == 1);
		}
		HandleGPSLocationChanged();
	}

	/// <summary>
	/// True when the restriction is disabled; otherwise true when within the radius, inclusive.
	/// </summary>
	bool CheckLocationRestrictions() {
		bool insideArea = !viewingLocationRestrictionEnabled;
		if (viewingLocationRestrictionEnabled) {
			float distanceFromAllowedLocation = ComputeDistance (viewingLocationLatitude, viewingLocationLongitude);

			if (distanceFromAllowedLocation > viewingLocationRadius) {
				insideArea = false;
			} else {
				insideArea = true;
			}
		}
		return insideArea;
	}

	/// <summary>
	/// Elapsed time must strictly exceed the limit: with 60 s, 60 elapsed is still inside and 61 is
	/// outside.
	/// </summary>
	bool CheckTimeRestrictions() {
		bool insideTimeConstraint = !viewingTimeRestrictionEnabled;

		if (viewingTimeRestrictionEnabled) {
			var currentTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
			if (currentTime - startTime > viewingTimeSeconds) {
				insideTimeConstraint = false;
			} else {
				insideTimeConstraint = true;
			}
		}
		return insideTimeConstraint;
	}

	void Update() {
		if (targetPositionChanged) {
			// Moves a fixed fraction of the remaining gap each frame (0.1 closes 10%), so the
			// speed depends on frame rate.
			transform.position = Vector3.Lerp (transform.position, targetPosition, speed);
		}

		if (mWasPaused)
		{
			Debug.Log("====== App was just resumed ===== ");
			// With mTrackerON false, the positional, rotational and object trackers are stopped if
			// present.
			if (!mTrackerON && TrackerManager.Instance != null)
			{
				if (TrackerManager.Instance.GetTracker<PositionalDeviceTracker>() != null)
					TrackerManager.Instance.GetTracker<PositionalDeviceTracker>().Stop();
				if (TrackerManager.Instance.GetTracker<RotationalDeviceTracker>() != null)
					TrackerManager.Instance.GetTracker<RotationalDeviceTracker>().Stop();
				if (TrackerManager.Instance.GetTracker<ObjectTracker>() != null)
					TrackerManager.Instance.GetTracker<ObjectTracker>().Stop();
			}
			mWasPaused = false;
		}
	}

	void Destroy() {
	}

	/// <summary>
	/// Bearing from the current GPS fix to the given point.
	/// </summary>
	public double ComputeBearing(double lat2, double lon2) {
		return ComputeBearing (AccuraGPS.GPS.Latitude, AccuraGPS.GPS.Longitude, lat2, lon2);
	}

	/// <summary>
	/// Initial great-circle bearing from atan2, converted to degrees in (−180, 180], with 0 north
	/// and 90 east; calculated in float precision.
	/// </summary>
	public double ComputeBearing(double lat1, double lon1, double lat2, double lon2) {

		float y = Mathf.Sin (degreeToRadian(lon2-lon1)) * Mathf.Cos (degreeToRadian(lat2));
		float x = Mathf.Cos (degreeToRadian(lat1)) * Mathf.Sin (degreeToRadian(lat2)) - Mathf.Sin (degreeToRadian(lat1)) * Mathf.Cos (degreeToRadian(lat2)) * Mathf.Cos (degreeToRadian(lon2-lon1));
		float bearing = Mathf.Atan2 (y, x);
		bearing = radianToDegree (bearing);

		return bearing;
	}

	public float degreeToRadian(double angle) {
		return (float)(Mathf.PI * angle / 180.0);
	}

	public float radianToDegree(double angle) {
		return (float)(angle *  (180.0 / Mathf.PI));
	}

	//return distance in meters
	public float ComputeDistanceUnity(double lat2, double lon2) {
		// Meters multiplied by unityDistanceFactor, giving Unity units.
		return ComputeDistance (AccuraGPS.GPS.Latitude, AccuraGPS.GPS.Longitude, lat2, lon2) * unityDistanceFactor;
	}

	/// <summary>
	/// Unscaled meters, used for the viewing radius check.
	/// </summary>
	public float ComputeDistance(double lat2, double lon2) {
		return ComputeDistance (AccuraGPS.GPS.Latitude, AccuraGPS.GPS.Longitude, lat2, lon2) ;
	}

	//Source: http://www.codecodex.com/wiki/Calculate_distance_between_two_points_on_a_globe
	public float ComputeDistance(double lat1, double lon1, double lat2, double lon2) {
		double R = 6378.137; //Radius of earth in KM
		float dLat = (float)(lat2 * Mathf.PI / 180 - lat1 * Mathf.PI / 180);
		float dLon = (float)(lon2 * Mathf.PI / 180 - lon1 * Mathf.PI / 180);
		float a = Mathf.Sin (dLat / 2) * Mathf.Sin (dLat / 2) +
			Mathf.Cos ((float)(lat1 * Mathf.PI / 180)) * Mathf.Cos ((float)(lat2 * Mathf.PI / 180)) *
			Mathf.Sin (dLon / 2) * Mathf.Sin (dLon / 2);
		float c = 2 * Mathf.Atan2 (Mathf.Sqrt (a), Mathf.Sqrt (1 - a));
		float d = (float)R * c;

		d = d * 1000;

		return d;
	}
}

/// <summary>
/// JsonUtility writes these public fields. The spelling viewingLocationsRestrictionEnabled differs
/// from the LBARObject field and is mapped by hand in Start and InitWithParams.
/// </summary>
[Serializable]
public class LBARObjectParameters {
	public double targetLatitude;
	public double targetLongitude;
	public float coordinateY;
	public float initialRotationX;
	public float initialRotationY;
	public float initialRotationZ;
	public float scaleX;
	public float scaleY;
	public float scaleZ;
	public float minnimumDistanceChange;
	public string uid;


	// Viewing Location Restrictions
	public bool viewingLocationsRestrictionEnabled;
	public bool viewingTimeRestrictionEnabled;

	public double viewingLocationLatitude;
	public double viewingLocationLongitude;
	public float viewingLocationRadius;

	public float viewingTimeSeconds;

	public LBARObjectParameters(string id) {
		uid = id;
	}
}
