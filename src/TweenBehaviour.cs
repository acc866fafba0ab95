/*
 * Abstract base for components that drive a tween through a start, stepwise movement in either
 * direction, and an end.
 */
using UnityEngine;

public abstract class TweenBehaviour : MonoBehaviour
{
	public abstract void Begin();
	public abstract void StepForward(float amount);
	public abstract void StepBackward(float amount);
	public abstract void Finish();
}
