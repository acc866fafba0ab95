/// <summary>
/// The custom metric slots of the Google Analytics property.
/// </summary>
public enum CustomMetricIndex
{
	Metric1 = 1,
	Metric2,
	Metric3,
	Metric4,
	Metric5,
	Metric6,
	Metric11 = 11,
	Metric12,
	Metric13
}
