/*
 * Owns a gameplay time scale, kept apart from Unity's own time scale, on one lazily created
 * object. Update adds scaled frame time to a running game time. Pausing or resuming eases the
 * scale between 1 and near 0 over several frames in a coroutine. A play timer based on Time.time
 * leaves out paused spans: it stores the elapsed time on pause and moves its start on resume.
 * Static helpers also run callbacks after a frame, after some frames or after some seconds.
 */
using System.Collections;
using UnityEngine;

public class GameTimeController : MonoBehaviour {
	
	static GameTimeController instance;
	
	float scale = 1f;
	
	bool isPaused;
	
	bool trackFrameTime;
	
	float gameTime;
	
	float playStartTime;
	
	float storedPlayTime;
	
	bool playTimerRunning;
	
	bool frozen;

	[SerializeField]
	float m_playPauseTransitionTime = 0.25f;

	float averageFrameTime = 0.02f;

	public GameTimeController() { }


	/// <summary>
	/// Created on first access as a new GameObject named GameTime, so any static member works
	/// without scene setup.
	/// </summary>
	static GameTimeController Instance {
		get {
			if (instance == null) {
				var go = new GameObject("GameTime");
				instance = go.AddComponent<GameTimeController>();
			}
			return instance;
		}
	}

	public static float Scale {
		get { return Instance.scale; }
	}

	/// <summary>セッション開始からの累計経過時間</summary>
	public static float GameTime {
		get { return Instance.gameTime; }
	}

	public static float DeltaTime {
		get { return Time.deltaTime * Scale; }
	}

	public static float FixedDeltaTime {
		get { return Time.fixedDeltaTime * Scale; }
	}

	public static bool IsPaused {
		get { return Instance.isPaused; }
	}

	/// <summary>ゲーム再生時間</summary>
	public static float PlayTime {
		// Frozen reports 0, and a positive stored value covers a stopped or paused timer;
		// otherwise the time is measured live. Example: start at 10, pause at 15 stores 5, resume
		// at 20 moves the start to 15, so at 22 this returns 7.
		get {
			if (Instance.frozen) { return 0f; }
			if (Instance.storedPlayTime > 0f) { return Instance.storedPlayTime; }
			return Time.time - Instance.playStartTime;
		}
	}

	public static void Pause() {
		Instance.SetPaused(true);
	}

	public static void Resume() {
		Instance.SetPaused(false);
	}

	public static void StartPlayTimer() {
		Instance.playStartTime = Time.time;
		Instance.storedPlayTime = 0f;
		Instance.playTimerRunning = true;
		Instance.frozen = false;
	}

	public static void StopPlayTimer() {
		Instance.playTimerRunning = false;
		Instance.storedPlayTime = Time.time - Instance.playStartTime;
	}

	public static void Freeze() {
		Instance.frozen = true;
	}

	void Update() {
		// 再生時間
		gameTime += DeltaTime;

		// ポーズ／再生遷移リアルタイム
		if (trackFrameTime) {
			// Each new frame time is blended half and half with the old average, and transitions
			// read this average to size their steps.
			averageFrameTime = Mathf.Lerp(averageFrameTime, Time.deltaTime, 0.5f);
		}
	}

	void SetPaused(bool paused) {
		if (isPaused != paused) {
			isPaused = paused;

			// A new enumerator instance is not the running one, so this stop does not halt an
			// earlier transition. The transition takes the play state, the inverse of paused.
			StopCoroutine(PauseTransition(!paused));
			StartCoroutine(PauseTransition(!paused));
		}
	}

	IEnumerator PauseTransition(bool paused) {
		if (!paused) {
			// ポーズ開始
			EventBus.Trigger(CoreEventType.OnPauseStarted);

			if (playTimerRunning) {
				storedPlayTime = Time.time - playStartTime;
			}
		}
		if (paused) {
			// ポーズ解除
			EventBus.Trigger(CoreEventType.OnPauseEnded);

			if (playTimerRunning) {
				playStartTime = Time.time - storedPlayTime;
				storedPlayTime = 0f;
			}
		}

		trackFrameTime = false;
		float currentValue = scale;
		// The argument is the play state, so resuming aims for 1 and pausing aims for 1e-06.
		float targetValue = paused ? 1f : 1e-06f;

		float stepDuration = Mathf.Clamp(averageFrameTime, 0.005f, 0.05f);
		// Example: an average frame of 0.02 and a transition of 0.25 give ceil(12.5) = 13 steps,
		// each moving the linear value by about -0.077 when pausing.
		float stepCount = Mathf.Ceil(m_playPauseTransitionTime / stepDuration);
		float stepSize = (targetValue - currentValue) / stepCount;

		for (int i = 0; i < stepCount; i++) {
			currentValue += stepSize;
			// Resuming takes the fourth root of the linear value, so the scale leaves zero
			// quickly; pausing squares it, so the scale drops quickly from full speed.
			scale = paused
				? Mathf.Pow(currentValue, 0.25f)
				: currentValue * currentValue;

			yield return null;
		}

		scale = targetValue;

		if (paused) {
			// Frame time tracking stays off through the transition and for one more frame after
			// resuming.
			yield return null;
			trackFrameTime = true;
		}
	}


	public static void CallAfter(System.Action callback) {
		Instance.StartCoroutine(Instance.DelayedCall(callback, 0f, 0));
	}

	public static void CallAfter(System.Action callback, float delaySeconds) {
		Instance.StartCoroutine(Instance.DelayedCall(callback, delaySeconds, -1));
	}

	public static void CallAfter(System.Action callback, int delayFrames) {
		Instance.StartCoroutine(Instance.DelayedCall(callback, 0f, delayFrames));
	}

	IEnumerator DelayedCall(System.Action callback, float delaySeconds, int delayFrames) {
		// -1 marks a delay in seconds, after which the frame loop below runs zero times; 0 waits
		// for the end of the current frame, and n > 0 waits n frames.
		if (delayFrames == -1) {
			yield return new WaitForSeconds(delaySeconds);
		}
		if (delayFrames == 0) {
			yield return new WaitForEndOfFrame();
		} else {
			for (int i = 0; i < delayFrames; i++) {
				yield return null;
			}
		}

		if (callback != null) {
			callback();
		}
	}
}
