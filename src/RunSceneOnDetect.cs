/*
 * Loads the scene named in SceneToGoTo when the TrackableBehaviour on the same GameObject reports
 * DETECTED or TRACKED. Start registers this component as the handler; without a TrackableBehaviour
 * no callback arrives.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.SceneManagement;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class RunSceneOnDetect : MonoBehaviour, ITrackableEventHandler{

	#region PRIVATE_MEMBER_VARIABLES

	private TrackableBehaviour mTrackableBehaviour;
	public string SceneToGoTo = string.Empty;

	#endregion // PRIVATE_MEMBER_VARIABLES

	Rect mButtonRect = new Rect(50, 50, 120, 60);

	#region UNTIY_MONOBEHAVIOUR_METHODS

	void Start(){
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();

		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler (this);
		}
	}

	void Update(){
		
	}

	public void OnTrackableStateChanged( TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus){

		// Other statuses, such as lost tracking, do nothing; SceneToGoTo must name a scene in the
		// build.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED) {
			
			SceneManager.LoadScene (SceneToGoTo);
		} else {
		}
	}



	#endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
