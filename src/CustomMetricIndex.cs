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
	Metric7,
	Metric8,
	Metric9,
	Metric10,
	Metric11,
	Metric12,
	Metric13
}
