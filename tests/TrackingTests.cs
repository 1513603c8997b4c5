/*
 * Tests the AR camera's gyro steering, Vuforia target handling, the capture button, and small
 * per-frame behaviours. Vuforia trackers and TrackableBehaviour status are set by hand, then
 * Engine frames run and the checks read transforms, tracker state, scenes and the log. ARContent
 * takes the StartARAnimation message that a found target sends to its content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// Plays the animation script that the scene's AR content carries.
public class ARContent : MonoBehaviour
{
	/// <summary>
	/// -1 shows that no StartARAnimation message has arrived yet.
	/// </summary>
	public int distance = -1;

	/// <summary>
	/// Private, so it can be reached only by a message sent by name; the detection test expects
	/// distance 3 with the camera placed at z -3.7.
	/// </summary>
	void StartARAnimation(int distance)
	{
		this.distance = distance;
	}
}

public class TrackingTests : HostTest
{
	/// <summary>
	/// q and -q stand for the same rotation, so the check compares the absolute dot product to 1 to
	/// three places: unit quaternions that match give 1, and negated ones give -1.
	/// </summary>
	static void Same(Quaternion expected, Quaternion actual)
	{
		float dot = expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w;
		Assert.Equal(1, Math.Abs(dot), 3);
	}

	/// <summary>
	/// On the Pixel 7 the expected pose gets an extra 180° turn about Z; on the Nexus 5X it gets
	/// none.
	/// </summary>
	[Theory]
	[InlineData("Pixel 7", 180)]
	[InlineData("Nexus 5X", 0)]
	public void CameraTurnsWithTheGyroAndCalibratesToTheEditTimeHeading(string device, float zTurn)
	{
		SystemInfo.deviceName = device;
		LBARGlobalSettings.GetInstance.magneticDeclination = 12;
		Input.gyro.attitude = Quaternion.Euler(new Vector3(20, 40, 10));
		ARCameraTracker tracker = Add<ARCameraTracker>("ARCamera");
		tracker.transform.eulerAngles = new Vector3(0, 10, 0);
		Engine.Frame();
		// Expected pose: a 90° X and 192° Y turn (180 plus the 12° declination set above), then
		// the gyro attitude, then zTurn about Z.
		Same(Quaternion.Euler(new Vector3(90, 192, 0)) * Input.gyro.attitude * Quaternion.Euler(new Vector3(0, 0, zTurn)), tracker.transform.rotation);
		Assert.True(Input.gyro.enabled);

		tracker.CalibrateYAngle();
		Engine.Frame();
		// After calibration the yaw returns to the 10° put on the transform before the first
		// frame.
		Assert.Equal(10, tracker.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void DetectedTargetShowsItsContentAndLocksTracking()
	{
		RotationalDeviceTracker rotational = TrackerManager.Instance.InitTracker<RotationalDeviceTracker>();
		PositionalDeviceTracker positional = TrackerManager.Instance.InitTracker<PositionalDeviceTracker>();
		ObjectTracker objects = TrackerManager.Instance.InitTracker<ObjectTracker>();
		rotational.Start();
		positional.Start();
		objects.Start();
		Camera cam = Add<Camera>("ARCamera");
		cam.transform.position = new Vector3(0, 0, -3.7f);
		cam.gameObject.AddComponent<DisableVuforiaTracking>();
		ARContent content = Add<ARContent>("Content");
		TrackableBehaviour target = Add<TrackableBehaviour>("Target");
		HideAndShow hideAndShow = target.gameObject.AddComponent<HideAndShow>();
		hideAndShow.cam = cam;
		hideAndShow.objectToSwitchOn = content.gameObject;
		// On the first frame, with nothing found, the content stays hidden and both device
		// trackers are stopped while the object tracker keeps running.
		Engine.Frame();
		Assert.False(content.gameObject.activeSelf);
		Assert.False(rotational.IsActive || positional.IsActive);

		// Device trackers started later are stopped again on the next frame.
		rotational.Start();
		// LIMITED isn't enough to show the content.
		target.SetStatus(TrackableBehaviour.Status.LIMITED);
		Engine.Frame();
		Assert.False(content.gameObject.activeSelf || rotational.IsActive);
		Assert.True(objects.IsActive);

		// TRACKED shows the content and sends the distance at once, before any frame runs.
		target.SetStatus(TrackableBehaviour.Status.TRACKED);
		Assert.True(content.gameObject.activeSelf);
		Assert.Equal(3, content.distance);
		Engine.Frame();
		// The frame after tracking also stops the object tracker.
		Assert.False(objects.IsActive);
	}

	[Fact]
	public void DetectedTargetRunsItsScene()
	{
		RunSceneOnDetect runScene = Add<RunSceneOnDetect>("Target");
		runScene.SceneToGoTo = "S03Butterflies";
		TrackableBehaviour target = runScene.gameObject.AddComponent<TrackableBehaviour>();
		Engine.Frame();
		target.SetStatus(TrackableBehaviour.Status.LIMITED);
		Engine.Frame();
		Assert.NotEqual("S03Butterflies", ActiveScene);
		target.SetStatus(TrackableBehaviour.Status.DETECTED);
		Engine.Frame();
		Assert.Equal("S03Butterflies", ActiveScene);
	}

	[Fact]
	public void SetupsStartTheirDeviceTrackerOnceVuforiaHasStarted()
	{
		Add<ButterflySetup>("Butterflies");
		// No rotational tracker exists until Vuforia has started.
		Assert.Null(TrackerManager.Instance.GetTracker<RotationalDeviceTracker>());
		VuforiaARController.Instance.StartVuforia();
		Assert.Equal(DeviceTracker.TRACKING_MODE.ROTATIONAL, VuforiaConfiguration.Instance.DeviceTracker.TrackingMode);
		Assert.True(TrackerManager.Instance.GetTracker<RotationalDeviceTracker>().IsActive);

		Add<PositionalTrackingSetup>("Positional");
		Assert.Equal(DeviceTracker.TRACKING_MODE.POSITIONAL, VuforiaConfiguration.Instance.DeviceTracker.TrackingMode);
		// Positional setup combines the vision-only and platform-sensor fusion flags.
		Assert.Equal(FusionProviderType.VUFORIA_VISION_ONLY | FusionProviderType.PLATFORM_SENSOR_FUSION, VuforiaConfiguration.Instance.DeviceTracker.FusionMode);
		Assert.True(TrackerManager.Instance.GetTracker<PositionalDeviceTracker>().IsActive);
	}

	/// <summary>
	/// Builds the capture object and a button with an AudioSource, and points the button's overlay
	/// at the given flash image.
	/// </summary>
	static CaptureButton Button(Image overlay)
	{
		Add<CaptureAndSave>("CaptureAndSave");
		CaptureButton button = Add<CaptureButton>("Capture");
		button.gameObject.AddComponent<AudioSource>();
		button.overlay = overlay.gameObject;
		return button;
	}

	[Fact]
	public void CaptureSavesTheScreenPlaysTheSoundAndFlashes()
	{
		Add<Camera>("ARCamera");
		Image overlay = Add<Image>("Flash");
		CaptureButton button = Button(overlay);
		button.flashSpeed = 2;
		Engine.Frame();
		Assert.False(overlay.gameObject.activeSelf);

		button.Capture();
		Assert.Contains("Success : Saved a 1080x1920 JPG", log.ToString());
		Assert.True(button.GetComponent<AudioSource>().isPlaying);
		Engine.Frame(0.1f);
		Engine.Frame(0.1f);
		Assert.Equal(0.8f, overlay.color.a, 3);
		// Frames of 0.1 s run on until the flash has faded and the overlay is hidden again.
		Engine.Run(0.5f, 0.1f);
		Assert.False(overlay.gameObject.activeSelf);
	}

	[Fact]
	public void CaptureErrorsAreLoggedWhileTheButtonIsEnabledOnly()
	{
		// This test adds no ARCamera, and here Capture logs an error.
		CaptureButton button = Button(Add<Image>("Flash"));
		Engine.Frame();
		button.Capture();
		Assert.Contains("Error : ", log.ToString());

		button.gameObject.SetActive(false);
		// Clearing the log lets the check below see only the call made while the button is
		// inactive.
		log.GetStringBuilder().Clear();
		button.Capture();
		Assert.DoesNotContain("Error", log.ToString());
	}

	[Fact]
	public void BillboardFacesTheWayItsCameraFaces()
	{
		Camera cam = Add<Camera>("ARCamera");
		cam.transform.eulerAngles = new Vector3(10, 30, 0);
		Billboard billboard = Add<Billboard>("Label");
		billboard.cam = cam;
		Engine.Frame();
		Near(cam.transform.forward, billboard.transform.forward);
	}

	[Fact]
	public void SpinIconTurnsAboutZAtItsSpeed()
	{
		SpinIcon icon = Add<SpinIcon>("Icon");
		icon.rotationSpeed = 90;
		// 90°/s for 0.5 s is 45°; Unity reports a turn of -45° about Z as 315, so the icon turns
		// the negative way.
		Engine.Frame(0.5f);
		Near(new Vector3(0, 0, 315), icon.transform.eulerAngles);
	}

	[Fact]
	public void CassowaryIsPushedAlongItsOwnXAxis()
	{
		Rigidbody body = Add<Rigidbody>("Cassowary");
		// A 90° yaw points local X at world -Z, and speed 10 times the 0.1 s frame gives a force
		// of length 1, so the force is (0, 0, -1).
		body.transform.eulerAngles = new Vector3(0, 90, 0);
		body.gameObject.AddComponent<casMovement>().speed = 10;
		Engine.Frame(0.1f);
		Near(new Vector3(0, 0, -1), body.force);
	}

	[Fact]
	public void FlipTextureReversesTheTriangleOrder()
	{
		MeshFilter screen = Add<MeshFilter>("Screen");
		// Reversing the whole array {0,1,2,2,1,3} gives {3,1,2,2,1,0}, which reverses each
		// triangle's winding and so flips which way it faces.
		screen.mesh.triangles = new[] { 0, 1, 2, 2, 1, 3 };
		screen.gameObject.AddComponent<FlipTexture>();
		Engine.Frame();
		Assert.Equal(new[] { 3, 1, 2, 2, 1, 0 }, screen.mesh.triangles);
	}
}
