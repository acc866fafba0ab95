/// <summary>
/// Calls subscribed callbacks for single and double clicks on a UI element. A click within
/// m_doubleClickTimeDelta seconds and m_doubleClickMaxPositionDelta units of the recorded one fires
/// onDoubleClick and clears the timer, so a third click starts a new pair. onClick fires on every
/// click, the second of a double included.
/// </summary>
public class DoubleClickHandler : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler {
    private float lastClickTime;
    private UnityEngine.Vector2 lastClickPosition;
    private System.Action onClick;
    private System.Action onDoubleClick;
    [
        UnityEngine.SerializeField
    ]
    private float m_doubleClickTimeDelta = 0.400f;
    [
        UnityEngine.SerializeField
    ]
    private float m_doubleClickMaxPositionDelta = 5f;
    public DoubleClickHandler() {}
    private void Start() {
        lastClickTime = -1f;
    }
    /// <summary>
    /// One callback can join both lists; a double-click then invokes it twice, first as a double
    /// and then as a single click.
    /// </summary>
    public void Subscribe(System.Action callback, bool singleClick, bool doubleClick) {
        if (singleClick) {
            onClick += callback;
        }
        if (doubleClick) {
            onDoubleClick += callback;
        }
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
        // Clicks are only timed while a double-click callback is subscribed.
        if (onDoubleClick != null) {
            if (UnityEngine.Time.time - lastClickTime < m_doubleClickTimeDelta) {
                if (UnityEngine.Vector2.Distance(eventData.position, lastClickPosition) < m_doubleClickMaxPositionDelta) {
                    onDoubleClick();
                    // Resetting to -1 instead of recording the click keeps the next click from
                    // pairing with the second half of this double.
                    lastClickTime = -1f;
                } else {
                    RecordClick(eventData.position);
                }
            } else {
                RecordClick(eventData.position);
            }
        }
        if (onClick != null) {
            onClick();
        }
        eventData.Use();
    }
    void RecordClick(UnityEngine.Vector2 position) {
        lastClickPosition = position;
        lastClickTime = UnityEngine.Time.time;
    }
}
