// Stand-in for the Unity engine's UI: UnityEngine.UI (Image, Text, Selectable), CanvasGroup,
// Sprite, and UnityEngine.EventSystems (the pointer handler interfaces that the host calls as an
// event system would, PointerEventData and EventSystem.current).
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public class Sprite : Object { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : Behaviour
	{
		/// <summary>Whether the pointer is over it; a pointer exit clears it.</summary>
		public bool IsHighlighted { get; private set; }
		public void OnPointerEnter(EventSystems.PointerEventData eventData) { IsHighlighted = true; }
		public void OnPointerExit(EventSystems.PointerEventData eventData) { IsHighlighted = false; }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	/// <summary>Keeps the selected object; the host sends the handlers' events.</summary>
	public class EventSystem
	{
		static EventSystem s_current;
		/// <summary>
		/// Creates one on first read, unlike Unity, where this is null until an EventSystem is
		/// enabled.
		/// </summary>
		public static EventSystem current { get => s_current ?? (s_current = new EventSystem()); set => s_current = value; }
		public bool alreadySelecting { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			// A nested call returns silently here, where Unity logs an error. The new object also
			// gets no select event, unlike Unity.
			if (alreadySelecting || selected == currentSelectedGameObject) return;
			alreadySelecting = true;
			GameObject previous = currentSelectedGameObject;
			currentSelectedGameObject = selected;
			if (previous != null)
			{
				foreach (IDeselectHandler h in previous.GetComponents<IDeselectHandler>()) h.OnDeselect(new BaseEventData());
			}
			alreadySelecting = false;
		}
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
}
