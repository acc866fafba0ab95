using UnityEngine;

/// <summary>
/// Common constant values for the Mystery Squiggle's Vector2D-class.
/// Preconstructed vectors due to structs being unable to possess constant values.
/// </summary>
public static class Vector2DPresets
{
	/// <summary>
	/// (0, 0) - Zero.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D Zero = Pelnevia.Framework.Vector2D.zero;

	/// <summary>
	/// (1, 1) - One.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D One = Pelnevia.Framework.Vector2D.one;

	/// <summary>
	/// (0, 1) - Forward.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D Forward = Pelnevia.Framework.Vector2D.forward;

	/// <summary>
	/// (0, -1) - Back.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D Back = Pelnevia.Framework.Vector2D.back;

	/// <summary>
	/// (-1, 0) - Left.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D Left = Pelnevia.Framework.Vector2D.left;

	/// <summary>
	/// (1, 0) - Right.
	/// </summary>
	public static readonly Pelnevia.Framework.Vector2D Right = Pelnevia.Framework.Vector2D.right;
}
