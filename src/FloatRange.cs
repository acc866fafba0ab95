/*
 * Holds a float interval whose minimum never exceeds its maximum. The constructor orders its two
 * arguments, and each setter drags the other bound along when the new value crosses it.
 */
using UnityEngine;

public struct FloatRange 
{

	[SerializeField]
	private float min;
	[SerializeField]
	private float max;
	
	public FloatRange(float first, float second)
	{
		if(first < second)
		{
			min = first;
			max = second;
		}
		else
		{
			max = first;
			min = second;
		}
	}
	
	public float Minimum
	{
		get{
			return min;
		} set {
			min = value; 
			if(min > max)
				max = value;
		}
	}
	
	public float Maximum 
	{
		get{
			return max;
		} set {
			max = value; 
			if(max < min)
				min = value;
		}
	}
	
	public float Length
	{
		get{
			return max - min;
		}
	}
	
	public void Expand(float value)
	{
		if(value < min)
			min = value;
		else if(value > max)
			max = value;
	}
	
	/// <summary>
	/// Both ends are excluded, so a value equal to min or max returns false.
	/// </summary>
	public bool Contains(float value)
	{
		return value > min && value < max;
	}
	
}
