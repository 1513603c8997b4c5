/*
 * Routes the AR flow's scene changes through the shared settings singleton. StartAR saves the
 * requested scene name in PlayerPrefs under "LBARScene" and, unless the intro scene is already
 * active, loads "IntroLBARScene". Each load path sets nextScene first because the coroutine reads
 * its target from there. The string setters take "1" or "0" and leave the setting unchanged for
 * any other value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ARManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void StartAR(string scene_name){
		Scene currentScene = SceneManager.GetActiveScene();
		
		// The name is saved before the scene check, so it is stored even when the intro scene is
		// already active and nothing loads.
		PlayerPrefs.SetString("LBARScene",scene_name);
		
		if(currentScene.name != "IntroLBARScene"){
			LBARGlobalSettings.GetInstance.nextScene = "IntroLBARScene";	
			if(LBARGlobalSettings.GetInstance.switchAsynchMode)
				StartCoroutine("LoadSceneAsynch");
			else
				SceneManager.LoadScene("IntroLBARScene");
		}
	}
	
	public void ReturnFromARScene(string a){
		LBARGlobalSettings.GetInstance.nextScene = "IntroLBARScene";	
		if(LBARGlobalSettings.GetInstance.switchAsynchMode)
			StartCoroutine("LoadSceneAsynch");
		else
			SceneManager.LoadScene("IntroLBARScene");
	}
	
	public void SetUseAsynch(string asynchMode){
		if(asynchMode == "1")
			LBARGlobalSettings.GetInstance.switchAsynchMode = true;
		else if(asynchMode == "0")
			LBARGlobalSettings.GetInstance.switchAsynchMode = false;
	}
	public void SetMode(string debug){
		if(debug == "1")
			LBARGlobalSettings.GetInstance.debugMode = true;
		else if(debug == "0")
			LBARGlobalSettings.GetInstance.debugMode = false;
	}
	
	
	/// <summary>
	/// Yields once per frame until the load reports done.
	/// </summary>
	IEnumerator LoadSceneAsynch(){
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(LBARGlobalSettings.GetInstance.nextScene);
		
		while (!asyncLoad.isDone)
        {
            yield return null;
        }	
		asyncLoad.allowSceneActivation = true;
	}
	
	public void SetLanguage(string language){
		PlayerPrefs.SetString("Language",language);
	}
}
