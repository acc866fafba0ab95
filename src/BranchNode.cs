using System.Collections.Generic;

/// <summary>
/// QuadTree node that is subdivided into four further nodes.
/// </summary>
/// <typeparam name="T"></typeparam>
public class BranchNode<T> : QuadNode<T>
{
	#region Public Fields

	/// <summary>
	/// Subnode with low X and high Y
	/// </summary>
	public QuadNode<T> NorthWest;

	/// <summary>
	/// Subnode with high X and high Y
	/// </summary>
	public QuadNode<T> NorthEast;

	/// <summary>
	/// Subnode with low X and low Y
	/// </summary>
	public QuadNode<T> SouthWest;

	/// <summary>
	/// Subnode with high X and low Y
	/// </summary>
	public QuadNode<T> SouthEast;

	/// <summary>
	/// The items located outside the quadrant bounds.
	/// This list has the size of maxObjectCount and should be kept empty
	/// because of performance reasons.
	/// </summary>
	public List<QuadEntry<T>> Items = new List<QuadEntry<T>>();

	#endregion

	#region Initialization

	/// <summary>
	/// Initializes a new instance of the <see cref="BranchNode{T}"/> class.
	/// </summary>
	/// <param name="bounds">The quadrant bounds represented by this inner node.</param>
	/// <param name="depth">The depth value.</param>
	/// <param name="maxDepth">The max subdivision depth.</param>
	/// <param name="maxItemCount">The maximum number of items that is stored within a node before it is subdivided.</param>
	public BranchNode(QuadBounds bounds, int depth, int maxDepth, int maxItemCount)
	{
		Setup(bounds, depth, maxDepth, maxItemCount);

		// Calculate child bounds
		float halfWidth = bounds.Width * 0.5f;
		float halfHeight = bounds.Height * 0.5f;
		Items = new List<QuadEntry<T>>(maxItemCount);
		QuadBounds cBounds = bounds;

		// North west
		cBounds.XMax -= halfWidth;
		cBounds.YMin += halfHeight;
		NorthWest = new LeafNode<T>(cBounds, depth + 1, MaxDepth, MaxItems);

		// North east
		cBounds = bounds;
		cBounds.XMin += halfWidth;
		cBounds.YMin += halfHeight;
		NorthEast = new LeafNode<T>(cBounds, depth + 1, MaxDepth, MaxItems);

		// South west
		cBounds = bounds;
		cBounds.XMax -= halfWidth;
		cBounds.YMax -= halfHeight;
		SouthWest = new LeafNode<T>(cBounds, depth + 1, MaxDepth, MaxItems);

		// South east
		cBounds = bounds;
		cBounds.XMin += halfWidth;
		cBounds.YMax -= halfHeight;
		SouthEast = new LeafNode<T>(cBounds, depth + 1, MaxDepth, MaxItems);
	}
	#endregion

	#region Public Methods

	/// <summary>
	/// Clears all child nodes.
	/// </summary>
	public override void Clear()
	{
		NorthWest.Clear();
		NorthEast.Clear();
		SouthWest.Clear();
		SouthEast.Clear();

		NorthWest = null;
		NorthEast = null;
		SouthWest = null;
		SouthEast = null;
	}

	/// <summary>
	/// Adds a new node to the tree
	/// </summary>
	/// <param name="node">The node to add</param>
	/// <param name="boundsMode">Whether or not the tree is in Rect mode</param>
	/// <param name="rmDuplicates">Whether or not duplicates should be removed from overlapping queries</param>
	/// <returns>This instance</returns>
	public override QuadNode<T> Insert(QuadEntry<T> node, bool boundsMode, bool rmDuplicates)
	{
		IsRectMode = boundsMode;
		RemoveDuplicates = rmDuplicates;
		Quadrant quadrant = GetQuadrant(node.Bounds);

		// Without duplicate removal, an item that straddles a center line stays in this node's
		// Items; with it, the item is copied into every child it touches and Items stays empty.
		if (!RemoveDuplicates)
		{
			// Equality only matches an item that touches a single quadrant, so any combined flag
			// falls through to Items.
			if (quadrant == Quadrant.TopLeft)
				NorthWest = NorthWest.Insert(node, IsRectMode, RemoveDuplicates);
			else if (quadrant == Quadrant.TopRight)
				NorthEast = NorthEast.Insert(node, IsRectMode, RemoveDuplicates);
			else if (quadrant == Quadrant.BottomLeft)
				SouthWest = SouthWest.Insert(node, IsRectMode, RemoveDuplicates);
			else if (quadrant == Quadrant.BottomRight)
				SouthEast = SouthEast.Insert(node, IsRectMode, RemoveDuplicates);
			else
				Items.Add(node);
		}
		else
		{
			if ((quadrant & Quadrant.TopLeft) == Quadrant.TopLeft)
				NorthWest = NorthWest.Insert(node, IsRectMode, RemoveDuplicates);
			if ((quadrant & Quadrant.TopRight) == Quadrant.TopRight)
				NorthEast = NorthEast.Insert(node, IsRectMode, RemoveDuplicates);
			if ((quadrant & Quadrant.BottomLeft) == Quadrant.BottomLeft)
				SouthWest = SouthWest.Insert(node, IsRectMode, RemoveDuplicates);
			if ((quadrant & Quadrant.BottomRight) == Quadrant.BottomRight)
				SouthEast = SouthEast.Insert(node, IsRectMode, RemoveDuplicates);
		}

		return this;
	}

