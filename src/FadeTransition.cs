/// <summary>
/// Fades a GameObject in and out by tweening a progress from 0 to 1 and showing it as an alpha of
/// progress times the base alpha, on a CanvasGroup or else on its Image. Begin captures the current
/// alpha as the base and sets progress to 0; StepForward and StepBackward each stop the running
/// tween and start a new one from the current progress, so a reversal mid-fade continues from where
/// it is.
/// </summary>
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
        // Passing true adds a CanvasGroup when there is none, so the Image branch runs only if
        // this still yields null.
        canvasGroup = Extensions.GetComponent<UnityEngine.CanvasGroup>(gameObject, true);
        if (canvasGroup == null) {
            useCanvasGroup = false;
            image = GetComponent<UnityEngine.UI.Image>();
            baseAlpha = image.color.a;
        } else {
            baseAlpha = canvasGroup.alpha;
        }
        ApplyProgress(0f);
    }
    public override void StepForward(float duration) {
        TweenController.StopTween(tween);
        // The time is trimmed to the share still left: with base alpha 0.5, progress 0.75 and
        // duration 1, (1 - 0.75) / (1 - 0.5) * 1 = 0.5 s, and Min never lets it exceed the
        // duration.
        float scaledDuration = baseAlpha > 0f ? UnityEngine.Mathf.Min(duration, (1f - progress) / (1f - baseAlpha) * duration) : duration;
        tween = TweenController.StartTween(progress, 1f, scaledDuration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popInTransition));
    }
    public override void StepBackward(float duration) {
        TweenController.StopTween(tween);
        // With base alpha 0.5, progress 0.25 and duration 1, the fade out takes 0.25 / 0.5 * 1 =
        // 0.5 s.
        float scaledDuration = baseAlpha > 0f ? UnityEngine.Mathf.Min(duration, progress / baseAlpha * duration) : duration;
        tween = TweenController.StartTween(progress, 0f, scaledDuration, new UnityEngine.Events.UnityAction<float>(ApplyProgress), Easing.GetEaseFunction(m_popOutTransition));
    }
    /// <summary>
    /// Finishing only stops the tween and leaves the alpha where it is.
    /// </summary>
    public override void Finish() {
        TweenController.StopTween(tween);
    }
    void ApplyProgress(float value) {
        progress = value;
        // Progress 0.5 with a base alpha of 0.8 shows alpha 0.4, so full progress restores the
        // alpha captured in Begin.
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
