/*
 * Shared Color32 constants with byte channels from 0 to 255. Every entry except the two
 * Transparent ones has alpha 255, and those two keep white or black RGB with alpha 0.
 */
using UnityEngine;

public static class ColorPalette
{
public static readonly Color32 White = new Color32(255, 255, 255, 255);
public static readonly Color32 WhiteTransparent = new Color32(255, 255, 255, 0);
public static readonly Color32 Black = new Color32(0, 0, 0, 255);
public static readonly Color32 BlackTransparent = new Color32(0, 0, 0, 0);
public static readonly Color32 Red = new Color32(255, 0, 0, 255);
public static readonly Color32 Blue = new Color32(0, 0, 255, 255);
public static readonly Color32 Green = new Color32(0, 255, 0, 255);
public static readonly Color32 Magenta = new Color32(255, 0, 255, 255);
public static readonly Color32 Cyan = new Color32(0, 255, 255, 255);
public static readonly Color32 Yellow = new Color32(255, 255, 0, 255);
/// <summary>
/// 125 per channel sits just below the byte midpoint.
/// </summary>
public static readonly Color32 Gray = new Color32(125, 125, 125, 255);
}
