// Stand-in for the Vuforia AR SDK: its start, its device and object trackers, and image targets
// whose status the host sets. No camera image is read and nothing is tracked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public class VuforiaARController
	{
		public static VuforiaARController Instance { get; internal set; } = new VuforiaARController();
		event Action initialized;
		bool started;

		/// Called when the host starts Vuforia, or at once when it has started already.
		public void RegisterVuforiaInitializedCallback(Action callback)
		{
			if (started)
				callback();
			else
				initialized += callback;
		}

		/// The host starts Vuforia.
		public void StartVuforia()
		{
			started = true;
			if (initialized != null)
				initialized();
		}
	}

	[Flags]
	public enum FusionProviderType
	{
		VUFORIA_VISION_ONLY = 1,
		PLATFORM_SENSOR_FUSION = 2
	}

	public class DeviceTrackerConfiguration
	{
		public DeviceTracker.TRACKING_MODE TrackingMode;
		public FusionProviderType FusionMode;
	}

	public class VuforiaConfiguration
	{
		public static VuforiaConfiguration Instance { get; internal set; } = new VuforiaConfiguration();
		public DeviceTrackerConfiguration DeviceTracker = new DeviceTrackerConfiguration();
	}

	public abstract class Tracker
	{
		public bool IsActive { get; private set; }
		public void Start() { IsActive = true; }
		public void Stop() { IsActive = false; }
	}

	public abstract class DeviceTracker : Tracker
	{
		public enum TRACKING_MODE { ROTATIONAL, POSITIONAL }
	}

	public class RotationalDeviceTracker : DeviceTracker { }

	public class PositionalDeviceTracker : DeviceTracker { }

	public class ObjectTracker : Tracker { }

	public class TrackerManager
	{
		public static TrackerManager Instance { get; internal set; } = new TrackerManager();
		readonly Dictionary<Type, Tracker> trackers = new Dictionary<Type, Tracker>();

		public T InitTracker<T>() where T : Tracker, new()
		{
			return (T)(trackers[typeof(T)] = new T());
		}

		/// Null until InitTracker.
		public T GetTracker<T>() where T : Tracker
		{
			return trackers.TryGetValue(typeof(T), out Tracker t) ? (T)t : null;
		}
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	/// An image target.
	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NO_POSE, LIMITED, DETECTED, TRACKED, EXTENDED_TRACKED }
		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		Status status = Status.NO_POSE;

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		/// The host changes the target's status; every handler is told the old and the new.
		public void SetStatus(Status newStatus)
		{
			Status previous = status;
			status = newStatus;
			foreach (ITrackableEventHandler h in handlers.ToArray())
				h.OnTrackableStateChanged(previous, newStatus);
		}
	}
}
