// Stand-in for the CaptureAndSave screenshot plug-in, a renderer and photo album: no image is drawn
// or saved; the listener hears what would have been saved.
using System;
using UnityEngine;

public enum ImageType { JPG, PNG }

public enum WatermarkAlignment { TopLeft, TopRight, BottomLeft, BottomRight }

public static class CaptureAndSaveEventListener
{
	public static event Action<string> onError;
	public static event Action<string> onSuccess;

	internal static void Raise(bool success, string message)
	{
		Action<string> listeners = success ? onSuccess : onError;
		if (listeners != null)
			listeners(message);
	}
}

public class CaptureAndSave : MonoBehaviour
{
	public void CaptureAndSaveToAlbum(int width, int height, Camera camera, ImageType imageType, Texture2D watermark, WatermarkAlignment alignment)
	{
		if (camera == null)
			CaptureAndSaveEventListener.Raise(false, "No camera to capture");
		else
			CaptureAndSaveEventListener.Raise(true, string.Format("Saved a {0}x{1} {2} to the album{3}", width, height, imageType,
				watermark == null ? "" : ", watermark at " + alignment));
	}
}
