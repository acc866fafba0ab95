/// <summary>
/// Sums a pointer drag across a RectTransform as a fraction of the rect's size, so a drag over the
/// full width adds 1 to x. Start caches the reciprocal of the rect size, and OnDrag adds each
/// event's delta scaled by it. Pointer down and up also act as begin and end, so IsDragging and the
/// positions change even with no movement; ending clears the total, so it can only be read while
/// the drag lasts.
/// </summary>
public class DragTracker : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IInitializePotentialDragHandler,
    UnityEngine.EventSystems.IBeginDragHandler,
    UnityEngine.EventSystems.IDragHandler,
    UnityEngine.EventSystems.IEndDragHandler,
    UnityEngine.EventSystems.IPointerDownHandler,
    UnityEngine.EventSystems.IPointerUpHandler {
    private UnityEngine.Vector2 totalDelta;
    private UnityEngine.Vector2 beginPosition;
    private UnityEngine.Vector2 lastPosition;
    private UnityEngine.Vector2 inverseSize;
    private bool isDragging;
    public DragTracker() {}
    private void Start() {
        // The object needs a RectTransform; its rect size is read once here, so later resizing
        // does not change the scaling.
        UnityEngine.RectTransform rectTransform = GetComponent<UnityEngine.RectTransform>();
        inverseSize = Vector2Presets.Zero;
        // For a 200 by 100 rect this stores (0.005, 0.01), so a 50-unit horizontal move adds 0.25
        // to the total x.
        inverseSize.x = 1f / rectTransform.rect.width;
        inverseSize.y = 1f / rectTransform.rect.height;
    }
    public void OnInitializePotentialDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        totalDelta = Vector2Presets.Zero;
        eventData.Use();
    }
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        lastPosition = eventData.position;
        beginPosition = lastPosition;
        isDragging = true;
        eventData.Use();
    }
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        // Only the total is scaled; lastPosition and beginPosition stay in screen coordinates.
        totalDelta += Normalize(eventData.delta);
        lastPosition = eventData.position;
        eventData.Use();
    }
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        totalDelta = Vector2Presets.Zero;
        isDragging = false;
        eventData.Use();
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        // The begin position is first the press position; a later OnBeginDrag from the event
        // system overwrites it with the point where the drag actually started.
        OnBeginDrag(eventData);
        eventData.Use();
    }
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        OnEndDrag(eventData);
        eventData.Use();
    }
    UnityEngine.Vector2 Normalize(UnityEngine.Vector2 delta) {
        return UnityEngine.Vector2.Scale(delta, inverseSize);
    }
    public float GetTotalDeltaX() {
        return totalDelta.x;
    }
    public float GetTotalDeltaY() {
        return totalDelta.y;
    }
    public UnityEngine.Vector2 GetTotalDelta() {
        return totalDelta;
    }
    public UnityEngine.Vector2 GetLastPosition() {
        return lastPosition;
    }
    public UnityEngine.Vector2 GetBeginPosition() {
        return beginPosition;
    }
    public bool IsDragging {
        get => isDragging;
    }
}
