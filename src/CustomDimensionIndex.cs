/// <summary>
/// The custom dimension slots of the Google Analytics property.
/// </summary>
public enum CustomDimensionIndex
{
	Dimension1 = 1,
	Dimension2,
	Dimension3,
	Dimension4
}
