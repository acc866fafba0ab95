using UnityEngine;
using Pelnevia.Framework.Feedback;

internal class FeedbackReport
{
	public FeedbackReport(FeedbackCategory category, string title, string body, string contact, string version, string deviceModel, string operatingSystem, string language)
	{
		Category = category;
		Title = title;
		Body = body;
		Contact = contact;
		Version = version;
		DeviceModel = deviceModel;
		OperatingSystem = operatingSystem;
		Language = language;
	}

	public FeedbackCategory Category { get; private set; }
	public string Title { get; private set; }
	public string Body { get; private set; }
	public string Contact { get; private set; }
	public string Version { get; private set; }
	public string DeviceModel { get; private set; }
	public string OperatingSystem { get; private set; }
	public string Language { get; private set; }
	/// <summary>
	/// Stays null until AttachScreenshot is called.
	/// </summary>
	public byte[] Screenshot { get; private set; }

	/// <summary>
	/// Used when no quality is given; JPG quality runs from 1 to 100.
	/// </summary>
	const int DEFAULT_JPG_QUALITY = 65;

	public void AttachScreenshot(Texture2D texture, int quality)
	{
		// Each call replaces any screenshot attached earlier.
		Screenshot = texture.EncodeToJPG(quality);
	}

	public void AttachScreenshot(Texture2D texture)
	{
		AttachScreenshot(texture, DEFAULT_JPG_QUALITY);
	}
}
