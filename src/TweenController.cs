/*
 * Runs float tweens from one lazily created controller object. Every StartTween overload fills in
 * defaults (Linear ease, no onComplete, no handle) and reaches CreateTween. CreateTween reuses an
 * active tween matching a given handle, otherwise taking one from the pool or allocating a new
 * one. A single coroutine, started only when none is running, advances every active tween by
 * Time.deltaTime each frame and returns finished ones to the pool. It stops once the active list
 * is empty. A Tween holds the callbacks and progress, and its handle id is a hash of its settings,
 * so passing a handle back restarts the matching tween instead of adding another.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Helper class to create simple Tweens and move objects over time.
/// Will spawn a game object for itself if it doesn't exist.
/// </summary>
public class TweenController : MonoBehaviour
{
	private static TweenController instance;
	/// <summary>
	/// True while UpdateTweens is looping; it stops a second coroutine from being started alongside
	/// it.
	/// </summary>
	private bool isRunning;

	private static Easing.EaseFunction defaultEase;
	private static Easing.EaseFunction defaultEaseWithComplete;
	private static Easing.EaseFunction defaultEaseWithHandle;
	private static Easing.EaseFunction defaultEaseWithHandleAndComplete;

	private List<Tween> activeTweens = new List<Tween>(16);
	/// <summary>
	/// Pooled tweens keep their old callbacks until Initialize overwrites them on reuse.
	/// </summary>
	private List<Tween> tweenPool = new List<Tween>(16);
	/// <summary>
	/// Finished tweens are collected here and removed after the loop, because removing from
	/// activeTweens while indexing through it would skip the next entry.
	/// </summary>
	private List<Tween> finishedTweens = new List<Tween>(16);

	private static TweenController Instance
	{
		get
		{
			// Unity's == treats a destroyed component as null, so a destroyed controller is
			// replaced by a fresh GameObject with empty lists.
			if (instance == null)
			{
				GameObject controllerObject = new GameObject("TweenController");
				instance = controllerObject.AddComponent<TweenController>();
			}
			
			return instance;
		}
	}

	//-----   TWEEN MARKER TO FLOAT   ----------------------------------------------------------------------------------

	public static TweenHandle StartTween(float from, float to, float duration, UnityAction<float> onUpdate)
	{
		if (defaultEase == null) { defaultEase = Easing.Linear; }
		return StartTween(from, to, duration, onUpdate, null, defaultEase);
	}
	public static TweenHandle StartTween(float from, float to, float duration, UnityAction<float> onUpdate, Easing.EaseFunction easeFunction)
	{
		return StartTween(from, to, duration, onUpdate, null, easeFunction);
	}
	public static TweenHandle StartTween(float from, float to, float duration, UnityAction<float> onUpdate, UnityAction onComplete)
	{
		if (defaultEaseWithComplete == null) { defaultEaseWithComplete = Easing.Linear; }
		return StartTween(from, to, duration, onUpdate, onComplete, defaultEaseWithComplete);
	}
	public static TweenHandle StartTween(float from, float to, float duration, UnityAction<float> onUpdate, UnityAction onComplete, Easing.EaseFunction easeFunction)
	{
		return Instance.CreateTween(null, from, to, duration, onUpdate, onComplete, easeFunction);
	}

	//-----   TWEEN MARKER TO FLOAT WITH ID   --------------------------------------------------------------------------

	public static TweenHandle StartTween(TweenHandle handle, float from, float to, float duration, UnityAction<float> onUpdate)
	{
		if (defaultEaseWithHandle == null) { defaultEaseWithHandle = Easing.Linear; }
		return StartTween(handle, from, to, duration, onUpdate, null, defaultEaseWithHandle);
	}
	public static TweenHandle StartTween(TweenHandle handle, float from, float to, float duration, UnityAction<float> onUpdate, Easing.EaseFunction easeFunction)
	{
		return StartTween(handle, from, to, duration, onUpdate, null, easeFunction);
	}
	public static TweenHandle StartTween(TweenHandle handle, float from, float to, float duration, UnityAction<float> onUpdate,UnityAction onComplete)
	{
		if (defaultEaseWithHandleAndComplete == null) { defaultEaseWithHandleAndComplete = Easing.Linear; }
		return StartTween(handle, from, to, duration, onUpdate, onComplete, defaultEaseWithHandleAndComplete);
	}
	public static TweenHandle StartTween(TweenHandle handle, float from, float to, float duration, UnityAction<float> onUpdate, UnityAction onComplete, Easing.EaseFunction easeFunction)
	{
		return Instance.CreateTween(handle, from, to, duration, onUpdate, onComplete, easeFunction);
	}

	//-----   PRIVATE FUNCTIONS   --------------------------------------------------------------------------------------

	private TweenHandle CreateTween(TweenHandle? handle, float from, float to, float duration, UnityAction<float> onUpdate, UnityAction onComplete, Easing.EaseFunction easeFunction)
	{
		Tween tween = null;

		// A tween already active whose Handle equals the given one is reinitialized in place,
		// which restarts it from progress 0 instead of running a duplicate.
		if (handle != null) { tween = activeTweens.Find(t => t.Handle.Equals(handle)); }

		if (tween == null)
		{
			if (tweenPool.Count > 0)
			{
				// Reuses from the front of the pool; a new Tween is allocated only when the pool
				// is empty.
				tween = tweenPool[0];
				tweenPool.RemoveAt(0);
			}
			else
			{
				tween = new Tween();
			}
		}

		tween.Initialize(from, to, duration, onUpdate, onComplete, easeFunction);

		// A reused active tween is already in the list, so this check keeps it from being added
		// twice.
		if (!activeTweens.Contains(tween)) { activeTweens.Add(tween); }

		// When the previous coroutine has ended, the next tween restarts it.
		if (isRunning == false) { Instance.StartCoroutine(UpdateTweens()); }

		return tween.Handle;
	}

	public static void StopTween(TweenHandle handle)
	{
		// Goes through Instance, so stopping with no controller yet creates one; an unmatched
		// handle does nothing.
		Tween tween = Instance.activeTweens.Find(t => t.Handle.Equals(handle));
		if (tween != null)
		{
			// Complete only sets IsFinished, so a stopped tween calls neither onUpdate nor
			// onComplete again.
			tween.Complete();
			Instance.tweenPool.Add(tween);
			Instance.activeTweens.Remove(tween);
		}
	}
	
	//-----   COROUTINES   ---------------------------------------------------------------------------------------------

	private System.Collections.IEnumerator UpdateTweens()
	{
		isRunning = true;
		while (activeTweens.Count > 0)
		{
			for (int i = 0; i < activeTweens.Count; i++)
			{
				// Advance runs the tween's callbacks here and returns true once the tween has
				// ended.
				if (activeTweens[i].Advance(Time.deltaTime))
				{
					finishedTweens.Add(activeTweens[i]);
				}
			}

			for (int j = 0; j < finishedTweens.Count; j++)
			{
				tweenPool.Add(finishedTweens[j]);
				activeTweens.Remove(finishedTweens[j]);
			}
			finishedTweens.Clear();

			// Waits one frame, so each active tween advances once per frame.
			yield return null;
		}

		isRunning = false;
	}
}

#region implementation classes

//	Tween
//	=====
//
//	This class holds information about a change animation in a single float value.
//	main getters and setters facaded by TweenController
//
public class Tween
{
	private UnityAction<float> onUpdate;
	private UnityAction onComplete;

	private Easing.EaseFunction easeFunction;

	private float from;
	private float to;
	private float progress;
	private float speed;
	private bool isIncreasing;

	private TweenHandle handle;

	public bool IsFinished { get; private set; }
	public TweenHandle Handle => handle;

	private void UpdateHandle()
	{
		// The id depends only on from, to, ease and onUpdate (its target and method), so two tweens
		// with the same values share an id and Find returns the first.
		int hash = from.GetHashCode() + to.GetHashCode() + easeFunction.GetHashCode() + onUpdate.GetHashCode() + onUpdate.Method.GetHashCode();
		handle.id = hash;
	}

	//	Setup the transition
	public void Initialize(float from, float to, float duration, UnityAction<float> onUpdate, UnityAction onComplete, Easing.EaseFunction easeFunction)
	{
		this.onUpdate = onUpdate;
		this.onComplete = onComplete;
		this.easeFunction = easeFunction;

		isIncreasing = from < to;

		progress = 0;
		this.from = from;
		this.to = to;
		// With duration 2, progress gains 0.5 per second. A duration of 0 gives an infinite speed,
		// so the first Advance ends the tween.
		speed = 1f / duration;
		IsFinished = false;

		UpdateHandle();
	}

	public void Complete()
	{
		IsFinished = true;
	}

	public bool Advance(float deltaTime)
	{
		// Equal endpoints jump straight to the final branch, so the tween ends on its first
		// Advance.
		if (from == to) { progress = 1; }

		progress += deltaTime * speed;

		if (progress < 1f)
		{
			// Example: from -2, to 2, duration 2, Linear, one second in: progress 0.5 gives
			// -2·0.5+2·0.5=0.
			float value = easeFunction(from, to, progress);
			onUpdate(value);
		}
		else
		{
			// The last step always reports the exact end value, since progress may overshoot 1. The
			// tween is finished before onComplete, so a callback that restarts it keeps it running.
			onUpdate(to);
			IsFinished = true;
			if (onComplete != null) { onComplete(); }
		}

		// A true result makes UpdateTweens move this tween to the pool after the frame's loop.
		return IsFinished;
	}
}

#endregion
