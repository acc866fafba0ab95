using UnityEngine;

/// <summary>
/// Common constant values for the Unity Vector3-class.
/// Preconstructed vectors due to structs being unable to possess constant values.
/// </summary>
public static class Vector3Presets
{
	/// <summary>
	/// (0, 0, 0) - Zero
	/// </summary>
	public static readonly Vector3 Zero = Vector3.zero;

	/// <summary>
	/// (1, 1, 1) - One
	/// </summary>
	public static readonly Vector3 One = Vector3.one;

	/// <summary>
	/// (0, 1, 0) - Up
	/// </summary>
	public static readonly Vector3 Up = Vector3.up;

	/// <summary>
	/// (0, -1, 0) - Down
	/// </summary>
	public static readonly Vector3 Down = Vector3.down;

	/// <summary>
	/// (-1, 0, 0) - Left
	/// </summary>
	public static readonly Vector3 Left = Vector3.left;

	/// <summary>
	/// (1, 0, 0) - Right
	/// </summary>
	public static readonly Vector3 Right = Vector3.right;

	/// <summary>
	/// (0, 0, 1) - Forward
	/// </summary>
	public static readonly Vector3 Forward = Vector3.forward;

	/// <summary>
	/// (0, 0, -1) - Backward
	/// </summary>
	public static readonly Vector3 Back = Vector3.back;
}
