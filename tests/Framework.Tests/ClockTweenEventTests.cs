/*
 * Checks the static event bus, the game clock, the tween runner, a key-driven tween demo and the
 * logger. Each test registers callbacks and drives whole frames through Player.Step and
 * Player.Run. Every frame in these tests lasts 0.02 s: ten frames give 0.2 s of game time. The
 * recorded calls and values are then compared with expectations worked out by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ClockTweenEventTests : EngineTest
{
	/// <summary>
	/// The bus is static and keeps its listeners across tests, so every test starts by dropping all
	/// of them.
	/// </summary>
	public ClockTweenEventTests() { EventBus.ClearAll(); }

	[Fact]
	public void EventBusCallsListenersOnceUntilRemovedOrCleared()
	{
		int calls = 0;
		UnityEngine.Events.UnityAction listener = () => calls++;
		// The same delegate is added twice but runs once per trigger, so a repeated add has no
		// effect.
		EventBus.AddListener(NavigationTarget.DEBUG_FPS_COUNTER, listener);
		EventBus.AddListener(NavigationTarget.DEBUG_FPS_COUNTER, listener);
		EventBus.Trigger(NavigationTarget.DEBUG_FPS_COUNTER);
		Assert.Equal(1, calls);
		EventBus.RemoveListener(NavigationTarget.DEBUG_FPS_COUNTER, listener);
		EventBus.Trigger(NavigationTarget.DEBUG_FPS_COUNTER);
		Assert.Equal(1, calls);

		EventBus.AddListener(FeedbackStatus.StateChanged, listener);
		// ClearAll removes listeners for every event type, not just one, so the trigger that
		// follows leaves the count at 1.
		EventBus.ClearAll();
		EventBus.Trigger(FeedbackStatus.StateChanged);
		Assert.Equal(1, calls);

		// The listener added at 32 never runs at 34, so the test expects the second
		// OnNewLevelLoaded trigger to remove it.
		EventBus.Trigger(CoreEventType.OnNewLevelLoaded);
		EventBus.AddListener(FeedbackStatus.StateChanged, listener);
		EventBus.Trigger(CoreEventType.OnNewLevelLoaded);
		EventBus.Trigger(FeedbackStatus.StateChanged);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void EventBusRefusesTheSeventeenthEventOfAFrame()
	{
		// Stepping first starts a fresh frame with a zero event count. Sixteen triggers fit in
		// that frame and the seventeenth throws. The next step resets the count, so the trigger at
		// 45 succeeds.
		Player.Step(0.02f);
		for (int i = 0; i < 16; i++) { EventBus.Trigger(CoreEventType.OnScreenshotStarted); }
		Assert.Throws<StackOverflowException>(() => EventBus.Trigger(CoreEventType.OnScreenshotStarted));
		Player.Step(0.02f);
		EventBus.Trigger(CoreEventType.OnScreenshotStarted);
	}

	[Fact]
	public void EventBusNamesEventsByRange()
	{
		// Names are looked up by numeric id. An unnamed id inside a known range gets that range's
		// own "Unknown" text. Ids below or above every range, here 11000 and -1, get the generic
		// out-of-range text.
		Assert.Equal("OnNewLevelLoaded", EventBus.GetEventName(0));
		Assert.Equal("StateChanged", EventBus.GetEventName(1001));
		Assert.Equal("DEBUG_FPS_COUNTER", EventBus.GetEventName(4000));
		Assert.Equal("Unknown NetworkEventType", EventBus.GetEventName(6001));
		Assert.Equal("PelneviaSocial_LoginFailed", EventBus.GetEventName(10003));
		Assert.Equal("Unknown event (out of range)", EventBus.GetEventName(11000));
		Assert.Equal("Unknown event (out of range)", EventBus.GetEventName(-1));
	}

	[Fact]
	public void GameTimeControllerRunsPausesAndResumesItsClock()
	{
		var events = new List<string>();
		EventBus.AddListener(CoreEventType.OnPauseStarted, () => events.Add("paused"));
		EventBus.AddListener(CoreEventType.OnPauseEnded, () => events.Add("resumed"));
		// At scale 1, ten frames give a delta of 0.02 and a game time of 10 × 0.02 = 0.2 s.
		GameTimeController.StartPlayTimer();
		Player.Run(10);
		Assert.Equal(1f, GameTimeController.Scale);
		Assert.Equal(0.2f, GameTimeController.GameTime, 3);
		Assert.Equal(0.02f, GameTimeController.DeltaTime, 5);

		// Pause raises OnPauseStarted at once, because the list is checked before any frame runs.
		// It sets the scale to a tiny nonzero value, and play time then stays at 0.2 through 30
		// more frames.
		GameTimeController.Pause();
		Assert.True(GameTimeController.IsPaused);
		Assert.Equal(new List<string> { "paused" }, events);
		Player.Run(20);
		Assert.Equal(1e-06f, GameTimeController.Scale);
		float pausedPlayTime = GameTimeController.PlayTime;
		Assert.Equal(0.2f, pausedPlayTime, 3);
		Player.Run(10);
		Assert.Equal(pausedPlayTime, GameTimeController.PlayTime);

		// After Resume, 20 frames at scale 1 add 0.4 s to the paused 0.2 s, which gives 0.6 s.
		GameTimeController.Resume();
		Player.Run(20);
		Assert.Equal(new List<string> { "paused", "resumed" }, events);
		Assert.Equal(1f, GameTimeController.Scale);
		Assert.Equal(0.6f, GameTimeController.PlayTime, 3);

		// The test expects PlayTime to read 0 after Freeze. StopPlayTimer ends the timer started
		// at 66.
		GameTimeController.Freeze();
		Assert.Equal(0f, GameTimeController.PlayTime);
		GameTimeController.StopPlayTimer();
	}

	[Fact]
	public void GameTimeControllerCallsBackAfterFramesSecondsAndFrameEnd()
	{
		var calls = new List<string>();
		// A callback with no delay runs at the end of the current frame, so the single step fires
		// only that one. The 3-frame callback needs that step plus two more frames. The 0.1 s
		// callback needs at least 0.1 / 0.02 = 5 frames, and the further Run(5) covers that.
		GameTimeController.CallAfter(() => calls.Add("end of frame"));
		GameTimeController.CallAfter(() => calls.Add("3 frames"), 3);
		GameTimeController.CallAfter(() => calls.Add("0.1 s"), 0.1f);
		Player.Step(0.02f);
		Assert.Equal(new List<string> { "end of frame" }, calls);
		Player.Run(2);
		Assert.Equal(new List<string> { "end of frame", "3 frames" }, calls);
		Player.Run(5);
		Assert.Equal("0.1 s", calls[2]);
	}

	[Fact]
	public void TweensAdvancePerFrameRestartByHandleAndStop()
	{
		var values = new List<float>();
		bool completed = false;
		UnityEngine.Events.UnityAction<float> onUpdate = v => values.Add(v);
		// Two frames yield three values, 0, 0.2 and 0.4. Each 0.02 s frame adds 0.02 / 0.1 = 0.2
		// of the 0 to 1 range.
		TweenHandle handle = TweenController.StartTween(0f, 1f, 0.1f, onUpdate, () => completed = true);
		Player.Run(2);
		Assert.Equal(new[] { 0f, 0.2f, 0.4f }, values.ConvertAll(v => (float)Math.Round(v, 3)));

		// Starting again through the same handle resets the progress. One frame later the fourth
		// value is 0.2 instead of continuing past 0.4. Five more frames reach 1 and run the
		// completion.
		TweenController.StartTween(handle, 0f, 1f, 0.1f, onUpdate, () => completed = true);
		Player.Run(1);
		Assert.Equal(0.2f, values[3], 3);
		Player.Run(5);
		Assert.Equal(1f, values[values.Count - 1]);
		Assert.True(completed);

		int before = values.Count;
		// This overload takes an easing function. Stopping the tween after one frame leaves
		// exactly one new value, even though three more frames run.
		TweenHandle stopped = TweenController.StartTween(5f, 10f, 1f, onUpdate, Easing.EaseInQuad);
		Player.Run(1);
		TweenController.StopTween(stopped);
		Player.Run(3);
		Assert.Equal(before + 1, values.Count);

		var first = new List<float>();
		var second = new List<float>();
		TweenController.StartTween(0f, 1f, 0.1f, v => first.Add(v));
		// Stopping a second tween right after it starts does not disturb the first one, which
		// still reports three values over two frames.
		TweenController.StopTween(TweenController.StartTween(0f, 1f, 0.1f, v => second.Add(v)));
		Player.Run(2);
		Assert.Equal(3, first.Count);

		int laps = 0;
		TweenHandle loop = default;
		UnityEngine.Events.UnityAction restart = null;
		// The completion callback restarts the same handle, so the tween loops. Twelve frames
		// finish two 0.1 s laps but not a third.
		restart = () => { laps++; TweenController.StartTween(loop, 0f, 1f, 0.1f, onUpdate, restart); };
		loop = TweenController.StartTween(0f, 1f, 0.1f, onUpdate, restart);
		Player.Run(12);
		Assert.Equal(2, laps);
	}

	[Fact]
	public void KeyTweenDemoMovesAlongYWithTheCurveOfEachKey()
	{
		var expected = new Dictionary<KeyCode, Easing.EaseFunction>
		{
			{ KeyCode.Alpha1, Easing.Linear }, { KeyCode.Alpha2, Easing.EaseInQuad }, { KeyCode.Alpha3, Easing.EaseOutQuad },
			{ KeyCode.Alpha4, Easing.SmoothStep }, { KeyCode.Alpha5, Easing.CurveEase }, { KeyCode.Alpha6, Easing.SoftEase },
		};
		foreach (var key in expected)
		{
			// Each key gets a fresh engine and a demo object at (1, 3, 0). After the press frame
			// and 24 more frames, x must still be 1. y must equal 3 plus that key's curve from -2
			// to 2, evaluated at 0.25.
			Player.Reset();
			KeyTweenDemo demo = Spawn<KeyTweenDemo>();
			demo.transform.position = new Vector3(1f, 3f, 0f);
			Player.Step(0.02f);
			Player.Press(key.Key);
			Player.Step(0.02f);
			Player.Release(key.Key);
			Player.Run(24);
			Vector3 position = demo.transform.position;
			Assert.Equal(1f, position.x);
			Assert.Equal(3f + key.Value(-2f, 2f, 0.25f), position.y, 3);
		}
	}

	[Fact]
	public void GameLogWritesWarningsAndExceptionMessagesAndDropsInfo()
	{
		// Console output is captured, and the finally block restores it even if a log call throws.
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			GameLog.Log("quiet {0}", 1);
			GameLog.LogWarning(LogCategory.Audio, "loud {0}", 2);
			GameLog.LogWarning("set {x}");
			try { throw new InvalidOperationException("boom"); }
			catch (Exception e) { GameLog.LogException(LogCategory.Network, e); }
		}
		finally { Console.SetOut(console); }
		// Info-level Log writes nothing. A warning is formatted with its arguments. A warning with
		// no arguments keeps "{x}" literally instead of reading it as a format string. An
		// exception writes its message.
		string text = output.ToString();
		Assert.DoesNotContain("quiet", text);
		Assert.Contains("loud 2", text);
		Assert.Contains("set {x}", text);
		Assert.Contains("boom", text);
	}
}
