using System.Collections.Generic;

/// <summary>
/// Abstract base class for concrete QuadTree nodes
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class QuadNode<T>
{
	#region Protected Static Fields

	/// <summary>
	/// Static, so it is shared by every tree that has the same T, and any leaf's Clear resets it
	/// for all of them.
	/// </summary>
	protected static int DeepestLevel = 0;

	#endregion

	#region Abstract Methods

	/// <summary>
	/// Clears this instance
	/// </summary>
	public abstract void Clear();

	/// <summary>
	/// Adds a new node to the tree
	/// </summary>
	/// <param name="node">The node to add</param>
	/// <param name="boundsMode">Whether or not the tree is in Rect mode</param>
	/// <param name="rmDuplicates">Whether or not duplicates should be removed from overlapping queries</param>
	/// <returns>This instance converted into a subdivided node (or this instance if no subdivision took place)</returns>
	public abstract QuadNode<T> Insert(QuadEntry<T> node, bool boundsMode, bool rmDuplicates);

	/// <summary>
	/// Retrieves all nodes within an area and adds it to provided result (Rect mode)
	/// </summary>
	/// <param name="area">The area to check</param>
	/// <param name="results">The result list to add the matches</param>
	public abstract void Query(QuadBounds area, ref List<T> results);

	/// <summary>
	/// Retrieves all nodes located at a position and adds it to provided result (Vector2 mode)
	/// </summary>
	/// <param name="posX">The node Vector2 position X</param>
	/// <param name="posY">The node Vector2 position Y</param>
	/// <param name="results">The result list to add the matches</param>
	public abstract void Query(float posX, float posY, ref List<T> results);

	/// <summary>
	/// Gets the child nodes after a subdivision
	/// </summary>
	/// <returns>The child nodes</returns>
	public abstract QuadNode<T>[] GetChildren();

	#endregion

	#region Protected Fields

	/// <summary>
	/// The current depth (> 0 for subdivisions)
	/// </summary>
	protected int Depth;

	/// <summary>
	/// The maximum subdivision depth
	/// </summary>
	protected int MaxDepth;

	/// <summary>
	/// The maximum number of items that is stored within a node before it is subdivided.
	/// </summary>
	protected int MaxItems;

	/// <summary>
	/// The rectangle that represents the node area
	/// </summary>
	protected QuadBounds Bounds;

	/// <summary>
	/// Whether or not duplicates should be removed from overlapping queries
	/// </summary>
	protected bool RemoveDuplicates;

	/// <summary>
	/// Whether or not the tree is in Rect mode
	/// </summary>
	protected bool IsRectMode;

	#endregion

	#region Initialization

	/// <summary>
	/// Base constructor
	/// </summary>
	protected QuadNode() {}

	protected void Setup(QuadBounds bounds, int depth, int maxDepth, int maxItemCount)
	{
		Bounds = bounds;
		Depth = depth;
		MaxDepth = maxDepth;
		MaxItems = maxItemCount;
	}

	#endregion

	#region Common Methods

	/// <summary>
	/// Gets the node Rect quadrant the specified area is located in
	/// </summary>
	/// <param name="area">The area to check</param>
	/// <returns>The quadrant flag or OutOfBounds if passed parameter is out of boundaries</returns>
	public Quadrant GetQuadrant(QuadBounds area)
	{
		// A flag combination with more than one horizontal or vertical bit means the area
		// straddles a center line. For bounds 0..10 the center is 5, so an area spanning x 3..7
		// gets both the right and the left flag.
		float centerX, centerY;
		Bounds.GetCenter(out centerX, out centerY);
		Quadrant quadrant = Quadrant.OutOfBounds;

		// Right?
		if (area.XMax >= centerX)
		{
			quadrant |= Quadrant.Right;
		}
		// Left?
		if (area.XMin < centerX)
		{
			quadrant |= Quadrant.Left;
		}
		// Top?
		if (area.YMax >= centerY)
		{
			quadrant |= Quadrant.Top;
		}
		// Bottom?
		if (area.YMin < centerY)
		{
			quadrant |= Quadrant.Bottom;
		}

		return quadrant;
	}

	/// <summary>
	/// Gets the node Rect quadrant for a Vector2 position
	/// </summary>
	/// <param name="posX">The Vector2 position X</param>
	/// <param name="posY">The Vector2 position Y</param>
	/// <returns>The quadrant flag (because of input this can never be OutOfBounds)</returns>
	public Quadrant GetQuadrant(float posX, float posY)
	{
		// A point lands in exactly one horizontal and one vertical half; a point on a center line
		// counts as right or top because of the >= test.
		float centerX, centerY;
		Bounds.GetCenter(out centerX, out centerY);
		Quadrant quadrant = Quadrant.OutOfBounds;

		// Left or right?
		if (posX >= centerX)
			quadrant |= Quadrant.Right;
		else
			quadrant |= Quadrant.Left;
		// Top or bottom?
		if (posY >= centerY)
			quadrant |= Quadrant.Top;
		else
			quadrant |= Quadrant.Bottom;

		return quadrant;
	}

	/// <summary>
	/// Gets the current node area rectangle
	/// </summary>
	/// <returns>The current node area rectangle</returns>
	public QuadBounds GetBounds()
	{
		return Bounds;
	}

	#endregion
}
