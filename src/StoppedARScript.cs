using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Script for the stopped AR scene.
/// </summary>
public class StoppedARScript : MonoBehaviour
{
	////// OBJECT VARIABLES //////
	// Text object
	private GameObject message;

	// Replay button
	private GameObject replayButton;

	// Unlock button 
	private GameObject unlockButton;

	// Whether the current location is valid
	private bool locationIsValid = true;

	// Whether the time is valid
	private bool timeIsValid = true;
	////////////////////////////////

	/// <summary>
	/// Executes when the app starts and loads necessary data.
	/// </summary>
	void Start()
	{
		// Find the necessary objects in the scene hierarchy
		message = GameObject.Find("Message");
        // GameObject.Find returns only active objects, so both buttons must start active or the
        // SetActive calls below fail.
        replayButton = GameObject.Find("Replay");
        unlockButton = GameObject.Find("Unlock");
        // Hidden until the time limit is found to be the cause below.
        replayButton.SetActive(false);

        // If in debug mode, display the unlock button
        if (LBARGlobalSettings.GetInstance.debugMode)
        {
            unlockButton.SetActive(true);
        }
        else
        {
            unlockButton.SetActive(false);
        }

        // Read and set the global stop and time variables
        if (PlayerPrefs.HasKey("stopped-ar-location"))
        {
            // Only a stored 1 counts as valid; a missing key keeps the default true.
            locationIsValid = PlayerPrefs.GetInt("stopped-ar-location") == 1;
        }
        if (PlayerPrefs.HasKey("stopped-ar-time"))
        {
            timeIsValid = PlayerPrefs.GetInt("stopped-ar-time") == 1;
        }

        // Leaving the location takes precedence over the time limit; if both are valid the scene's
        // own text stays.
        if (!locationIsValid)
        {
            message.GetComponent<Text>().text = "You have left the viewing location for this augmented reality feature.";
        }
        else if (!timeIsValid)
        {
            // Replay is offered only when time ran out, not when the visitor left.
            replayButton.SetActive(true);
            message.GetComponent<Text>().text = "This augmented reality feature has ended to conserve battery.";
        }
    }

    /// <summary>
    /// Triggered by the pressing of a button to load the AR experience from scratch.
    /// </summary>
    public void Replay()
    {
        SceneManager.LoadScene("InitLBARScene");
    }

    /// <summary>
    /// Saves the flag that unlocks the stopped state.
    /// </summary>
    public void Unlock()
    {
        // Stored in PlayerPrefs, so it persists across scenes and restarts.
        PlayerPrefs.SetInt("unlock-stopped", 1);
    }
}