	/// <summary>
	/// Retrieves all nodes within an area and adds it to provided result (Rect mode)
	/// </summary>
	/// <param name="area">The area to check</param>
	/// <param name="results">The result list to add the matches</param>
	public override void Query(QuadBounds area, ref List<T> results)
	{
		if (!IsRectMode)
		{
			QuadBounds pos;
			for (int i = 0; i < Items.Count; i++)
			{
				pos = Items[i].Bounds;
				if (area.Contains(pos.XMin, pos.YMin))
				{
					results.Add(Items[i].Value);
				}
			}
		}
		else
		{
			for (int i = 0; i < Items.Count; i++)
			{
				QuadEntry<T> node = Items[i];
				if (node.Bounds.Intersects(area))
				{
					if (RemoveDuplicates)
					{
						if (results.Contains(Items[i].Value))
							continue;
					}

					results.Add(Items[i].Value);
				}
			}
		}

		// Every child the area overlaps is searched, so an area that spans the center visits up to
		// four subtrees.
		Quadrant quadrant = GetQuadrant(area);
		if ((quadrant & Quadrant.TopLeft) == Quadrant.TopLeft)
			NorthWest.Query(area, ref results);
		if ((quadrant & Quadrant.TopRight) == Quadrant.TopRight)
			NorthEast.Query(area, ref results);
		if ((quadrant & Quadrant.BottomLeft) == Quadrant.BottomLeft)
			SouthWest.Query(area, ref results);
		if ((quadrant & Quadrant.BottomRight) == Quadrant.BottomRight)
			SouthEast.Query(area, ref results);
	}

	/// <summary>
	/// Retrieves all nodes located at a position and adds it to provided result (Vector2 mode)
	/// </summary>
	/// <param name="posX">Position x.</param>
	/// <param name="posY">Position y.</param>
	/// <param name="results">Results.</param>
	public override void Query(float posX, float posY, ref List<T> results)
	{
		QuadEntry<T> node;
		for (int i = 0; i < Items.Count; i++)
		{
			node = Items[i];
			if (node.Bounds.Contains(posX, posY))
			{
				if (RemoveDuplicates)
				{
					if (results.Contains(Items[i].Value))
						continue;
				}

				results.Add(Items[i].Value);
			}
		}

		// A point query goes down exactly one child path, so it touches only one node per level.
		Quadrant quadrant = GetQuadrant(posX, posY);

		// Left?
		if ((quadrant & Quadrant.Left) == Quadrant.Left)
		{
			// Top?
			if ((quadrant & Quadrant.Top) == Quadrant.Top)
				NorthWest.Query(posX, posY, ref results);
			else
				SouthWest.Query(posX, posY, ref results);
		}
		else
		{
			// Top?
			if ((quadrant & Quadrant.Top) == Quadrant.Top)
				NorthEast.Query(posX, posY, ref results);
			else
				SouthEast.Query(posX, posY, ref results);
		}
	}

	/// <summary>
	/// Gets the four child nodes.
	/// </summary>
	/// <returns>The child nodes</returns>
	public override QuadNode<T>[] GetChildren()
	{
		return new QuadNode<T>[] { NorthWest, NorthEast, SouthWest, SouthEast };
	}
	#endregion
}
