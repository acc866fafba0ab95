using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// QuadTree scheme that stores single points or rects
/// </summary>
/// <typeparam name="T">The stored data type</typeparam>
public class QuadTree<T>
{
	#region Private Fields

	/// <summary>
	/// The quadtree root instance
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private QuadNode<T> root;

	/// <summary>
	/// The maximum number of items that is stored within a node before it is subdivided.
	/// </summary>
	private int maxObjectCount;

	/// <summary>
	/// The max subdivision depth.
	/// </summary>
	private int maxTreeDepth;

	/// <summary>
	/// Whether or not duplicates should be removed from overlapping queries
	/// </summary>
	private bool removeDuplicates;

	/// <summary>
	/// Whether or not the tree is in Rect mode
	/// </summary>
	private bool rectMode;

	/// <summary>
	/// Whether or not the tree is initialized (after the first node was added)
	/// </summary>
	private bool initialized;

	/// <summary>
	/// Holds the initial tree dimensions
	/// </summary>
	private QuadBounds treeBounds;

	/// <summary>
	/// The node list used as query result.
	/// Could also be used as cache for other algorithms
	/// </summary>
	private List<T> resultCache;

	#endregion

	#region Constructors

	/// <param name="bounds">The bounds</param>
	public QuadTree(Rect bounds)
	{
		// Defaults to subdividing a node after more than 5 items and stopping at depth 4.
		Initialize(bounds, 5, 4, false);
	}

	/// <param name="bounds">The bounds</param>
	/// <param name="rmDuplicates">Whether or not duplicates should be removed from overlapping queries</param>
	public QuadTree(Rect bounds, bool rmDuplicates)
	{
		Initialize(bounds, 5, 4, rmDuplicates);
	}

	/// <param name="bounds">The bounds</param>
	/// <param name="maxObjectCnt">The maximum number of items that is stored within a node before it is subdivided</param>
	/// <param name="maxDepth">The max subdivision depth</param>
	public QuadTree(Rect bounds, int maxObjectCnt, int maxDepth)
	{
		Initialize(bounds, maxObjectCnt, maxDepth, false);
	}

	/// <param name="bounds">The bounds.</param>
	/// <param name="maxObjectCnt">Max object count.</param>
	/// <param name="maxDepth">Max depth.</param>
	/// <param name="rmDuplicates">Whether or not duplicates should be removed from overlapping queries</param>
	public QuadTree(Rect bounds, int maxObjectCnt, int maxDepth, bool rmDuplicates)
	{
		Initialize(bounds, maxObjectCnt, maxDepth, rmDuplicates);
	}
	#endregion

	public QuadNode<T> Root
	{
		get { return root; }
		private set { root = value; }
	}

	#region Initialization
	/// <summary>
	/// The bounds are fixed here and reused by every Clear, so items inserted outside them end up
	/// in whichever edge quadrant their position falls toward.
	/// </summary>
	private void Initialize(Rect bounds, int maxObjectCnt, int maxDepth, bool rmDuplicates)
	{
		treeBounds = new QuadBounds(bounds);
		maxObjectCount = maxObjectCnt;
		maxTreeDepth = maxDepth;
		removeDuplicates = rmDuplicates;
		// One list is reused by every Query overload that returns a list, so each such call clears
		// the previous result; copy it if it must outlive the next query.
		resultCache = new List<T>(32);

		ResetRoot();
	}
	#endregion

	#region Public Methods

	/// <summary>
	/// Adds a new node vector position to the tree
	/// </summary>
	/// <param name="pos">The node vector position</param>
	/// <param name="value">The node data</param>
	public void Insert(Vector2 pos, T value)
	{
		Insert(pos.x, pos.y, value);
	}

	/// <summary>
	/// Adds a new node vector position to the tree
	/// </summary>
	/// <param name="posX">The node vector position X</param>
	/// <param name="posY">The node vector position Y</param>
	/// <param name="value">The node data</param>
	public void Insert(float posX, float posY, T value)
	{
		// The first insert fixes the mode for the tree's lifetime; mixing point and Rect inserts
		// only logs a warning and still inserts the item with the mode already set.
		if (initialized && rectMode)
			GameLog.LogWarning("Invalid QuadTree mode -> add Rect!", new object[0]);

		if (!initialized)
		{
			rectMode = false;
			initialized = true;
		}

		QuadEntry<T> node;
		node.Value = value;
		node.Bounds = new QuadBounds(posX, posY);
		// Root is reassigned because a leaf that overflows returns a new branch node in its place.
		Root = Root.Insert(node, rectMode, removeDuplicates);
	}

