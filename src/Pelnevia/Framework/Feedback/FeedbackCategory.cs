namespace Pelnevia.Framework.Feedback
{
	/// <summary>
	/// What a feedback report is about; sent as its number.
	/// </summary>
	public enum FeedbackCategory
	{
		Bug,
		Feedback
	}
}
