using UnityEngine;

/// <summary>
/// 2D representation of a node area.
/// This is a more lightweight variant of the Unity Rect class.
/// </summary>
public struct QuadBounds
{
	#region Public Fields

	/// <summary>
	/// The left rect border.
	/// </summary>
	public float XMin;

	/// <summary>
	/// The minimum Y border.
	/// </summary>
	public float YMin;

	/// <summary>
	/// The right rect border.
	/// </summary>
	public float XMax;

	/// <summary>
	/// The maximum Y border.
	/// </summary>
	public float YMax;

	#endregion

	#region Initialization

	/// <summary>
	/// Initializes a new instance of the <see cref="QuadBounds"/> struct.
	/// </summary>
	/// <param name="minX">The minimum X-value.</param>
	/// <param name="maxX">The maximum X-value.</param>
	/// <param name="minY">The minimum Y-value.</param>
	/// <param name="maxY">The maximum Y-value.</param>
	public QuadBounds(float minX, float maxX, float minY, float maxY)
	{
		XMin = minX;
		XMax = maxX;
		YMin = minY;
		YMax = maxY;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="QuadBounds"/> struct.
	/// </summary>
	/// <param name="posX">The Vector2 position X.</param>
	/// <param name="posY">The Vector2 position Y.</param>
	public QuadBounds(float posX, float posY)
	{
		XMin = posX;
		XMax = posX;
		YMin = posY;
		YMax = posY;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="QuadBounds"/> struct.
	/// </summary>
	/// <param name="bounds">The Unity Rect.</param>
	public QuadBounds(Rect bounds)
	{
		XMin = bounds.xMin;
		XMax = bounds.xMax;
		YMin = bounds.yMin;
		YMax = bounds.yMax;
	}
	#endregion

	/// <summary>
	/// Checks whether or not a point is located inside the rectangle.
	/// </summary>
	/// <param name="pointX">Position X.</param>
	/// <param name="pointY">Position Y.</param>
	/// <returns>True if contained.</returns>
	public bool Contains(float pointX, float pointY)
	{
		// Borders are inclusive, so a point lying exactly on an edge counts as contained.
		if (pointX < XMin)
		{
			return false;
		}
		if (pointY < YMin)
		{
			return false;
		}
		if (pointX > XMax)
		{
			return false;
		}
		if (pointY > YMax)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Checks for an intersection with another rectangle.
	/// </summary>
	/// <param name="bounds">The other rectangle.</param>
	/// <returns>True if intersection.</returns>
	public bool Intersects(QuadBounds bounds)
	{
		// The comparisons are strict, so rectangles that only share an edge do not intersect, and
		// a zero-size point bounds lying on a query border is not reported.
		if (XMin < bounds.XMax &&
			XMax > bounds.XMin &&
			YMin < bounds.YMax &&
			YMax > bounds.YMin)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Calculates the center point of the rectangle.
	/// </summary>
	/// <param name="centerPointX">The x-position of the center point.</param>
	/// <param name="centerPointY">The y-position of the center point.</param>
	public void GetCenter(out float centerPointX, out float centerPointY)
	{
		centerPointX = (XMax + XMin) * 0.5f;
		centerPointY = (YMax + YMin) * 0.5f;
	}

	/// <summary>
	/// Gets the width of the rectangle.
	/// </summary>
	/// <value>The width.</value>
	public float Width
	{
		get { return XMax - XMin; }
	}

	/// <summary>
	/// Gets the height of the rectangle.
	/// </summary>
	/// <value>The height.</value>
	public float Height
	{
		get { return YMax - YMin; }
	}
}