	/// <summary>
	/// Adds a new node Rect to the tree
	/// </summary>
	/// <param name="bounds">The node Rect</param>
	/// <param name="value">The node data</param>
	public void Insert(Rect bounds, T value)
	{
		if (initialized && !rectMode)
			GameLog.LogWarning("Invalid QuadTree mode -> add Vector2!", new object[0]);

		if (!initialized)
		{
			rectMode = true;
			initialized = true;
		}

		QuadEntry<T> node;
		node.Value = value;
		node.Bounds = new QuadBounds(bounds);
		Root = Root.Insert(node, rectMode, removeDuplicates);
	}

	/// <summary>
	/// Clears and re-initializes this instance
	/// </summary>
	public void Clear()
	{
		// Clearing the old root also resets the shared deepest-level counter to zero before a
		// fresh leaf replaces it.
		Root.Clear();
		ResetRoot();
	}
	#endregion

	private void ResetRoot()
	{
		Root = new LeafNode<T>(treeBounds, 0, maxTreeDepth, maxObjectCount);
	}

	/// <summary>
	/// Queries for a Vector2 position and returns all results, that contain the position.
	/// There is no duplicate check.
	/// </summary>
	/// <param name="posX">The Vector2 position X</param>
	/// <param name="posY">The Vector2 position Y</param>
	/// <returns>List of results</returns>
	public List<T> Query(float posX, float posY)
	{
		// Clearing first keeps results from an earlier query out of the returned list.
		resultCache.Clear();
		Query(posX, posY, ref resultCache);
		return resultCache;
	}

	/// <summary>
	/// Queries for a Vector2 position and returns all results, that contain the position
	/// There is no duplicate check.
	/// </summary>
	/// <param name="pos">The Vector2 position</param>
	/// <returns>List of results</returns>
	public List<T> Query(Vector2 pos)
	{
		return Query(pos.x, pos.y);
	}

	/// <summary>
	/// Queries for a Rect area and returns all results, that intersect the area.
	/// There is no duplicate check.
	/// </summary>
	/// <param name="area">The area to check.</param>
	/// <returns>List of results</returns>
	public List<T> Query(Rect area)
	{
		resultCache.Clear();
		Query(area, ref resultCache);
		return resultCache;
	}

	/// <summary>
	/// Queries for a Vector2 position and returns all results, that contain the position.
	/// There is no duplicate check.
	/// </summary>
	/// <param name="posX">The Vector2 position X</param>
	/// <param name="posY">The Vector2 position Y</param>
	/// <param name="result">List of results</param>
	public void Query(float posX, float posY, ref List<T> result)
	{
		// The warning fires when the tree is in point mode; the point query still runs and checks
		// each stored point's degenerate bounds for containment.
		if (!rectMode)
			GameLog.LogWarning("Invalid QuadTree mode -> query for Rect!", new object[0]);

		Root.Query(posX, posY, ref result);
	}

	/// <summary>
	/// Queries for a Vector2 position and returns all results, that contain the position
	/// There is no duplicate check.
	/// </summary>
	/// <param name="pos">The Vector2 position</param>
	/// <param name="result">List of results</param>
	public void Query(Vector2 pos, ref List<T> result)
	{
		Query(pos.x, pos.y, ref result);
	}

	/// <summary>
	/// Queries for a Rect area and returns all results, that intersect the area.
	/// There is no duplicate check.
	/// </summary>
	/// <param name="area">The area to check.</param>
	/// <param name="result">List of results</param>
	public void Query(Rect area, ref List<T> result)
	{
		// Unlike the point overload, this does not check the tree mode; nodes pick point
		// containment or rect intersection from their own mode flag.
		Root.Query(new QuadBounds(area), ref result);
	}
}
