// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines,
// PlayerPrefs and the device and platform values that the host sets. Only what src/ calls is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's own entry: the host runs the engine one frame at a time.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;

		/// Runs one frame: Start for new components, Update, coroutines, then a pending scene change.
		public static void Frame(float deltaTime = 1f / 30f)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour c in Live().OfType<MonoBehaviour>().ToList())
				if (!c.started && c.live) {
					c.started = true;
					if (Send(c, "Start") is IEnumerator routine)
						c.StartCoroutine(routine);
				}
			foreach (MonoBehaviour c in Live().OfType<MonoBehaviour>().ToList())
				if (c.started && c.live)
					Send(c, "Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.Step())
					coroutines.Remove(co);
			SceneManagement.SceneManager.ApplyPendingLoad();
		}

		/// Runs frames for the given seconds of game time.
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (int frames = (int)Math.Round(seconds / deltaTime); frames > 0; frames--)
				Frame(deltaTime);
		}

		/// Destroys every object and puts the engine, its devices and its stores back as at launch.
		public static void Reset()
		{
			DestroyAll();
			frameCount = 0;
			Time.time = Time.deltaTime = 0;
			PlayerPrefs.DeleteAll();
			SceneManagement.SceneManager.Reset();
			Application.platform = RuntimePlatform.LinuxPlayer;
			SystemInfo.deviceName = "Desktop";
			Input.gyro.attitude = Quaternion.identity;
			Vuforia.VuforiaARController.Instance = new Vuforia.VuforiaARController();
			Vuforia.TrackerManager.Instance = new Vuforia.TrackerManager();
			Vuforia.VuforiaConfiguration.Instance = new Vuforia.VuforiaConfiguration();
			AccuraGPS.GPS.Latitude = AccuraGPS.GPS.Longitude = 0;
		}

		internal static void DestroyAll()
		{
			foreach (GameObject o in objects.ToArray())
				o.Destroy();
			coroutines.Clear();
		}

		/// The components of the active objects.
		internal static IEnumerable<Component> Live()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components);
		}

		/// The component's method for a message, private ones too, as Unity finds it; null where it has none.
		internal static MethodInfo Receiver(Component c, string message, object[] args)
		{
			return c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, args.Select(a => a.GetType()).ToArray(), null);
		}

		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Receiver(c, message, args);
			return m == null ? null : m.Invoke(c, args);
		}

		internal static void Enable(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			Send(c, "OnEnable");
		}
	}

	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Live().OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active && !destroyed; } }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			if (activeSelf)
				Engine.Enable(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if (value == active || destroyed)
				return;
			active = value;
			foreach (Component c in components.ToArray())
				if (value)
					Engine.Enable(c);
				else
					Engine.Send(c, "OnDisable");
		}

		/// Calls the method on every component that has it; an error is logged where none has.
		public void SendMessage(string methodName, object value)
		{
			object[] args = { value };
			Component[] receivers = components.Where(c => Engine.Receiver(c, methodName, args) != null).ToArray();
			if (receivers.Length == 0)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			foreach (Component c in receivers)
				Engine.Send(c, methodName, args);
		}

		internal void Destroy()
		{
			SetActive(false);
			destroyed = true;
			foreach (Component c in components)
				c.destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		internal bool awoken, started;
		internal bool live { get { return gameObject.activeSelf; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		/// Runs the routine at once up to its first yield; the engine resumes it from frame to frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			if (co.Step())
				Engine.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Send(this, methodName));
		}
	}

	public class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitFor;
		float resumeAt;
		int frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		/// Resumes the routine when what it waits for is over; false once it ends or its object goes.
		internal bool Step()
		{
			if (!owner.live)
				return false;
			if (frame == Engine.frameCount || Time.time < resumeAt || waitFor is AsyncOperation op && !op.isDone)
				return true;
			if (!routine.MoveNext())
				return false;
			frame = Engine.frameCount;
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds wait)
				resumeAt = Time.time + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	/// <summary>
	/// Reads a local path or file:// URL at once; a missing file leaves the bytes empty and sets error.
	/// </summary>
	public class WWW
	{
		public byte[] bytes = new byte[0];
		public string error;

		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
			if (File.Exists(path))
				bytes = File.ReadAllBytes(path);
			else
				error = "File not found: " + path;
		}

		/// Nothing native is held here.
		public void Dispose() { }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	/// Kept in memory for the process's life.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
	}

	/// Public fields to and from JSON, handed on to Newtonsoft.Json.
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate;
		public static string streamingAssetsPath = Folder("StreamingAssets");
		public static string persistentDataPath = Folder("PersistentData");

		static string Folder(string name)
		{
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lbar", name)).FullName;
		}
	}

	public static class SystemInfo
	{
		public static string deviceName = "Desktop";
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
	}

	public class Compass
	{
		public bool enabled;
	}

	public static class Input
	{
		public static Gyroscope gyro = new Gyroscope();
		public static Compass compass = new Compass();
	}

	/// The Android activity: what it is called with is logged.
	public class AndroidJavaObject
	{
		protected readonly string javaName;

		public AndroidJavaObject(string javaName)
		{
			this.javaName = javaName;
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log(javaName + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		/// No Java reference is held here.
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(javaName + "." + fieldName);
		}
	}

	public class Camera : Behaviour
	{
		/// The first camera on an active object.
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	/// Holds the forces added to it, in world space; no physics runs.
	public class Rigidbody : Component
	{
		public Vector3 force;

		public void AddRelativeForce(float x, float y, float z)
		{
			force = force + transform.rotation * new Vector3(x, y, z);
		}
	}

	public class Mesh : Object
	{
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	/// No pixels are held.
	public class Texture2D : Object
	{
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public enum Space { World, Self }
}
