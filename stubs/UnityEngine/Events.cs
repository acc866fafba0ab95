// Stand-in for the Unity engine's input codes, IMGUI events, UnityEvent / UnityAction, scenes and
// the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ContextClick = 16 }

	[Flags]
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8 }

	/// <summary>An IMGUI event; the host sets Event.current for each OnGUI pass.</summary>
	public class Event
	{
		public static Event current { get; set; }
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public int button { get; set; }
		public int clickCount { get; set; }
		public Vector2 mousePosition { get; set; }
		public EventModifiers modifiers { get; set; }
		public bool shift => (modifiers & EventModifiers.Shift) != 0;
		public bool control => (modifiers & EventModifiers.Control) != 0;
		public bool alt => (modifiers & EventModifiers.Alt) != 0;
		public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag || type == EventType.ContextClick;
		public void Use() { type = EventType.Used; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	/// <summary>
	/// The min, max and header arguments are dropped in this stub; in Unity, RangeAttribute keeps
	/// them in its public min and max fields, and HeaderAttribute keeps its text in a header field.
	/// </summary>
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public class ExecuteInEditMode : Attribute { }
	public class DisallowMultipleComponent : Attribute { }
	public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
}

// Two scripts import these namespaces; an import needs a public type in it.
namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Scripting
{
	public class PreserveAttribute : Attribute { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => m_calls.Add(call);
		public void RemoveListener(UnityAction call) => m_calls.Remove(call);
		public void RemoveAllListeners() => m_calls.Clear();
		public void Invoke() { foreach (UnityAction call in m_calls.ToArray()) call(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { }

	public static class SceneManager
	{
		public static Scene GetActiveScene() => default(Scene);
		/// <summary>
		/// This stub has an empty body, so the object stays where it is; Unity moves the object to
		/// the given scene.
		/// </summary>
		public static void MoveGameObjectToScene(GameObject go, Scene scene) { }
	}
}
