/*
 * Takes a watermarked screenshot and plays a camera-flash effect. Capture passes the main camera's
 * full-screen image to CaptureAndSave, plays the attached AudioSource and shows the overlay at
 * full opacity, and Update then fades the overlay out. While the component is enabled, success and
 * error events from the saver are appended to the log string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CaptureButton : MonoBehaviour {
	private string x = "0";
    private string y = "0";
    private string width = "0";
    private string height = "0";
	public GameObject overlay;
	private float flashBrightness;
	public Texture2D tex;
	public float flashSpeed = 1f;
	
	public Texture2D watermark;
	private CaptureAndSave snapShot;
	
	string log = "Log" ;
	
	void Start () {
		snapShot = FindObjectOfType<CaptureAndSave> ();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(flashBrightness>0){
			overlay.GetComponent<Image>().color = new Color(overlay.GetComponent<Image>().color.r, overlay.GetComponent<Image>().color.g, overlay.GetComponent<Image>().color.b, flashBrightness);
			// At flashSpeed 1 and 60 fps the alpha drops about 0.017 per frame, so the flash fades
			// over roughly one second. Once brightness reaches zero or below, the overlay is
			// hidden.
			flashBrightness -=Time.deltaTime*flashSpeed;
		}
		else
		{
			overlay.SetActive(false);
		}
	}
	
	void OnEnable () {
		// Subscribing here and unsubscribing in OnDisable means a disabled button gets no events.
		CaptureAndSaveEventListener.onError += OnError;
        CaptureAndSaveEventListener.onSuccess += OnSuccess;
	}

	void OnDisable () {
		CaptureAndSaveEventListener.onError -= OnError;
        CaptureAndSaveEventListener.onSuccess -= OnSuccess;
	}


	
	void OnError(string error){
		log += "\n" + error;
		Debug.Log("Error : " + error);
	}
	
	void OnSuccess(string msg)
	{
		log += "\n"+ msg;
		Debug.Log("Success : " + msg);
	}
	
	public void Capture(){
		snapShot.CaptureAndSaveToAlbum(Screen.width, Screen.height, Camera.main, ImageType.JPG, watermark, WatermarkAlignment.BottomRight );
		
		GetComponent<AudioSource>().Play();
		overlay.SetActive(true);
		flashBrightness = 1;
		
		
	}
}
