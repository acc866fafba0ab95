/// <summary>
/// Slides a RectTransform in along x by tweening a progress value from 0, which means offset, to 1,
/// which means at rest. Begin must run first: it caches the RectTransform and its anchored position
/// as the rest point, then applies progress 0. ApplyProgress sets x to the rest x plus (1 −
/// progress) × m_slideDistance and leaves y alone; for example, a distance of 200 and progress 0.25
/// give rest x + 150. Each step stops the running tween first, so a reversal resumes from the
/// current progress.
/// </summary>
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
        float offset = (1f - progress) * m_slideDistance;
        rectTransform.anchoredPosition = new UnityEngine.Vector2(startPosition.x + offset, startPosition.y);
    }
}
