/// <summary>
/// When the pointer enters and m_selectOnEnter is set, makes this object the EventSystem's
/// selection, unless a selection change is already in progress. When the object is deselected and
/// m_deselectOnExit is set, calls OnPointerExit with null on its Selectable so that it drops its
/// hover look. That second path needs a Selectable on the same object.
/// </summary>
public class SelectOnHover : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler,
    UnityEngine.EventSystems.IDeselectHandler {
    [
        UnityEngine.SerializeField
    ]
    private bool m_deselectOnExit;
    [
        UnityEngine.SerializeField
    ]
    private bool m_selectOnEnter = true;
    public SelectOnHover() {}
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData) {
        if (m_selectOnEnter && !UnityEngine.EventSystems.EventSystem.current.alreadySelecting) {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData) {
        if (m_deselectOnExit) {
            UnityEngine.UI.Selectable selectable = GetComponent<UnityEngine.UI.Selectable>();
            selectable.OnPointerExit(null);
        }
    }
}
