using UnityEngine;

/// <summary>
/// Common constant values.
/// Preconstructed colors (constant values structurally cannot be truly constant).
/// </summary>
public static class ColorPresets
{
	/// <summary>
	/// (1, 1, 1, 1) - White - Opaque.
	/// </summary>
	public static readonly Color White = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// (1, 1, 1, 0) - White - Transparent.
	/// </summary>
	public static readonly Color WhiteTransparent = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// (0, 0, 0, 1) - Black - Opaque.
	/// </summary>
	public static readonly Color Black = new Color(0f, 0f, 0f, 1f);

	/// <summary>
	/// (0, 0, 0, 0) - Black - Transparent.
	/// </summary>
	public static readonly Color BlackTransparent = new Color(0f, 0f, 0f, 0f);

	/// <summary>
	/// (1, 0, 0, 1) - Red.
	/// </summary>
	public static readonly Color Red = new Color(1f, 0f, 0f, 1f);

	/// <summary>
	/// (0, 0, 1, 1) - Blue.
	/// </summary>
	public static readonly Color Blue = new Color(0f, 0f, 1f, 1f);

	/// <summary>
	/// (0, 1, 0, 1) - Green.
	/// </summary>
	public static readonly Color Green = new Color(0f, 1f, 0f, 1f);

	/// <summary>
	/// (1, 0, 1, 1) - Magenta.
	/// </summary>
	public static readonly Color Magenta = new Color(1f, 0f, 1f, 1f);

	/// <summary>
	/// (0, 1, 1, 1) - Cyan.
	/// </summary>
	public static readonly Color Cyan = new Color(0f, 1f, 1f, 1f);

	/// <summary>
	/// (1, 1, 0, 1) - Yellow.
	/// </summary>
	public static readonly Color Yellow = new Color(1f, 1f, 0f, 1f);

	/// <summary>
	/// (1, 0.75, 0.1, 1) - Orange.
	/// </summary>
	public static readonly Color Orange = new Color(1f, 0.75f, 0.1f, 1f);

	/// <summary>
	/// (0.45, 0.45, 0.45, 1) - Gray.
	/// </summary>
	public static readonly Color Gray = new Color(0.45f, 0.45f, 0.45f, 1f);
}
