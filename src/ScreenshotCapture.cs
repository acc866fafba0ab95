/*
 * Captures the screen once. A temporary component on the main camera waits for the end of the
 * frame, copies the screen into a new RGB24 texture, passes it to the callback and then removes
 * itself.
 */
using System.Collections;
using UnityEngine;

public class ScreenshotCapture : MonoBehaviour {
	
	Texture2D texture;
	
	System.Action<Texture2D> onCaptured;

	public ScreenshotCapture() { }


	public static void Capture(System.Action<Texture2D> callback, bool hideOverlay)
	{
		ScreenshotCapture component = Camera.main.gameObject.AddComponent<ScreenshotCapture>();
		component.onCaptured = callback;
		if (hideOverlay) {
			GameLog.LogWarning("Taking screenshot: Hide Overlay / GUI Handling missing...", new object[] { LogCategory.Screenshot });
		}
	}



	void Awake()
	{
		EventBus.Trigger(CoreEventType.OnScreenshotStarted);
	}

	IEnumerator Start()
	{
		// Waiting for the end of the frame lets rendering finish before ReadPixels copies the
		// screen.
		yield return new WaitForEndOfFrame();
		texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		texture.Apply(false, false);
		onCaptured(texture);
		Destroy(this);
		yield break;
	}
}
