using System.Collections.Generic;

/// <summary>
/// QuadTree leaf node that holds the item data
/// </summary>
/// <typeparam name="T"></typeparam>
public class LeafNode<T> : QuadNode<T>
{
	#region Public Fields

	/// <summary>
	/// The list of node items that are located within this leaf nodes area
	/// </summary>
	public List<QuadEntry<T>> Items;

	#endregion

	#region Initialization

	/// <summary>
	/// Initializes a new instance of the <see cref="LeafNode{T}"/> class.
	/// </summary>
	/// <param name="bounds">The quadrant bounds represented by this leaf node.</param>
	/// <param name="depth">The depth value.</param>
	/// <param name="maxDepth">The max subdivision depth.</param>
	/// <param name="maxItemCount">The maximum number of items that is stored within a node before it is subdivided.</param>
	public LeafNode(QuadBounds bounds, int depth, int maxDepth, int maxItemCount)
	{
		Setup(bounds, depth, maxDepth, maxItemCount);

		if (depth > DeepestLevel)
			DeepestLevel = depth;

		// Capacity is MaxItems + 1 because a leaf holds one extra item just before it splits.
		Items = new List<QuadEntry<T>>(maxItemCount + 1);
	}
	#endregion

	#region Public Methods

	public override void Clear()
	{
		// Items is nulled, so a cleared leaf must not be queried or inserted into again.
		DeepestLevel = 0;
		Items = null;
	}

	/// <summary>
	/// The mode flags are only stored on a node when something is inserted into it, so a leaf that
	/// never received an item keeps the default point mode.
	/// </summary>
	public override QuadNode<T> Insert(QuadEntry<T> node, bool boundsMode, bool rmDuplicates)
	{
		IsRectMode = boundsMode;
		RemoveDuplicates = rmDuplicates;
		Items.Add(node);

		// At MaxDepth a leaf never splits and keeps growing past MaxItems.
		if (Items.Count > MaxItems && Depth < MaxDepth)
			return Subdivide();

		return this;
	}

	public override void Query(QuadBounds area, ref List<T> results)
	{
		if (!IsRectMode)
		{
			QuadBounds pos;
			for (int i = 0; i < Items.Count; i++)
			{
				pos = Items[i].Bounds;
				// Point entries keep their position in XMin and YMin because their bounds have
				// zero size.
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
				if (area.Intersects(Items[i].Bounds))
				{
					if (RemoveDuplicates)
					{
						// With RemoveDuplicates one rect can sit in several leaves, so Contains,
						// which scans the list linearly, filters repeats; this check makes each
						// query cost grow with the result count.
						if (results.Contains(Items[i].Value))
							continue;
					}

					results.Add(Items[i].Value);
				}
			}
		}
	}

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
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Subdivides this node
	/// </summary>
	/// <returns>Subdivided node</returns>
	private QuadNode<T> Subdivide()
	{
		// The new branch has the same depth; its four children sit one level deeper, so every item
		// is spread again and a child may split in turn.
		BranchNode<T> rNode = new BranchNode<T>(Bounds, Depth, MaxDepth, MaxItems);

		for (int i = 0; i < Items.Count; i++)
		{
			rNode.Insert(Items[i], IsRectMode, RemoveDuplicates);
		}

		// The old leaf is emptied only after its items have been moved over to the branch.
		Clear();
		return rNode;
	}
	#endregion

	#region Unused Inherited Methods

	public override QuadNode<T>[] GetChildren()
	{
		return new QuadNode<T>[0];
	}
	#endregion
}
