/*
 * Static helpers for rotating 2D vectors, wrapping angle differences, counting decimal digits,
 * frame-rate-scaled smoothing and decay, and mean and median of arrays and lists. The smoothing
 * and decay overloads share one factor, decay raised to deltaTime × 100, so decay is the fraction
 * kept per hundredth of a second.
 */
using UnityEngine;
using Pelnevia.Framework;
using System.Collections.Generic;

public static class MathHelpers
{
	private const float TwoPi = Mathf.PI * 2;
	
	/// <summary>
	/// Counterclockwise rotation through the standard 2D rotation matrix; rotating (1, 0) by 90
	/// gives about (0, 1).
	/// </summary>
	public static Vector2 Rotate(Vector2 vector, float degrees)
	{
		float radians = Mathf.Deg2Rad * degrees;
		float sin = Mathf.Sin(radians);
		float cos = Mathf.Cos(radians);
		return new Vector2( vector.x * cos - vector.y * sin,  vector.x * sin + vector.y * cos );
	}
	
	/// <summary>
	/// Same rotation applied in the x/z plane, with z taking the role of y.
	/// </summary>
	public static Vector2D Rotate(Vector2D vector, float degrees)
	{
		float radians = Mathf.Deg2Rad * degrees;
		float sin = Mathf.Sin(radians);
		float cos = Mathf.Cos(radians);
		return new Vector2D( vector.x * cos - vector.z * sin,  vector.x * sin + vector.z * cos );
	}
	
	/// <summary>
	/// Takes angles in radians and returns the signed shortest difference first minus second,
	/// within [-π, π]. C# % keeps the dividend's sign, so negative remainders are shifted up to
	/// land in [0, 2π). Example: first 0.1 and second 6.2 give -6.1, which is below -π, so 2π is
	/// added and the result is about 0.18.
	/// </summary>
	public static float WrapAngleDifference(float first, float second)
	{
		first %= TwoPi;
		second %= TwoPi;
		if(first < 0)
			first += TwoPi;
		if(second < 0)
			second += TwoPi;
		float difference = first - second;
		if(difference < -Mathf.PI)
			difference += TwoPi;
		else if(difference > Mathf.PI)
			difference -= TwoPi;
		return difference;
	}
	
	/// <summary>
	/// Degree wrapper around WrapAngleDifference that logs a warning on every call; 350 and 10 give
	/// -20.
	/// </summary>
	public static float AngleDifferenceDegrees(float first, float second)
	{
		GameLog.LogWarning("Inefficient conversion!");
		return WrapAngleDifference(first * Mathf.Deg2Rad, second * Mathf.Deg2Rad) * Mathf.Rad2Deg;
	}
	
	/// <summary>
	/// Counts decimal digits of the magnitude, treating 0 as one digit. long.MinValue is mapped to
	/// long.MaxValue because negating it overflows.
	/// </summary>
	public static int DigitCount64(long value)
	{
		if(value < 0)
			value = (value == long.MinValue) ? long.MaxValue : -value;
		// The ladder tops out at 19 because long.MaxValue has 19 digits.
		if(value < 10) return 1;
		if(value < 100) return 2;
		if(value < 1000) return 3;
		if(value < 10000) return 4;
		if(value < 100000) return 5;
		if(value < 1000000) return 6;
		if(value < 10000000) return 7;
		if(value < 100000000) return 8;
		if(value < 1000000000) return 9;
		if(value < 10000000000) return 10;
		if(value < 100000000000) return 11;
		if(value < 1000000000000) return 12;
		if(value < 10000000000000) return 13;
		if(value < 100000000000000) return 14;
		if(value < 1000000000000000) return 15;
		if(value < 10000000000000000) return 16;
		if(value < 100000000000000000) return 17;
		if(value < 1000000000000000000) return 18;
		return 19;
	}

	/// <summary>
	/// The int version of DigitCount64. int.MinValue is mapped to int.MaxValue, which has the same
	/// 10 digits, so the count stays correct; -123 gives 3.
	/// </summary>
	public static int DigitCount(int value)
	{
		if(value < 0)
			value = (value == int.MinValue) ? int.MaxValue : -value;
		if(value < 10) return 1;
		if(value < 100) return 2;
		if(value < 1000) return 3;
		if(value < 10000) return 4;
		if(value < 100000) return 5;
		if(value < 1000000) return 6;
		if(value < 10000000) return 7;
		if(value < 100000000) return 8;
		if(value < 1000000000) return 9;
		return 10;
	}
	
