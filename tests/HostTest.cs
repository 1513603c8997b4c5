using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the host on a fresh engine: it creates the objects that a scene holds and runs frames.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected HostTest()
	{
		Engine.Reset();
		LBARGlobalSettings settings = LBARGlobalSettings.GetInstance;
		settings.magneticDeclination = 0;
		settings.nextScene = null;
		settings.switchAsynchMode = settings.debugMode = false;
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", was " + actual);
	}
}
