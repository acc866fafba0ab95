using UnityEngine;

/// <summary>
/// Common constant values for the Unity Vector2-class.
/// Preconstructed vectors due to structs being unable to possess constant values.
/// </summary>
public static class Vector2Presets
{
	/// <summary>
	/// (0, 0) - Zero.
	/// </summary>
	public static readonly Vector2 Zero = Vector2.zero;

	/// <summary>
	/// (1, 1) - One.
	/// </summary>
	public static readonly Vector2 One = Vector2.one;

	/// <summary>
	/// (0, 1) - Up.
	/// </summary>
	public static readonly Vector2 Up = Vector2.up;

	/// <summary>
	/// (0, -1) - Down.
	/// </summary>
	public static readonly Vector2 Down = Vector2.down;

	/// <summary>
	/// (-1, 0) - Left.
	/// </summary>
	public static readonly Vector2 Left = Vector2.left;

	/// <summary>
	/// (1, 0) - Right.
	/// </summary>
	public static readonly Vector2 Right = Vector2.right;
}
