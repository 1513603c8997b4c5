using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;

public class ObbExtractor : MonoBehaviour{
	// Use this for initialization
	void Start() {
		Debug.Log ("Start Called");
		// On Android, streaming assets sit inside the package and must be read through WWW, so the
		// datasets are copied to persistentDataPath; other platforms go straight to the intro.
		if (Application.platform == RuntimePlatform.Android) {
			Debug.Log ("Starting Coroutine");
			StartCoroutine (ExtractObbDatasets ());
		} else {
			Debug.Log ("Loading Intro Scene");
			SceneManager.LoadScene ("IntroLBARScene");
		}
	}
	
	// Extracts the exansion file i.e. the datasets from the obb assets folder.
	IEnumerator ExtractObbDatasets()
	{
		// Only these files are copied; the names must match the dataset files under
		// StreamingAssets/Vuforia.
		string[] filesInOBB = { "Dalritra.dat",
			"Dalritra.xml"};
		// Will loop for the number of datasets in the file.
		foreach (string filename in filesInOBB)
		{
			// Uri of the file in android app obb folder.
			string uri = Application.streamingAssetsPath + "/Vuforia/" + filename;
			// Where to save the dataset on external storage in android.
			string outputFilePath = Application.persistentDataPath + "/Vuforia/" + filename;
			// Check if directory exists, if not create it.
			if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
			{
				Debug.Log ("Folder doesn't exist, creating");
				Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
			}
			// Open the file in the uri.
			WWW www = new WWW(uri);
			// Wait for the download to finish
			yield return www;
			// A failed read holds no dataset, so any earlier copy is kept.
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.LogError ("Could not read " + uri + ": " + www.error);
			} else {
				Debug.Log ("Calling Save()");
				Save(www, outputFilePath);
			}
			www.Dispose ();
			yield return new WaitForEndOfFrame();
		}

		Debug.Log ("Loading Intro Scene");

		// Runs only after every file is written; the activity must expose a static "context" and
		// an obbFileMoveFinished method taking a string.
		AndroidJavaClass androidClass = new AndroidJavaClass("com.welsalin.dalritra.UnityPlayerActivity");
		AndroidJavaObject androidActivity = androidClass.GetStatic<AndroidJavaObject>("context");
		androidActivity.Call("obbFileMoveFinished", new object[]{""});
		androidActivity.Dispose ();
		androidClass.Dispose ();

		SceneManager.LoadScene ("IntroLBARScene");
	}
	
	// Saves the file to the file system.
	private void Save(WWW www, string outputPath)
	{
		// Save file.
		File.WriteAllBytes (outputPath, www.bytes);
		// Check if file exists for debug reasons.
		if (File.Exists(outputPath))
			Debug.Log("File successfully saved at: " + outputPath);
		else
			Debug.Log("Failure!! - File does not exist at: " + outputPath);
	}
}
