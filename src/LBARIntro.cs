/*
 * Loads the scene named in the "LBARScene" preference when Play is called. It recognises three
 * names and falls back to "S00All" for anything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class LBARIntro : MonoBehaviour {

	string sceneToLoad = string.Empty;

		// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void Play(){
		sceneToLoad = PlayerPrefs.GetString("LBARScene");

		switch (sceneToLoad) {
		case "S01Cassowary":
			SceneManager.LoadScene("S01Cassowary");
			break;
		case "S02Snake":
			SceneManager.LoadScene("S02Snake");
			break;
		case "S03Butterflies":
			SceneManager.LoadScene("S03Butterflies");
			break;
		// Any unlisted value, including an absent key, lands here.
		default:
			SceneManager.LoadScene("S00All");
			break;
		}
	}
}
