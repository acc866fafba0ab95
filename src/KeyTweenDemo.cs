/*
 * Keys 1 to 6 each start a two-second tween of the object's height from -2 to 2 with a different
 * ease, measured from the position captured at Start. Each delegate is cached in a static on first
 * use. These calls pass no handle, so a second press while a tween runs starts another tween
 * alongside it, and both write the height every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyTweenDemo : MonoBehaviour
{
	private Vector3 startPosition;

	private static Easing.EaseFunction cachedLinear;
	private static Easing.EaseFunction cachedEaseInQuad;
	private static Easing.EaseFunction cachedEaseOutQuad;
	private static Easing.EaseFunction cachedSmoothStep;
	private static Easing.EaseFunction cachedCurveEase;
	private static Easing.EaseFunction cachedSoftEase;

	private void Start()
	{
		// Captured once, so heights stay relative to where the object began even after tweens move
		// it.
		startPosition = transform.position;
	}

	private void Update()
	{
	    // GetKeyDown is true only on the frame the key goes down, so holding a key starts its tween
	    // once.
	    if(Input.GetKeyDown(KeyCode.Alpha1))
	    {
		    if (cachedLinear == null) { cachedLinear = Easing.Linear; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedLinear);
	    }
	    if(Input.GetKeyDown(KeyCode.Alpha2))
	    {
		    if (cachedEaseInQuad == null) { cachedEaseInQuad = Easing.EaseInQuad; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedEaseInQuad);
	    }
	    if(Input.GetKeyDown(KeyCode.Alpha3))
	    {
		    if (cachedEaseOutQuad == null) { cachedEaseOutQuad = Easing.EaseOutQuad; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedEaseOutQuad);
	    }
	    if(Input.GetKeyDown(KeyCode.Alpha4))
	    {
		    if (cachedSmoothStep == null) { cachedSmoothStep = Easing.SmoothStep; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedSmoothStep);
	    }
	    if(Input.GetKeyDown(KeyCode.Alpha5))
	    {
		    if (cachedCurveEase == null) { cachedCurveEase = Easing.CurveEase; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedCurveEase);
	    }
	    if(Input.GetKeyDown(KeyCode.Alpha6))
	    {
		    if (cachedSoftEase == null) { cachedSoftEase = Easing.SoftEase; }
		    TweenController.StartTween(-2, 2, 2, SetHeight, cachedSoftEase);
	    }
	}

	private void SetHeight(float height)
	{
		// The offset replaces x and z with zero, so only the y value changes: a value of -2 puts
		// the object two units below its start.
		transform.position = new Vector3(0f, height, 0f) + startPosition;
	}
}
