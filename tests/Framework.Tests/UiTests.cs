/*
 * Exercises the debug overlays, the transition, carousel and pointer components, the FPS counter
 * and the GUI event helpers by driving simulated frames and input through Player. Each test builds
 * its objects with SpawnPanel or Spawn, sets serialized fields by name, steps time, then asserts
 * on the visible state, such as text, alpha, scale, position or selection. The expected timings
 * are consistent with 0.02 s frames per Run step, as the FPS test's "FPS: 50" implies. EventBus is
 * shared static state, so the constructor clears it before every test.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class UiTests : EngineTest
{
	/// <summary>
	/// xUnit builds a new instance per test, so clearing here stops listeners added by an earlier
	/// test, such as the click counter, from firing in a later one.
	/// </summary>
	public UiTests() { EventBus.ClearAll(); }

	/// <summary>A canvas-like parent with a CanvasGroup, and the component with its own group and a Text child.</summary>
	static T SpawnPanel<T>(params (string field, object value)[] fields) where T : Component
	{
		GameObject canvas = new GameObject("Canvas", typeof(CanvasGroup));
		GameObject panel = new GameObject(typeof(T).Name);
		panel.SetActive(false);
		panel.transform.SetParent(canvas.transform);
		panel.AddComponent<CanvasGroup>();
		new GameObject("Label", typeof(Text)).transform.SetParent(panel.transform);
		T component = panel.AddComponent<T>();
		foreach (var (field, value) in fields) { SetField(component, field, value); }
		panel.SetActive(true);
		return component;
	}

	[Fact]
	public void DebugLogOverlayShowsTheLastTwentyMessagesOnF1()
	{
		DebugLogOverlay log = SpawnPanel<DebugLogOverlay>();
		GameObject overlay = log.gameObject;
		Player.Step(0.02f);
		Assert.False(log.IsVisible);

		// Twenty-six messages are logged, so an overlay keeping twenty drops errors 0 through 5.
		for (int i = 0; i < 25; i++) { GameLog.LogError(LogCategory.Audio, "error {0}", i); }
		GameLog.LogWarning("a warning");
		Player.Press(KeyCode.F1);
		Player.Step(0.02f);
		Assert.True(log.IsVisible);
		Assert.Equal(1f, overlay.GetComponent<CanvasGroup>().alpha);
		string[] lines = overlay.GetComponentInChildren<Text>().text.Split('\n');
		Assert.Equal("<color=#e69b4a>[Audio!]</color>", lines[0]);
		Assert.Equal("error 6", lines[1]);
		Assert.Equal("a warning", lines[lines.Length - 2]);
		// The 41 lines are twenty two-line entries (a header line and a message line for errors 6
		// to 24 and for the warning) plus one empty piece after the trailing newline.
		Assert.Equal(41, lines.Length);

		// F1 is released and pressed again, because a second toggle needs a fresh press while the
		// key is down.
		Player.Release(KeyCode.F1);
		Player.Step(0.02f);
		Player.Press(KeyCode.F1);
		Player.Step(0.02f);
		Assert.False(log.IsVisible);
	}

	[Fact]
	public void DebuggingOutputAddsRemovesAndGraphsValues()
	{
		DebuggingOutput output = SpawnPanel<DebuggingOutput>(("m_hideAtStartup", false));
		Text label = output.GetComponentInChildren<Text>();
		DebuggingOutput.AddOutput("res", "1280x720");
		DebuggingOutput.AddOutput("lap", "lap 1");
		// Reusing the "lap" key is expected to replace its text rather than add a second line,
		// keeping insertion order.
		DebuggingOutput.AddOutput("lap", "lap 2");
		Player.Step(0.02f);
		Assert.Equal("Debug Info:\n\n1280x720\nlap 2\n", label.text);
		DebuggingOutput.RemoveOutput("res");
		Player.Step(0.02f);
		Assert.Equal("Debug Info:\n\nlap 2\n", label.text);

		Player.Press(KeyCode.F1);
		Player.Step(0.02f);
		Assert.False(DebuggingOutput.IsActive);
		Assert.Equal(0f, output.GetComponent<CanvasGroup>().alpha);
		Player.Release(KeyCode.F1);

		output.ToggleOutputDisplay();
		// The panel was hidden by F1 above, so it is toggled back on before the graph logger
		// writes into it.
		var mover = Spawn<TransformGraphLogger>(("m_mode", 3));
		mover.name = "Ball";
		Player.Step(0.02f);
		// A 0.5 unit move within one 0.02 s frame gives the expected 0.5 / 0.02 = 25 units per
		// second.
		mover.transform.position = new Vector3(0.5f, 0, 0);
		Player.Run(2);
		Assert.Contains("Ball Velocity: (25.0, 0.0, 0.0)", label.text);
	}

	[Fact]
	public void TransitionsMoveAlphaScaleAndPositionOverFrames()
	{
		FadeTransition fade = SpawnPanel<FadeTransition>(("m_popInTransition", EaseType.Linear), ("m_popOutTransition", EaseType.Linear));
		CanvasGroup group = fade.GetComponent<CanvasGroup>();
		// The alpha set before Begin is taken as the fade's target, and Begin resets the group to
		// 0.
		group.alpha = 0.5f;
		fade.Begin();
		Assert.Equal(0f, group.alpha);
		fade.StepForward(0.1f);
		Player.Run(2);
		// Two 0.02 s frames are 0.04 of the 0.1 s linear fade, so 40% of 0.5 gives 0.2; three more
		// frames reach 0.1 s and the full 0.5.
		Assert.Equal(0.2f, group.alpha, 3);
		Player.Run(3);
		Assert.Equal(0.5f, group.alpha, 3);
		fade.StepBackward(0.1f);
		Player.Run(5);
		Assert.Equal(0f, group.alpha, 3);

		ScaleTransition scale = Spawn<ScaleTransition>(("m_startMinimized", true), ("m_popInTransition", EaseType.Linear));
		scale.Begin();
		Assert.Equal(Vector3.zero, scale.transform.localScale);
		scale.StepForward(0.1f);
		// Six frames (0.12 s) pass the 0.1 s pop-in, so the scale is clamped at one.
		Player.Run(6);
		Assert.Equal(Vector3.one, scale.transform.localScale);
		scale.StepBackward(0.1f);
		Player.Run(1);
		// Finish in the middle of the backward step is expected to freeze the scale where it is,
		// so three more frames leave it unchanged.
		scale.Finish();
		Vector3 stopped = scale.transform.localScale;
		Player.Run(3);
		Assert.Equal(stopped, scale.transform.localScale);

		GameObject slider = new GameObject("Slider");
		slider.AddComponent<RectTransform>();
		SlideTransition slide = slider.AddComponent<SlideTransition>();
		SetField(slide, "m_slideDistance", 200f);
		SetField(slide, "m_popInTransition", EaseType.Linear);
		((RectTransform)slider.transform).anchoredPosition = new Vector2(10, 20);
		slide.Begin();
		// Begin offsets the anchored x by the 200 slide distance (10 to 210), and ten frames (0.2
		// s) bring it back to its start.
		Assert.Equal(new Vector2(210, 20), ((RectTransform)slider.transform).anchoredPosition);
		slide.StepForward(0.2f);
		Player.Run(10);
		Assert.Equal(new Vector2(10, 20), ((RectTransform)slider.transform).anchoredPosition);
	}

	[Fact]
	public void ImageCarouselBlendsToItsNextSprite()
	{
		Image first = new GameObject("First", typeof(Image)).GetComponent<Image>();
		Image overlay = new GameObject("Overlay", typeof(Image)).GetComponent<Image>();
		Sprite a = new Sprite { name = "a" }, b = new Sprite { name = "b" };
		Spawn<ImageCarousel>(("m_targetImage1", first), ("m_targetImage2", overlay), ("m_images", new[] { a, b }),
			("m_startDelay", 0.1f), ("m_displayTime", 0.1f), ("m_blendTime", 0.1f));
		// The first frame shows sprite a with the overlay image fully transparent.
		Player.Step(0.02f);
		Assert.Same(a, first.sprite);
		Assert.Equal(0f, overlay.color.a);
		// By 0.26 s the 0.1 s start delay and 0.1 s display time have passed, so the overlay holds
		// b partway through its 0.1 s blend.
		Player.Run(12);
		Assert.Same(b, overlay.sprite);
		Assert.InRange(overlay.color.a, 0.1f, 0.9f);
		Assert.Same(a, first.sprite);
		// After the blend ends, b moves onto the base image as well.
		Player.Run(5);
		Assert.Same(b, first.sprite);
		Assert.Same(b, overlay.sprite);
	}

	[Fact]
	public void PointerHandlersTrackDragsClicksHoldsAndHover()
	{
		GameObject area = new GameObject("Area");
		((RectTransform)area.AddComponent<RectTransform>()).sizeDelta = new Vector2(400, 200);
		DragTracker drag = area.AddComponent<DragTracker>();
		Player.Step(0.02f);
		var down = new PointerEventData { position = new Vector2(10, 10) };
		((IPointerDownHandler)drag).OnPointerDown(down);
		// The pointer-down event is expected to be marked used, and dragging starts on it.
		Assert.True(down.used && drag.IsDragging);
		((IInitializePotentialDragHandler)drag).OnInitializePotentialDrag(new PointerEventData());
		((IDragHandler)drag).OnDrag(new PointerEventData { position = new Vector2(110, 60), delta = new Vector2(100, 50) });
		// The total delta is the drag delta divided by the 400 by 200 area: 100/400 and 50/200.
		Assert.Equal(new Vector2(0.25f, 0.25f), drag.GetTotalDelta());
		Assert.Equal(new Vector2(10, 10), drag.GetBeginPosition());
		((IPointerUpHandler)drag).OnPointerUp(new PointerEventData());
		Assert.False(drag.IsDragging);
		Assert.Equal(Vector2.zero, drag.GetTotalDelta());

		int clicks = 0;
		EventBus.AddListener(NavigationTarget.DEBUG_FPS_COUNTER, () => clicks++);
		ClickTrigger trigger = Spawn<ClickTrigger>();
		trigger.Target = NavigationTarget.DEBUG_FPS_COUNTER;
		Player.Step(0.02f);
		trigger.OnPointerClick(new PointerEventData { position = new Vector2(5, 5) });
		// A second click 0.1 s after the first is ignored, so only one trigger reaches the
		// listener.
		Player.Step(0.1f);
		trigger.OnPointerClick(new PointerEventData { position = new Vector2(6, 5) });
		Assert.Equal(1, clicks);
		Player.Step(0.5f);
		// Submit, after a 0.5 s gap, counts as a click just as a pointer click does.
		trigger.OnSubmit(new BaseEventData());
		Assert.Equal(2, clicks);
		// Once it is not interactable, clicks no longer trigger the target.
		trigger.SetInteractable(false);
		Player.Step(0.5f);
		trigger.OnPointerClick(new PointerEventData());
		Assert.Equal(2, clicks);

		HoldProgress hold = Spawn<HoldProgress>();
		Player.Step(0.02f);
		hold.OnPointerDown(new PointerEventData());
		// Fifty frames (1 s) of holding give 0.5, a fill rate of 0.5 per second.
		Player.Run(50);
		Assert.Equal(0.5f, hold.GetHoldProgress(), 3);
		hold.OnPointerUp(new PointerEventData());
		Assert.False(hold.IsHeld());
		// After release, ten frames (0.2 s) bring it from 0.5 down to 0.3, a fall of 1 per second.
		Player.Run(10);
		Assert.Equal(0.3f, hold.GetHoldProgress(), 3);

		var seen = new List<string>();
		DoubleClickHandler handler = Spawn<DoubleClickHandler>();
		handler.Subscribe(() => seen.Add("single"), true, false);
		handler.Subscribe(() => seen.Add("double"), false, true);
		Player.Step(0.02f);
		handler.OnPointerClick(new PointerEventData());
		Player.Step(0.1f);
		handler.OnPointerClick(new PointerEventData());
		Player.Step(0.1f);
		handler.OnPointerClick(new PointerEventData());
		// Three clicks 0.1 s apart give four callbacks, and the second click is expected to fire
		// the double subscriber before another single.
		Assert.Equal(new List<string> { "single", "double", "single", "single" }, seen);

		SelectOnHover hover = Spawn<SelectOnHover>(("m_deselectOnExit", true));
		Selectable selectable = hover.gameObject.AddComponent<Selectable>();
		// The Selectable is highlighted first, so the later check shows that a second hover clears
		// it.
		selectable.OnPointerEnter(null);
		hover.OnPointerEnter(new PointerEventData());
		Assert.Same(hover.gameObject, EventSystem.current.currentSelectedGameObject);
		Spawn<SelectOnHover>().OnPointerEnter(new PointerEventData());
		Assert.False(selectable.IsHighlighted);
	}

	[Fact]
	public void ShowFpsWritesTheCounterAndKeepsItsToggle()
	{
		// The preference is set before spawning so the counter starts visible.
		PlayerPrefs.SetInt("showFPS_visible", 1);
		ShowFPS fps = Spawn<ShowFPS>();
		TextMeshProUGUI text = fps.gameObject.AddComponent<TextMeshProUGUI>();
		Player.Run(12);
		Assert.Equal("FPS: 50", text.text);
		Assert.True(text.enabled);

		EventBus.Trigger(NavigationTarget.DEBUG_FPS_COUNTER);
		Assert.False(text.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("showFPS_visible"));
		// A disabled ShowFPS must ignore the toggle event, so the text stays hidden.
		fps.enabled = false;
		EventBus.Trigger(NavigationTarget.DEBUG_FPS_COUNTER);
		Assert.False(text.enabled);
	}

	/// <summary>
	/// Records one comma-joined row per non-repaint OnGUI event, reading every GuiEventUtility
	/// check in a fixed order.
	/// </summary>
	class GuiProbe : MonoBehaviour
	{
		public readonly List<string> Seen = new List<string>();
		void OnGUI()
		{
			if (GuiEventUtility.IsRepaint) { return; }
			// Arguments are read left to right, so the second IsLeftMouseDown runs after
			// ConsumeLeftMouseDown and reads False on the consumed left click.
			Seen.Add(string.Join(",", GuiEventUtility.IsLeftMouseDown, GuiEventUtility.IsRightMouseDown, GuiEventUtility.IsShiftHeld,
				GuiEventUtility.IsShiftAKeyDown, GuiEventUtility.PressedFunctionKey, GuiEventUtility.ConsumeLeftMouseDown,
				GuiEventUtility.ConsumedArrowKey, GuiEventUtility.IsLeftMouseDown, GuiEventUtility.ClickCount));
		}
	}

	[Fact]
	public void GuiEventUtilityChecksAndConsumesEachKindOfEvent()
	{
		GuiProbe probe = Spawn<GuiProbe>();
		// Each queued event is expected to give one row in queue order: a double left click, a
		// right click, Shift+A, F3 and the up arrow.
		Player.QueueGuiEvent(new Event { type = EventType.MouseDown, button = 0, clickCount = 2 });
		Player.QueueGuiEvent(new Event { type = EventType.MouseDown, button = 1 });
		Player.QueueGuiEvent(new Event { type = EventType.KeyDown, keyCode = KeyCode.A, modifiers = EventModifiers.Shift });
		Player.QueueGuiEvent(new Event { type = EventType.KeyDown, keyCode = KeyCode.F3 });
		Player.QueueGuiEvent(new Event { type = EventType.KeyDown, keyCode = KeyCode.UpArrow });
		Player.Step(0.02f);
		Assert.Equal(new List<string>
		{
			"True,False,False,False,None,True,None,False,2",
			"False,True,False,False,None,False,None,False,0",
			"False,False,True,True,None,False,None,False,0",
			"False,False,False,False,F3,False,None,False,0",
			"False,False,False,False,None,False,Up,False,0",
		}, probe.Seen);
		GuiEventUtility.UseCurrentEvent();
	}
}
