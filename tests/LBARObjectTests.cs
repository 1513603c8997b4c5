/*
 * Checks LBARObject and StoppedARScript on a fresh engine: each test places objects with target
 * coordinates, sets the GPS fix and PlayerPrefs, runs frames, then asserts positions, scales,
 * headings, stored keys and the active scene. Positions are read as metres from the fix, with
 * north along z and east along x, so a target 100 m north is expected near (0, 2, 100).
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LBARObjectTests : HostTest
{
	// The fix, in the park, and the degrees of a metre on the earth that LBARObject assumes.
	const double Lat = -38.165166, Lon = 145.133023, Degree = 6378137 * Math.PI / 180;

	static double North(double metres) { return Lat + metres / Degree; }
	/// <summary>
	/// A degree of longitude shrinks with the cosine of latitude; here cos(-38.165°) ≈ 0.786, so
	/// 100 m east is about 0.00114°.
	/// </summary>
	static double East(double metres) { return Lon + metres / (Degree * Math.Cos(Lat * Math.PI / 180)); }

	public LBARObjectTests()
	{
		// Every test starts with the fix at Lat, Lon, so the North and East offsets are measured
		// from the device.
		AccuraGPS.GPS.Latitude = Lat;
		AccuraGPS.GPS.Longitude = Lon;
	}

	/// An object that the scene holds at a height of 2.
	static LBARObject Place(string uid, double latitude, double longitude)
	{
		LBARObject o = Add<LBARObject>(uid);
		o.uid = uid;
		o.targetLatitude = latitude;
		o.targetLongitude = longitude;
		// The tests expect this height to be kept while the object moves across the ground.
		o.transform.position = new Vector3(0, 2, 0);
		return o;
	}

	static string Parameters(double latitude, float scale)
	{
		// One scale is applied to all three axes, so the scale reads back as (s, s, s).
		return JsonUtility.ToJson(new LBARObjectParameters("deer") { targetLatitude = latitude, targetLongitude = Lon, coordinateY = 2, scaleX = scale, scaleY = scale, scaleZ = scale });
	}

	[Fact]
	public void ObjectsMoveToTheirTargetsBearingAndDistance()
	{
		LBARObject north = Place("north", North(100), Lon);
		LBARObject east = Place("east", Lat, East(100));
		// With the factor at 0.5, the 100 m east target is expected at x = 50.
		east.unityDistanceFactor = 0.5f;
		Engine.Run(3);
		Near(new Vector3(0, 2, 100), north.transform.position, 0.5f);
		Near(new Vector3(50, 2, 0), east.transform.position, 0.5f);
		Assert.True(PlayerPrefs.HasKey("north_initDefaultParams"));
	}

	[Fact]
	public void LaterFixesMoveTheObjectOnlyByTheMinimumDistanceChange()
	{
		LBARObject o = Place("deer", North(100), Lon);
		o.speed = 1;
		o.minnimumDistanceChange = 10;
		Engine.Run(1);
		// A 5 m move is under the 10 m minimum, so the object is expected to stay at 100 m.
		AccuraGPS.GPS.Latitude = North(5);
		Engine.Run(1);
		Near(new Vector3(0, 2, 100), o.transform.position, 0.5f);
		// 20 m north of the start passes the minimum, leaving 100 − 20 = 80 m to the target.
		AccuraGPS.GPS.Latitude = North(20);
		Engine.Run(1);
		Near(new Vector3(0, 2, 80), o.transform.position, 0.5f);
	}

	[Fact]
	public void StoredDefaultsThenOverridesReplaceTheInspectorsValues()
	{
		string defaults = Parameters(North(100), 1);
		PlayerPrefs.SetString("deer_initDefaultParams", defaults);
		PlayerPrefs.SetString("deer_initParams", Parameters(North(100), 2));
		LBARObject o = Place("deer", Lat, East(100));
		o.speed = 1;
		Engine.Run(1);
		// The stored defaults are expected to stay as they were; the initParams entry (scale 2,
		// target north) then wins over both them and Place's east target.
		Assert.Equal(defaults, PlayerPrefs.GetString("deer_initDefaultParams"));
		Near(new Vector3(0, 2, 100), o.transform.position, 0.5f);
		Near(new Vector3(2, 2, 2), o.transform.localScale);

		PlayerPrefs.SetString("deer_initParams", Parameters(North(100), 3));
		// ResetValues reads initParams again, so the new scale 3 is expected at once.
		o.ResetValues();
		Near(new Vector3(3, 3, 3), o.transform.localScale);
	}

	[Fact]
	public void StoredInitialHeadingTurnsTheObjectAndItsPlacement()
	{
		// With a heading of 90, the target 100 m north is expected at x = −100 and the object
		// turned to 270°.
		PlayerPrefs.SetFloat("initialHeading", 90);
		LBARObject o = Place("deer", North(100), Lon);
		o.speed = 1;
		Engine.Run(1);
		Near(new Vector3(-100, 2, 0), o.transform.position, 0.5f);
		Assert.Equal(270, o.transform.eulerAngles.y, 1);
	}

	static StoppedARScript StopScreen()
	{
		new GameObject("Message").AddComponent<Text>();
		new GameObject("Replay");
		new GameObject("Unlock");
		return Add<StoppedARScript>("StopScreen");
	}

	[Theory]
	[InlineData(true, "You have left the viewing location for this augmented reality feature.")]
	[InlineData(false, "This augmented reality feature has ended to conserve battery.")]
	public void LeavingTheViewingLimitsStopsTheFeature(bool leaveLocation, string message)
	{
		// The scene load destroys every object, so the stop screen is built in sceneLoaded.
		SceneManager.sceneLoaded += (scene, mode) => StopScreen();
		LBARObject o = Place("deer", North(100), Lon);
		if (leaveLocation) {
			o.viewingLocationRestrictionEnabled = true;
			o.viewingLocationLatitude = North(50);
		} else {
			o.viewingTimeRestrictionEnabled = true;
			// A limit of −1 seconds has passed by the first frame.
			o.viewingTimeSeconds = -1;
		}
		Engine.Frame();
		Assert.Equal("StopLBARScene", ActiveScene);
		Assert.Equal(leaveLocation ? 0 : 1, PlayerPrefs.GetInt("stopped-ar-location"));
		Assert.Equal(leaveLocation ? 1 : 0, PlayerPrefs.GetInt("stopped-ar-time"));
		// The message is expected only after a further frame, once StoppedARScript has started.
		Engine.Frame();
		Assert.Equal(message, GameObject.Find("Message").GetComponent<Text>().text);
	}

	[Fact]
	public void InsideTheViewingLimitsTheFeatureGoesOn()
	{
		LBARObject o = Place("deer", North(100), Lon);
		o.viewingLocationRestrictionEnabled = o.viewingTimeRestrictionEnabled = true;
		o.viewingLocationLatitude = North(15);
		Engine.Run(1);
		Assert.NotEqual("StopLBARScene", ActiveScene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void UnlockStoppedHoldsOffTheStopInDebugModeOnly(bool debug)
	{
		LBARGlobalSettings.GetInstance.debugMode = debug;
		PlayerPrefs.SetInt("unlock-stopped", 1);
		LBARObject o = Place("deer", North(100), Lon);
		o.viewingTimeRestrictionEnabled = true;
		o.viewingTimeSeconds = -1;
		Engine.Frame();
		Assert.Equal(debug, ActiveScene != "StopLBARScene");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StopScreenOffersUnlockInDebugModeOnlyAndReplays(bool debug)
	{
		LBARGlobalSettings.GetInstance.debugMode = debug;
		StoppedARScript stop = StopScreen();
		Engine.Frame();
		// GameObject.Find skips inactive objects, so a hidden Unlock reads as null.
		Assert.Equal(debug, GameObject.Find("Unlock") != null);

		stop.Unlock();
		Assert.Equal(1, PlayerPrefs.GetInt("unlock-stopped"));
		stop.Replay();
		// The load from Replay is applied at the end of this frame.
		Engine.Frame();
		Assert.Equal("InitLBARScene", ActiveScene);
	}
}
