/// <summary>
/// The curves Easing.GetEaseFunction hands out.
/// </summary>
public enum EaseType
{
	Linear,
	EaseInQuad,
	EaseOutQuad,
	SmoothStep,
	SoftEase,
	CurveEase,
	EaseOutSoft,
	DoubleSmoothStep
}
