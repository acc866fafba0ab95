/*
 * Wraps Unity's immediate-mode GUI event, Event.current, in static read-only properties that test
 * its type, mouse button, key code and modifier flags, so GUI code can ask one-word questions
 * about the event being handled. Is* properties only read the event. Consume* properties pass an
 * Is* result through UseEventIf, which calls Event.Use when the test holds. PressedFunctionKey and
 * ConsumedArrowKey scan several keys and consume the first match. Using an event turns its type
 * into EventType.Used, so after a consuming read returns true, later type-based checks on the same
 * event read false.
 */
using UnityEngine;

/// <summary>
/// Every member is static and reads Event.current at call time, so results change from one event to
/// the next; nothing here keeps a value between calls.
/// </summary>
public static class GuiEventUtility
{
	/// <summary>
	/// Marks the current event as used when one exists; unlike the other helpers it can be called
	/// while no GUI event is being dispatched.
	/// </summary>
	public static void UseCurrentEvent()
	{
		// Event.current is null when no GUI event is being processed, so this check lets the
		// method run from any context without throwing.
		if (Event.current != null)
		{
			Event.current.Use();
		}
	}

	/// <summary>
	/// Consumes the current event only when the given test passed, and returns the same bool so a
	/// caller can test and consume in one expression. The argument is evaluated before this body
	/// runs, so the test always reads the event before Use changes its type.
	/// </summary>
	public static bool UseEventIf(bool condition)
	{
		if (condition)
		{
			// A true condition needs an active event, because Event.current is dereferenced here
			// without a null check; a false condition never reads it.
			Event.current.Use();
		}
		return condition;
	}

	/// <summary>
	/// Pointer position carried by the current event, in the IMGUI coordinates Unity reports for
	/// that event.
	/// </summary>
	public static Vector2 MousePosition
	{
		get
		{
			return Event.current.mousePosition;
		}
	}

	/// <summary>
	/// True for mouse event types such as down, up, move and drag; once an event has been used its
	/// type no longer counts as a mouse event.
	/// </summary>
	public static bool IsMouseEvent
	{
		get
		{
			return Event.current.isMouse;
		}
	}

	/// <summary>
	/// Raw button index from the event: 0 is left, 1 is right and 2 is middle; the named helpers
	/// below compare against 0 and 1.
	/// </summary>
	public static int MouseButton
	{
		get
		{
			return Event.current.button;
		}
	}

	/// <summary>
	/// Number of consecutive clicks Unity counted for this mouse event, for example 2 on the second
	/// press of a double-click.
	/// </summary>
	public static int ClickCount
	{
		get
		{
			return Event.current.clickCount;
		}
	}

	/// <summary>
	/// Matches a release of any button, not only the left one; IsLeftMouseUp and IsRightMouseUp
	/// also check the button index.
	/// </summary>
	public static bool IsMouseUp
	{
		get
		{
			return Event.current.type == EventType.MouseUp;
		}
	}

	/// <summary>
	/// Requires both the MouseDown type and button 0, so a right press or a left drag gives false.
	/// </summary>
	public static bool IsLeftMouseDown
	{
		get
		{
			return Event.current.type == EventType.MouseDown && Event.current.button == 0;
		}
	}

