/// <summary>
/// Names a running tween for TweenController.StartTween and StopTween.
/// </summary>
public struct TweenHandle
{
	public int id;
}
