namespace Pelnevia.Framework.Analytics
{
	/// <summary>
	/// What every analytics tracker is.
	/// </summary>
	public abstract class AnalyticsServiceBase
	{
	}
}
