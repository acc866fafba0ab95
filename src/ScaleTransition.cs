/// <summary>
/// Pops the object in and out by tweening one uniform scale between 0 and 1. Begin collapses it to
/// 0 only when m_startMinimized is set. StepForward tweens from the current scale to 1 with the
/// pop-in ease, and StepBackward tweens to 0 with the pop-out ease. Each step first stops the
/// running tween, so a reversal partway through continues from the scale that ApplyScale last
/// stored. That field starts at 0, so the first tween starts from 0. Finish halts the tween
/// wherever it is.
/// </summary>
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
