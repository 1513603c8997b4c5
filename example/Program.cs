// The start: plays Unity and the Android activity around the app's scripts, creating each scene's
// objects as the scene would hold them. Usage: dotnet run --project example [scene] [latitude] [longitude]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

string scene = args.Length > 0 ? args[0] : "S01Cassowary";
// By default the fix stands about 100 m south of the object's target, which lies ahead.
double latitude = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : -38.166066;
double longitude = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : 145.133023;
LBARObject lbarObject = null;

SceneManager.sceneLoaded += (loaded, mode) => {
	Console.WriteLine("Scene loaded: " + loaded.name);
	if (loaded.name == "IntroLBARScene") {
		GameObject manager = new GameObject("ARManager");
		manager.AddComponent<ARManager>();
		// As the Android activity does, then as the intro's button does.
		manager.SendMessage("StartAR", scene);
		new GameObject("Intro").AddComponent<LBARIntro>().Play();
	} else if (loaded.name != "StopLBARScene") {
		new GameObject("ARCamera").AddComponent<Camera>().gameObject.AddComponent<ARCameraTracker>();
		lbarObject = new GameObject("LBARObject").AddComponent<LBARObject>();
		AccuraGPS.GPS.Latitude = latitude;
		AccuraGPS.GPS.Longitude = longitude;
	}
};

// The first scene holds ObbExtractor.
new GameObject("ObbExtractor").AddComponent<ObbExtractor>();
for (int second = 1; second <= 5; second++) {
	Engine.Run(1);
	if (lbarObject)
		Console.WriteLine("After " + second + " s the object stands at " + lbarObject.transform.position);
}
