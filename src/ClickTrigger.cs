/// <summary>
/// Turns pointer clicks and submit events on a UI element into an EventBus.Trigger of Target,
/// swallowing any click that comes within 0.4 s and 5 units of the previous one. Both paths run
/// through HandleClick, which also marks the event as used; while SetInteractable(false) is in
/// force, clicks are dropped without being recorded.
/// </summary>
public class ClickTrigger : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler,
    UnityEngine.EventSystems.IPointerDownHandler,
    UnityEngine.EventSystems.ISubmitHandler {
    [
        UnityEngine.HideInInspector
    ]
    public NavigationTarget Target;
    private float lastClickTime;
    private UnityEngine.Vector2 lastClickPosition;
    private float doubleClickTimeDelta = 0.4f;
    private float doubleClickMaxPositionDelta = 5f;
    private bool interactable = true;
    public ClickTrigger() {}
    private void Start() {
        // With -1, Time.time minus the last click time is at least 1, above 0.4, so the first
        // click can never count as a double.
        lastClickTime = -1f;
    }
    public void SetInteractable(bool value) {
        interactable = value;
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
        HandleClick(eventData, eventData.position);
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {}
    public void OnSubmit(UnityEngine.EventSystems.BaseEventData eventData) {
        // Submit carries no pointer position, so zero is used; two submits within 0.4 s therefore
        // count as a double and the second does not trigger.
        HandleClick(eventData, Vector2Presets.Zero);
    }
    void HandleClick(UnityEngine.EventSystems.BaseEventData eventData, UnityEngine.Vector2 position) {
        if (!interactable) {
            return;
        }
        bool isDoubleClick = false;
        if ((UnityEngine.Time.time - lastClickTime < doubleClickTimeDelta && UnityEngine.Vector2.Distance(position, lastClickPosition) < doubleClickMaxPositionDelta)) {
            isDoubleClick = true;
        }
        // The click is recorded even when it counts as a double, so in a rapid series, such as
        // taps at 0.0, 0.3 and 0.6 s, each one pairs with the one before and only the first
        // triggers.
        RecordClick(position);
        if (!isDoubleClick) {
            EventBus.Trigger(Target);
        }
        eventData.Use();
    }
    void RecordClick(UnityEngine.Vector2 position) {
        lastClickPosition = position;
        lastClickTime = UnityEngine.Time.time;
    }
}
