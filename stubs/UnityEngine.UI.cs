// Stand-in for Unity's UI components, scene management and events (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.Events); nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public enum LoadSceneMode { Single }

	/// <summary>
	/// A load takes effect at the end of the frame: the scene's objects are destroyed, the named
	/// scene becomes active and sceneLoaded is raised, where the host creates that scene's objects.
	/// </summary>
	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		static Scene active;
		static string pending;
		static AsyncOperation pendingOperation;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
			pendingOperation = null;
		}

		/// Done once the scene is active, which waits for allowSceneActivation.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			pending = sceneName;
			return pendingOperation = new AsyncOperation();
		}

		internal static void ApplyPendingLoad()
		{
			if (pending == null || pendingOperation != null && !pendingOperation.allowSceneActivation)
				return;
			Engine.DestroyAll();
			active.name = pending;
			pending = null;
			if (pendingOperation != null)
				pendingOperation.isDone = true;
			pendingOperation = null;
			if (sceneLoaded != null)
				sceneLoaded(active, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			sceneLoaded = null;
			active = new Scene();
			pending = null;
			pendingOperation = null;
		}
	}
}
