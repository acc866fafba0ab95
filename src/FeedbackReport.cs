/*
 * Holds one feedback report's fields, set once by the constructor, plus optional screenshot bytes
 * that AttachScreenshot encodes as JPEG.
 */
using UnityEngine;
using Pelnevia.Framework.Feedback;

internal class FeedbackReport
{
	public FeedbackReport(FeedbackCategory category, string platform, string buildVersion, string description, string version, string deviceModel, string email, string language)
	{
		Category = category;
		Platform = platform;
		BuildVersion = buildVersion;
		Description = description;
		Version = version;
		DeviceModel = deviceModel;
		Email = email;
		Language = language;
	}

	public FeedbackCategory Category { get; private set; }
	public string Platform { get; private set; }
	public string BuildVersion { get; private set; }
	public string Description { get; private set; }
	public string Version { get; private set; }
	public string DeviceModel { get; private set; }
	public string Email { get; private set; }
	public string Language { get; private set; }
	public byte[] Screenshot { get; private set; }

	/// <summary>
	/// Quality used by the one-argument AttachScreenshot, on Unity's 1 to 100 JPEG scale.
	/// </summary>
	const int DEFAULT_JPG_QUALITY = 65;

	public void AttachScreenshot(Texture2D texture, int quality)
	{
		// Each call replaces any earlier bytes; Screenshot stays null until one is attached.
		Screenshot = texture.EncodeToJPG(quality);
	}

	public void AttachScreenshot(Texture2D texture)
	{
		AttachScreenshot(texture, DEFAULT_JPG_QUALITY);
	}
}
