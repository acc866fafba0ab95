/// <summary>
/// The halves of a node an area lies in; a corner is one horizontal and one vertical half.
/// </summary>
[System.Flags]
public enum Quadrant
{
	OutOfBounds = 0,
	Right = 1,
	Left = 2,
	Top = 4,
	Bottom = 8,
	TopLeft = Left | Top,
	TopRight = Right | Top,
	BottomLeft = Left | Bottom,
	BottomRight = Right | Bottom
}
