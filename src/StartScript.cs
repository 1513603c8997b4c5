using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Globalization;

/// <summary>
/// Main script that starts various things.
/// </summary>
public class StartScript : MonoBehaviour
{
	// INPUT FIELDS ///////////

	private InputField MD;

	////////////////////////////

	///<summary>
	/// Executes when the app starts and loads necessary data.
	///</summary>
	private void Start()
	{
		// Check if a magnetic declination value is stored in saved settings files
		if (PlayerPrefs.HasKey("MD"))
		{
			// If so, set the global variable to that value
			LBARGlobalSettings.GetInstance.magneticDeclination = PlayerPrefs.GetFloat("MD");
		}

		// Check and load the magnetic declination value into the input field
		MD = GameObject.Find("MD").GetComponent<InputField>();
		// Written with the current culture so SetMD, which parses with the same culture, reads it
		// back in locales using a decimal comma.
		MD.text = LBARGlobalSettings.GetInstance.magneticDeclination.ToString();
	}

	///<summary>
	/// Sets the magnetic declination global variable to the input value
	/// </summary>
	public void SetMD()
	{
		// If the input parses into a float...
		float md;
		if (float.TryParse(MD.text, NumberStyles.Any, CultureInfo.CurrentCulture, out md))
		{
			// ...set it and save that value to the list of saved values.
			LBARGlobalSettings.GetInstance.magneticDeclination = md;
			PlayerPrefs.SetFloat("MD", LBARGlobalSettings.GetInstance.magneticDeclination);
		}
	}

	///<summary>
	/// Used by Buttons to return to this main scene.
	///</summary>
	public void ReturnToStart()
	{
		SceneManager.LoadScene("Start");
	}

	///<summary>
	/// Used by Buttons to initialise an LBAR scene.
	///</summary>
	public void StartScene(string scene_name)
	{
		// Saves the specified scene name to the list of saved values.
		PlayerPrefs.SetString("LBARScene", scene_name);
		// The chosen name goes into PlayerPrefs first so it survives the scene change.
		SceneManager.LoadScene("IntroLBARScene");
	}

	///<summary>
	/// Used by Buttons to simply change the scene to the specified scene.
	///</summary>
	public void StartAnyScene(string scene_name)
	{
		SceneManager.LoadScene(scene_name);
	}

	///<summary>
	/// Used by Buttons to handle initialisation and startup of various AR scenes.
	///</summary>
	public void StartAR(string scene_name)
	{
		// Only this scene is opened directly; any other name is just stored.
		if (scene_name == "A00VisitorCentreImageOverlay")
		{
			SceneManager.LoadScene("A00VisitorCentreImageOverlay");
		}
		else
		{
			// No scene is loaded on this path.
			PlayerPrefs.SetString("LBARScene", scene_name);
		}
	}

	///<summary>
	/// Used by Buttons to load the LBAR experience into an initial state.
	///</summary>
	public void StartLBAR(string scene_name)
	{
		SceneManager.LoadScene("InitLBARScene");
	}

	///<summary>
	/// Used by Buttons to set debug mode either on or off.
	///</summary>
	public void SetMode(string debug)
	{
		// Sets debug mode to true
		if (debug == "1")
		{
			// Any value other than "1" or "0" leaves debug mode unchanged.
			LBARGlobalSettings.GetInstance.debugMode = true;
		}
		else if (debug == "0")
		{
			// Sets debug mode to false;
			LBARGlobalSettings.GetInstance.debugMode = false;
		}
	}

	///<summary>
	/// Used by Buttons to reload the start scene.
	///</summary>
	public void OpenSceneList()
	{
		// Same scene as ReturnToStart.
		SceneManager.LoadScene("Start");
	}
}