	/// <summary>
	/// Reading this getter has a side effect: when it is true the event is used, so a second read
	/// on the same event returns false. Evaluating it only for logging or inspection also takes the
	/// click away from later handlers.
	/// </summary>
	public static bool ConsumeLeftMouseDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsLeftMouseDown);
		}
	}

	/// <summary>
	/// Checks only the button index and ignores the event type, so it is also true for a left
	/// release or drag; pair it with a type test such as IsMouseEvent when only certain events
	/// should match.
	/// </summary>
	public static bool IsLeftButton
	{
		get
		{
			return Event.current.button == 0;
		}
	}

	/// <summary>
	/// Left-button counterpart of IsMouseUp; a right-button release gives false.
	/// </summary>
	public static bool IsLeftMouseUp
	{
		get
		{
			return Event.current.type == EventType.MouseUp && Event.current.button == 0;
		}
	}

	/// <summary>
	/// MouseDrag events repeat as the pointer moves with the button held, so this can be true on
	/// many consecutive events.
	/// </summary>
	public static bool IsLeftMouseDrag
	{
		get
		{
			return Event.current.type == EventType.MouseDrag && Event.current.button == 0;
		}
	}

	/// <summary>
	/// True on the initial left press and on each following left drag, which suits handlers that
	/// react continuously. Because of short-circuiting, IsLeftMouseDrag is read only when the press
	/// test fails.
	/// </summary>
	public static bool IsLeftMouseDownOrDrag
	{
		get
		{
			return GuiEventUtility.IsLeftMouseDown || GuiEventUtility.IsLeftMouseDrag;
		}
	}

	/// <summary>
	/// Same type test as IsLeftMouseDown, but with button index 1.
	/// </summary>
	public static bool IsRightMouseDown
	{
		get
		{
			return Event.current.type == EventType.MouseDown && Event.current.button == 1;
		}
	}

	public static bool IsRightMouseUp
	{
		get
		{
			return Event.current.type == EventType.MouseUp && Event.current.button == 1;
		}
	}

	public static bool IsRightMouseDrag
	{
		get
		{
			return Event.current.type == EventType.MouseDrag && Event.current.button == 1;
		}
	}

	/// <summary>
	/// Right-button version of IsLeftMouseDownOrDrag: the press and every later drag with button 1
	/// match.
	/// </summary>
	public static bool IsRightMouseDownOrDrag
	{
		get
		{
			return GuiEventUtility.IsRightMouseDown || GuiEventUtility.IsRightMouseDrag;
		}
	}

	/// <summary>
	/// Like IsLeftButton, this ignores the event type and looks only at button index 1.
	/// </summary>
	public static bool IsRightButton
	{
		get
		{
			return Event.current.button == 1;
		}
	}

	/// <summary>
	/// Applies exactly the same type and button test as IsRightMouseDown, so both names give the
	/// same result for any event.
	/// </summary>
	public static bool HasRightMouseDown
	{
		get
		{
			return Event.current.type == EventType.MouseDown && Event.current.button == 1;
		}
	}

	/// <summary>
	/// Only reads the event; ConsumeSpaceKeyDown also stops the press from reaching handlers that
	/// check the event later.
	/// </summary>
	public static bool IsSpaceKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Space;
		}
	}

	/// <summary>
	/// Consumes a space key press and reports whether one happened; on false the event is left
	/// untouched.
	/// </summary>
	public static bool ConsumeSpaceKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsSpaceKeyDown);
		}
	}

	/// <summary>
	/// Each of the F1 to F12 tests compares only the event type and key code, so the function key
	/// still matches when Shift, Ctrl or Alt is held.
	/// </summary>
	public static bool IsF1KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F1;
		}
	}

	public static bool IsF2KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F2;
		}
	}

	public static bool IsF3KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F3;
		}
	}

	public static bool IsF4KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F4;
		}
	}

	public static bool IsF5KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F5;
		}
	}

	public static bool IsF6KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F6;
		}
	}

	public static bool IsF7KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F7;
		}
	}

	public static bool IsF8KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F8;
		}
	}

	public static bool IsF9KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F9;
		}
	}

	public static bool IsF10KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F10;
		}
	}

	public static bool IsF11KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F11;
		}
	}

	public static bool IsF12KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F12;
		}
	}

	/// <summary>
	/// Each function-key consumer uses the event only when its own key matched. Calling several of
	/// them in a row on one event therefore consumes at most one.
	/// </summary>
	public static bool ConsumeF1KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF1KeyDown);
		}
	}

	public static bool ConsumeF2KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF2KeyDown);
		}
	}

	public static bool ConsumeF3KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF3KeyDown);
		}
	}

	public static bool ConsumeF4KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF4KeyDown);
		}
	}

	public static bool ConsumeF5KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF5KeyDown);
		}
	}

	public static bool ConsumeF6KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF6KeyDown);
		}
	}

	public static bool ConsumeF7KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF7KeyDown);
		}
	}

	public static bool ConsumeF8KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF8KeyDown);
		}
	}

	public static bool ConsumeF9KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF9KeyDown);
		}
	}

	public static bool ConsumeF10KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF10KeyDown);
		}
	}

	public static bool ConsumeF11KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF11KeyDown);
		}
	}

	public static bool ConsumeF12KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsF12KeyDown);
		}
	}

	/// <summary>
	/// Maps a function-key press to the FunctionKey enum and consumes it, and returns None for
	/// every other event. It tries F1 through F12 in order, and because a key event carries a
	/// single key code, at most one test can match. Example: pressing F5 makes the F1 to F4 tests
	/// read false without side effects; ConsumeF5KeyDown then uses the event, and F5 is returned.
	/// </summary>
	public static GuiEventUtility.FunctionKey PressedFunctionKey
	{
		get
		{
			// Each test is itself a consuming getter. Reordering these branches changes only which
			// key is tried first, not the result for a single press.
			if (GuiEventUtility.ConsumeF1KeyDown)
			{
				return GuiEventUtility.FunctionKey.F1;
			}
			if (GuiEventUtility.ConsumeF2KeyDown)
			{
				return GuiEventUtility.FunctionKey.F2;
			}
			if (GuiEventUtility.ConsumeF3KeyDown)
			{
				return GuiEventUtility.FunctionKey.F3;
			}
			if (GuiEventUtility.ConsumeF4KeyDown)
			{
				return GuiEventUtility.FunctionKey.F4;
			}
			if (GuiEventUtility.ConsumeF5KeyDown)
			{
				return GuiEventUtility.FunctionKey.F5;
			}
			if (GuiEventUtility.ConsumeF6KeyDown)
			{
				return GuiEventUtility.FunctionKey.F6;
			}
			if (GuiEventUtility.ConsumeF7KeyDown)
			{
				return GuiEventUtility.FunctionKey.F7;
			}
			if (GuiEventUtility.ConsumeF8KeyDown)
			{
				return GuiEventUtility.FunctionKey.F8;
			}
			if (GuiEventUtility.ConsumeF9KeyDown)
			{
				return GuiEventUtility.FunctionKey.F9;
			}
			if (GuiEventUtility.ConsumeF10KeyDown)
			{
				return GuiEventUtility.FunctionKey.F10;
			}
			if (GuiEventUtility.ConsumeF11KeyDown)
			{
				return GuiEventUtility.FunctionKey.F11;
			}
			if (GuiEventUtility.ConsumeF12KeyDown)
			{
				return GuiEventUtility.FunctionKey.F12;
			}
			// Reached for mouse, repaint and non-function-key events; nothing is consumed on this
			// path.
			return GuiEventUtility.FunctionKey.None;
		}
	}

	/// <summary>
	/// Alpha0 to Alpha9 are the digit keys on the main keyboard row; keypad digits have separate
	/// KeyCode values and do not match here.
	/// </summary>
	public static bool IsAlpha0KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha0;
		}
	}

	public static bool IsAlpha1KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha1;
		}
	}

	public static bool IsAlpha2KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha2;
		}
	}

	public static bool IsAlpha3KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha3;
		}
	}

	public static bool IsAlpha4KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha4;
		}
	}

	public static bool IsAlpha5KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha5;
		}
	}

	public static bool IsAlpha6KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha6;
		}
	}

	public static bool IsAlpha7KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha7;
		}
	}

	public static bool IsAlpha8KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha8;
		}
	}

	public static bool IsAlpha9KeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Alpha9;
		}
	}

	/// <summary>
	/// The digit consumers follow the same rule as the others: the event is used only when that
	/// exact digit was pressed.
	/// </summary>
	public static bool ConsumeAlpha0KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha0KeyDown);
		}
	}

	public static bool ConsumeAlpha1KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha1KeyDown);
		}
	}

	public static bool ConsumeAlpha2KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha2KeyDown);
		}
	}

	public static bool ConsumeAlpha3KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha3KeyDown);
		}
	}

	public static bool ConsumeAlpha4KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha4KeyDown);
		}
	}

	public static bool ConsumeAlpha5KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha5KeyDown);
		}
	}

	public static bool ConsumeAlpha6KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha6KeyDown);
		}
	}

	public static bool ConsumeAlpha7KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha7KeyDown);
		}
	}

	public static bool ConsumeAlpha8KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha8KeyDown);
		}
	}

	public static bool ConsumeAlpha9KeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAlpha9KeyDown);
		}
	}

	/// <summary>
	/// The letter tests ignore modifiers, so Shift+A, Ctrl+A and plain A all satisfy IsAKeyDown.
	/// </summary>
	public static bool IsAKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.A;
		}
	}

	public static bool IsBKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.B;
		}
	}

	public static bool IsCKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.C;
		}
	}

	public static bool IsDKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.D;
		}
	}

	public static bool IsEKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.E;
		}
	}

	public static bool IsFKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F;
		}
	}

	public static bool IsGKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.G;
		}
	}

	public static bool IsHKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.H;
		}
	}

	public static bool IsIKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.I;
		}
	}

	public static bool IsJKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.J;
		}
	}

	public static bool IsKKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.K;
		}
	}

	public static bool IsLKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.L;
		}
	}

	public static bool IsMKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.M;
		}
	}

	public static bool IsNKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.N;
		}
	}

	public static bool IsOKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.O;
		}
	}

	public static bool IsPKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.P;
		}
	}

	public static bool IsQKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Q;
		}
	}

	public static bool IsRKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.R;
		}
	}

	public static bool IsSKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.S;
		}
	}

	public static bool IsTKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.T;
		}
	}

	public static bool IsUKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.U;
		}
	}

	public static bool IsVKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.V;
		}
	}

	public static bool IsWKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.W;
		}
	}

	public static bool IsXKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.X;
		}
	}

	public static bool IsYKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Y;
		}
	}

	public static bool IsZKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Z;
		}
	}

	/// <summary>
	/// Plain letter tests also match while Shift is held. A caller handling both A and Shift+A must
	/// therefore check ConsumeShiftAKeyDown first. Otherwise the plain consumer uses the event, and
	/// the shifted check then reads false.
	/// </summary>
	public static bool ConsumeAKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsAKeyDown);
		}
	}

	public static bool ConsumeBKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsBKeyDown);
		}
	}

	public static bool ConsumeCKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsCKeyDown);
		}
	}

	public static bool ConsumeDKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsDKeyDown);
		}
	}

	public static bool ConsumeEKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsEKeyDown);
		}
	}

	public static bool ConsumeFKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsFKeyDown);
		}
	}

	public static bool ConsumeGKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsGKeyDown);
		}
	}

	public static bool ConsumeHKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsHKeyDown);
		}
	}

	public static bool ConsumeIKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsIKeyDown);
		}
	}

	public static bool ConsumeJKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsJKeyDown);
		}
	}

	public static bool ConsumeKKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsKKeyDown);
		}
	}

	public static bool ConsumeLKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsLKeyDown);
		}
	}

	public static bool ConsumeMKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsMKeyDown);
		}
	}

	public static bool ConsumeNKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsNKeyDown);
		}
	}

	public static bool ConsumeOKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsOKeyDown);
		}
	}

	public static bool ConsumePKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsPKeyDown);
		}
	}

	public static bool ConsumeQKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsQKeyDown);
		}
	}

	public static bool ConsumeRKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsRKeyDown);
		}
	}

	public static bool ConsumeSKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsSKeyDown);
		}
	}

	public static bool ConsumeTKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsTKeyDown);
		}
	}

	public static bool ConsumeUKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsUKeyDown);
		}
	}

	public static bool ConsumeVKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsVKeyDown);
		}
	}

	public static bool ConsumeWKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsWKeyDown);
		}
	}

	public static bool ConsumeXKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsXKeyDown);
		}
	}

	public static bool ConsumeYKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsYKeyDown);
		}
	}

	public static bool ConsumeZKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsZKeyDown);
		}
	}

	/// <summary>
	/// Adds Event.shift to the letter test; other modifiers are not excluded, so Ctrl+Shift+A also
	/// matches.
	/// </summary>
	public static bool IsShiftAKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.A && Event.current.shift;
		}
	}

	public static bool IsShiftBKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.B && Event.current.shift;
		}
	}

	public static bool IsShiftCKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.C && Event.current.shift;
		}
	}

	public static bool IsShiftDKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.D && Event.current.shift;
		}
	}

	public static bool IsShiftEKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.E && Event.current.shift;
		}
	}

	public static bool IsShiftFKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.F && Event.current.shift;
		}
	}

	public static bool IsShiftGKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.G && Event.current.shift;
		}
	}

	public static bool IsShiftHKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.H && Event.current.shift;
		}
	}

	public static bool IsShiftIKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.I && Event.current.shift;
		}
	}

	public static bool IsShiftJKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.J && Event.current.shift;
		}
	}

	public static bool IsShiftKKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.K && Event.current.shift;
		}
	}

	public static bool IsShiftLKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.L && Event.current.shift;
		}
	}

	public static bool IsShiftMKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.M && Event.current.shift;
		}
	}

	public static bool IsShiftNKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.N && Event.current.shift;
		}
	}

	public static bool IsShiftOKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.O && Event.current.shift;
		}
	}

	public static bool IsShiftPKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.P && Event.current.shift;
		}
	}

	public static bool IsShiftQKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Q && Event.current.shift;
		}
	}

	public static bool IsShiftRKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.R && Event.current.shift;
		}
	}

	public static bool IsShiftSKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.S && Event.current.shift;
		}
	}

	public static bool IsShiftTKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.T && Event.current.shift;
		}
	}

	public static bool IsShiftUKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.U && Event.current.shift;
		}
	}

	public static bool IsShiftVKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.V && Event.current.shift;
		}
	}

	public static bool IsShiftWKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.W && Event.current.shift;
		}
	}

	public static bool IsShiftXKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.X && Event.current.shift;
		}
	}

	public static bool IsShiftYKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Y && Event.current.shift;
		}
	}

	public static bool IsShiftZKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Z && Event.current.shift;
		}
	}

	/// <summary>
	/// The shifted consumers use the event only when both the letter and Shift match; a plain A
	/// press is left for ConsumeAKeyDown.
	/// </summary>
	public static bool ConsumeShiftAKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftAKeyDown);
		}
	}

	public static bool ConsumeShiftBKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftBKeyDown);
		}
	}

	public static bool ConsumeShiftCKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftCKeyDown);
		}
	}

	public static bool ConsumeShiftDKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftDKeyDown);
		}
	}

	public static bool ConsumeShiftEKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftEKeyDown);
		}
	}

	public static bool ConsumeShiftFKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftFKeyDown);
		}
	}

	public static bool ConsumeShiftGKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftGKeyDown);
		}
	}

	public static bool ConsumeShiftHKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftHKeyDown);
		}
	}

	public static bool ConsumeShiftIKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftIKeyDown);
		}
	}

	public static bool ConsumeShiftJKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftJKeyDown);
		}
	}

	public static bool ConsumeShiftKKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftKKeyDown);
		}
	}

	public static bool ConsumeShiftLKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftLKeyDown);
		}
	}

	public static bool ConsumeShiftMKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftMKeyDown);
		}
	}

	public static bool ConsumeShiftNKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftNKeyDown);
		}
	}

	public static bool ConsumeShiftOKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftOKeyDown);
		}
	}

	public static bool ConsumeShiftPKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftPKeyDown);
		}
	}

	public static bool ConsumeShiftQKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftQKeyDown);
		}
	}

	public static bool ConsumeShiftRKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftRKeyDown);
		}
	}

	public static bool ConsumeShiftSKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftSKeyDown);
		}
	}

	public static bool ConsumeShiftTKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftTKeyDown);
		}
	}

	public static bool ConsumeShiftUKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftUKeyDown);
		}
	}

	public static bool ConsumeShiftVKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftVKeyDown);
		}
	}

	public static bool ConsumeShiftWKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftWKeyDown);
		}
	}

	public static bool ConsumeShiftXKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftXKeyDown);
		}
	}

	public static bool ConsumeShiftYKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftYKeyDown);
		}
	}

	public static bool ConsumeShiftZKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsShiftZKeyDown);
		}
	}

	/// <summary>
	/// Reports which arrow key produced the current KeyDown and uses that event, or returns None
	/// without consuming anything. The branches run Up, Right, Down, Left, and each returns right
	/// after Use, so no later branch sees the event's new Used type. Example: a Left press fails
	/// the first three tests and returns Left.
	/// </summary>
	public static GuiEventUtility.ArrowKey ConsumedArrowKey
	{
		get
		{
			// Modifiers are not checked, so an arrow pressed with Shift or Ctrl held still matches
			// and is consumed.
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.UpArrow)
			{
				Event.current.Use();
				return GuiEventUtility.ArrowKey.Up;
			}
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.RightArrow)
			{
				Event.current.Use();
				return GuiEventUtility.ArrowKey.Right;
			}
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.DownArrow)
			{
				Event.current.Use();
				return GuiEventUtility.ArrowKey.Down;
			}
			if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.LeftArrow)
			{
				Event.current.Use();
				return GuiEventUtility.ArrowKey.Left;
			}
			// Other key presses and every non-keyboard event end here, with the event still
			// available to later handlers.
			return GuiEventUtility.ArrowKey.None;
		}
	}

	/// <summary>
	/// Repaint is the pass in which IMGUI draws; code that only draws can use this check to skip
	/// work on other events.
	/// </summary>
	public static bool IsRepaint
	{
		get
		{
			return Event.current.type == EventType.Repaint;
		}
	}

	/// <summary>
	/// Layout is the pass in which GUILayout measures controls; actual drawing happens in the
	/// Repaint pass.
	/// </summary>
	public static bool IsLayout
	{
		get
		{
			return Event.current.type == EventType.Layout;
		}
	}

	/// <summary>
	/// Matches only KeyCode.Delete; Backspace has its own key code and does not match.
	/// </summary>
	public static bool IsDeleteKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Delete;
		}
	}

	/// <summary>
	/// Uses the event only for a Delete press, so the same key can still reach other checks when
	/// this reads false.
	/// </summary>
	public static bool ConsumeDeleteKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsDeleteKeyDown);
		}
	}

	public static bool IsTabKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Tab;
		}
	}

	public static bool ConsumeTabKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsTabKeyDown);
		}
	}

	/// <summary>
	/// Accepts both the main Return key and the numeric keypad Enter, so either key confirms.
	/// </summary>
	public static bool IsReturnKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter);
		}
	}

	/// <summary>
	/// Consumes whichever of the two enter keys was pressed; the result is the same bool that
	/// IsReturnKeyDown gave.
	/// </summary>
	public static bool ConsumeReturnKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsReturnKeyDown);
		}
	}

	/// <summary>
	/// Escape is matched on KeyDown only; releasing the key is a separate KeyUp event and never
	/// matches.
	/// </summary>
	public static bool IsEscapeKeyDown
	{
		get
		{
			return Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape;
		}
	}

	public static bool ConsumeEscapeKeyDown
	{
		get
		{
			return GuiEventUtility.UseEventIf(GuiEventUtility.IsEscapeKeyDown);
		}
	}

	/// <summary>
	/// The modifier flags come from the current event and are read for any event type, so they can
	/// qualify a mouse click as well as a key press.
	/// </summary>
	public static bool IsAltHeld
	{
		get
		{
			return Event.current.alt;
		}
	}

	public static bool IsShiftHeld
	{
		get
		{
			return Event.current.shift;
		}
	}

	public static bool IsControlHeld
	{
		get
		{
			return Event.current.control;
		}
	}

	/// <summary>
	/// DragUpdated repeats while something is dragged over the GUI; DragPerform arrives when it is
	/// dropped.
	/// </summary>
	public static bool IsDragUpdated
	{
		get
		{
			return Event.current.type == EventType.DragUpdated;
		}
	}

	public static bool IsDragPerform
	{
		get
		{
			return Event.current.type == EventType.DragPerform;
		}
	}

	/// <summary>
	/// ContextClick is its own event type and is tested separately from IsRightMouseDown.
	/// </summary>
	public static bool IsContextClick
	{
		get
		{
			return Event.current.type == EventType.ContextClick;
		}
	}

	/// <summary>
	/// True for any of the three event types above; it only reads and never consumes.
	/// </summary>
	public static bool IsDragOrContextEvent
	{
		get
		{
			return GuiEventUtility.IsDragUpdated || GuiEventUtility.IsDragPerform || GuiEventUtility.IsContextClick;
		}
	}

	/// <summary>
	/// Up is the first member and so has value 0; a field of this type that is never assigned reads
	/// Up, not None.
	/// </summary>
	public enum ArrowKey
	{
		Up,
		Right,
		Down,
		Left,
		None
	}

	/// <summary>
	/// F1 is the first member with value 0; a FunctionKey that is never assigned reads F1, not
	/// None.
	/// </summary>
	public enum FunctionKey
	{
		F1,
		F2,
		F3,
		F4,
		F5,
		F6,
		F7,
		F8,
		F9,
		F10,
		F11,
		F12,
		/// <summary>
		/// None follows F12 with value 12; PressedFunctionKey returns it when no function key was
		/// pressed.
		/// </summary>
		None
	}
}
