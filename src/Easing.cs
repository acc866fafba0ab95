/*
 * Blends from toward to by reshaping t with a polynomial and then mixing linearly, so at t=0 every
 * curve here returns from. GetEaseFunction maps an EaseType to one of these methods and caches the
 * delegate in a static field on first request, so later calls for the same type return that same
 * instance.
 */
using System;
using UnityEngine;

public static class Easing
{
	public delegate float EaseFunction(float from, float to,float t);
	
	private static EaseFunction linear;
	private static EaseFunction easeInQuad;
	private static EaseFunction easeOutQuad;
	private static EaseFunction smoothStep;
	private static EaseFunction softEase;
	private static EaseFunction curveEase;
	private static EaseFunction easeOutSoft;
	private static EaseFunction doubleSmoothStep;

	/// <summary>
	/// An EaseType with no case is logged as an exception through GameLog and yields null, so
	/// callers must check the result before invoking it.
	/// </summary>
	public static EaseFunction GetEaseFunction(EaseType easeType)
	{
		switch (easeType)
		{
		case EaseType.Linear: if (linear == null) { linear = Linear; } return linear;
		case EaseType.EaseInQuad: if (easeInQuad == null) { easeInQuad = EaseInQuad; } return easeInQuad;
		case EaseType.EaseOutQuad: if (easeOutQuad == null) { easeOutQuad = EaseOutQuad; } return easeOutQuad;
		case EaseType.SmoothStep: if (smoothStep == null) { smoothStep = SmoothStep; } return smoothStep;
		case EaseType.SoftEase: if (softEase == null) { softEase = SoftEase; } return softEase;
		case EaseType.CurveEase: if (curveEase == null) { curveEase = CurveEase; } return curveEase;
		case EaseType.EaseOutSoft: if (easeOutSoft == null) { easeOutSoft = EaseOutSoft; } return easeOutSoft;
		case EaseType.DoubleSmoothStep: if (doubleSmoothStep == null) { doubleSmoothStep = DoubleSmoothStep; } return doubleSmoothStep;
		default: 
			GameLog.LogException(LogCategory.General, new Exception("Missing implementation of Transitions type: {0}"), new object[] { easeType });
			return null;
		}
	}

	public static float Linear(float from, float to, float t)
	{ 
		// t is not clamped, so values outside 0..1 extrapolate past from or to.
		return from * (1 - t) + to * t;
	}
	public static float EaseInQuad(float from, float to, float t)
	{
		t *= t;
		return from * (1 - t) + to * t;
	}
	public static float EaseOutQuad(float from, float to, float t)
	{
		// Mirrors EaseInQuad around the end: t=0.5 becomes 1-0.25=0.75, fast at first and slowing
		// near to.
		t = (1 - t);
		t = 1 - t * t;
		return from * (1 - t) + to * t;
	}
	public static float SmoothStep(float from, float to, float t)
	{
		// Computes 3t²-2t³: t=0.25 gives 0.1875-0.03125=0.15625, and t=0.5 stays 0.5.
		t = (-2 * t) * t * t + 3 * t * t;
		return from * (1 - t) + to * t;
	}
	public static float SoftEase(float from, float to, float t)
	{
		float squared = t * t;
		t = (3.5556f * squared) * t - (2.57778f * squared) + 0.02222f * t;
		return from * (1 - t) + to * t;
	}
	public static float CurveEase(float from, float to, float t)
	{
		float squared = t * t;
		// This cubic rises past 1 before settling: t=0.5 gives 0.44445-2.0222+2.76667≈1.189, so
		// the value overshoots to mid-way.
		t = (3.5556f * squared) * t - (8.0889f * squared) + (5.53333f * t);
		return from * (1 - t) + to * t;
	}
	public static float EaseOutSoft(float from, float to, float t)
	{
		// Feeds the EaseOutQuad-shaped t into SoftEase, composing both curves.
		t = EaseOutQuad(0f, 1f, t);
		return SoftEase(from, to, t);
	}
	public static float DoubleSmoothStep(float from, float to, float t)
	{
		t = SmoothStep(0f, 1f, t);
		return SmoothStep(from, to, t);
	}
}