	/// <summary>
	/// Mathf.Lerp(target, value, t) keeps the fraction t of the distance from target. With decay
	/// 0.9 and deltaTime 0.01, t is 0.9, so value 10 and target 0 give 9. Lerp clamps t, so a decay
	/// above 1 returns value unchanged.
	/// </summary>
	public static float SmoothLerp(float value, float target, float decay, float deltaTime)
	{
		return Mathf.Lerp(target, value, Mathf.Pow(decay, deltaTime * 100));
	}

	public static Vector2 SmoothLerp(Vector2 value, Vector2 target, float decay, float deltaTime)
	{
		float t = Mathf.Pow(decay, deltaTime * 100);
		return Vector2.Lerp(target, value, t);
	}
	
	public static Vector2D SmoothLerp(Vector2D value, Vector2D target, float decay, float deltaTime)
	{
		float t = Mathf.Pow(decay, deltaTime * 100);
		return Vector2D.Lerp(target, value, t);
	}
	
	public static Vector3 SmoothLerp(Vector3 value, Vector3 target, float decay, float deltaTime)
	{
		float t = Mathf.Pow(decay, deltaTime * 100);
		return Vector3.Lerp(target, value, t);
	}
	
	/// <summary>
	/// Multiplies by the same factor as SmoothLerp, decaying toward zero without clamping; value
	/// 10, decay 0.5 and deltaTime 0.02 give 10 × 0.25 = 2.5.
	/// </summary>
	public static float ApplyDecay(float value, float decay, float deltaTime)
	{
		return value * Mathf.Pow(decay, deltaTime * 100);
	}
	
	public static Vector2 ApplyDecay(Vector2 value, float decay, float deltaTime)
	{
		return value * Mathf.Pow(decay, deltaTime * 100);
	}
	
	public static Vector2D ApplyDecay(Vector2D value, float decay, float deltaTime)
	{
		return value * Mathf.Pow(decay, deltaTime * 100);
	}
	
	public static Vector3 ApplyDecay(Vector3 value, float decay, float deltaTime)
	{
		return value * Mathf.Pow(decay, deltaTime * 100);
	}

	


	/// <summary>
	/// An empty input returns 0 rather than dividing by zero, and the sum is accumulated as a
	/// float.
	/// </summary>
	public static float Mean(float[] values)
	{
	        int count = values.Length;
	        if (count == 0) 
	        	return 0;
	        float sum = 0;
	        for(int i = 0; i < count; i++)
	        	sum += values[i];
	        return sum / count;
	}

	public static float Mean(int[] values)
	{
	        int count = values.Length;
	        if (count == 0) 
	        	return 0;
	        float sum = 0;
	        for(int i = 0; i < count; i++)
	        	sum += values[i];
	        return sum / count;
	}

	public static float Mean(List<float> values)
	{
	        int count = values.Count;
	        if (count == 0) 
	        	return 0;
	        float sum = 0;
	        for(int i = 0; i < count; i++)
	        	sum += values[i];
	        return sum / count;
	}

	public static float Mean(List<int> values)
	{
	        int count = values.Count;
	        if (count == 0) 
	        	return 0;
	        float sum = 0;
	        for(int i = 0; i < count; i++)
	        	sum += values[i];
	        return sum / count;
	}

	/// <summary>
	/// Sorts the caller's array in place, so its order changes. An even count averages the two
	/// middle values: {4, 1, 3, 2} sorts to 1, 2, 3, 4 and gives 2.5.
	/// </summary>
	public static float Median(float[] values)
	{
	        int count = values.Length;
	        if (count == 0) 
	        	return 0;
	        System.Array.Sort(values);
	        if (count % 2 == 0)
	            return (values[(count / 2) - 1] + values[count / 2]) / 2;
	        return values[count / 2];
	}

	/// <summary>
	/// Dividing by 2f keeps the half, so {1, 2} gives 1.5 rather than 1.
	/// </summary>
	public static float Median(int[] values)
	{
	        int count = values.Length;
	        if (count == 0) 
	        	return 0;
	        System.Array.Sort(values);
	        if (count % 2 == 0)
	            return (values[(count / 2) - 1] + values[count / 2]) / 2f;
	        return values[count / 2];
	}

	/// <summary>
	/// Sorts the caller's list in place, like the array overload.
	/// </summary>
	public static float Median(List<float> values)
	{
	        int count = values.Count;
	        if (count == 0) 
	        	return 0;
	        values.Sort();
	        if (count % 2 == 0)
	            return (values[(count / 2) - 1] + values[count / 2]) / 2;
	        return values[count / 2];
	}

	public static float Median(List<int> values)
	{
	        int count = values.Count;
	        if (count == 0) 
	        	return 0;
	        values.Sort();
	        if (count % 2 == 0)
	            return (values[(count / 2) - 1] + values[count / 2]) / 2f;
	        return values[count / 2];
	}
	
}
