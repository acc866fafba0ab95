public class FadeTransition : TweenBehaviour {
    private float progress;
    private float baseAlpha;
    private TweenHandle tween;
    private UnityEngine.UI.Image image;
    private UnityEngine.CanvasGroup canvasGroup;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popInTransition = EaseType.EaseOutQuad;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popOutTransition = EaseType.EaseInQuad;
    private bool useCanvasGroup = true;
    public FadeTransition() {}
    public void SetBaseAlpha(float alpha) {
        baseAlpha = alpha;
    }
    public override void Begin() {
        // Passing true adds a CanvasGroup when none exists. Fading the group also fades every
        // child graphic.
        canvasGroup = Extensions.GetComponent<UnityEngine.CanvasGroup>(gameObject, true);
        if (canvasGroup == null) {
            useCanvasGroup = false;
            image = GetComponent<UnityEngine.UI.Image>();
            // The Image's current alpha is captured before ApplyProgress(0) overwrites it, so it
            // has to be read first.
            baseAlpha = image.color.a;
        } else {
            baseAlpha = canvasGroup.alpha;
        }
        // The element starts fully hidden. StepForward brings it up to baseAlpha.
        ApplyProgress(0f);
    }
    public override void StepForward(float duration) {
        // Stopping the running tween first keeps two tweens from writing to progress at once. The
        // new tween starts from wherever the old one stopped, so reversing midway has no jump.
        TweenController.StopTween(tween);
        // Scales the remaining time by the share of the fade still left. With baseAlpha 0.5 and
        // progress 0.8 the duration becomes (1 - 0.8) / (1 - 0.5) = 0.4 of the requested time. Min
        // caps it so it never runs longer than asked. A baseAlpha of 0 uses the full duration and
        // avoids the division.
        float scaledDuration = baseAlpha > 0f ? UnityEngine.Mathf.Min(duration, (1f - progress) / (1f - baseAlpha) * duration) : duration;
        tween = TweenController.StartTween(progress, 1f, scaledDuration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popInTransition));
    }
    public override void StepBackward(float duration) {
        TweenController.StopTween(tween);
        // Fading out from progress 0.25 with baseAlpha 0.5 takes 0.25 / 0.5 = 0.5 of the requested
        // time. Min keeps it at the full duration or less.
        float scaledDuration = baseAlpha > 0f ? UnityEngine.Mathf.Min(duration, progress / baseAlpha * duration) : duration;
        tween = TweenController.StartTween(progress, 0f, scaledDuration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popOutTransition));
    }
    public override void Finish() {
        TweenController.StopTween(tween);
    }
    void ApplyProgress(float value) {
        progress = value;
        // The displayed alpha is progress times the alpha captured in Begin. Progress 1 restores
        // the authored alpha, not full opacity.
        float alpha = progress * baseAlpha;
        if (useCanvasGroup) {
            canvasGroup.alpha = alpha;
        } else {
            UnityEngine.Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
public class ScaleTransition : TweenBehaviour {
    [
        UnityEngine.SerializeField
    ]
    private bool m_startMinimized;
    private float scale;
    private TweenHandle tween;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popInTransition = EaseType.CurveEase;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popOutTransition = EaseType.SoftEase;
    public ScaleTransition() {}
    public override void Begin() {
        // Without m_startMinimized the element keeps its authored scale until the first step. The
        // first tween then starts from a scale field of 0.
        if (m_startMinimized) {
            ApplyScale(0f);
        }
    }
    public override void StepForward(float duration) {
        TweenController.StopTween(tween);
        tween = TweenController.StartTween(scale, 1f, duration, new UnityEngine.Events.UnityAction<float>(ApplyScale), Easing.GetEaseFunction(m_popInTransition));
    }
    public override void StepBackward(float duration) {
        TweenController.StopTween(tween);
        tween = TweenController.StartTween(scale, 0f, duration, new UnityEngine.Events.UnityAction<float>(ApplyScale), Easing.GetEaseFunction(m_popOutTransition));
    }
    public override void Finish() {
        TweenController.StopTween(tween);
    }
    void ApplyScale(float value) {
        scale = value;
        transform.localScale = UnityEngine.Vector3.one * scale;
    }
}
public class SlideTransition : TweenBehaviour {
    [
        UnityEngine.SerializeField
    ]
    private float m_slideDistance;
    private float progress;
    private TweenHandle tween;
    private UnityEngine.RectTransform rectTransform;
    private UnityEngine.Vector2 startPosition;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popInTransition = EaseType.CurveEase;
    [
        UnityEngine.SerializeField
    ]
    private EaseType m_popOutTransition = EaseType.SoftEase;
    public SlideTransition() {}
    public override void Begin() {
        rectTransform = (UnityEngine.RectTransform)transform;
        // The authored anchoredPosition is captured once as the resting point, before
        // ApplyProgress(0) moves the element off it.
        startPosition = rectTransform.anchoredPosition;
        ApplyProgress(0f);
    }
    public override void StepForward(float duration) {
        TweenController.StopTween(tween);
        tween = TweenController.StartTween(progress, 1f, duration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popInTransition));
    }
    public override void StepBackward(float duration) {
        TweenController.StopTween(tween);
        tween = TweenController.StartTween(progress, 0f, duration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popOutTransition));
    }
    public override void Finish() {
        TweenController.StopTween(tween);
    }
    void ApplyProgress(float value) {
        progress = value;
        // Progress 0 puts the element m_slideDistance away along x, and 1 puts it at its authored
        // spot. With a distance of 200, progress 0.25 gives an offset of 150. Only x moves, and y
        // stays at its start value.
        float offset = (1f - progress) * m_slideDistance;
        rectTransform.anchoredPosition = new UnityEngine.Vector2(startPosition.x + offset, startPosition.y);
    }
}
public class ImageCarousel : UnityEngine.MonoBehaviour {
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.UI.Image m_targetImage1;
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.UI.Image m_targetImage2;
    [
        UnityEngine.SerializeField
    ]
    private float m_startDelay = 2f;
    [
        UnityEngine.SerializeField
    ]
    private float m_displayTime = 3f;
    [
        UnityEngine.SerializeField
    ]
    private float m_blendTime = 1f;
    [
        UnityEngine.SerializeField
    ]
    private bool m_blendOverlay = true;
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.Sprite[] m_images;
    private int currentIndex;
    public ImageCarousel() {}
    private System.Collections.IEnumerator Start() {
        // An empty array leaves the image untouched. A single sprite is shown statically, and the
        // coroutine ends without blending.
        if (m_images.Length > 0) {
            currentIndex = 0;
            m_targetImage1.sprite = m_images[currentIndex];
            if (m_images.Length > 1) {
                UnityEngine.WaitForSeconds displayWait = new UnityEngine.WaitForSeconds(m_displayTime);
                UnityEngine.WaitForSeconds blendWait = new UnityEngine.WaitForSeconds(m_blendTime);
                UnityEngine.Events.UnityAction<float> setOverlayAlpha;
                m_targetImage1.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
                m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
                yield return new UnityEngine.WaitForSeconds(m_startDelay);
                while (true) {
                    yield return displayWait;
                    currentIndex++;
                    // Wraps to the first sprite, so the slideshow cycles forever.
                    if (currentIndex >= m_images.Length) {
                        currentIndex = 0;
                    }
                    m_targetImage2.sprite = m_images[currentIndex];
                    setOverlayAlpha = delegate (float alpha) {
                        m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, alpha);
                    };
                    // The overlay fades in over the base image for m_blendTime. blendWait has the
                    // same length, so the swap below happens once the overlay is fully opaque.
                    TweenController.StartTween(0f, 1f, m_blendTime, setOverlayAlpha, new Easing.EaseFunction(Easing.SmoothStep));
                    yield return blendWait;
                    // The base image takes the overlay's sprite before the overlay is cleared. The
                    // swap is invisible because both now show the same picture.
                    m_targetImage1.sprite = m_images[currentIndex];
                    m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
                }
            }
        }
    }
}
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
        UnityEngine.RectTransform rectTransform = GetComponent<UnityEngine.RectTransform>();
        inverseSize = Vector2Presets.Zero;
        // Stores the reciprocal of the rect size so that deltas become fractions of the element. A
        // 100 px drag across a 400 px wide rect adds 0.25. The size is read once in Start, so
        // later resizes are not reflected.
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
        // Accumulates the normalized movement for the whole drag.
        totalDelta += Normalize(eventData.delta);
        lastPosition = eventData.position;
        eventData.Use();
    }
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        // The total is cleared when the drag ends, so it can only be read while IsDragging is
        // true.
        totalDelta = Vector2Presets.Zero;
        isDragging = false;
        eventData.Use();
    }
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        // Pointer down already counts as the start of a drag. This records the position and sets
        // IsDragging before the event system's drag threshold is passed.
        OnBeginDrag(eventData);
        eventData.Use();
    }
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        // Pointer up ends tracking even when no drag ever began.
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
        // Submit has no pointer position, so it passes zero. Two submits within 0.4 s always count
        // as a double click, since their distance is 0, and the second one is swallowed.
        HandleClick(eventData, Vector2Presets.Zero);
    }
    void HandleClick(UnityEngine.EventSystems.BaseEventData eventData, UnityEngine.Vector2 position) {
        if (!interactable) {
            return;
        }
        bool isDoubleClick = false;
        // lastClickTime starts at -1, so the first click can never fall inside the 0.4 s window.
        if ((UnityEngine.Time.time - lastClickTime < doubleClickTimeDelta && UnityEngine.Vector2.Distance(position, lastClickPosition) < doubleClickMaxPositionDelta)) {
            isDoubleClick = true;
        }
        // Every click is recorded, including a suppressed second one. A third quick click is
        // therefore compared against the second.
        RecordClick(position);
        // Only single clicks reach the event bus. The second click of a pair is consumed without
        // triggering Target.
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
        // Each new press restarts from 0 instead of resuming a partly drained bar.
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
                // With the default m_riseSpeed of 0.5 it takes 2 s of holding to reach 1. With
                // m_fallSpeed 1, a full bar drains in 1 s after release.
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
    /// A callback passed with both flags set is added to both lists. The second click of a double
    /// click then runs it twice.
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
        // Click timing is tracked only when someone listens for double clicks.
        if (onDoubleClick != null) {
            if (UnityEngine.Time.time - lastClickTime < m_doubleClickTimeDelta) {
                if (UnityEngine.Vector2.Distance(eventData.position, lastClickPosition) < m_doubleClickMaxPositionDelta) {
                    onDoubleClick();
                    lastClickTime = -1f;
                } else {
                    RecordClick(eventData.position);
                }
            } else {
                RecordClick(eventData.position);
            }
        }
        // Single-click listeners run on every click, including the one that completes a double
        // click.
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
        // Selecting while the event system is already changing selection is rejected. The check
        // skips the call in that case.
        if (m_selectOnEnter && !UnityEngine.EventSystems.EventSystem.current.alreadySelecting) {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData) {
        if (m_deselectOnExit) {
            UnityEngine.UI.Selectable selectable = GetComponent<UnityEngine.UI.Selectable>();
            // A null pointer exit clears the Selectable's hover highlight when it loses selection.
            // The component must have a Selectable here.
            selectable.OnPointerExit(null);
        }
    }
}
public static class Extensions {
    /// <summary>
    /// With createIfNotFound set the result is never null. Without it, null means the component is
    /// absent.
    /// </summary>
    public static T GetComponent<T>(this UnityEngine.Component target, bool createIfNotFound)where T : UnityEngine.Component {
        T component = target.GetComponent<T>();
        if (component == null && createIfNotFound) {
            component = target.gameObject.AddComponent<T>();
        }
        return component;
    }
    public static T GetComponent<T>(this UnityEngine.GameObject target, bool createIfNotFound)where T : UnityEngine.Component {
        T component = target.GetComponent<T>();
        if (component == null && createIfNotFound) {
            component = target.AddComponent<T>();
        }
        return component;
    }
    public static void RemoveComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        // GetComponentsInChildren includes the target's own components. By default it skips
        // inactive children.
        T[] components = target.GetComponentsInChildren<T>();
        int i = 0;
        for (; i < components.Length; i++) {
            // Destroy takes effect at the end of the frame, so the components still exist for the
            // rest of this frame.
            UnityEngine.Object.Destroy(components[i]);
        }
    }
    public static void DisableComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        System.Type type = typeof (T);
        // Looks up a public instance "enabled" property on T. For a type without one, such as
        // plain Component, the method does nothing.
        System.Reflection.PropertyInfo enabledProperty = type.GetProperty("enabled", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        if (enabledProperty != null) {
            for (int i = 0; i < components.Length; i++) {
                enabledProperty.SetValue(components[i], false, null);
            }
        }
    }
    public static void EnableComponentsInChildren<T>(this UnityEngine.GameObject target)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        System.Type type = typeof (T);
        System.Reflection.PropertyInfo enabledProperty = type.GetProperty("enabled", (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public));
        if (enabledProperty != null) {
            for (int i = 0; i < components.Length; i++) {
                enabledProperty.SetValue(components[i], true, null);
            }
        }
    }
    public static void SetActiveWithComponentsInChildren<T>(this UnityEngine.GameObject target, bool active)where T : UnityEngine.Component {
        T[] components = target.GetComponentsInChildren<T>();
        for (int i = 0; i < components.Length; i++) {
            // Toggles the whole GameObject of each match, not just the component.
            components[i].gameObject.SetActive(active);
        }
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, UnityEngine.Vector2 position) {
        return encapsulated(target, position.x, position.y);
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, float x, float y) {
        // A point is treated as a zero-size rect with xMin equal to xMax.
        return encapsulated(target, x, x, y, y);
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, UnityEngine.Rect r) {
        return encapsulated(target, r.xMin, r.xMax, r.yMin, r.yMax);
    }
    public static UnityEngine.Rect encapsulated(this UnityEngine.Rect target, float xMin, float xMax, float yMin, float yMax) {
        // Rect is a struct, so this grows and returns a copy. The caller must use the return
        // value.
        target.xMin = UnityEngine.Mathf.Min(xMin, target.xMin);
        target.xMax = UnityEngine.Mathf.Max(xMax, target.xMax);
        target.yMin = UnityEngine.Mathf.Min(yMin, target.yMin);
        target.yMax = UnityEngine.Mathf.Max(yMax, target.yMax);
        return target;
    }
    public static bool Equals(this UnityEngine.Resolution self, UnityEngine.Resolution other) {
        // Two resolutions match only if width, height and refresh rate all agree.
        return self.width == other.width && self.height == other.height && self.refreshRate == other.refreshRate;
    }
    /// <summary>
    /// Searches depth first and returns the first match in child order. The root itself is never
    /// tested, and null means no match.
    /// </summary>
    public static UnityEngine.Transform FindTransformByNameInHierarchy(this UnityEngine.Transform root, string name) {
        int i = 0;
        for (; i < root.childCount; i++) {
            UnityEngine.Transform child = root.GetChild(i);
            if (child.name == name) {
                return child;
            }
            UnityEngine.Transform found = FindTransformByNameInHierarchy(child, name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }
}
/// <summary>
/// A coroutine wait that can be cut short with Cancel. It can be yielded again after it finishes.
/// </summary>
public class CancellableWait : System.Collections.IEnumerator {
    private bool cancelled;
    private bool needsRestart;
    private float duration;
    private float endTime;
    public CancellableWait(float seconds) {
        cancelled = false;
        // The timer is re-armed on the first MoveNext. The wait is therefore counted from when it
        // is first yielded, not from construction.
        needsRestart = true;
        duration = seconds;
        endTime = seconds + UnityEngine.Time.time;
    }
    public void Cancel() {
        cancelled = true;
    }
    public object Current {
        get => null;
    }
    public void Reset() {
        cancelled = false;
        endTime = duration + UnityEngine.Time.time;
    }
    public bool MoveNext() {
        bool waiting = KeepWaiting();
        if (!waiting) {
            // Once the wait ends, it re-arms on the next use. This lets the same instance be
            // yielded repeatedly.
            needsRestart = true;
        }
        return waiting;
    }
    bool KeepWaiting() {
        if (needsRestart) {
            cancelled = false;
            endTime = UnityEngine.Time.time + duration;
            needsRestart = false;
        }
        // A Cancel takes effect at the next MoveNext, which ends the wait that frame.
        return endTime > UnityEngine.Time.time && !cancelled;
    }
}
namespace Beebyte.Obfuscator {
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)
    ]
    public class DoNotFakeAttribute : System.Attribute {
        public DoNotFakeAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Method)
    ]
    public class ObfuscateLiteralsAttribute : System.Attribute {
        public ObfuscateLiteralsAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)
    ]
    public class RenameAttribute : System.Attribute {
        readonly string target;
        RenameAttribute() {}
        public RenameAttribute(string target) {
            this.target = target;
        }
        public string GetTarget() {
            return target;
        }
    }
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Delegate)
    ]
    public class ReplaceLiteralsWithNameAttribute : System.Attribute {
        public ReplaceLiteralsWithNameAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate)
    ]
    public class SkipAttribute : System.Attribute {
        public SkipAttribute() {}
    }
    [
        System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate)
    ]
    public class SkipRenameAttribute : System.Attribute {
        public SkipRenameAttribute() {}
    }
}
namespace ReadWriteCsv {
    /// <summary>
    /// A list of the cell strings for one row. LineText holds the row's text line.
    /// </summary>
    public class CsvRow : System.Collections.Generic.List<string> {
        public CsvRow() {}
        public string LineText {
            get;
            set;
        }
    }
}
