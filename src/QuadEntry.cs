/// <summary>
/// An item of a QuadTree with the bounds it was inserted at.
/// </summary>
public struct QuadEntry<T>
{
	public T Value;
	public QuadBounds Bounds;
}
