/// <summary>
/// Tracks a pointer hold on a UI element as a progress from 0 to 1: while held, Update raises it by
/// m_riseSpeed per second, and after release lowers it by m_fallSpeed per second, clamped at both
/// ends. With the defaults, a full charge takes 2 s and emptying takes 1 s.
/// </summary>
public class HoldProgress : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler,
    UnityEngine.EventSystems.IPointerUpHandler {
    private bool isHeld;
    private float progress;
    [
        UnityEngine.SerializeField
    ]
    private float m_riseSpeed = 0.500f;
    [
        UnityEngine.SerializeField
    ]
    private float m_fallSpeed = 1f;
    public HoldProgress() {}
    private void Start() {
        progress = 0f;
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        // Each press restarts from 0 rather than resuming a value that has only partly fallen.
        progress = 0f;
        isHeld = true;
        eventData.Use();
    }
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        isHeld = false;
        eventData.Use();
    }
    private void Update() {
        if (isHeld) {
            if (progress < 1f) {
                // At 60 frames per second and the default speed this adds about 0.5 / 60 ≈ 0.0083
                // per frame.
                progress += UnityEngine.Time.deltaTime * m_riseSpeed;
                progress = UnityEngine.Mathf.Min(progress, 1f);
            }
        } else {
            if (progress > 0f) {
                progress -= UnityEngine.Time.deltaTime * m_fallSpeed;
                progress = UnityEngine.Mathf.Max(0f, progress);
            }
        }
    }
    public bool IsHeld() {
        return isHeld;
    }
    public float GetHoldProgress() {
        return progress;
    }
}
